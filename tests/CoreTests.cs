using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

public class CoreTests : GameTest
{
    /// <summary>
    /// Each tap is a separate player command.
    /// </summary>
    static string[] Taps(int n)
    {
        return Enumerable.Repeat("GameController.CookiePressed", n).ToArray();
    }

    /// <summary>
    /// GameData is compared by its serialized bytes, field for field.
    /// </summary>
    static byte[] Bytes(GameData data)
    {
        MemoryStream ms = new MemoryStream();
        new BinaryFormatter().Serialize(ms, data);
        return ms.ToArray();
    }

    /// <summary>
    /// This reads what the game last saved: Base64 of the BinaryFormatter bytes under the "save"
    /// key.
    /// </summary>
    static GameData Saved()
    {
        return Archon.CreateGameData(Convert.FromBase64String(PlayerPrefs.GetString("save")), 0);
    }

    // A tap adds a cookie and the counter shows it.
    [Fact]
    public void TappingTheCookieCountsUp()
    {
        List<string> shown = Play(Taps(2));
        Assert.Contains("[CookieCounter] 2", shown);
        Assert.Equal(2, Data.Cookies);
        Assert.Equal(2, Data.TappedCookies);
    }

    // Owned items make cookies every second, while the game is not paused.
    [Fact]
    public void OwnedItemsProduceCookiesOverTime()
    {
        Data.Cookies = 10000;
        // Ten of item 1 give 10 cookies per second, so each one makes 1 per second.
        Assert.Contains("[CookiesPerSecond] Cookies/sec: 10", Play("GameController.SetBuyAmount 10", "GameController.BuyItem 1"));
        double before = Data.Cookies;
        // 2 s × 10 per second = 20. The 0.5 tolerance allows for frame steps at either end of the
        // wait.
        Play("wait 2");
        Assert.Equal(before + 20, Data.Cookies, 0.5);
        Assert.Equal(20, Data.ItemCookiesProduced[1], 0.5);
        // While paused, nothing is produced, so the total stays at before + 20.
        Play("pause", "wait 2", "resume");
        Assert.Equal(before + 20, Data.Cookies, 0.5);
    }

    // The amount buttons set how many a row buys; a right click buys ten.
    [Fact]
    public void AmountButtonsAndRightClickBuyThatMany()
    {
        // 1e15 is enough to afford every amount below.
        Data.Cookies = 1e15;
        Data.ItemUnlocks[1] = true;
        int owned = 0;
        foreach (int amount in new[] { 10, 50, 100, 1 })
        {
            // The expected price comes from ItemsManager itself, so a change to prices does not
            // break the test.
            double cost = ItemsManager.GetItemCost(1, amount);
            Assert.Contains("[ItemPrefab#1/Cost] " + Utils.NumberToString(cost, true), Play("GameController.SetBuyAmount " + amount));
            double spent = Data.SpentCookies;
            owned += amount;
            Assert.Contains("[ItemPrefab#1/Count] " + owned, Play("ItemPrefab#1.Buy"));
            // The tolerance is relative, since costs get large.
            Assert.Equal(cost, Data.SpentCookies - spent, cost * 1e-9);
        }
        // The amount last set is 1, yet a right click buys 10: 161 owned becomes 171.
        Assert.Contains("[ItemPrefab#1/Count] " + (owned + 10), Play("rightclick ItemPrefab#1"));
        Assert.False(Game.NotEnoughCookies.activeSelf);
    }

    // An amount beyond the cookies buys what they pay for and says there are not enough.
    [Fact]
    public void AmountBeyondTheCookiesBuysWhatTheyPayAndSaysNotEnough()
    {
        Data.ItemUnlocks[0] = true;
        Play("GameController.SetBuyAmount 100");
        // This is enough for exactly 10 plus one cookie, so a buy of 100 stops at 10.
        Data.Cookies = ItemsManager.GetItemCost(0, 10) + 1;
        Play("ItemPrefab#0.Buy");
        Assert.Equal(10, Data.ItemCounts[0]);
        Assert.True(Game.NotEnoughCookies.activeSelf);
        // The warning must have cleared within 2.5 s.
        Play("wait 2.5");
        Assert.False(Game.NotEnoughCookies.activeSelf);
    }

    // A row unlocks once its cost has been earned, then its info dialog opens.
    [Fact]
    public void ItemUnlocksAsCookiesAreEarnedAndShowsItsInfo()
    {
        // Player.Execute is used rather than Play, because the "! " line is the expected answer
        // and Play would fail on it.
        Assert.Equal(new[] { "! ItemPrefab#0/InfoButton is switched off" }, Player.Execute("ItemPrefab#0.ShowInfo"));
        // 15 taps earn the Finger's cost of 15, which unlocks its row.
        List<string> shown = Play(Taps(15));
        Assert.Contains("[ItemPrefab#0/Name] Finger", shown);
        Assert.Contains(shown, l => l.Contains("you unlocked Fingers"));
        Assert.Contains("[ItemPrefab#1/Name] EARN COOKIES TO UNLOCK", Play("show ItemPrefab#1"));
        shown = Play("ItemPrefab#0.ShowInfo");
        Assert.Contains("ItemInfoDialog opened", shown);
        Assert.Contains("[ItemInfoDialog/Title] Finger", shown);
        Assert.Contains("[ItemInfoDialog/Cost] Cost: 15", shown);
        // "closed" is reported only after a short wait.
        Assert.Contains("ItemInfoDialog closed", Play("ItemInfoDialog.OkPressed", "wait 0.1"));
    }

    // One Finger unlocks its first upgrade; bought from the list's info dialog it doubles the Finger.
    [Fact]
    public void UpgradeUnlocksIsListedAndBuyingItDoublesTheFinger()
    {
        // 1015 − 15 for one Finger leaves 1000, which covers the upgrade at 150.
        Data.Cookies = 1015;
        Data.ItemUnlocks[0] = true;
        // The upgrade is unlocked during the wait, not by the buy itself.
        List<string> shown = Play("ItemPrefab#0.Buy", "wait 2");
        Assert.Contains("[UpgradesAvailableCountBG/UpgradesAvailableCount] 1", shown);
        Assert.Contains(shown, l => l.Contains("You have unlocked an upgrade"));
        shown = Play("GameController.ShowUpgradesDialog");
        Assert.Contains("UpgradesDialog opened", shown);
        Assert.Contains("[UpgradePrefab#0/Upgrade] Finger Level 1", shown);
        Assert.Contains("[UpgradePrefab#1/Name] LOCKED", shown);
        shown = Play("UpgradePrefab#0.ShowInfo");
        Assert.Contains("UpgradeInfoDialog opened", shown);
        Assert.Contains("[UpgradeInfoDialog/Cost] Cost: 150", shown);
        double before = Data.Cookies;
        shown = Play("UpgradeInfoDialog.BuyPressed");
        Assert.Equal(before - 150, Data.Cookies, 0.1);
        // The upgrade list stores level 1 as 0. Padding uses −1 (see below).
        Assert.Equal(0, Data.Upgrades[0]);
        Assert.Equal((int)eModState.Purchased, Data.UpgradeStates[0]);
        // One Finger, doubled, gives 0.2, so the Finger alone gave 0.1.
        Assert.Contains("[CookiesPerSecond] Cookies/sec: 0.2", shown);
        Assert.Contains("[UpgradePrefab#0/Upgrade] OWN 5 FINGERS TO UNLOCK LEVEL 2.", shown);
        before = Data.Cookies;
        Play("GameController.CookiePressed");
        // The upgrade doubles taps too: a tap now gives 2 instead of 1.
        Assert.Equal(before + 2, Data.Cookies, 0.01);
    }

    // With auto-buy on in the settings, tapping an unlocked upgrade buys it at once.
    [Fact]
    public void AutoBuyBuysTheUpgradeWithoutItsDialog()
    {
        Data.Cookies = 1015;
        Data.ItemUnlocks[0] = true;
        Play("ItemPrefab#0.Buy", "wait 1", "GameController.ShowSettings", "SettingsDialog.AutoBuyButtonPressed",
            "SettingsDialog.BackButtonPressed", "GameController.ShowUpgradesDialog");
        List<string> shown = Play("UpgradePrefab#0.ShowInfo");
        Assert.DoesNotContain("UpgradeInfoDialog opened", shown);
        Assert.Equal(0, Data.Upgrades[0]);
        // 1015 − 15 − 150 = 850. The upgrade was bought without a dialog.
        Assert.Equal(1015 - 15 - 150, Data.Cookies, 0.5);
    }

    // A mod unlocks by item counts, is listed, shows its info and, bought, doubles the Grandmas.
    [Fact]
    public void ModUnlocksIsListedAndBuyingItAppliesIt()
    {
        Data.Cookies = 60000;
        // The counts are set directly, and the unlock comes from the check that runs during the
        // wait.
        Data.ItemCounts[(int)eItem.Grandma] = 2;
        Data.ItemCounts[(int)eItem.Tree] = 10;
        List<string> shown = Play("wait 2");
        Assert.Contains(shown, l => l.Contains("You have unlocked a mod"));
        // Only the prefix is checked, because the number of mods unlocked here is not fixed.
        Assert.Contains(shown, l => l.StartsWith("[ModsAvailableCountBG/ModsAvailableCount] "));
        shown = Play("GameController.ShowModsDialog");
        Assert.Contains("ModsDialog opened", shown);
        Assert.Contains("[UpgradePrefab#0/Name] Singing Grandmas", shown);
        shown = Play("UpgradePrefab#0.ShowInfo");
        Assert.Contains("ModInfoDialog opened", shown);
        Assert.Contains("[ModInfoDialog/Title] Singing Grandmas Mod", shown);
        Assert.Contains("[ModInfoDialog/Cost] Cost: 50,000", shown);
        double before = Data.Cookies;
        shown = Play("ModInfoDialog.BuyPressed");
        Assert.Equal((int)eModState.Purchased, Data.ModStates[(int)eMod.SingingGrandma]);
        // The 2.0 tolerance covers the cookies produced while the command runs.
        Assert.Equal(before - 50000, Data.Cookies, 2.0);
        Assert.Contains("[CookiesPerSecond] Cookies/sec: 85.6", shown);
        // Once bought, the mod leaves the list.
        Assert.DoesNotContain(Play("show ModsDialog"), l => l.EndsWith("] Singing Grandmas"));
    }

    // A powerup bought with coins runs its timer and doubles taps; short of coins opens the coin shop.
    [Fact]
    public void PowerupBoughtWithCoinsRunsItsTimerAndShortOfCoinsOpensTheShop()
    {
        // The 10 coins pay for powerup 2 exactly, and nothing is left over for powerup 3.
        Data.CoinBalance = 10;
        List<string> shown = Play("GameController.ShowPowerupsDialog", "PowerupPrefab#2.ShowInfo");
        Assert.Contains("PowerupInfoDialog opened", shown);
        Assert.Contains("[PowerupInfoDialog/Title] Cookie Apprentice Powerup", shown);
        shown = Play("PowerupInfoDialog.BuyPressed", "wait 1");
        Assert.Equal(0, Data.CoinBalance);
        // 120 s minus the 1 s wait. The range absorbs frame steps.
        Assert.InRange(Data.PowerupTimers[2], 118.5f, 119.5f);
        Assert.Contains(shown, l => l.StartsWith("[PowerupPrefab#2/TimerBG/Timer] 0:01:5"));
        double before = Data.Cookies;
        Play("GameController.CookiePressed");
        // This check is exact: no items are owned, so only the tap counts.
        Assert.Equal(before + 2, Data.Cookies);
        // While its timer runs, the powerup's row is switched off, so the error line is expected.
        Assert.Equal(new[] { "! PowerupPrefab#2 is switched off" }, Player.Execute("PowerupPrefab#2.ShowInfo"));
        shown = Play("PowerupPrefab#3.ShowInfo", "PowerupInfoDialog.BuyPressed");
        Assert.Contains("CoinsShopDialog opened", shown);
        // Without coins the coin shop opens instead, and the timer stays at 0.
        Assert.Equal(0, Data.PowerupTimers[3]);
    }

    // A save with shorter lists (an older version) is padded to the current sizes.
    [Fact]
    public void LoadingAShortSavePadsItsLists()
    {
        // This marker value must survive the load.
        Data.ItemCounts[1] = 4;
        // 13 items are cut to 10, then padded back to 13.
        Data.ItemCounts.RemoveRange(10, 3);
        Data.ItemUnlocks.RemoveRange(10, 3);
        Data.ItemCookiesProduced.RemoveRange(10, 3);
        // Missing upgrade entries come back as −1 per item, while item counts come back as 0.
        Data.Upgrades.RemoveRange(10, Data.Upgrades.Count - 10);
        Data.ModStates.RemoveRange(80, Data.ModStates.Count - 80);
        Data.PowerupTimers.RemoveRange(9, 2);
        Data.AchievementUnlocks.RemoveRange(5, Data.AchievementUnlocks.Count - 5);
        // Only a save followed by a load goes through the padding.
        Archon.Instance.SaveGame();
        Archon.Instance.LoadGame();
        Assert.Equal(13, Data.ItemCounts.Count);
        Assert.Equal(4, Data.ItemCounts[1]);
        Assert.Equal(0, Data.ItemCounts[12]);
        Assert.Equal(13, Data.ItemUnlocks.Count);
        Assert.Equal(13, Data.ItemCookiesProduced.Count);
        Assert.Equal(Enumerable.Repeat(-1, 3), Data.Upgrades.Skip(10));
        Assert.Equal(ModsManager.GetMaxMods(), Data.ModStates.Count);
        Assert.Equal(PowerupsManager.GetMaxPowerups(), Data.PowerupTimers.Count);
        Assert.Equal(AchsManager.GetAchievementsCount(), Data.AchievementUnlocks.Count);
    }

    // The game saves itself every 15 seconds, a save read back gives the same game data, and a restart picks it up.
    [Fact]
    public void AutosaveEveryFifteenSecondsAndReload()
    {
        Play(Taps(3));
        // At 14 s the saved game still has 0 cookies. By 15.2 s the autosave holds the 3 taps.
        Play("wait 14");
        Assert.Equal(0, Saved().Cookies);
        Play("wait 1.2");
        Assert.Equal(3, Saved().Cookies);
        // These are non-default values, so the byte comparison covers mods and options too.
        Data.ModStates[8] = (int)eModState.Purchased;
        Data.Options["auto_buy"] = 1;
        GameData before = Data;
        Archon.Instance.SaveGame();
        Archon.Instance.LoadGame();
        // LoadGame replaces the GameData instance, so the same bytes in a new object prove a real
        // round trip.
        Assert.NotSame(before, Data);
        Assert.Equal(Bytes(before), Bytes(Data));
        // The restart reads the save that was just written.
        IList<string> screen = Player.Start();
        // FirstRun was saved as false, so there is no intro.
        Assert.DoesNotContain("IntroDialog opened", screen);
        Assert.Contains("[CookieCounter] 3", screen);
        Assert.Equal(3, Data.Cookies);
        Assert.Equal(3, Data.TappedCookies);
        Assert.Equal((int)eModState.Purchased, Data.ModStates[8]);
    }
}
