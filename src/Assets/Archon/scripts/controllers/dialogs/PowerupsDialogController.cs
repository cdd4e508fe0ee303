/*
 * Lists every powerup as a centred column of prefab rows next to the coin balance, and rebuilds
 * the list on Start and on each OnEnable. Row i in Powerups is set with powerup index i, which
 * lets RefreshPowerupUI address a row directly by powerup ID. RemoveOldButtons first destroys the
 * rows of any earlier Refresh, so the two calls on first activation do not stack two sets of rows.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using TMPro;

public class PowerupsDialogController : DialogController
{
    public Transform PowerupPrefab;
    public RectTransform Content;

    public TextMeshProUGUI Balance;

    public ScrollRect ScrollView;

    List<PowerupController> Powerups;

    // Use this for initialization
    void Start () {
        this.Refresh();
      
    }

    void OnEnable()
    {
        this.Refresh();
    }

    public void RefreshBalance()
    {
        GameData gd = Archon.Instance.GameData;
        this.Balance.text = gd.CoinBalance.ToString();
    }

    public void Refresh()
    {
        this.RemoveOldButtons();

        this.Powerups = new List<PowerupController>();

        GameData gd = Archon.Instance.GameData;

        // Start from the bottom
        int imax = PowerupsManager.GetMaxPowerups();
        // With imax = 3 the rows sit at 149, 0 and -149, so the column is centred on zero for any
        // count.
        float starty = ((float)imax / 2f - 1 + 0.5f) * 149; // formula for even number of boxes
        for (int i = 0; i < imax; i++)
        {
            // Make details button
            Transform t = Instantiate(this.PowerupPrefab, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
            t.transform.SetParent(this.Content);
            t.transform.localScale = new Vector3(1f, 1f, 1f);

            RectTransform trectdetail = t.GetComponent<RectTransform>();
            trectdetail.anchoredPosition = new Vector3(0, starty, 0);
            trectdetail.localPosition = new Vector3(trectdetail.localPosition.x, trectdetail.localPosition.y, 0);

            PowerupController pc = t.GetComponent<PowerupController>();
            this.Powerups.Add(pc);

            pc.Set(i);

            starty -= 149;
        }
        // Offset content
        this.Content.sizeDelta += new Vector2(0, imax * 149 - this.Content.rect.height);

        this.RefreshBalance();
    }
    public void RefreshPowerupUI(int id)
    {
        // Skipped while inactive, since OnEnable rebuilds every row on the next activation.
        if (!this.gameObject.activeSelf)
            return;
        this.Powerups[id].UpdateUI();
    }
    public void RemoveOldButtons()
    {
        if (this.Powerups == null)
            return;

        foreach (PowerupController pc in this.Powerups)
            GameObject.Destroy(pc.gameObject);
        this.Powerups = null;
    }
    public void ScrollToBottom()
    {
        // 0 is the bottom end of ScrollRect's normalized vertical range.
        this.ScrollView.verticalNormalizedPosition = 0;
    }
}
