/*
 * Holds the current version 1.1 save layout. It keeps the same settings, cookie totals and
 * per-item, upgrade, mod, powerup and achievement lists as GameDataOld1, plus an Options
 * dictionary of named integers. New, FixLists, Reset and GiveAll size and overwrite the lists as
 * the old layout does. FromOld followed by CheckAndApplyUpgrade1Dot1 moves a version 1.0 save into
 * this class. The list methods index up to manager counts, so New or FixLists must size the lists
 * before Reset, GiveAll or the upgrade step runs.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class GameData
{
    // Data versioning
    public float Version = 1.1f;

    // Some options
    public bool AdsEnabled = true;
    public bool MusicOn    = true;
    public bool AudioOn    = true;

    // Saved
    public bool FirstRun = true;
    public bool FirstUpgradeShown = false;
    public bool FirstModShown = false;
    public double LifetimeCookies = 0;
    public double LifetimeCookiesSpent = 0;
    public double LifetimeCookiesTapped = 0;
    public float CoinBalance = 0;
    public int   CurrentEvolution = 0;
    public float PlayTime = 0;
    public List<float>  PowerupTimers = new List<float>();
    public List<bool>   AchievementUnlocks = new List<bool>();
    public DateTime     SaveTime;
    public DateTime     BonusTime = DateTime.Now;

    public bool LoggedInBefore;
    public double TotalCookies;
    public double Cookies;
    public double TappedCookies;
    public double SpentCookies; // !! This means purchased cookies...
    public double CookieMultiplier=1;
    public int PowerupsUsed = 0;
    public int Curses = 0;
    public int Blessings = 0;

    /// <summary>
    /// The four item lists are indexed by item number up to ItemsManager.MAX_ITEMS; UpgradeStates,
    /// ModStates, PowerupTimers and AchievementUnlocks follow their own manager counts.
    /// </summary>
    public List<int>    ItemCounts = new List<int>();
    public List<bool>   ItemUnlocks = new List<bool>();
    public List<double> ItemCookiesProduced = new List<double>();
    public List<int>    Upgrades = new List<int>(); // Max Upgrade Level per item
    public List<int>    UpgradeStates = new List<int>(); // 0: Locked 1: Unlocked 2: Purchased
    public List<int>    ModStates = new List<int>();
    public List<RandomEventsManager.RandomEventProgress> RandomEvents = new List<RandomEventsManager.RandomEventProgress>();


    /// <summary>
    /// FromOld never fills this dictionary, so a migrated save starts with it empty. FixLists
    /// recreates it when loading left it null.
    /// </summary>
    public Dictionary<string, int> Options = new Dictionary<string, int>();

    public int GetUpgradeLevel(int item)
    {
        return Upgrades[item];
    }

    /// <summary>
    /// Appends defaults to lists that should be empty; on a loaded or migrated instance it would
    /// add a second set of entries after the existing ones.
    /// </summary>
    public void New()
    {
        for (int i = 0; i < ItemsManager.MAX_ITEMS; ++i)
        {
            ItemCounts.Add(0);
            Upgrades.Add(-1);
            ItemUnlocks.Add(false);
            ItemCookiesProduced.Add(0);
        }

        int upgrade_count = UpgradesManager.GetUpgradesCount();
        for (int i = 0; i < upgrade_count; ++i)
        {
            UpgradeStates.Add(0);
        }

        int max_mods = ModsManager.GetMaxMods();
        for (int i = 0; i < max_mods; ++i)
        {
            ModStates.Add(0);
        }

        int max_powerups = PowerupsManager.GetMaxPowerups();
        for (int i = 0; i < max_powerups; ++i)
        {
            PowerupTimers.Add(0);
        }

        int achs_count = AchsManager.GetAchievementsCount();
        for (int i = 0; i < achs_count; ++i)
        {
            AchievementUnlocks.Add(false);
        }
    }

    /// <summary>
    /// Pads each list shorter than the current manager count with the same defaults New uses, and
    /// never trims longer lists. Upgrades is padded to MAX_ITEMS with -1, so an item added after a
    /// save was written starts at the same level as in a new game. For example, 4 stored levels
    /// with a MAX_ITEMS of 6 gain two -1 entries. The last step restores Options when it came back
    /// null, so later lookups don't hit a null reference.
    /// </summary>
    public void FixLists()
    {
        int dif = ItemsManager.MAX_ITEMS - ItemCounts.Count;
        if (dif > 0)
        {
            for (int i = 0; i < dif; ++i)
            {
                ItemCounts.Add(0);
            }
        }

        dif = ItemsManager.MAX_ITEMS - ItemUnlocks.Count;
        if (dif > 0)
        {
            for (int i = 0; i < dif; ++i)
            {
                ItemUnlocks.Add(false);
            }
        }

        dif = ItemsManager.MAX_ITEMS - ItemCookiesProduced.Count;
        if (dif > 0)
        {
            for (int i = 0; i < dif; ++i)
            {
                ItemCookiesProduced.Add(0);
            }
        }

        int upgrade_count = UpgradesManager.GetUpgradesCount();
        dif = ItemsManager.MAX_ITEMS - Upgrades.Count;
        if (dif > 0)
        {
            for (int i = 0; i < dif; ++i)
            {
                Upgrades.Add(-1);
            }
        }

        dif = upgrade_count - UpgradeStates.Count;
        if (dif > 0)
        {
            for (int i = 0; i < dif; ++i)
            {
                UpgradeStates.Add(0);
            }
        }

        int max_mods = ModsManager.GetMaxMods();
        dif = max_mods - ModStates.Count;
        if (dif > 0)
        {
            for (int i = 0; i < dif; ++i)
            {
                ModStates.Add(0);
            }
        }

        int max_powerups = PowerupsManager.GetMaxPowerups();
        dif = max_powerups -PowerupTimers.Count;
        if (dif > 0)
        {
            for (int i = 0; i < dif; ++i)
            {
                PowerupTimers.Add(0);
            }
        }

        int achs_count = AchsManager.GetAchievementsCount();
        dif = achs_count - AchievementUnlocks.Count;
        if (dif > 0)
        {
            for (int i = 0; i < dif; ++i)
            {
                AchievementUnlocks.Add(false);
            }
        }

        if (Options == null)
        {
            Options = new Dictionary<string, int>();
        }
    }

    /// <summary>
    /// Throws ArgumentOutOfRangeException for an index past ItemCounts, and a negative add is not
    /// clamped.
    /// </summary>
    public void IncreaseItemCount(int index, int add)
    {
        ItemCounts[index] += add;
    }

    /// <summary>
    /// Resets only the current run. Lifetime totals, coins, evolution, powerup timers, achievements
    /// and Options survive. Every loop writes by index, so the lists must already be at least the
    /// manager counts long.
    /// </summary>
    public void Reset()
    {
        TotalCookies      = 0;
        Cookies           = 0;
        TappedCookies     = 0;
        CookieMultiplier  = 1;
        SpentCookies      = 0;
        PowerupsUsed      = 0;
        Curses            = 0;
        Blessings         = 0;

        for (int i = 0; i < ItemsManager.MAX_ITEMS; ++i)
        {
            ItemCounts[i]          = 0;
            Upgrades[i]            = -1; // !! hard coded upgrades
            ItemUnlocks[i]         = false;
            ItemCookiesProduced[i] = 0;
        }

        int max_upgrades = UpgradesManager.GetUpgradesCount();
        for (int i = 0; i < max_upgrades; ++i)
        {
            UpgradeStates[i] = 0;
        }

        int max_mods = ModsManager.GetMaxMods();
        for (int i = 0; i < max_mods; ++i)
        {
            ModStates[i] = 0;
        }

        RandomEvents.Clear();
    }

    /// <summary>
    /// Fills every item, upgrade and mod to its top state: 1000 owned, level 8 and state 2. Cookies
    /// and random events are not touched.
    /// </summary>
    public void GiveAll()
    {

        for (int i = 0; i < ItemsManager.MAX_ITEMS; ++i)
        {
            ItemCounts[i] = 1000;
            Upgrades[i] = 8; // !! hard coded upgrades
            ItemUnlocks[i] = true;
            ItemCookiesProduced[i] = 0;
        }

        int max_upgrades = UpgradesManager.GetUpgradesCount();
        for (int i = 0; i < max_upgrades; ++i)
        {
            UpgradeStates[i] = 2;
        }

        int max_mods = ModsManager.GetMaxMods();
        for (int i = 0; i < max_mods; ++i)
        {
            ModStates[i] = 2;
        }
    }

    /// <summary>
    /// Copies every field of a version 1.0 save, including Version, so CheckAndApplyUpgrade1Dot1
    /// still sees 1.0 afterwards. Lists are appended to rather than replaced, so the target should
    /// be a freshly constructed GameData with empty lists; after New they would hold the defaults
    /// followed by the old entries. The lists keep the old save's lengths until FixLists pads them,
    /// and a null old throws NullReferenceException.
    /// </summary>
    public void FromOld(GameDataOld1 old)
    {
            Version  = old.Version;
            AdsEnabled  = old.AdsEnabled;
            MusicOn  = old.MusicOn;
            AudioOn  = old.AudioOn;
            FirstRun  = old.FirstRun;
            FirstUpgradeShown  = old.FirstUpgradeShown;
            FirstModShown = old.FirstModShown;
            LifetimeCookies  = old.LifetimeCookies;
            LifetimeCookiesSpent  = old.LifetimeCookiesSpent;
            LifetimeCookiesTapped  = old.LifetimeCookiesTapped;
            CoinBalance  = old.CoinBalance;
            CurrentEvolution  = old.CurrentEvolution;
            PlayTime  = old.PlayTime;
            foreach(float f in old.PowerupTimers)
            {
                PowerupTimers.Add(f);
            }
            foreach(bool f in old.AchievementUnlocks)
            {
                AchievementUnlocks.Add(f);
            }
            SaveTime  = old.SaveTime;
            BonusTime  = old.BonusTime;
            LoggedInBefore  = old.LoggedInBefore;
            TotalCookies  = old.TotalCookies;
            Cookies  = old.Cookies;
            TappedCookies  = old.TappedCookies;
            CookieMultiplier  = old.CookieMultiplier;
            SpentCookies  = old.SpentCookies;
            PowerupsUsed  = old.PowerupsUsed;
            Curses  = old.Curses;
            Blessings  = old.Blessings;
            foreach(int f in old.ItemCounts){ItemCounts.Add(f);}
            foreach(bool f in old.ItemUnlocks){ItemUnlocks.Add(f);}
            foreach(double f in old.ItemCookiesProduced){ItemCookiesProduced.Add(f);}
            foreach(int f in old.Upgrades){Upgrades.Add(f);}
            foreach(int f in old.UpgradeStates){UpgradeStates.Add(f);}
            foreach(int f in old.ModStates) {ModStates.Add(f);}
            foreach(RandomEventsManager.RandomEventProgress f in old.RandomEvents) {RandomEvents.Add(f);}
    }

    /// <summary>
    /// A save above 1, such as 1.1f, returns at once. Exactly 1.0f is raised to 1.1f, while any
    /// other value not above 1 keeps its number and still continues. The version is raised before
    /// the WebOnly check, so a save migrated while Archon.WebOnly is false is never paid later.
    /// </summary>
    public void CheckAndApplyUpgrade1Dot1()
    {
        if (Version > 1)
        {
            return;
        }

        if (Version == 1.0f)
        {
            Version = 1.1f;
        }

        if (!Archon.WebOnly)
        {
            return;
        }

        // One-off backpay
        int earned_coins = 0;
        // Sums Reward over each unlocked achievement and credits it once to CoinBalance. For
        // example, with only achievements 0 and 2 unlocked and rewards of 5 and 10, CoinBalance
        // rises by 15. AchievementUnlocks must hold at least the current achievement count, which
        // FixLists ensures, or indexing throws.
        int achs_count = AchsManager.GetAchievementsCount();
        for (int i = 0; i < achs_count; ++i)
        {
            if (AchievementUnlocks[i])
            {
                earned_coins += AchsManager.GetAchievement(i).Reward;
            }
        }

        CoinBalance += earned_coins;
    }
}
