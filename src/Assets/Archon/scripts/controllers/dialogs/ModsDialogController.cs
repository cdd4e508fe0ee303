/*
 * Lists, as a centred column of prefab rows, each mod that is not owned but is half unlocked, and
 * rebuilds the list on Start and on every OnEnable. Refresh first destroys the earlier rows and
 * counts the rows to show. It then places each row 149 units below the last and resizes Content to
 * hold them.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ModsDialogController : DialogController
{
    public Transform UpgradePrefab;
    public RectTransform Content;

    /// <summary>
    /// Rows from the last Refresh; null before the first Refresh and after RemoveOldButtons.
    /// </summary>
    List<ModController> Mods;
    int UpgradeID = -1;
	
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
        this.RemoveOldButtons();

        this.Mods = new List<ModController>();

        GameData gd = Archon.Instance.GameData;

        // First get the actual count of mods to layout.
        int ilistingmod = 0;
        int imaxmods = ModsManager.GetMaxMods();
        // This count must use the same filter as the layout loop below, because it drives both the
        // centring and the content height.
        for (int i = 0; i < imaxmods; i++)
        {
            if (!ModsManager.IsModOwned(i) && ModsManager.IsHalfUnlocked(i))
                ilistingmod++;
        }
        
        // Start from the bottom
        float starty = ((float)ilistingmod / 2f - 1 + 0.5f) * 149; // formula for even number of boxes
        // For n rows the first y is (n/2 - 0.5) * 149, so with n = 4 the rows land at 223.5, 74.5,
        // -74.5 and -223.5, centred on zero.
        for (int i = 0; i < imaxmods; i++)
        {
            // Don't show if it's already bought
            if (ModsManager.IsModOwned(i))
            {
                continue;
            }
            // Don't show if we're too far away from the evolution.
            if (!ModsManager.IsHalfUnlocked(i))
            {
                continue;
            }

            // Make details button
            Transform t = Instantiate(this.UpgradePrefab, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
            t.transform.SetParent(this.Content);
            t.transform.localScale = new Vector3(1f, 1f, 1f);

            RectTransform trectdetail = t.GetComponent<RectTransform>();
            trectdetail.anchoredPosition = new Vector3(0, starty, 0);
            trectdetail.localPosition = new Vector3(trectdetail.localPosition.x, trectdetail.localPosition.y, 0);

            ModController upc = t.GetComponent<ModController>();
            this.Mods.Add(upc);

            upc.Set(i);

            // After the loop, adding n * 149 minus the current height to sizeDelta leaves Content
            // exactly n * 149 tall.
            starty -= 149;
        }
        // Offset content
        this.Content.sizeDelta += new Vector2(0, (float)ilistingmod * 149 - this.Content.rect.height);
    }
    public void RemoveOldButtons()
    {
        if (this.Mods == null)
            return;

        foreach (ModController pc in this.Mods)
            GameObject.Destroy(pc.gameObject);
        this.Mods = null;
    }
}
