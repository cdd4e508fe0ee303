/*
 * Shows a mod's name, cost, description and icon, plus a small item icon when the mod is tied to
 * an item. Buying passes the ID to the game controller and closes the dialog.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class ModInfoDialogController : DialogController {

	public Image Icon;
    public Image MinorIcon;
	public TextMeshProUGUI Title;
	public TextMeshProUGUI Description;
	public TextMeshProUGUI Cost;

	/// <summary>
	/// -1 until SetMod runs; UpdateModUI ignores negative IDs.
	/// </summary>
	private int ID = -1;

	private void UpdateModUI() {
       if (this.ID >= 0) {
            ModsManager.Mod mod = ModsManager.GetMod(this.ID);
			this.Cost.text = "Cost: " + Utils.NumberToString(ModsManager.GetModCost(this.ID), true);

			this.Description.text = mod.Description;

            this.Icon.sprite = this.GameController.ModSprites[this.ID];

            // eItem.Invalid marks a mod with no related item, so the minor icon is hidden.
            if (mod.MinorItem != eItem.Invalid) {
                this.MinorIcon.sprite = this.GameController.ItemSprites[(int)mod.MinorItem];
                this.MinorIcon.gameObject.SetActive(true);
                
            } else {
                this.MinorIcon.gameObject.SetActive(false);
            }
        }
	}

	public void SetMod(int id) {
		this.ID = id;
        ModsManager.Mod mod = ModsManager.GetMod(id);
        this.Title.text = mod.Name + " Mod";
        this.UpdateModUI();
	}

	public void CancelPressed() {
		this.Show(false);
	}

	public void BuyPressed() {
		this.GameController.BuyMod(this.ID);
		this.Show(false);
	}
}
