/*
 * Runs one row of the item shop list. Set binds the row to an item id and fills in its name,
 * count, cost and icon. Update polls CheckUnlocked every frame, which unlocks the item once total
 * cookies reach its base cost and announces the unlock. Buy purchases one unit and a right click
 * purchases ten, both through GameController.BuyItem and only after the item is unlocked.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ItemController : MonoBehaviour, IPointerClickHandler
{
    public Image Icon;
    public TextMeshProUGUI Name;
    public TextMeshProUGUI Cost;
    public TextMeshProUGUI Count;
    public Animator Flash;
    public Button InfoButton;
    public Image EventIcon;
    public Sprite[] EventSprites;

    /// <summary>
    /// This is -1 until Set is called, and Update indexes ItemUnlocks with it, so Set has to run
    /// before the row updates.
    /// </summary>
    int ItemID = -1;

    GameController _GameController;
    GameController GameController
    {
        get
        {
            if (_GameController == null)
            {
                _GameController = Camera.main.GetComponent<GameController>();
            }
            return _GameController;
        }
    }

    public void OnPointerClick(PointerEventData ev)
    {
        if (ev.button == PointerEventData.InputButton.Right)
        {
            var data = Archon.Instance == null ? null : Archon.Instance.GameData;

            // Right clicks on a locked item are ignored, the same as in Buy.
            if (!data.ItemUnlocks[ItemID]) return;

            GameController.BuyItem(ItemID, 10, true);
            AudioManager.Instance.PlaySound(AudioManager.SFX_TAP2);
        }
    }

    // Use this for initialization
    void Start ()
    {
        // A speed of 0 holds the flash animation still until FlashAll passes it to
        // Utils.ResetAnimator.
        Flash.speed = 0;
	}
	
	// Update is called once per frame
	void Update ()
    {
        CheckUnlocked();
	}

    public void CheckUnlocked()
    {
        var data = Archon.Instance == null ? null : Archon.Instance.GameData;

        // Unlock sets the flag that this check reads, so this polling path unlocks and notifies
        // only once per item.
        if (!data.ItemUnlocks[ItemID])
        {
            double itemcost = ItemsManager.GetBaseItemCost(ItemID);
            // The unlock compares TotalCookies against the base item cost, not the buy-amount cost
            // shown in the row.
            if (data.TotalCookies >= itemcost)
            {
                Unlock();
            }
        }
    }

    public void FlashAll()
    {
        Utils.ResetAnimator(Flash);
    }

    public void Reset()
    {
        EventIcon.gameObject.SetActive(false);
    }

    public void Unlock()
    {
        var data = Archon.Instance == null ? null : Archon.Instance.GameData;

        data.ItemUnlocks[ItemID] = true;

        UpdateUI();
        
        GameController.ShowNotification(0, "Congratulations, you unlocked " + ItemsManager.GetItem(ItemID).Name + "s. You can now purchase them from the items panel to the left.");

        FlashAll();
        GameController.ShowLeftArrow();
    }

    public void Set(int id)
    {
        ItemID = id;
        UpdateUI();
    }
    
    public void Buy()
    {
        var data = Archon.Instance == null ? null : Archon.Instance.GameData;

        if (!data.ItemUnlocks[ItemID]) return;

        GameController.BuyItem(ItemID, 1, true);
        AudioManager.Instance.PlaySound(AudioManager.SFX_TAP2);
    }

    public void ShowInfo()
    {
        GameController.ShowItemInfoDialog(ItemID);
    }

    public void ShowRandomEvent(float effect, bool visible)
    {
        // RandomEventsManager.GetEffectIndex turns the effect value into an index into
        // EventSprites. Reset hides the icon again.
        EventIcon.sprite = EventSprites[RandomEventsManager.GetEffectIndex(effect)];
        EventIcon.gameObject.SetActive(visible);
    }

    public void UpdateUI()
    {
        var data = Archon.Instance == null ? null : Archon.Instance.GameData;
        // The cost is computed for GameController.BuyAmount units, so the label follows the
        // currently selected buy amount.
        double itemCost = ItemsManager.GetItemCost(ItemID, GameController.BuyAmount);
        Count.text = ItemsManager.GetItemCount(ItemID).ToString();
        Cost.text = Utils.NumberToString(itemCost, true);
        Icon.sprite = GameController.ItemSprites[ItemID];

        if (data.ItemUnlocks[ItemID])
        {
            Name.text = ItemsManager.GetItem(ItemID).Name;
            // A locked item keeps its sprite but is tinted black as a silhouette; a white tint
            // shows the sprite's own colours.
            Icon.color = new Color(1,1,1);
            InfoButton.interactable = true;
        }
        else
        {
            Name.text = "EARN COOKIES TO UNLOCK";
            Icon.color = new Color(0,0,0);
            InfoButton.interactable = false;
        }
    }

}
