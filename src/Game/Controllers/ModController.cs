/*
 * Drives one mod row in a list. Set stores the mod index and refreshes the row. UpdateUI draws the
 * row's icons, its cost, and either the mod name or a locked hint. ShowInfo reacts to a tap.
 * ModsManager supplies mod data and unlock state, while the GameController found on the main
 * camera supplies sprites and performs buying or showing details. Both UpdateUI and ShowInfo read
 * ModID, so Set must run first.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ModController : MonoBehaviour {
  public Image Icon;
  public Image MinorIcon;
  public TextMeshProUGUI Name;
  public TextMeshProUGUI Upgrade;
  public TextMeshProUGUI Cost;

  /// <summary>
  /// Resolved from the main camera on first use and cached after that.
  /// </summary>
  private GameController _GameController;
  private GameController GameController {
    get {
      if (_GameController == null) {
        _GameController = Camera.main.GetComponent<GameController>();
      }
      return _GameController;
    }
  }
  private int ModID = -1;

  public void Set(int id) {
    ModID = id;

    Name.text = ModsManager.GetMod(id).Name;

    UpdateUI();
  }

  public void ShowInfo() {
    if (ModsManager.IsModUnlocked(ModID)) {
      GameData gameData = Archon.Instance.GameData;
      // A missing auto_buy option counts as off. Only a stored value of 1 makes a tap buy the mod
      // at once instead of opening its details.
      bool auto_buy = gameData.Options.ContainsKey("auto_buy") ? (gameData.Options["auto_buy"] == 1) : false;
      if (auto_buy) GameController.BuyMod(ModID);
      else GameController.ShowModInfo(ModID);
    }
  }

  public void UpdateUI() {
    ModsManager.Mod mod = ModsManager.GetMod(ModID);
    eItem itemId = UpgradesManager.GetUpgradeItem(ModID);

    Icon.sprite = GameController.ModSprites[ModID];
    // The minor icon is hidden when the mod has no minor item; otherwise its sprite is looked up
    // by the item's enum value.
    if (mod.MinorItem == eItem.Invalid) MinorIcon.gameObject.SetActive(false);
    else MinorIcon.sprite = GameController.ItemSprites[(int)mod.MinorItem];

    if (ModsManager.IsModUnlocked(ModID)) {
      Cost.text = Utils.NumberToString(ModsManager.GetModCost(ModID), true);
      Name.text = mod.Name;
      Icon.color = new Color(1f, 1f, 1f);
      MinorIcon.color = new Color(1f, 1f, 1f);
      Upgrade.text = string.Empty;
    } else {
      Cost.text = Utils.NumberToString(ModsManager.GetModCost(ModID), true);
      Name.text = "LOCKED";
      // Locked mods show their icons as black silhouettes, and the unlocked branch restores a
      // white tint.
      Icon.color = new Color(0f, 0f, 0f);
      MinorIcon.color = new Color(0.0f, 0.0f, 0.0f);
      // The unlock hint depends on the ID range: 0–7 need taps, 32–81 need collected cookies plus
      // optionally some of each item, 82–83 swap the two count fields, and every other ID needs
      // owned items.
      if (ModID >= 0 && ModID <= 7) {
        Upgrade.text = "TAP " + Utils.NumberToString(mod.MinorUnlockCount).ToUpper() + " COOKIES TO UNLOCK.";
      } else if (ModID >= 32 && ModID <= 81) {
        if (mod.MinorUnlockCount != 0) {
          Upgrade.text = "COLLECT " + Utils.NumberToString(mod.MainUnlockCount).ToUpper() + " COOKIES AND OWN " + mod.MinorUnlockCount.ToString() + " OF EACH ITEM TO UNLOCK.";
        } else {
          Upgrade.text = "COLLECT " + Utils.NumberToString(mod.MainUnlockCount).ToUpper() + " COOKIES TO UNLOCK.";
        }
      } else if (ModID >= 82 && ModID <= 83) {
        // Here MinorUnlockCount holds the cookie total and MainUnlockCount the granny count, which
        // is the reverse of the range above.
        if (mod.MainUnlockCount != 0) {
          Upgrade.text = "COLLECT " + Utils.NumberToString(mod.MinorUnlockCount).ToUpper() + " COOKIES AND OWN " + mod.MainUnlockCount.ToString() + " GRANNY'S TO UNLOCK.";
        } else {
          Upgrade.text = "COLLECT " + Utils.NumberToString(mod.MinorUnlockCount).ToUpper() + " COOKIES TO UNLOCK.";
        }
      } else {
        var item = ItemsManager.GetItem((int)mod.MainItem);
        // Both items are named only when the minor item is set and differs from the main one.
        if (mod.MainItem != mod.MinorItem && mod.MinorItem != eItem.Invalid) {
          var minorItem = ItemsManager.GetItem((int)mod.MinorItem);
          Upgrade.text = "OWN " + mod.MainUnlockCount.ToString() + " " + item.Name.ToUpper() + "S AND " + mod.MinorUnlockCount.ToString() + " " + minorItem.Name.ToUpper() + "S TO UNLOCK.";
        } else {
          Upgrade.text = "OWN " + mod.MainUnlockCount.ToString() + " " + item.Name.ToUpper() + "S TO UNLOCK.";
        }
      }
    }
  }
}
