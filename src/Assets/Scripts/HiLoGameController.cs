/*
 * Plays a higher-or-lower game on item ids across six cards. Each button press deals the next card
 * and compares its id with the previous one. A wrong guess, or a right guess on the sixth card,
 * ends the round in Finished, which pays from the Coins ladder, saves, refreshes the balance and
 * closes the dialog. Current and LastChosen carry the round's state between presses.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class HiLoGameController : DialogController 
{
    public Image[] Cards;
    public GameObject[] Fronts;
    public Button HigherButton, LowerButton;
    public TextMeshProUGUI Winnings;

    /// <summary>
    /// Coin value for each card position. Cards and Fronts need at least six entries to cover
    /// indices 0 to 5.
    /// </summary>
    int[] Coins = new int[] {
            1, 5, 10, 15, 20, 25
        };

    int Current;
    int LastChosen;

    static GameController _GameController = null;
    static GameController GameController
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

    public void StartGame()
	{
        HigherButton.interactable = true;
        LowerButton.interactable = true;

        Current = 0;

        // Card 0 is skipped because it is dealt face up just below.
        for (int i = 1; i < Fronts.Length; i++)
            Fronts[i].SetActive(false);

        LastChosen = UnityEngine.Random.Range(0, ItemsManager.MAX_ITEMS);
        CardController cc = Cards[Current].GetComponent<CardController>();
        cc.Set((eItem)LastChosen, Coins[Current].ToString());
        Fronts[Current].SetActive(true);
        Winnings.text = string.Empty;
	}

	public void HigherPressed()
	{
        Current++;

        int chosen = UnityEngine.Random.Range(0, ItemsManager.MAX_ITEMS);

        // A repeated id is rerolled only once, so a tie can still occur, and a tie loses with
        // either button.
        if (chosen == LastChosen) chosen = UnityEngine.Random.Range(0, ItemsManager.MAX_ITEMS);

        CardController cc = Cards[Current].GetComponent<CardController>();
        cc.Set((eItem)chosen, Coins[Current].ToString());
        Fronts[Current].SetActive(true);

        // Higher means a larger item index. Only the sixth card (Current 5) wins the round; a
        // right guess before that just continues it.
        if (Current >= 5 && chosen > LastChosen)
        {
            Finished(true);
        }

        else if (chosen <= LastChosen)
        {
            Finished(false);
        }

        LastChosen = chosen;

        AudioManager.Instance.PlaySound(AudioManager.SFX_TAP2);
    }

    public void LowerPressed()
	{
        Current++;

        int chosen = UnityEngine.Random.Range(0, ItemsManager.MAX_ITEMS);

        if (chosen == LastChosen) chosen = UnityEngine.Random.Range(0, ItemsManager.MAX_ITEMS);

        CardController cc = Cards[Current].GetComponent<CardController>();
        cc.Set((eItem)chosen, Coins[Current].ToString());
        Fronts[Current].SetActive(true);

        // Mirror of HigherPressed: a smaller index is right, and an equal or larger one loses.
        if (Current >= 5 && chosen < LastChosen)
        {
            Finished(true);
        }

        else if (chosen >= LastChosen)
        {
            Finished(false);
        }

        LastChosen = chosen;

        AudioManager.Instance.PlaySound(AudioManager.SFX_TAP2);
    }

    void Finished(bool won)
	{
        var data = Archon.Instance.GameData;

        // The payout is Coins[Current-1]. A win forces Current to 6 and pays 25. A loss pays the
        // previous card's value, so missing the first guess (Current 1) still pays 1.
        if (won) Current = 6;

        data.CoinBalance += Coins[Current-1];

        Winnings.text = "Congratulations you won " + Coins[Current-1] + " coins!";

        Archon.Instance.SaveGame();

        GameController.RefreshCoinsBalance();

        if (won)
        {
            AudioManager.Instance.PlaySound(AudioManager.SFX_WON);
        }
        else
        {
            AudioManager.Instance.PlaySound(AudioManager.SFX_WRONG);
        }
        AudioManager.Instance.PlaySound(AudioManager.SFX_COINS);

        // Stops any further press from pushing Current past the last card before the dialog
        // closes.
        HigherButton.interactable = false;
        LowerButton.interactable = false;

        Utils.RunAfterDelay(this, 2, () => {
            // Close the dialog after period
            Show(false);
        });
    }
}
