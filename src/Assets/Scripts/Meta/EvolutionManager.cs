/*
 * Works out evolution costs, the bonuses each evolution level grants, and how many evolutions the
 * player's cookie total can buy in one go, all from the shared GameData on Archon.Instance. Each
 * bonus helper treats its default argument as the current level, so callers can ask about the
 * present level or pass a later one, as GetEvolutionText does to preview bonuses count levels
 * ahead.
 */
using System;

public class EvolutionManager
{
    public EvolutionManager()
    {
    }

    public static double GetNextEvolutionCost(int evolution = -1)
    {
        GameData gameData = Archon.Instance.GameData;
        // Any negative argument means the current level; cost rises 2.5 times per level from 1e12,
        // e.g. level 2 costs 6.25e12.
        if (evolution < 0) return 1E12 * Math.Pow(2.50, gameData.CurrentEvolution);
        else return 1E12 * Math.Pow(2.50, evolution);
    }

    public static string GetEvolutionText(int count)
    {
        GameData gameData = Archon.Instance.GameData;
        // The text describes the bonuses after count more evolutions.
        int evolution = gameData.CurrentEvolution + count;

        return "Offline cookie generation is increased to " + GetOfflineCookieGenerationPercentage(evolution) + "% and lasts for " + GetOfflineCookieGenerationTimeInHours(evolution) +
        " hours. In addition base cookie production multiplier is increased to " + GetProductionMultipler(evolution) * 100.0f + "%";
    }

    public static float GetOfflineCookieGenerationPercentage(int evolution = 0)
    {
        GameData gameData = Archon.Instance.GameData;
        // Zero stands for the current level here and in the other helpers, so level 0 can't be
        // asked for once the player is past it.
        if (evolution == 0) evolution = gameData.CurrentEvolution;
        float val = (float)(evolution + 1) * 5.0f;
        // Level 3 gives 20%; the cap is reached at level 19.
        if (val > 100.0f) val = 100.0f;
        return val;
    }

    public static float GetOfflineCookieGenerationTimeInHours(int evolution = 0)
    {
        GameData gameData = Archon.Instance.GameData;
        if (evolution == 0) evolution = gameData.CurrentEvolution;

        float val = (float)evolution * 1.00f + 1.0f;
        return val;
    }

    public static float GetProductionMultipler(int evolution = 0)
    {
        GameData gameData = Archon.Instance.GameData;
        if (evolution == 0) evolution = gameData.CurrentEvolution;
        // A fraction, not a percent: level 3 gives 0.3, shown as 30% by GetEvolutionText.
        float val = (float)evolution * 10.0f / 100.0f;
        return val;
    }

    public static double GetItemCostReduction(int evolution = 0)
    {
        GameData gameData = Archon.Instance.GameData;
        if (evolution == 0) evolution = gameData.CurrentEvolution;
        double val = (double)evolution / 50.0;
        // Capped from level 15 on, since 15 / 50 = 0.3.
        if (val > 0.3) val = 0.3;
        return val;
    }

    public static double GetUpgradeCostReduction(int evolution = 0)
    {
        GameData gameData = Archon.Instance.GameData;
        if (evolution == 0) evolution = gameData.CurrentEvolution;
        double val = (double)evolution / 66.667;
        // Reaches the 0.25 cap at level 17.
        if (val > 0.25) val = 0.25;
        return val;
    }

    public static double GetModCostReduction(int evolution = 0)
    {
        GameData gameData = Archon.Instance.GameData;
        if (evolution == 0) evolution = gameData.CurrentEvolution;
        double val = (double)evolution / 57.143;
        // Reaches the 0.2 cap at level 12.
        if (val > 0.2) val = 0.2;
        return val;
    }

    public static int GetMaxPossibleEvolutions()
    {
        GameData gameData = Archon.Instance.GameData;
        int possible_evolutions = 0;
        int evolution = gameData.CurrentEvolution;
        // The batch limit starts at 4 and rises to 5 from level 4 and to 6 from level 15.
        int max_possible_evolutions = 4;
        if (gameData.CurrentEvolution >= 4) max_possible_evolutions++;
        if (gameData.CurrentEvolution >= 15) max_possible_evolutions++;

        double cookie_count = gameData.TotalCookies;
        double cost = GetNextEvolutionCost(evolution);
        // Each level's cost is checked against the full total, not a remainder: at level 0 with
        // 7e12 cookies, costs 1e12, 2.5e12 and 6.25e12 pass and 1.5625e13 fails, giving 3.
        while (cookie_count >= cost)
        {
            evolution++;
            possible_evolutions++;
            if (possible_evolutions >= max_possible_evolutions) break;
            cost = GetNextEvolutionCost(evolution);
        }

        return possible_evolutions;
    }
}
