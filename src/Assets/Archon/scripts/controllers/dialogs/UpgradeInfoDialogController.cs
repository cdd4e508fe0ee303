/*
 * Fills an info dialog for one upgrade and lets the player buy it or close it. SetUpgrade stores
 * the ID, sets the title and calls UpdateUpgradeUI, which fills the cost, description and icon
 * from the upgrade's linked item and level.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UpgradeInfoDialogController : DialogController
{

    public Image Icon;
    public TextMeshProUGUI Title;
    public TextMeshProUGUI Description;
    public TextMeshProUGUI Cost;

    /// <summary>
    /// -1 means no upgrade chosen yet; UpdateUpgradeUI does nothing until SetUpgrade stores a
    /// non-negative ID.
    /// </summary>
    int ID = -1;

    private void UpdateUpgradeUI()
    {
        if (this.ID >= 0)
        {
            UpgradesManager.Upgrade u = UpgradesManager.GetUpgrade(this.ID);

            this.Cost.text = "Cost: " + Utils.NumberToString(UpgradesManager.GetUpgradeCost(ID), true);

            int iitem = (int)UpgradesManager.GetUpgradeItem(this.ID);
            int ilevel = UpgradesManager.GetUpgradeLevel(this.ID);
            string tooltip = "<b>Upgrade " + ItemsManager.GetItem(iitem).Name + " level " + ilevel + "</b>\r\n\r\n";

            tooltip += u.Description;
            this.Description.text = tooltip;
            

            // ItemSprites is indexed by the same item number used for the name lookup.
            this.Icon.sprite = this.GameController.ItemSprites[iitem];
        }
    }
    public void SetUpgrade(int id)
    {
        this.ID = id;
        UpgradesManager.Upgrade u = UpgradesManager.GetUpgrade(id);
        this.Title.text = u.Name + " Upgrade";
        this.UpdateUpgradeUI();
    }
    public void CancelPressed()
    {
        this.Show(false);
    }
    public void BuyPressed()
    {
        this.GameController.BuyUpgrade(ID);
        // The dialog closes after the buy request whatever its outcome.
        this.Show(false);
    }
}
