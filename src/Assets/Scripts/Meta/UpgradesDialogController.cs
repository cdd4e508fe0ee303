/*
 * Rebuilds the upgrade list each time the dialog starts or is enabled, with one row for every item
 * that can still be upgraded. Refresh destroys the previous rows, counts the eligible items, then
 * stacks new rows 149 units apart and sizes the content to fit them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UpgradesDialogController : DialogController
{
    public Transform UpgradePrefab;
    public RectTransform Content;
    private List<UpgradeController> Upgrades;
    private int UpgradeID = -1;

    // Use this for initialization
    void Start()
    {
        Refresh();
    }

    void OnEnable()
    {
        Refresh();
    }

    public void Refresh()
    {
        RemoveOldButtons();
        Upgrades = new List<UpgradeController>();

        GameData gameData = Archon.Instance.GameData;

        int total_items_with_upgrades = 0;
        for (int i = 0; i < ItemsManager.MAX_ITEMS; i++)
        {
            // The stored level plus one is the next level, and a row is shown only while that is
            // below the item's maximum.
            int current_level = gameData.GetUpgradeLevel(i) + 1;
            if (current_level < UpgradesManager.GetMaxUpgradeLevels((eItem)i))
            {
                total_items_with_upgrades++;
            }
        }
        // This centres the column on zero: with 4 rows, (2 - 1 + 0.5) * 149 = 223.5, so the rows
        // sit at 223.5, 74.5, -74.5 and -223.5.
        float vert_position = (total_items_with_upgrades / 2.0f - 1.0f + 0.5f) * 149.0f;

        int upgrade_level_base = 0;
        for (int i = 0; i < ItemsManager.MAX_ITEMS; i++)
        {
            int max_levels = UpgradesManager.GetMaxUpgradeLevels((eItem)i);
            int current_level = gameData.GetUpgradeLevel(i) + 1;

            if (current_level < max_levels)
            {
                Transform item = GameObject.Instantiate(UpgradePrefab, new Vector3(0, 0, 0),
                    Quaternion.Euler(0, 0, 0));
                item.transform.SetParent(Content);
                item.transform.localScale = new Vector3(1, 1, 1);

                RectTransform rtrans = item.GetComponent(typeof(RectTransform)) as RectTransform;
                rtrans.anchoredPosition = new Vector3(0, vert_position, 0);
                rtrans.localPosition = new Vector3(rtrans.localPosition.x, rtrans.localPosition.y, 0.0f);

                UpgradeController upgradeCtrl = item.GetComponent(typeof(UpgradeController)) as UpgradeController;

                Upgrades.Add(upgradeCtrl);
                // The index counts through all items' levels in order, so if item 0 has 3 levels
                // and item 1 is at stored level 0, item 1's row gets 3 + 1 = 4.
                upgradeCtrl.Set(upgrade_level_base + current_level);

                vert_position -= 149.0f;
            }

            // The base is added for skipped items too, which keeps the later indices aligned.
            upgrade_level_base += max_levels;
        }

        // The content changes by the gap between the needed height and its current height.
        Content.sizeDelta += new Vector2(0, (total_items_with_upgrades * 149.0f) - Content.rect.height);
    }

    public void RemoveOldButtons()
    {
        if (Upgrades == null) return;

        foreach (UpgradeController itc in Upgrades)
        {
            GameObject.Destroy(itc.gameObject);
        }
        Upgrades = null;
    }
}
