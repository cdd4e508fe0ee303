/*
 * Builds a rich-text statistics report and writes it into one TextMeshPro field, rebuilding it on
 * Start and each time the dialog is enabled. It pulls counters from GameData, totals from the
 * evolution, achievement, upgrade and mod managers, and session values from the GameController. A
 * set of climate figures is derived from how far the current evolution's cookie total has come
 * toward the next evolution cost.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;
using TMPro;

public class StatsDialogController : DialogController
{
    public TextMeshProUGUI Stats;

    // Use this for initialization
    void Start()
    {
        this.Refresh();
    }
    void OnEnable()
    {
        this.Refresh();
    }

    public void Refresh()
    {
        GameData gd = Archon.Instance.GameData;

        System.Text.StringBuilder sb = new StringBuilder(2048);

        double next_evo = EvolutionManager.GetNextEvolutionCost(-1);
        // Clamping to the cost keeps the progress ratio between 0 and 1 once the goal is passed.
        double cookies = gd.TotalCookies > next_evo ? next_evo : gd.TotalCookies;
        // Example: cost 1000 and 250 cookies gives (1000-250)/1000 = 0.75, so 1 means a fresh
        // evolution and 0 means the cost is reached.
        double evo_progress = (next_evo - cookies) / next_evo; // [1f,0f]
        // values to [default_value, target value]
        double co2 = 100 + 2000 * evo_progress;
        double temp = -2 + 12 * evo_progress; // [-2*C, 10*C]
        double arctic = 10 * (1 - evo_progress); // [10m (already at 7.5),0m]
        double sea = 500.0f * evo_progress; // [500mm, 0mm]
        double lives_saved = 1e+9 * (1f - evo_progress);

        sb.Append("<b><size=40><color=black>GENERAL</color></size></b>\n");
        sb.Append("<b>Total evolutions:</b> " + Utils.NumberToString(gd.CurrentEvolution) + ".\n");
        sb.Append("<b>Evolution base multiplier:</b> " + (EvolutionManager.GetProductionMultipler(0) * 100) + "%.\n");
        sb.Append("<b>Cookies required to evolve:</b> " + Utils.NumberToString(EvolutionManager.GetNextEvolutionCost(-1)) + ".\n");
        sb.Append("<b>Lifetime cookies created:</b> " + Utils.NumberToString(gd.LifetimeCookies) + ".\n");
        sb.Append("<b>Lifetime cookies tapped:</b> " + Utils.NumberToString(gd.LifetimeCookiesTapped) + ".\n");
        sb.Append("<b>Lifetime cookies spent:</b> " + Utils.NumberToString(gd.LifetimeCookiesSpent) + ".\n");
        sb.Append("<b>Total achievements earned:</b> " + AchsManager.GetAchievementsEarntCount() + " / " + AchsManager.GetAchievementsCount() + ".\n");
        
        // PlayTime is read as seconds; only the day, hour and minute components are shown, so
        // leftover seconds are dropped.
        System.TimeSpan ts = System.TimeSpan.FromSeconds(gd.PlayTime);
        sb.Append("<b>Total play time:</b> " + ts.Days + " days " + ts.Hours + " hours " + ts.Minutes + " minutes.\n");
        sb.Append("<b>Offline cookie generation percentage:</b> " + EvolutionManager.GetOfflineCookieGenerationPercentage(0) + "%.\n");
        sb.Append("<b>Offline cookie generation duration:</b> " + EvolutionManager.GetOfflineCookieGenerationTimeInHours(0) + " hours.\n");
        
        sb.Append("<b>Items cost reduction:</b> " + (EvolutionManager.GetItemCostReduction(0) * 100).ToString("0.###")+ "%.\n");
        sb.Append("<b>Upgrades cost reduction:</b> " + (EvolutionManager.GetUpgradeCostReduction(0) * 100).ToString("0.###") + "%.\n");
        sb.Append("<b>Mods cost reduction:</b> " + (EvolutionManager.GetModCostReduction(0) * 100).ToString("0.###") + "%.\n");
        // Each finished evolution counts a full billion lives, plus the partial amount for the
        // current one.
        sb.Append("<b>Lifetime lives saved:</b> " + Utils.NumberToString(1e+9 * gd.CurrentEvolution + lives_saved) + ".\n");

        
        sb.Append("\n<b><size=40><color=black>IN CURRENT EVOLUTION</color></size></b>\n");
        sb.Append("<b>Total cookies created:</b> " + Utils.NumberToString(gd.TotalCookies) + ".\n");
        sb.Append("<b>Total tapped cookies:</b> " + Utils.NumberToString(gd.TappedCookies) + ".\n");
        sb.Append("<b>Total spent cookies:</b> " + Utils.NumberToString(gd.SpentCookies) + ".\n");
        sb.Append("<b>Total items owned:</b> " + this.GameController.TotalItems + ".\n");
        sb.Append("<b>Total blessings encountered:</b> " + gd.Blessings + ".\n");
        sb.Append("<b>Total curses encountered:</b> " + gd.Curses + ".\n");
        sb.Append("<b>Total powerups used:</b> " + gd.PowerupsUsed + ".\n");
        sb.Append("<b>Total upgrades purchased:</b> " + UpgradesManager.GetTotalUpgradesOwned() + " / " + UpgradesManager.GetUpgradesCount() + ".\n");
        sb.Append("<b>Total mods purchased:</b> " + ModsManager.GetTotalModsOwned() + " / " + ModsManager.GetMaxMods() + ".\n");

        // Session time comes from the GameController rather than from the saved PlayTime used
        // above.
        ts = System.TimeSpan.FromSeconds(this.GameController.SessionTime);
        sb.Append("<b>Time in this session:</b> " + ts.Days + " days " + ts.Hours + " hours " + ts.Minutes + " minutes.\n");
        
        sb.Append("<b>Carbon dioxide levels:</b> " + co2.ToString("#,0.###") + " ppm\n");
        sb.Append("<b>Land-ocean temperature index:</b> " + temp.ToString("0..###") + " degrees centigrade\n");
        sb.Append("<b>Arctic sea ice minimum:</b> " + arctic.ToString("0..###") + " million sq km\n");
        sb.Append("<b>Sea height variation:</b> " + sea.ToString("0..###") + " mm\n");
        
        sb.Append("<b>Lives saved:</b> " + Utils.NumberToString(lives_saved) + "\n");
        



        // The whole text is replaced at once, so nothing from an earlier refresh remains.
        this.Stats.text = sb.ToString();
    }
}
