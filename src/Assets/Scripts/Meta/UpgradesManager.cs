/*
 * Keeps a fixed upgrade table of nine levels for every item, with ids running item by item so that
 * item and level follow from an id by division and remainder. Unlock and purchase state lives in
 * GameData.UpgradeStates as eModState values under those ids, while ApplyUpgrade reads owned
 * levels from GameData.Upgrades.
 */
using System;

public class UpgradesManager
{
    /// <summary>
    /// One table entry; Cost is the undiscounted price, and GetUpgradeCost applies the evolution
    /// reduction.
    /// </summary>
    public class Upgrade
    {
        public string Name;
        public string Description;
        public int UnlockCount;
        public double Cost;

        public Upgrade(string name, string description, int unlock_count, double cost)
        {
            Name = name;
            Description = description;
            UnlockCount = unlock_count;
            Cost = cost;
        }
    }

    // Each item has the same levels: the item count that unlocks a level and its cost as a multiple of the item's base cost
    static int[] UnlockCounts = new int[] { 1, 5, 25, 50, 100, 150, 200, 250, 300 };
    /// <summary>
    /// Must match UnlockCounts in length, since both are indexed by level.
    /// </summary>
    static double[] CostMultipliers = new double[] { 10, 50, 500, 5e4, 5e6, 5e8, 5e10, 5e12, 5e14 };

    // Ids are grouped by item in eItem order, levels ascending
    static Upgrade[] Upgrades = CreateUpgrades();

    /// <summary>
    /// Called from a static initializer, so the two arrays above must be declared first:
    /// initializers run in text order.
    /// </summary>
    static Upgrade[] CreateUpgrades()
    {
        int levels = UnlockCounts.Length;
        Upgrade[] upgrades = new Upgrade[ItemsManager.MAX_ITEMS * levels];
        for (int i = 0; i < ItemsManager.MAX_ITEMS; ++i)
        {
            ItemsManager.Item item = ItemsManager.GetItem(i);
            for (int level = 0; level < levels; ++level)
            {
                // Id = item * 9 + level: item 2 at level index 3 is id 21, named level 4, unlocked
                // at 50 items and costing 50000 times the base cost.
                upgrades[i * levels + level] = new Upgrade(item.Name + " " + (level + 1),
                    "Doubles the cookies made by each " + item.Name + ".",
                    UnlockCounts[level], item.BaseCost * CostMultipliers[level]);
            }
        }
        return upgrades;
    }

    public static int GetUpgradesCount()
    {
        return Upgrades.Length;
    }

    /// <summary>
    /// Every item has the same levels, so item is not used.
    /// </summary>
    public static int GetMaxUpgradeLevels(eItem item)
    {
        return UnlockCounts.Length;
    }

    public static Upgrade GetUpgrade(int id)
    {
        return Upgrades[id];
    }

    public static eItem GetUpgradeItem(int id)
    {
        return (eItem)(id / UnlockCounts.Length);
    }

    // 1-based level within its item
    public static int GetUpgradeLevel(int id)
    {
        // Id 21 gives 21 % 9 + 1 = 4, and item 21 / 9 = 2.
        return id % UnlockCounts.Length + 1;
    }

    public static double GetUpgradeCost(int id)
    {
        // A reduction of 0.25 leaves 75 percent of Cost.
        return Upgrades[id].Cost * (1.0 - EvolutionManager.GetUpgradeCostReduction());
    }

    public static bool IsUpgradeUnlocked(int id)
    {
        GameData gameData = Archon.Instance.GameData;

        // Purchased counts as unlocked too.
        return gameData.UpgradeStates[id] != (int)eModState.Locked;
    }

    public static void PurchaseUpgrade(int id)
    {
        GameData gameData = Archon.Instance.GameData;

        // Only records the state; no cost or unlock is checked here.
        gameData.UpgradeStates[id] = (int)eModState.Purchased;
    }

    public static int GetTotalUpgradesOwned()
    {
        int count = 0;

        GameData gameData = Archon.Instance.GameData;

        for (int i = 0; i < Upgrades.Length; ++i)
        {
            if (gameData.UpgradeStates[i] == (int)eModState.Purchased)
                count++;
        }

        return count;
    }

    // Counts the unlocked upgrades not yet bought, and unlocks those whose item count has been reached
    public static int CountUnlockedUpgradesAndUpgrade(Action<eItem> unlock_callback)
    {
        int unlocked_count = 0;

        GameData gameData = Archon.Instance.GameData;

        for (int i = 0; i < Upgrades.Length; ++i)
        {
            // Bought upgrades are not counted; locked ones whose item count is reached are
            // unlocked in GameData.
            if (gameData.UpgradeStates[i] == (int)eModState.Unlocked)
            {
                unlocked_count++;
            }
            else if (gameData.UpgradeStates[i] == (int)eModState.Locked)
            {
                eItem item = GetUpgradeItem(i);

                if (gameData.ItemCounts[(int)item] >= Upgrades[i].UnlockCount)
                {
                    gameData.UpgradeStates[i] = (int)eModState.Unlocked;
                    unlocked_count++;

                    // Fires once per upgrade, so one item passing several levels is passed several
                    // times.
                    if (null != unlock_callback)
                        unlock_callback(item);
                }
            }
        }

        return unlocked_count;
    }

    // Each level owned, and each level the mods add, doubles the item's production
    public static double ApplyUpgrade(eItem item, double cps)
    {
        GameData gameData = Archon.Instance.GameData;

        // GameData.Upgrades 2 gives 3 levels and 8 times the cps, unless ApplyMod changes levels
        // or cps first.
        int levels = gameData.Upgrades[(int)item] + 1;
        cps = ModsManager.ApplyMod(item, ref levels, cps);

        return cps * Math.Pow(2, levels);
    }
}
