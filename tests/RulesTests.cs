using System.Collections.Generic;
using Xunit;

// The rules that upgrades, mods and scores rest on, run in the game as the scenes start it
public class RulesTests : GameTest
{
    // Each item's nine levels unlock by its count and cost less after evolving
    [Fact]
    public void UpgradesUnlockByItemCountAndCostLessWithEvolution()
    {
        // Each item has 9 upgrades, and Grandma's start at index 9.
        int grandma1 = 1 * 9;
        Assert.Equal(13 * 9, UpgradesManager.GetUpgradesCount());
        Assert.Equal(eItem.Grandma, UpgradesManager.GetUpgradeItem(grandma1));
        Assert.Equal(1, UpgradesManager.GetUpgradeLevel(grandma1));
        Assert.Equal(9, UpgradesManager.GetUpgradeLevel(grandma1 + 8));

        // 5 grandmas reach levels 1 and 2: unlocked and counted at once, flashed once
        Data.ItemCounts[(int)eItem.Grandma] = 5;
        List<eItem> flashed = new List<eItem>();
        Assert.Equal(2, UpgradesManager.CountUnlockedUpgradesAndUpgrade(flashed.Add));
        // The second call counts the same two but flashes nothing new, so each level flashes once.
        Assert.Equal(2, UpgradesManager.CountUnlockedUpgradesAndUpgrade(flashed.Add));
        Assert.Equal(new[] { eItem.Grandma, eItem.Grandma }, flashed);
        Assert.True(UpgradesManager.IsUpgradeUnlocked(grandma1 + 1));
        Assert.False(UpgradesManager.IsUpgradeUnlocked(grandma1 + 2));

        UpgradesManager.PurchaseUpgrade(grandma1);
        // A bought upgrade no longer counts as unlocked, only owned.
        Assert.Equal(1, UpgradesManager.CountUnlockedUpgradesAndUpgrade(null));
        Assert.Equal(1, UpgradesManager.GetTotalUpgradesOwned());

        // Grandma base cost 100: level 1 × 10, level 9 × 5e14; evolution takes off up to 25%
        Assert.Equal(1000, UpgradesManager.GetUpgradeCost(grandma1), 6);
        Assert.Equal(100 * 5e14, UpgradesManager.GetUpgradeCost(grandma1 + 8), 6);
        Data.CurrentEvolution = 10;
        // Evolution 10 takes off 10 / 66.667 ≈ 15%, so 1000 becomes about 850.
        Assert.Equal(1000 * (1 - 10 / 66.667), UpgradesManager.GetUpgradeCost(grandma1), 6);
        Data.CurrentEvolution = 40;
        // At evolution 40 the discount would be 60%, so it stops at 25%: 750.
        Assert.Equal(750, UpgradesManager.GetUpgradeCost(grandma1), 6);
    }

    // Production doubles with each upgrade level and each mod of its item
    [Fact]
    public void EachUpgradeAndGrandmaModLevelDoublesProduction()
    {
        Assert.Equal(1, UpgradesManager.ApplyUpgrade(eItem.Grandma, 1));

        Data.Upgrades[(int)eItem.Grandma] = 1;
        // An upgrade value of 1 gives ×4.
        Assert.Equal(4, UpgradesManager.ApplyUpgrade(eItem.Grandma, 1));

        Data.ModStates[(int)eMod.SingingGrandma] = (int)eModState.Purchased;
        Data.ModStates[(int)eMod.DecarbGrandma] = (int)eModState.Purchased;
        // Two purchased grandma mods double twice more: 4 × 2 × 2 = 16.
        Assert.Equal(16, UpgradesManager.ApplyUpgrade(eItem.Grandma, 1));

        // A tap: finger levels only, grandma mods leave it
        Data.Upgrades[(int)eItem.Finger] = 2;
        // A finger upgrade value of 2 gives ×8 on a base of 3 = 24.
        Assert.Equal(8 * 3, UpgradesManager.ApplyUpgrade(eItem.Finger, 3));
    }

    // The last three cookie flavours unlock by cookies made and raise the cookie multiplier
    [Fact]
    public void LastCookieFlavoursUnlockByCookiesAndAddTheirMultiplier()
    {
        for (int i = 0; i < ItemsManager.MAX_ITEMS; i++)
        {
            Data.ItemCounts[i] = 50;
        }
        Play("wait 0.02"); // the game counts the least owned item each frame

        for (int id = 79; id <= 81; id++)
        {
            ModsManager.Mod mod = ModsManager.GetMod(id);
            Assert.Equal(eItem.Cookie, mod.MainItem);
            // A quarter of the required cookies is not enough.
            Data.TotalCookies = mod.MainUnlockCount / 4;
            Assert.False(ModsManager.HasEnoughToUnlock(id));
            Data.TotalCookies = mod.MainUnlockCount;
            ModsManager.CountUnlockedModsAndUnlock(null);
            Assert.True(ModsManager.IsModUnlocked(id));

            double before = ModsManager.CalculateModCookieMultiplier();
            ModsManager.PurchaseMod(id);
            // Extra is a percentage, so it adds Extra / 100 to the multiplier.
            Assert.Equal(before + mod.Extra / 100, ModsManager.CalculateModCookieMultiplier(), 9);
        }
    }

    // The rule every count on screen rests on
    [Fact]
    public void NumbersReadWithSeparatorsBelowAMillionAndWordsAbove()
    {
        Assert.Equal("0.1", Utils.NumberToString(0.1));
        Assert.Equal("1,234.6", Utils.NumberToString(1234.56));
        Assert.Equal("1,235", Utils.NumberToString(1234.56, true));
        Assert.Equal("999,999", Utils.NumberToString(999999, true));
        Assert.Equal("1 million", Utils.NumberToString(1e6));
        Assert.Equal("1.235 million", Utils.NumberToString(1234567, true));
        Assert.Equal("2.5 billion", Utils.NumberToString(2.5e9));
        Assert.Equal("1 tretrigintillion", Utils.NumberToString(1e102, true));
    }

    // Scores posted in compressed form keep their order and read back to six digits
    [Fact]
    public void CompressedScoresKeepOrderAndDecompressToSixDigits()
    {
        double[] scores = { 0, 1, 999, 1000, 123456, 1234567, 9999995, 1e12, 3.5e20, 1e102 };
        for (int i = 1; i < scores.Length; i++)
        {
            // Order must hold strictly, even where six-digit rounding brings values close, as with
            // 9999995.
            Assert.True(Utils.CompressScore(scores[i - 1]) < Utils.CompressScore(scores[i]));
        }
        Assert.Equal(999, Utils.DecompressScore(Utils.CompressScore(999)));
        // Six significant digits: 1234567 reads back as 1234570.
        Assert.Equal(1234570, Utils.DecompressScore(Utils.CompressScore(1234567)), 3);
        // A tolerance of 1e15 on 3.5e20 is about three parts per million.
        Assert.Equal(3.5e20, Utils.DecompressScore(Utils.CompressScore(3.5e20)), 1e15);
    }

    // The leaderboard's positions
    [Fact]
    public void OrdinalSuffixes()
    {
        // 11, 12 and 13 take "th" although they end in 1, 2 and 3.
        string[] expected = { "1st", "2nd", "3rd", "11th", "12th", "13th", "21st" };
        int[] numbers = { 1, 2, 3, 11, 12, 13, 21 };
        for (int i = 0; i < numbers.Length; i++)
        {
            Assert.Equal(expected[i], Utils.AddOrdinalSuffice(numbers[i]));
        }
    }
}
