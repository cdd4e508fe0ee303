/*
 * Shows details for one item: the cost of the next unit, the count owned, per-unit and total
 * cookies per second, total produced, level, and any active random event with its time left.
 * SetItem picks the item and fills the UI at once. Update then refreshes it about once a second,
 * so counts and the event timer stay current while the dialog is open.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class ItemInfoDialogController : DialogController {

	public Image Icon;
	public TextMeshProUGUI Title;
	public TextMeshProUGUI Description;
	public TextMeshProUGUI Cost;
    public TextMeshProUGUI Owned;
    public TextMeshProUGUI Level;

    public TextMeshProUGUI EventTimeLeft;
    public Image EventIcon;
    public Sprite[] EventSprites;

	/// <summary>
	/// -1 means no item has been chosen yet; refreshes do nothing until SetItem runs.
	/// </summary>
	private int ID = -1;

    /// <summary>
    /// Seconds gathered since the last refresh.
    /// </summary>
    float time;

	/// <summary>
	/// The timer is reset to zero rather than reduced by one, so overshoot is dropped and refreshes
	/// drift a little past once per second.
	/// </summary>
	public void Update() {
        this.time += Time.deltaTime;
        if (this.time >= 1f) {
            this.UpdateItemUI();
            this.time = 0f;
        }
	}

	void UpdateItemUI() {
        if (this.ID >= 0) {
            ItemsManager.Item item = ItemsManager.GetItem(this.ID);
			this.Cost.text = "Cost: " + Utils.NumberToString(ItemsManager.GetItemCost(this.ID, 1), true);

            this.Owned.text = "Total: " + ItemsManager.GetItemCount(this.ID).ToString();
            
            string itemName = item.Name;
            string description = item.Description + "\r\n\r\n";
            description += "* Each " + itemName + " produces <b>" + Utils.NumberToString(ItemsManager.GetItemBaseCPS(this.ID), false) + "</b> cookies per second.\r\n";
            description += "* You own <b>" + ItemsManager.GetItemCount(this.ID).ToString() + "</b> " + itemName + "s producing a total of <b>" + Utils.NumberToString(ItemsManager.GetItemCPS(this.ID), false) + "</b> cookies per second.\r\n";
            description += "* Produced <b>" + Utils.NumberToString(ItemsManager.GetTotalCookiesProduced(this.ID), true) + "</b> cookies so far.";
			this.Description.text = description;

            // The stored level is shown one higher, so a stored 0 shows as 1; results of zero or
            // less show blank.
            int level = ItemsManager.GetItemLevel(this.ID) + 1;
            if (level <= 0) {
                this.Level.text = string.Empty;
            } else {
                this.Level.text = level.ToString();
            }

            // The item ID also serves as an index into the controller's sprite array and, cast, as
            // an eItem.
            this.Icon.sprite = this.GameController.ItemSprites[this.ID];

            RandomEventsManager.RandomEventProgress eventP = RandomEventsManager.GetActiveRandomEventForItem((eItem)this.ID);
            if (eventP != null) {
                RandomEventsManager.RandomEvent e = RandomEventsManager.GetRandomEvent(eventP.ID);
                this.EventIcon.sprite = this.EventSprites[RandomEventsManager.GetEffectIndex(e.Effect)];

                // The event widgets are toggled only when their state changes, and the timer shows
                // whole seconds, truncated.
                if (!this.EventIcon.gameObject.activeSelf) {
                    this.EventIcon.gameObject.SetActive(true);
                    this.EventTimeLeft.gameObject.SetActive(true);
                }

                this.EventTimeLeft.text = ((int)eventP.Timer).ToString() + " seconds";
            } else if (this.EventIcon.gameObject.activeSelf) {
                this.EventIcon.gameObject.SetActive(false);
                this.EventTimeLeft.gameObject.SetActive(false);
            }
        }
	}

	public void SetItem(int id) {
		this.ID = id;
        ItemsManager.Item item = ItemsManager.GetItem(id);
        this.Title.text = item.Name;
        this.UpdateItemUI();
	}

	public void OkPressed() {
		this.Show(false);
	}
}
