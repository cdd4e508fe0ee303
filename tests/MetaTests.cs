/*
 * Checks the game's meta features: the coin shop, evolving and its insurance, achievements, stats,
 * settings, hints, offline earnings, the daily bonus, help, exit and the debug panel. Each test
 * starts from the fresh run GameTest builds, and its first Play begins with IntroDialog.Show 0.
 * Tests often write GameData fields directly to reach a state quickly, then drive the game with
 * command strings and assert on the lines shown and on GameData. SaveAt writes a save that
 * Player.Start reads back, so a test can restart the game as if time had passed. Playing and
 * Played inspect the AudioManager's sources to tell whether music or a sound effect is on.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class MetaTests : GameTest
{
    // Saves as the game does, but with the save time given.
    void SaveAt(DateTime time)
    {
        // Player.Start measures the time away from this field, so setting it 30 minutes back makes
        // a restart report 30 minutes offline.
        Data.SaveTime = time;
        MemoryStream ms = new MemoryStream();
        // The whole GameData object is binary-serialized, so every field set before this call,
        // including item counts and unlocks, survives the restart.
        new BinaryFormatter().Serialize(ms, Data);
        // The bytes are stored as Base64 under the "save" key, because PlayerPrefs holds text.
        PlayerPrefs.SetString("save", Convert.ToBase64String(ms.ToArray()));
    }

    /// <summary>
    /// The tests expect about -451 once a dialog has slid in and about 450 once it has been tapped
    /// away.
    /// </summary>
    static float SlideX(Component dialog)
    {
        return dialog.GetComponent<RectTransform>().anchoredPosition.x;
    }

    static bool Playing(int clip)
    {
        // Needs a source that both holds the clip and is playing now, so music that has been
        // turned off reads false.
        return AudioManager.Instance.GetComponentsInChildren<AudioSource>().Any(s => s.clip == AudioManager.Instance.AudioClips[clip] && s.isPlaying);
    }

    static bool Played(int clip)
    {
        // Does not check isPlaying, so a short sound that has already finished still counts as
        // long as its source keeps the clip.
        return AudioManager.Instance.GetComponentsInChildren<AudioSource>().Any(s => s.clip == AudioManager.Instance.AudioClips[clip]);
    }

    // A coin purchase is answered unpaid; paid, each press gives one pack; the free ad row grants 5 coins.
    [Fact]
    public void CoinShopPaysOnlyWhenTheStorePaysAndTheAdGivesFiveCoins()
    {
        // Rows 0 and 1 are asserted by their label lines, which the purchase steps below depend
        // on.
        List<string> shown = Play("IntroDialog.Show 0", "GameController.ShowCoinShopDialog");
        Assert.Contains("CoinsShopDialog opened", shown);
        Assert.Contains("[ShopItemPrefab#0/Name] 5 Coins", shown);
        Assert.Contains("[ShopItemPrefab#1/Name] 100 Coins", shown);

        // The store does not pay yet, as GameTest set it, so both presses must leave coins and
        // cookies at zero; the wait gives any store answer time to arrive.
        Play("ShopItemPrefab#1.BuyPressed", "ShopItemPrefab#4.BuyPressed", "wait 0.2");
        Assert.Equal(0f, Data.CoinBalance);
        Assert.Equal(0.0, Data.Cookies);

        // The coin achievements taken, so that only the packs pay
        for (int i = 0; i < Data.AchievementUnlocks.Count; i++)
        {
            Data.AchievementUnlocks[i] = true;
        }
        // From here a purchase completes, so two presses of the 100-coin row must give 200 with no
        // achievement coins added.
        UnityPurchasing.StorePays = true;
        Play("ShopItemPrefab#1.BuyPressed", "ShopItemPrefab#1.BuyPressed", "wait 0.2");
        Assert.Equal(200f, Data.CoinBalance);

        // Row 0 is the free ad row: 200 + 5 = 205, and the dialog's balance label must show the
        // new figure at once.
        shown = Play("ShopItemPrefab#0.BuyPressed");
        Assert.Equal(205f, Data.CoinBalance);
        Assert.Contains("[CoinsShopDialog/Balance] 205", shown);
    }

    // Evolving asks twice, resets the run and raises the evolution with its bonuses.
    [Fact]
    public void EvolveConfirmsTwiceResetsAndGivesBonuses()
    {
        // 3e12 banked cookies is enough for one evolve to go from evolution 0 to 2, as checked
        // below.
        Data.Cookies = 3e12;
        Data.TotalCookies = 3e12;
        // Item 0 is bought so the reset has something to clear; the first EvolvePressed only asks
        // again, leaving evolution 0 and one item.
        List<string> shown = Play("IntroDialog.Show 0", "GameController.BuyItem 0", "GameController.ShowEvolutionPopup", "EvolveDialogController.EvolvePressed");
        Assert.Contains("EvolveDialog opened", shown);
        Assert.Contains(shown, l => l.StartsWith("[EvolveDialog/Description] Click the Evolve Now button again"));
        Assert.Equal(0, Data.CurrentEvolution);
        Assert.Equal(1, Data.ItemCounts[0]);

        // The second press evolves; the wait lets the dialog close before the checks.
        shown = Play("EvolveDialogController.EvolvePressed", "wait 0.1");
        Assert.Contains("EvolveDialog closed", shown);
        Assert.Equal(2, Data.CurrentEvolution);
        Assert.Equal(0.0, Data.Cookies);
        Assert.Equal(0.0, Data.TotalCookies);
        Assert.Equal(0, Data.ItemCounts[0]);
        Assert.True(Game.EvolveEffect.activeSelf);
        // Costs are recomputed for the new evolution, so item 1 shows 96 right after the reset.
        Assert.Contains("[ItemPrefab#1/Cost] 96", shown);

        Play("GameController.CookiePressed");
        // With evolution 2 one tap is expected to give 1.2 cookies, within 1e-6.
        Assert.Equal(1.2, Data.Cookies, 1e-6);
    }

    // Insurance keeps 30% of the banked cookies, protection keeps them all and goes first.
    [Fact]
    public void InsuranceKeepsThirtyPercentAndProtectionKeepsAll()
    {
        Data.Cookies = 1e12;
        Data.TotalCookies = 1e12;
        // With the insurance timer at -100 the dialog offers 30% protection; after evolving that
        // value must have changed, since the insurance is used.
        Data.PowerupTimers[(int)ePowerup.EvolutionInsurance] = -100f;
        List<string> shown = Play("IntroDialog.Show 0", "GameController.ShowEvolutionPopup");
        Assert.Contains(shown, l => l.Contains("30% of your banked cookies are protected"));
        Play("EvolveDialogController.EvolvePressed", "EvolveDialogController.EvolvePressed", "wait 0.1");
        Assert.Equal(1, Data.CurrentEvolution);
        // 30% of 1e12 is 3e11, checked to within one cookie.
        Assert.Equal(3e11, Data.Cookies, 1.0);
        Assert.NotEqual(-100f, Data.PowerupTimers[(int)ePowerup.EvolutionInsurance]);

        // The second round starts from evolution 1 and overwrites the 3e11 left from the first.
        Data.Cookies = 2.5e12;
        Data.TotalCookies = 2.5e12;
        Data.PowerupTimers[(int)ePowerup.EvolutionInsurance] = -100f;
        // With both timers set the dialog reports full protection, and 193 checks that the
        // insurance timer is left at -100.
        Data.PowerupTimers[(int)ePowerup.EvolutionProtection] = -100f;
        shown = Play("GameController.ShowEvolutionPopup");
        Assert.Contains(shown, l => l.Contains("All of your banked cookies are protected"));
        Play("EvolveDialogController.EvolvePressed", "EvolveDialogController.EvolvePressed", "wait 0.1");
        Assert.Equal(2, Data.CurrentEvolution);
        Assert.Equal(2.5e12, Data.Cookies, 1.0);
        Assert.Equal(-100f, Data.PowerupTimers[(int)ePowerup.EvolutionInsurance]);
    }

    // An achievement unlocks, pops up, pays coins, is listed, and can be shared.
    [Fact]
    public void AchievementUnlocksPopsUpPaysIsListedAndShared()
    {
        Play("IntroDialog.Show 0");
        // Ten taps make 10 cookies, enough for achievement 0; the 0.6 second wait lets its popup
        // appear.
        List<string> shown = Play(Enumerable.Repeat("GameController.CookiePressed", 10).Append("wait 0.6").ToArray());
        Assert.True(Data.AchievementUnlocks[0]);
        // The achievement pays 2 coins, the same figure its popup text reports.
        Assert.Equal(2f, Data.CoinBalance);
        Assert.Contains("[AchievementPopup/Name] Noob Pants", shown);
        Assert.Contains(shown, l => l.StartsWith("[AchievementPopup/Description] Created 10 cookies. You earned 2 coins"));

        shown = Play("GameController.ShowAchievementsDialog", "wait 0.1");
        Assert.Contains("AchievementsDialog opened", shown);
        Assert.Contains("[Prefab#0/Name] Noob Pants", shown);
        // Achievements not yet earned are listed with a masked name.
        Assert.Contains("[Prefab#1/Name] ????", shown);

        // Sharing prints its request to stdout, so the output is captured rather than read from
        // the shown lines.
        string output = Stdout(() => Play("AchievementPopup.SharePressed"));
        // Sharing signs in first, so the sign-in state changes as a side effect.
        Assert.True(FB.IsLoggedIn);
        Assert.Contains("ShareLink https://apps.facebook.com/cookieclickerstw Cookie Clicker Save the World Achievement Unlocked!: I just unlocked Noob Pants - Created 10 cookies.", output);
    }

    // The stats dialog shows the numbers kept in GameData.
    [Fact]
    public void StatsShowTheGameData()
    {
        Data.CurrentEvolution = 3;
        Data.LifetimeCookies = 2.5e9;
        Data.LifetimeCookiesTapped = 4321;
        Data.TotalCookies = 1234;
        Data.Blessings = 7;
        Data.AchievementUnlocks[1] = true;
        Data.ItemCounts[0] = 2;
        // Recalculate is called so values derived from ItemCounts are current before the dialog
        // reads them.
        Game.Recalculate();
        List<string> shown = Play("IntroDialog.Show 0", "GameController.ShowStatsPressed");
        Assert.Contains("StatsDialog opened", shown);
        string stats = shown.Single(l => l.StartsWith("[StatsDialog/Stats]"));
        Assert.Contains("Total evolutions:</b> 3.", stats);
        Assert.Contains("Evolution base multiplier:</b> 30", stats);
        Assert.Contains("Lifetime cookies created:</b> 2.5 billion.", stats);
        // Counts are printed with thousands separators, and large values in words, as 2.5e9 prints
        // as "2.5 billion".
        Assert.Contains("Lifetime cookies tapped:</b> 4,321.", stats);
        // Only achievement 1 was set, so the count is 1 out of the total AchsManager reports.
        Assert.Contains("Total achievements earned:</b> 1 / " + AchsManager.GetAchievementsCount() + ".", stats);
        Assert.Contains("Total cookies created:</b> 1,234.", stats);
        Assert.Contains("Total items owned:</b> 2.", stats);
        Assert.Contains("Total blessings encountered:</b> 7.", stats);
        Assert.Contains("Offline cookie generation percentage:</b> 20%.", stats);
    }

    // The settings toggles change GameData and the audio, and are kept by the save.
    [Fact]
    public void SettingsToggleMusicSoundNotificationsEnergySaverAndAutoBuy()
    {
        Play("IntroDialog.Show 0");
        // Music starts once the intro is dismissed, which makes its later stop observable.
        Assert.True(Playing(AudioManager.SFX_MUSIC));
        // Each press flips one setting: music and sound go off, both notification options go to 0,
        // 60hz goes to 0 and auto_buy to 1.
        Play("GameController.ShowSettings", "SettingsDialogController.MusicButtonPressed", "SettingsDialogController.SoundButtonPressed",
            "SettingsDialogController.HighPriorityButtonPressed", "SettingsDialogController.LowPriorityButtonPressed",
            "SettingsDialogController.EnergySaverButtonPressed", "SettingsDialogController.AutoBuyButtonPressed");
        Assert.False(Data.MusicOn);
        Assert.False(Data.AudioOn);
        Assert.False(Playing(AudioManager.SFX_MUSIC));
        Assert.Equal(0, Data.Options["hi_notes"]);
        Assert.Equal(0, Data.Options["lo_notes"]);
        Assert.Equal(0, Data.Options["60hz"]);
        Assert.Equal(1, Data.Options["auto_buy"]);
        // With 60hz off the frame rate target drops to 30.
        Assert.Equal(30, Application.targetFrameRate);

        // 20 total cookies unlock achievement 0 and item 0 during the wait, but with notifications
        // off neither the popup nor the notification dialog may appear.
        Data.TotalCookies = 20;
        Play("GameController.CookiePressed", "wait 1");
        // Sound is off, so no source may even have been given the crunch clip.
        Assert.False(Played(AudioManager.SFX_CRUNCH));
        Assert.True(Data.AchievementUnlocks[0]);
        Assert.True(Data.ItemUnlocks[0]);
        Assert.False(Game.AchievementPopup.gameObject.activeSelf);
        Assert.False(Game.NotificationDialog.gameObject.activeSelf);

        Assert.Contains("SettingsDialog closed", Play("SettingsDialogController.BackButtonPressed", "wait 0.1"));
        // Restarting reads the save back, so the settings must still be off and the frame rate
        // still 30.
        Player.Start();
        Assert.False(Data.MusicOn);
        Assert.False(Playing(AudioManager.SFX_MUSIC));
        Assert.Equal(30, Application.targetFrameRate);
        // Turning music and sound back on restarts the music, and a tap now plays the crunch.
        Play("GameController.ShowSettings", "SettingsDialogController.MusicButtonPressed", "SettingsDialogController.SoundButtonPressed", "GameController.CookiePressed");
        Assert.True(Playing(AudioManager.SFX_MUSIC));
        Assert.True(Played(AudioManager.SFX_CRUNCH));
    }

    // The low-cookies hint and the notification dialog slide in and are tapped away.
    [Fact]
    public void LowCookiesHintAndNotificationSlideInAndAreTappedAway()
    {
        // The private static time of the last hint is set to the earliest date, so the hint is not
        // held back by a recent one.
        typeof(HintManager).GetField("LastCookieHintTime", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, DateTime.MinValue);
        // Buying item 0 with no cookies raises the low-cookies hint, the pulsing shop button and
        // the not-enough-cookies marker.
        List<string> shown = Play("IntroDialog.Show 0", "GameController.BuyItem 0", "wait 0.3");
        Assert.Contains(shown, l => l.StartsWith("[ExtraNotificationDialog/Message] Low on cookies?."));
        Assert.True(Game.NotEnoughCookies.activeSelf);
        Assert.True(Game.ShopButtonPulse.gameObject.activeSelf);
        Assert.Equal(-451f, SlideX(Game.ExtraNotificationDialog), 1f);

        // A tap slides the dialog away; two seconds let the slide finish, and the marker goes with
        // it.
        Play("ExtraNotificationDialogController.ToggleShow", "wait 2");
        Assert.Equal(450f, SlideX(Game.ExtraNotificationDialog), 1f);
        Assert.False(Game.NotEnoughCookies.activeSelf);

        // 20 total cookies unlock the first item, which shows its own notification within the
        // wait.
        Data.TotalCookies = 20;
        shown = Play("wait 0.5");
        Assert.Contains(shown, l => l.StartsWith("[NotificationDialog/Message] Congratulations, you unlocked Fingers."));
        Assert.Equal(-451f, SlideX(Game.NotificationDialog), 1f);
        Play("NotificationDialogController.ToggleShow", "wait 0.3");
        Assert.Equal(450f, SlideX(Game.NotificationDialog), 1f);
    }

    // A restart after time away pays the offline cookies; watching the ad pays them again.
    [Fact]
    public void OfflineEarningsOnRestartAndTheAdPaysThemAgain()
    {
        Play("IntroDialog.Show 0");
        // Ten of item 1 with items 0 and 1 unlocked give 10 cookies per second, asserted below.
        Data.ItemCounts[1] = 10;
        Data.ItemUnlocks[0] = Data.ItemUnlocks[1] = true;
        // The save is written with a time 30 minutes back, so the restart below counts 30 minutes
        // offline.
        SaveAt(DateTime.Now.AddMinutes(-30));
        IList<string> shown = Player.Start();
        double cps = Game.CPS;
        Assert.Equal(10.0, cps, 1e-9);
        Assert.Contains(shown, l => l.StartsWith("[NotificationDialog/Message] Welcome back, you earned ") && l.Contains(" whilst offline for 30"));
        Assert.Contains("AdRewardDialog opened", shown);
        // The offline pay is expected to be 90 to 91 seconds of production, 900 to 910 cookies at
        // 10 per second.
        Assert.InRange(Data.Cookies, cps * 90, cps * 91);

        double before = Data.Cookies;
        // Accepting the ad pays the same offline amount a second time.
        shown = Play("AdRewardDialogController.YesPressed", "wait 0.1");
        Assert.Contains("AdRewardDialog closed", shown);
        Assert.InRange(Data.Cookies - before, cps * 90, cps * 91);
    }

    // A bonus a day: the bonus dialog pays its bonus, then the granny tapping game pays coins.
    [Fact]
    public void DailyBonusPaysAndTheGrannyGamePaysCoins()
    {
        Play("IntroDialog.Show 0");
        Data.Cookies = 1000;
        Data.ItemCounts[1] = 10;
        // The bonus time is 17 hours back, so the restart offers the daily bonus.
        Data.BonusTime = DateTime.Now.AddHours(-17);
        Play("pause");
        // Only the ten minutes of cookies can be drawn
        BonusManager.Bonus[] bonuses = BonusManager.Bonuses;
        // Only bonus 3 can be drawn; the finally block puts the full list back even if the restart
        // throws, since the list is static.
        BonusManager.Bonuses = new[] { bonuses[3] };
        IList<string> shown;
        try
        {
            shown = Player.Start();
        }
        finally
        {
            BonusManager.Bonuses = bonuses;
        }
        Assert.Contains("BonusDialog opened", shown);
        Assert.True((DateTime.Now - Data.BonusTime).TotalMinutes < 1);
        // Ten minutes of 10 cookies per second is 600 × 10 = 6,000, which the text reports.
        Assert.Equal(bonuses[3].Description + " (6,000).", Game.BonusDialog.Text.text);
        // 1000 held + 6000 bonus + one frame of 10 per second production.
        Assert.Equal(1000 + 6000 + 10 * PlayerLoop.FrameTime, Data.Cookies, 1e-3); // and one frame of production

        // Closing the bonus dialog leads straight into the granny tapping game.
        shown = Play("BonusDialogController.ClosePressed", "wait 0.1");
        Assert.Contains("SkillGame1Dialog opened", shown);
        // Thirty taps, then ten seconds for the game to end and offer COLLECT.
        Play(Enumerable.Repeat("SkillGame1DialogController.GrannyTapped", 30).Append("wait 10").ToArray());
        Assert.Equal("COLLECT", Game.SkillGame1Dialog.ButtonText.text);
        // The prize is read from the text after its "Prize: " prefix.
        int prize = int.Parse(Game.SkillGame1Dialog.Prize.text.Substring("Prize: ".Length));
        Assert.True(prize > 0);
        float coins = Data.CoinBalance;
        // Skipping at this point collects the prize, which must be added to the coins exactly.
        shown = Play("SkillGame1DialogController.SkipButtonPressed", "wait 0.1");
        Assert.Contains("SkillGame1Dialog closed", shown);
        Assert.Equal(coins + prize, Data.CoinBalance);
    }

    // Rate and support open their pages; rating earns its achievement once.
    [Fact]
    public void HelpRateAndSupportOpenTheirPages()
    {
        // Opening a page prints the address to stdout, so the output is captured.
        string output = Stdout(() => Play("IntroDialog.Show 0", "GameController.ShowHelpDialog", "HelpDialogController.RatePressed", "HelpDialogController.VisitSupport"));
        Assert.Contains("OpenURL http://play.google.com/store/apps/details?id=com.talbetro.cookieclickersavetheworld", output);
        Assert.Contains("OpenURL http://www.game-support.example/", output);
        // Rating earns an achievement that pays 10 coins.
        Assert.Equal(10f, Data.CoinBalance);
        // The rate button is hidden afterwards, so the reward cannot be earned twice.
        Assert.False(Game.HelpDialog.RateButton.activeSelf);
    }

    // Escape opens the exit dialog, again closes it; its exit button quits.
    [Fact]
    public void EscapeOpensAndClosesTheExitDialog()
    {
        Assert.Contains("ExitGameDialog opened", Play("IntroDialog.Show 0", "key Escape"));
        Assert.Contains("ExitGameDialog closed", Play("key Escape", "wait 0.1"));
        // A third Escape opens the dialog again so its exit button can be pressed.
        Play("key Escape", "ExitGameDialog.ExitGame");
        Assert.True(Player.Quit);
    }

    // The debug panel shows, doubles the game speed, resets it, and closes.
    [Fact]
    public void DebugPanelDoublesAndResetsTheGameSpeed()
    {
        // DoubleTime sets the engine's time scale to 2.
        Play("IntroDialog.Show 0", "DebugPanel.Show", "DebugPanelController.DoubleTime");
        GameObject panel = GameObject.Find("DebugPanel");
        Assert.True(panel.activeSelf);
        Assert.Equal(2f, Time.timeScale);
        float played = Data.PlayTime;
        Play("wait 1");
        // One waited second at double speed adds two seconds of play time, within 0.05, so play
        // time follows scaled time.
        Assert.Equal(2f, Data.PlayTime - played, 0.05f);
        // ResetTime restores the scale to 1 and Close hides the panel.
        Play("DebugPanelController.ResetTime", "DebugPanelController.Close");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(panel.activeSelf);
    }
}
