/*
 * Runs a 60-second memory matching minigame in a dialog over 24 MatchCardController tiles that
 * hold 12 pairs. StartGame resets the state and shuffles pair ids into Choices. ButtonPressed
 * turns cards over and compares each second pick with the first, while FixedUpdate counts the
 * timer down. Each match adds 2 seconds and awards coins or cookies. The dialog closes when all 12
 * pairs are found or when the timer reaches zero.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class MemoryGameController : DialogController
{
    public MatchCardController[] Cards;
    public TextMeshProUGUI TimerText;

    int Matches;
    /// <summary>
    /// Choices[i] holds the pair id, from 0 to 11, for card i; the same value is used as the card's
    /// sprite index.
    /// </summary>
    int[] Choices = new int[24];
    /// <summary>
    /// A value of -1 means no card is waiting for its partner.
    /// </summary>
    int LastChosen = -1;
    bool AllowSelection = true;
    float Timer = 60;

    GameController _GameController;
    GameController GameController
    {
        get
        {
            if (_GameController == null)
            {
                _GameController = Camera.main.GetComponent<GameController>();
            }
            return _GameController;
        }
    }

    // Use this for initialization
    public	void	Start()
    {
    }

    public	void	FixedUpdate()
    {
        // The timer is clamped to exactly 0 below, so once time runs out updates stop and EndGame
        // is called from here only once.
        if (Timer == 0) return;
        
        Timer -= Time.fixedDeltaTime;
        if (Timer < 0) Timer = 0;
        TimerText.text = ((int)Timer).ToString();
        if (Timer == 0) EndGame();
    }

    public void StartGame()
    {
        Timer = 60;
        LastChosen = -1;
        AllowSelection = true;
        Matches = 0;

        // Shifting right by one gives each id twice: 0,0,1,1,...,11,11.
        for (int i = 0; i < 24; i++) Choices[i] = i >> 1;
        for (int i = 0; i < 24; i++)
        {
            // 24 random swaps mix the layout; drawing the same index twice leaves that card in
            // place.
            int first = UnityEngine.Random.Range(0,24);
            int second = UnityEngine.Random.Range(0,24);
            int temp = Choices[first];

            Choices[first] = Choices[second];
            Choices[second] = temp;
        }

        for (int i = 0; i < 24; i++)
        {
            Cards[i].Set(Choices[i]);
        }
    }

    public void ButtonPressed(int which)
    {
        // Pressing the waiting card again, or a card already matched, does nothing.
        if (LastChosen == which || Cards[which].Matched) return;
        if (!AllowSelection) return;

        AudioManager.Instance.PlaySound(AudioManager.SFX_TAP2);

        Cards[which].TurnCard();

        if (LastChosen >= 0)
        {
            // Input is locked while two cards are face up. A match unlocks it at once; a miss
            // unlocks it only after both cards turn back.
            AllowSelection = false;

            if (Choices[LastChosen] == Choices[which])
            {
                Cards[LastChosen].Matched = true;
                Cards[which].Matched = true;
                AllowSelection = true;
                Timer += 2;

                AudioManager.Instance.PlaySound(AudioManager.SFX_REEL_WIN);

                AwardPrize(LastChosen, which);

                Matches++;

                if (Matches >= 12) EndGame();

                LastChosen = -1;
            }
            else
            {
                AudioManager.Instance.PlaySound(AudioManager.SFX_WRONG);

                // After a 0.5 delay, both unmatched cards turn back and the next pick is allowed.
                Utils.RunAfterDelay(this, 0.5f, () => {
                    Cards[LastChosen].ResetCard();
                    Cards[which].ResetCard();
                    AllowSelection = true;
                    LastChosen = -1;
                });
            }
        }
        else
        {
            LastChosen = which;
        }
    }

    void AwardPrize(int card1, int card2)
    {
        var data = Archon.Instance.GameData;

        // Integer Range(0,10) never returns 10, so only 0 and 1 win, giving a 20% chance of coins.
        bool win = UnityEngine.Random.Range(0,10) < 2;

        if (win)
        {
            // The coin award is split across the two floaters, so 2 coins show as "+ 1 coins" on
            // each card, and the web award of 4 shows as "+ 2 coins" on each.
            int amount = Archon.WebOnly ? 4 : 2;
            data.CoinBalance += amount;
            Archon.Instance.SaveGame();
            GameController.RefreshCoinsBalance();
            AudioManager.Instance.PlaySound(AudioManager.SFX_COINS);
            GameController.SpawnTextFloater("+ " + (amount/2) + " coins", Cards[card1].transform.localPosition);
            GameController.SpawnTextFloater("+ " + (amount/2) + " coins", Cards[card2].transform.localPosition);
        }
        else
        {
            AudioManager.Instance.PlaySound(AudioManager.SFX_CRUNCH);
            // The cookie award is 15 plus the evolution capped at 50; for example, evolution 70
            // gives 65. GameController.LastDC is halved so that each card's floater shows one
            // half.
            GameController.UpdateCookies(true, 15 + (data.CurrentEvolution > 50 ? 50 : data.CurrentEvolution), 0);
            GameController.SpawnTextFloater(GameController.LastDC / 2, Cards[card1].transform.localPosition);
            GameController.SpawnTextFloater(GameController.LastDC / 2, Cards[card2].transform.localPosition);
        }

    }

    void EndGame()
    {
        // Hiding the dialog ends the game; its state is reset only by the next StartGame call.
        Show(false);
    }
}
