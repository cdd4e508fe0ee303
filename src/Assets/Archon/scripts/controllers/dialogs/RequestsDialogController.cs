/*
 * Shows the player's pending Facebook app requests as a vertical list and runs a gift button with
 * a four-hour cooldown. Enabling the dialog fetches requests through Load, and only on success
 * does Refresh rebuild one row per request, after which RefreshValues fills each row with its
 * request. The cooldown lives in GameData.Options under "last_gift" as whole hours since a fixed
 * reference instant. SendBoostPressed writes it after a successful send, and OnEnable reads it to
 * decide whether the button is usable.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using TMPro;
using Facebook.Unity;

public class RequestsDialogController : DialogController
{
    public Transform Prefab;
    public RectTransform Content;

    public Button GiftButton;
    public TextMeshProUGUI GiftButtonText;

    List<RequestController> Items;
    bool Loaded = false;
    bool Loading = false;
	
    void Start()
    {
    }
    void OnEnable()
    {
        // Load completes asynchronously, so the rows appear later while the gift button below is
        // set right away.
        this.Load((success) => {
            if (success)
            {
                this.Refresh();
                this.Loaded = true;
            }
        });

        GameData gd = Archon.Instance.GameData;
        // A stored zero means no gift was ever sent, which forces hours_passed to 4 so the button
        // starts enabled.
        int last_gift = gd.Options.ContainsKey("last_gift") ? gd.Options["last_gift"] : 0;

        TimeSpan ts = System.DateTime.Now - new System.DateTime(2017, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        int hours_passed = 0;
        // Has never gift'ed before.
        if (last_gift == 0)
            hours_passed = 4;
        else
            hours_passed = (int)ts.TotalHours - last_gift;

        // Example: last_gift 1000 with 1003 hours elapsed now gives 3, so the button shows Send
        // Soon; from hour 1004 it becomes usable again.
        if (hours_passed >= 4)
        {
            this.GiftButton.interactable = true;
            this.GiftButtonText.text = "Send Boost";
        }
        else
        {
            this.GiftButton.interactable = false;
            this.GiftButtonText.text = "Send Soon";
        }
    }

    public void Load(Action<bool> done_callback = null)
    {
        FacebookManager fm = Archon.Instance.FacebookManager;
        GameData gd = Archon.Instance.GameData;

        // Get data from facebook
        fm.GetAppRequests((success) => {
            // Let game know there are requests available
            if (success)
                this.GameController.UpdateGiftsAvailable();

            if (done_callback != null)
                done_callback(success);
        });
    }

    public void Refresh()
    {
        // Destroying the old rows first keeps repeated enables from stacking duplicate rows.
        this.RemoveOldItems();

        FacebookManager fm = Archon.Instance.FacebookManager;
        this.Items = new List<RequestController>();

        int count = fm.AppRequests.Count;

        // Start from the bottom
        float starty = ((float)count / 2f - 1 + 0.5f) * 149; // formula for even number of boxes
        for (int i = 0; i < count; i++)
        {
            // Make details button
            Transform t = Instantiate(this.Prefab, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
            t.transform.SetParent(this.Content);
            t.transform.localScale = new Vector3(1f, 1f, 1f);

            RectTransform trectdetail = t.GetComponent<RectTransform>();
            trectdetail.anchoredPosition = new Vector3(0, starty, 0);
            trectdetail.localPosition = new Vector3(trectdetail.localPosition.x, trectdetail.localPosition.y, 0);

            RequestController upc = t.GetComponent<RequestController>();
            this.Items.Add(upc);

            starty -= 149;
        }
        // Offset content
        this.Content.sizeDelta += new Vector2(0, (float)count * 149 - this.Content.rect.height);

        this.RefreshValues();
    }
    public void RefreshValues()
    {
        if (!this.gameObject.activeSelf)
            return;

        FacebookManager fm = Archon.Instance.FacebookManager;

        if (this.Items == null)
            return;

        // Indexes Items by the request count, so it relies on Refresh having built the list from
        // the same AppRequests.
        for (int count = fm.AppRequests.Count, i = 0; i < count; i++)
        {
            RequestController uc = this.Items[i];
            uc.Set(fm.AppRequests[i]);
        }
    }
    public void RemoveOldItems()
    {
        if (this.Items == null)
            return;

        foreach (RequestController uc in this.Items)
            GameObject.Destroy(uc.gameObject);
        this.Items = null;
    }

    public void SendBoostPressed()
    {
        FacebookManager fm = Archon.Instance.FacebookManager;

        fm.SendAppRequest(
            OGActionType.SEND,
            null,
            "OBJECT_ID_PLACEHOLDER",
            "Free Cookies!",
            "Here is a Cookie Shower my friend, try to catch them all.",
            "freecookies1",
            (success) => 
            {
                if (success)
                {
                    this.GiftButton.interactable = false;
                    this.GiftButtonText.text = "Send Soon";

                    // Recorded in the same whole-hour units that OnEnable subtracts from, then
                    // saved so the cooldown carries over to later sessions.
                    TimeSpan ts = System.DateTime.Now - new System.DateTime(2017, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                    int hours_passed = (int)ts.TotalHours;
                    Archon.Instance.GameData.Options["last_gift"] = hours_passed;
                    Archon.Instance.SaveGame(null);
                }
            }
        );
    }
}
