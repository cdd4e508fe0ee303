/*
 * Lists shop items as a centred column of prefab rows and rebuilds it, with the coin balance, on
 * every OnEnable. It then calls GetUserCurrency on the FacebookManager with no callback. Refresh
 * adds one row more than ShopItemsManager reports; that extra row is set with index -1 and placed
 * ahead of items 0 to max-1.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using TMPro;

public class ShopItemsDialogController : DialogController
{
    public Transform ShopItemPrefab;
    public RectTransform Content;

    public TextMeshProUGUI Balance;

    List<ShopItemController> ShopItems;
	
	// Use this for initialization
    void Start()
    {
    }
    void OnEnable()
    {
        this.Refresh();
        this.UpdatePrices();
        Archon.Instance.FacebookManager.GetUserCurrency(null);
    }
    public void UpdatePrices()
    {
    }
    public void RefreshBalance()
    {
        GameData gd = Archon.Instance.GameData;
        this.Balance.text = gd.CoinBalance.ToString();
    }
    public void Refresh()
    {
        this.RemoveOldButtons();

        this.ShopItems = new List<ShopItemController>();

        GameData gd = Archon.Instance.GameData;

        int iitemsmax = ShopItemsManager.GetMaxShopItems();
        iitemsmax++; // Make space for dev shop.

        // Start from the bottom
        float starty = ((float)iitemsmax / 2f - 1 + 0.5f) * 149; // formula for even number of boxes
        // The loop starts at -1, so list position p holds the row set with index p - 1. With 3
        // items there are 4 rows, and the first sits at (2 - 0.5) * 149 = 223.5.
        for (int i = -1; i < iitemsmax - 1 ; i++)
        {
            // Make details button
            Transform t = Instantiate(this.ShopItemPrefab, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
            t.transform.SetParent(this.Content);
            t.transform.localScale = new Vector3(1f, 1f, 1f);

            RectTransform trectdetail = t.GetComponent<RectTransform>();
            trectdetail.anchoredPosition = new Vector3(0, starty, 0);
            trectdetail.localPosition = new Vector3(trectdetail.localPosition.x, trectdetail.localPosition.y, 0);

            ShopItemController upc = t.GetComponent<ShopItemController>();
            this.ShopItems.Add(upc);

            upc.Set(i);

            // Content then gets exactly iitemsmax * 149 of height, extra row included.
            starty -= 149;
        }
        // Offset content
        this.Content.sizeDelta += new Vector2(0, (float)iitemsmax * 149 - this.Content.rect.height);

        this.RefreshBalance();
    }
    public void RefreshShopItemUI(int id)
    {
        this.ShopItems[id].UpdateUI();
    }
    public void RemoveOldButtons()
    {
        // The list is null before the first Refresh, so the first call has nothing to destroy.
        if (this.ShopItems == null)
            return;

        foreach (ShopItemController uc in this.ShopItems)
            GameObject.Destroy(uc.gameObject);
        this.ShopItems = null;
    }
}
