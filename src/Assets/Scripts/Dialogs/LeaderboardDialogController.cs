/*
 * Shows a vertical leaderboard list that is rebuilt each time the dialog is enabled. Load posts
 * the player's compressed lifetime score and, in the post callback, reloads the leaderboard. On a
 * successful load Refresh destroys the old rows, creates one row per entry, and RefreshValues
 * fills them in order.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections.Generic;

public class LeaderboardDialogController : DialogController {

	public Transform Prefab;
	public RectTransform Content;
	
	private List<LeaderboardItemController> Items;

	bool Loaded = false;

	void Start() {
	}

	void OnEnable() {
		this.Load();
	}

	private void Load() {
		FacebookManager fmanager = Archon.Instance.FacebookManager;
		GameData gameData = Archon.Instance.GameData;
		// The leaderboard is reloaded whatever the post result is. The list is rebuilt only when
		// that reload succeeds, and otherwise the old rows stay.
		fmanager.PostScore(Utils.CompressScore(gameData.LifetimeCookies),
			delegate(bool success) {
				// Reload the leaderboard.
				fmanager.LoadLeaderboard(
					delegate(bool success2) {
						if (success2) {
							this.Refresh();
							this.Loaded = true;
						}
					}, true);
			});

		// Runs at once and does not wait for the score post or the leaderboard load to finish.
		Archon.Instance.SaveGame(null);
	}

	public void Refresh() {
		this.RemoveOldItems();

		FacebookManager fmanager = Archon.Instance.FacebookManager;

		this.Items = new List<LeaderboardItemController>();
		
		int count = fmanager.Leaderboard.Count;
		// Centres the rows on zero, for example 4 rows at 223.5, 74.5, -74.5 and -223.5.
		float height = 149f * (((float)count) / 2f - 1f + 0.5f);
		for (int i = 0; i < count; ++i) {
			Transform item = Instantiate(this.Prefab, new Vector3(0f, 0f, 0f), Quaternion.Euler(0f, 0f, 0f));
			item.transform.SetParent(this.Content);
			item.transform.localScale = new Vector3(1f, 1f, 1f);
			RectTransform r = item.GetComponent<RectTransform>();
			r.anchoredPosition = new Vector3(0f, height, 0f);
			r.localPosition = new Vector3(r.localPosition.x, r.localPosition.y, 0f);

			LeaderboardItemController itemController = item.GetComponent<LeaderboardItemController>();
			this.Items.Add(itemController);

			height -= 149f;
		}

		// Sets the content height to exactly count × 149, one row height per entry.
		this.Content.sizeDelta += new Vector2(0f, count * 149f - this.Content.rect.height);

		this.RefreshValues();
	}
	
	public void RefreshValues() {
		if (!this.gameObject.activeSelf) {
            return;
        }
		if (this.Items == null) {
			return;
		}

		FacebookManager fmanager = Archon.Instance.FacebookManager;
		int count = fmanager.Leaderboard.Count;
		// Pairs leaderboard entry i with row i, which depends on Refresh having built one row per
		// entry of the same leaderboard.
		for (int i = 0; i < count; ++i) {
			LeaderboardItemController itemController = this.Items[i];
			itemController.Set(fmanager.Leaderboard[i]);
		}
	}

	public void RemoveOldItems() {
		if (this.Items == null) {
			return;
		}

		foreach (LeaderboardItemController controller in this.Items) {
			Destroy(controller.gameObject);
		}

		// Clearing the list makes RefreshValues return early until Refresh builds new rows.
		this.Items = null;
	}
}
