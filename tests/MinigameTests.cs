/*
 * Checks the timed events and the minigames that evolutions open: random events, the cookie
 * shower, the UFO, the card game, hi-lo, memory, munch, the pole game and the reels. The
 * constructor dismisses the intro and marks every achievement earned, so coin balances change only
 * through the games themselves. Tests set the evolution and item counts directly, then open a game
 * through its button with OpenMinigame and play it with commands. Draws fixes what the game's next
 * random draws will be, and Paid measures what a single press paid once the frame of production
 * after it is removed. Near compares cookie amounts with a tolerance that grows with their size.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Random = UnityEngine.Random;

public class MinigameTests : GameTest
{
    public MinigameTests()
    {
        // The short wait after the intro lets the first frame finish before the tests change
        // GameData.
        Play("IntroDialog.Show 0", "wait 0.1");
        for (int i = 0; i < Data.AchievementUnlocks.Count; i++)
        {
            Data.AchievementUnlocks[i] = true;
        }
    }

    public override void Dispose()
    {
        // WebOnly is static and the cookie shower test turns it on, so it is turned off before the
        // shared teardown.
        Archon.WebOnly = false;
        base.Dispose();
    }

    // Seeds the generator so that the game's next draws of Random.Range(0, n) give these values.
    static void Draws(int n, params int[] values)
    {
        // Seeds from 1 upward until one makes Range(0, n) return the values in order, then seeds
        // again so the game replays that same sequence; it only works if the game's next draws use
        // the same n and nothing else draws first. For example, Draws(13, 0) finds a seed whose
        // first Range(0, 13) is 0.
        int seed = 1;
        for (; ; seed++)
        {
            Random.InitState(seed);
            if (values.All(v => Random.Range(0, n) == v))
            {
                break;
            }
        }
        Random.InitState(seed);
    }

    double SetGrandmas(int count)
    {
        // Recalculate runs right away so the CPS returned already includes the new grandmas.
        Data.ItemCounts[(int)eItem.Grandma] = count;
        Game.Recalculate();
        return Game.CPS;
    }

    /// <summary>
    /// Set by Paid, so a test can check what the paying press showed.
    /// </summary>
    List<string> Shown;

    // What a press paid, less the frame of production after it; Shown holds what it showed.
    double Paid(string press)
    {
        double before = Data.Cookies;
        Shown = Play(press);
        // Play runs a frame after the command, so one frame of CPS is taken off to leave only the
        // press's payout.
        return Data.Cookies - before - Game.CPS * PlayerLoop.FrameTime;
    }

    void OpenMinigame(int evolution, GameObject button, string start)
    {
        // Sets the evolution the game needs, then asks the game to show its buttons; the button
        // must show, the start command must open a dialog, and the button must then be hidden.
        Data.CurrentEvolution = evolution;
        Game.CheckAndShowMinigames();
        Assert.True(button.activeSelf);
        Assert.Contains(Play(start), l => l.EndsWith(" opened"));
        Assert.False(button.activeSelf);
    }

    static void Near(double expected, double actual)
    {
        // The tolerance is the larger of 1e-3 and a millionth of the expected value, so an
        // expected 3e6 allows an error of 3.
        Assert.Equal(expected, actual, Math.Max(1e-3, Math.Abs(expected) * 1e-6));
    }

    static void ArmRandomEvent()
    {
        // Sets the private static countdown to 0.01 seconds, so an event is due within the next
        // short wait.
        typeof(RandomEventsManager).GetField("NextEventTimer", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0.01f);
    }

    // 18: an event starts when its time comes, changes its item's production, shows it and ends
    [Fact]
    public void RandomEventFiresAppliesItsEffectAndEnds()
    {
        // 2e6 total cookies clears the million the events need, and ten grandmas give the event an
        // item to target.
        Data.TotalCookies = 2e6;
        SetGrandmas(10);
        // A short wait first, so the grandma CPS is read before any event changes it.
        Play("wait 0.02");
        double cps = ItemsManager.GetItemCPS((int)eItem.Grandma);
        ArmRandomEvent();
        var shown = Play("wait 0.04");

        var progress = Assert.Single(Data.RandomEvents);
        var evt = RandomEventsManager.GetRandomEvent(progress.ID);
        Assert.Equal(eItem.Grandma, evt.Target);
        Assert.Contains(shown, l => l.Contains("<b>" + evt.Name + "</b>"));
        // An effect below 1 counts as a curse, any other as a blessing.
        Assert.Equal(evt.Effect < 1 ? 1 : 0, Data.Curses);
        Assert.Equal(evt.Effect < 1 ? 0 : 1, Data.Blessings);
        // The targeted item's CPS is multiplied by the effect while the event lasts.
        Near(cps * evt.Effect, ItemsManager.GetItemCPS((int)eItem.Grandma));
        Sprite sprite = Game.RandomEventEffect.Sprites[RandomEventsManager.GetEffectIndex(evt.Effect)];
        Assert.True(Game.RandomEventEffect.gameObject.activeSelf);
        Assert.Same(sprite, Game.RandomEventEffect.GetComponent<Image>().sprite);
        ItemController row = Game.Canvas.GetComponentsInChildren<ItemController>()[(int)eItem.Grandma];
        Assert.True(row.EventIcon.gameObject.activeSelf);

        // The event's remaining time is cut to 0.01, so it ends within the next wait and the CPS
        // returns to what it was.
        progress.Timer = 0.01f;
        Play("wait 0.04");
        Assert.Empty(Data.RandomEvents);
        Assert.False(row.EventIcon.gameObject.activeSelf);
        Near(cps, ItemsManager.GetItemCPS((int)eItem.Grandma));
    }

    // 18: no event without a million cookies and an owned item; taps wear curses down, not blessings
    [Fact]
    public void RandomEventsNeedCookiesAndItemsAndTapsShortenCurses()
    {
        // Cookies without any owned item give no event, and 515 shows that ten grandmas with one
        // cookie short of a million give none either.
        Data.TotalCookies = 2e6;
        ArmRandomEvent();
        Play("wait 0.04");
        Assert.Empty(Data.RandomEvents);
        Data.TotalCookies = 999999;
        SetGrandmas(10);
        ArmRandomEvent();
        Play("wait 0.04");
        Assert.Empty(Data.RandomEvents);

        // Events 5 and 2 start with 100 seconds; the checks rely on 5 being a curse and 2 a
        // blessing.
        Data.RandomEvents.Add(new RandomEventsManager.RandomEventProgress(5, 100));
        Data.RandomEvents.Add(new RandomEventsManager.RandomEventProgress(2, 100));
        Play("GameController.CookiePressed", "GameController.CookiePressed");
        // Two taps take 2 seconds off the curse only, and 0.04 seconds of time pass for both;
        // checked to three decimal places.
        Assert.Equal(98 - 0.04, Data.RandomEvents[0].Timer, 3);
        Assert.Equal(100 - 0.04, Data.RandomEvents[1].Timer, 3);
    }

    // 19: a cookie shower on the web: tapped cookies pay 30 seconds of production, the rest fall away
    [Fact]
    public void CookieShowerPaysForTappedCookies()
    {
        // The cookie shower only comes when the game runs as web.
        Archon.WebOnly = true;
        double cps = SetGrandmas(100);
        // Session time just under 240 seconds, so the wait crosses the moment the shower starts.
        Game.SessionTime = 239.99f;
        Assert.Contains(Play("wait 0.02"), l => l.Contains("Cookie Shower!"));
        Assert.True(Game.UIBlockerPanel.activeSelf);
        Assert.Equal(21, Game.Canvas.GetComponentsInChildren<CookieShowerController>().Length);

        // A tapped shower cookie pays 30 seconds of production and removes that cookie, leaving
        // 20.
        Near(cps * 30, Paid("CookiePrefab#0.CookiePressed"));
        Assert.Equal(20, Game.Canvas.GetComponentsInChildren<CookieShowerController>().Length);
        // After 15 seconds the remaining cookies have fallen away and the blocking panel is gone.
        Play("wait 15");
        Assert.Empty(Game.Canvas.GetComponentsInChildren<CookieShowerController>());
        Assert.False(Game.UIBlockerPanel.activeSelf);
    }

    // 20: after an evolution the UFO comes at 320 seconds and pays 100 seconds plus 5 per evolution
    [Fact]
    public void UfoPaysWhenTapped()
    {
        Data.CurrentEvolution = 2;
        double cps = SetGrandmas(100);
        // Session time just under 320 seconds, so the wait crosses the UFO's moment.
        Game.SessionTime = 319.99f;
        List<string> shown = Play("wait 0.02");
        Assert.Contains(shown, l => l.Contains("UFO!"));
        Assert.Contains("UFOEvent shown", shown);
        // 100 seconds plus 5 for each of the 2 evolutions gives 110 seconds of production.
        Near(cps * 110, Paid("UFOEvent.Pressed"));
        // Execute is used directly, since Play would fail on the error line a second press
        // returns.
        Assert.Equal(new[] { "! UFOEvent is hidden" }, Player.Execute("UFOEvent.Pressed"));
    }

    // 21: the fortune card game comes once an item is unlocked, and gives one unlocked item free, whatever the buy amount
    [Fact]
    public void CardGameAwardsAFreeItem()
    {
        Data.CurrentEvolution = 2;
        // With no item unlocked the card button stays hidden even at evolution 2.
        Game.CheckAndShowMinigames();
        Assert.False(Game.CardButton.activeSelf);
        Data.ItemUnlocks[0] = Data.ItemUnlocks[1] = true;
        // The buy amount is set to 10 to show the free item still comes as one.
        Play("GameController.SetBuyAmount 10");
        OpenMinigame(2, Game.CardButton, "GameController.StartCardGame");
        var shown = Play("CardGameController.CardPressed 1");
        // The won item is the only one with a count of 1, and the total count must be 1.
        int won = Data.ItemCounts.FindIndex(c => c == 1);
        Assert.Equal(1, Data.ItemCounts.Sum());
        Assert.Contains("[CardGame/Cards[1]/TurnedPanel/Title] Free " + ItemsManager.GetItem(won).Name + "!", shown);
        // The free item costs nothing, so no cookies are recorded as spent.
        Assert.Equal(0, Data.SpentCookies);
        Assert.Contains("CardGame closed", Play("wait 2.1"));
    }

    // 22: hi-lo: five right guesses win 25 coins
    [Fact]
    public void HiLoPaysForRightGuesses()
    {
        // The first card is drawn as 0, the lowest of 13, so every following card from 1 to 5 is
        // higher.
        Draws(13, 0);
        OpenMinigame(5, Game.HiLoButton, "GameController.StartHiLoGame");
        for (int card = 1; card <= 5; card++)
        {
            Draws(13, card);
            Play("HiLoGameController.HigherPressed");
        }
        // Five right guesses at 5 coins each give 25.
        Assert.Equal(25, Data.CoinBalance);
        Assert.Contains("[HiLoGame/Winnings] Congratulations you won 25 coins!", Play("show HiLoGame"));
        Assert.Contains("HiLoGame closed", Play("wait 2.1"));
    }

    // 22: a wrong guess, the last one too, ends the game with the last right card's coins
    [Fact]
    public void HiLoWrongGuessEndsTheGame()
    {
        // Starting from 6, the cards 9, 7, 10 and 8 each make the chosen guess right, so four
        // guesses pay 20 coins.
        Draws(13, 6);
        OpenMinigame(5, Game.HiLoButton, "GameController.StartHiLoGame");
        foreach (int card in new[] { 9, 7, 10, 8 })
        {
            Draws(13, card);
            Play(card > 8 ? "HiLoGameController.HigherPressed" : "HiLoGameController.LowerPressed");
        }
        // 11 after 8 makes the last guess, lower, wrong; the game ends with the 20 coins already
        // won and the buttons switched off.
        Draws(13, 11);
        Assert.Contains("[HiLoGame/Winnings] Congratulations you won 20 coins!", Play("HiLoGameController.LowerPressed"));
        Assert.Equal(20, Data.CoinBalance);
        Assert.Equal(new[] { "! HiLoGame/HigherButton is switched off" }, Player.Execute("HiLoGameController.HigherPressed"));
    }

    // 23: memory: each pair pays 2 coins or 15 seconds of production plus one per evolution; all twelve end it
    [Fact]
    public void MemoryPaysForEachPair()
    {
        double cps = SetGrandmas(100);
        OpenMinigame(8, Game.MemoryGameButton, "GameController.StartMemoryGame");
        // The 24 card indexes are grouped by their icon into the 12 pairs.
        var pairs = Enumerable.Range(0, 24).GroupBy(i => Game.MemoryGame.Cards[i].Icon.sprite).Select(g => g.ToArray()).ToList();
        Assert.Equal(12, pairs.Count);
        Play("MemoryGameController.ButtonPressed " + pairs[0][0]);
        // The draw made with 9 gives the cookie payout: 15 seconds plus 8 for evolution 8 is 23
        // seconds of production.
        Draws(10, 9);
        Near(cps * 23, Paid("MemoryGameController.ButtonPressed " + pairs[0][1]));
        Assert.True(Game.MemoryGame.Cards[pairs[0][1]].TurnedPanel.activeSelf);
        foreach (int[] pair in pairs.Skip(1))
        {
            Play("MemoryGameController.ButtonPressed " + pair[0]);
            // The draw made with 0 gives the 2-coin payout, so the other 11 pairs pay 22 coins.
            Draws(10, 0);
            Play("MemoryGameController.ButtonPressed " + pair[1]);
        }
        Assert.Equal(22, Data.CoinBalance);
        // The game closes shortly after its twelfth pair.
        Play("wait 0.1");
        Assert.False(Game.MemoryGame.gameObject.activeSelf);
    }

    // 23: two different cards pay nothing and turn back; no third card turns meanwhile
    [Fact]
    public void MemoryMismatchTurnsBack()
    {
        SetGrandmas(100);
        OpenMinigame(8, Game.MemoryGameButton, "GameController.StartMemoryGame");
        MatchCardController[] cards = Game.MemoryGame.Cards;
        // b is the first card that does not match card 0, and c3 is card 0's partner.
        int a = 0, b = Array.FindIndex(cards, c => c.Icon.sprite != cards[0].Icon.sprite);
        int c3 = Array.FindIndex(cards, c => c.Icon.sprite == cards[0].Icon.sprite && c != cards[0]);
        Play("MemoryGameController.ButtonPressed " + a);
        Near(0, Paid("MemoryGameController.ButtonPressed " + b));
        // A third card pressed while two unmatched cards are still up must not turn.
        Play("MemoryGameController.ButtonPressed " + c3);
        Assert.True(cards[a].TurnedPanel.activeSelf && cards[b].TurnedPanel.activeSelf);
        Assert.False(cards[c3].TurnedPanel.activeSelf);
        // After 0.6 seconds both unmatched cards are face down again, and no coins were paid.
        Play("wait 0.6");
        Assert.False(cards[a].TurnedPanel.activeSelf || cards[b].TurnedPanel.activeSelf);
        Assert.Equal(0, Data.CoinBalance);
    }

    // 24: munch: good cookies pay 2 coins or 15 seconds plus one per evolution, and show it; the second rotten one ends it;
    // the next game starts afresh
    [Fact]
    public void MunchPaysForGoodCookiesUntilTwoRotten()
    {
        double cps = SetGrandmas(100);
        // A fixed seed keeps the run of good and rotten cookies the same on every test run.
        Random.InitState(5);
        for (int game = 0; game < 2; game++)
        {
            // last_munch is removed before each game so the button can be shown and the game
            // started again.
            Data.Options.Remove("last_munch");
            OpenMinigame(12, Game.MunchGameButton, "GameController.StartMunchGame");
            Assert.All(Game.MunchGame.Cookies, c => Assert.True(c.gameObject.activeSelf && c.color == new Color(1f, 1f, 1f)));
            int rotten = 0, munched = 0;
            for (int i = 0; rotten < 2; i++)
            {
                Assert.True(Game.MunchGame.gameObject.activeSelf);
                float coins = Data.CoinBalance;
                double paid = Paid("MunchGameController.ButtonPressed " + i);
                // A rotten cookie stays on screen and turns green-grey; a good one is hidden once
                // eaten.
                if (Game.MunchGame.Cookies[i].gameObject.activeSelf)
                {
                    rotten++;
                    Assert.Equal(new Color(0.4f, 0.8f, 0.6f), Game.MunchGame.Cookies[i].color);
                    Near(0, paid);
                    Assert.Equal(coins, Data.CoinBalance);
                }
                else
                {
                    munched++;
                    // A good cookie pays either 2 coins or 27 seconds of production, 15 plus 12
                    // for evolution 12, and its label shows whichever was paid.
                    Near(Data.CoinBalance == coins + 2 ? 0 : cps * 27, paid);
                    Assert.Contains(Shown, l => l.EndsWith("] + " + (Data.CoinBalance == coins + 2 ? "2 coins" : Utils.NumberToString(cps * 27))));
                }
            }
            Assert.True(munched > 0);
            // The game closes after the second rotten cookie, and the second loop checks that the
            // next game starts with every cookie shown and white again.
            Play("wait 0.1");
            Assert.False(Game.MunchGame.gameObject.activeSelf);
        }
    }

    // 25: pole: stopping each of the six grannies high enough wins 30 coins
    [Fact]
    public void PoleGamePaysForSixStops()
    {
        OpenMinigame(20, Game.PoleGameButton, "GameController.StartPoleGame");
        for (int stage = 0; stage < 6; stage++)
        {
            // Waiting 0.8 seconds before each stop lets the granny rise high enough; six good
            // stops pay 30 coins.
            Play("wait 0.8", "PoleGameController.ButtonPressed");
        }
        Assert.Equal(30, Data.CoinBalance);
        Assert.Contains("PoleGame closed", Play("wait 2.1"));
    }

    // 25: stopping a granny too low ends the game with the coins of the stages passed; the next game can be played
    [Fact]
    public void PoleGameEarlyStopEndsIt()
    {
        OpenMinigame(20, Game.PoleGameButton, "GameController.StartPoleGame");
        // The third stop comes after only 0.5 seconds, too low, so the game ends with 2 coins and
        // its stop button switched off.
        Play("wait 0.8", "PoleGameController.ButtonPressed", "wait 0.8", "PoleGameController.ButtonPressed", "wait 0.5", "PoleGameController.ButtonPressed");
        Assert.Equal(2, Data.CoinBalance);
        Assert.Equal(new[] { "! PoleGame/StopButton is switched off" }, Player.Execute("PoleGameController.ButtonPressed"));
        Assert.Contains("PoleGame closed", Play("wait 2.1"));

        // last_pole is removed so the game can be opened again, and its stop button must work in
        // the new game.
        Data.Options.Remove("last_pole");
        OpenMinigame(20, Game.PoleGameButton, "GameController.StartPoleGame");
        Assert.True(Game.PoleGame.StopButton.interactable);
    }

    // 26: the one-arm bandit: a coin a spin; a winning spin lines up one item and pays 30 seconds on each reel
    [Fact]
    public void ReelsWinningSpinPaysOnEveryReel()
    {
        double cps = SetGrandmas(100);
        // Three coins, so a spin can be paid for; the short wait lets the reels button appear.
        Data.CoinBalance = 3;
        Play("wait 0.02");
        Assert.True(Game.ReelsButton.activeSelf);
        Assert.Contains("ReelsGame opened", Play("GameController.ShowReelsGame"));
        // A draw of 0 on a range of 5 makes the spin a winning one.
        Draws(5, 0);
        double before = Data.Cookies;
        // The spin costs one coin, leaving 2.
        Assert.Contains("[ReelsGame/BalanceText] 2", Play("ReelsGameController.Spin"));
        Play("wait 3.2");
        // Five reels at 30 seconds each pay 150 seconds of production; 3.22 seconds of normal
        // production over the waits are taken off.
        Near(cps * 150, Data.Cookies - before - cps * 3.22);
        Assert.Equal(Utils.NumberToString(cps * 150), Game.ReelsGame.WinningsText.text);
        // The middle image of each reel, index r × 3 + 1, shows the same item on all five.
        Assert.Single(Enumerable.Range(0, 5).Select(r => Game.ReelsGame.ReelImages[r * 3 + 1].sprite).Distinct());
    }

    // 26: a losing spin costs its coin and pays nothing; without coins the reels do not spin; reopened, they show the coins
    [Fact]
    public void ReelsLosingSpinAndNoCoins()
    {
        double cps = SetGrandmas(100);
        Data.CoinBalance = 1;
        Play("wait 0.02", "GameController.ShowReelsGame");
        // A draw of 1 makes the spin lose, so only the 3.22 seconds of normal production are
        // added.
        Draws(5, 1);
        double before = Data.Cookies;
        Play("ReelsGameController.Spin", "wait 3.2");
        Near(0, Data.Cookies - before - cps * 3.22);
        Assert.Equal("0", Game.ReelsGame.WinningsText.text);
        // Reels 0 and 4 show different middle images on a losing spin.
        Assert.NotSame(Game.ReelsGame.ReelImages[1].sprite, Game.ReelsGame.ReelImages[13].sprite);
        Assert.Equal(0, Data.CoinBalance);
        // With no coins left a spin does nothing, so no balance line is shown.
        Assert.DoesNotContain(Play("ReelsGameController.Spin"), l => l.Contains("BalanceText"));
        Assert.Equal(0, Data.CoinBalance);

        // Hiding the game and opening it again shows the coin balance as it is now.
        Assert.Contains("ReelsGame closed", Play("ReelsGameController.Show 0", "wait 1"));
        Data.CoinBalance = 10;
        Assert.Contains("[ReelsGame/BalanceText] 10", Play("GameController.ShowReelsGame"));
    }
}
