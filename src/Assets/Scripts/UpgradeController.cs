/*
 * Drives one upgrade row. Set stores the upgrade id, and UpdateUI shows that upgrade as unlocked,
 * with level, cost and a normal icon, or as locked, with a blacked-out icon and its unlock
 * requirement. ShowInfo, for unlocked upgrades, either buys at once when the auto_buy option is
 * set or opens the info dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UpgradeController : MonoBehaviour
{
    public Image Icon;
    public TextMeshProUGUI Name;
    public TextMeshProUGUI Upgrade;
    public TextMeshProUGUI Cost;

    private GameController _GameController = null;
    private GameController GameController
    {
        get
        {
            // Cache GameController when first accessed
            if( _GameController == null )
            {
                _GameController = Camera.main.GetComponent<GameController>();
            }
            return _GameController;
        }
    }

    /// <summary>
    /// Set must run before UpdateUI or ShowInfo, because both look up data by this id.
    /// </summary>
    private int UpgradeID = -1;

    public void Set( int id )
    {
        UpgradeID = id;

        Name.text = UpgradesManager.GetUpgrade(id).Name;

        UpdateUI();
    }

    /// <summary>
    /// Does nothing while the upgrade is locked. A missing auto_buy option counts as off, and only
    /// the value 1 turns it on.
    /// </summary>
    public void ShowInfo()
    {
        if (UpgradesManager.IsUpgradeUnlocked(UpgradeID))
        {
            GameData gamedata = Archon.Instance.GameData;
            bool auto_buy = gamedata.Options.ContainsKey("auto_buy") ? (gamedata.Options["auto_buy"] == 1) : false;

            // If auto-buy is on, buy instead of showing dialog
            if (auto_buy)
            {
                GameController.BuyUpgrade(UpgradeID);
            }
            else
            {
                GameController.ShowUpgradeInfo(UpgradeID);
            }
        }
    }
    
    public void UpdateUI()
    {
        UpgradesManager.Upgrade upgrade = UpgradesManager.GetUpgrade(UpgradeID);
        // The upgrade's item id selects both the icon sprite and the item data shown in the row.
        int item_id = (int)UpgradesManager.GetUpgradeItem(UpgradeID);
        ItemsManager.Item item = ItemsManager.GetItem(item_id);

        Icon.sprite = GameController.ItemSprites[item_id];

        if (UpgradesManager.IsUpgradeUnlocked(UpgradeID))
        {
            Cost.text = Utils.NumberToString( UpgradesManager.GetUpgradeCost(UpgradeID) );
            Name.text = upgrade.Name;
            // A white tint shows the sprite unchanged, while the black tint in the locked branch
            // turns it into a dark silhouette.
            Icon.color = new Color(1, 1, 1);

            Upgrade.text = item.Name + " Level " + UpgradesManager.GetUpgradeLevel(UpgradeID).ToString();
            Upgrade.fontSharedMaterial = GameController.TextMaterials[0];
        }
        else
        {
            Cost.text = Utils.NumberToString(UpgradesManager.GetUpgradeCost(UpgradeID));
            Name.text = "LOCKED";
            Icon.color = new Color(0, 0, 0);

            // Builds text such as "OWN 10 FARMS TO UNLOCK LEVEL 2." from an UnlockCount of 10, an
            // item named Farm and level 2.
            Upgrade.text = "OWN " + upgrade.UnlockCount + " " + item.Name.ToUpper() + "S TO UNLOCK LEVEL " + UpgradesManager.GetUpgradeLevel(UpgradeID).ToString() + ".";
            Upgrade.fontSharedMaterial = GameController.TextMaterials[1];
        }
    }
}
