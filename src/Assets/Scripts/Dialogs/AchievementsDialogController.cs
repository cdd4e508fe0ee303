/*
 * Builds a two-column grid with one item per achievement and fills it so unlocked achievements
 * come first and locked ones follow as dimmed placeholders. Refresh creates the items and sizes
 * the scroll content, then calls RefreshValues. RefreshValues reads the unlock flags from the
 * shared game data and does nothing until Refresh has built the list.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections.Generic;

public class AchievementsDialogController : DialogController {
	public Transform Prefab;
	public RectTransform Content;
	
	/// <summary>
	/// Grid items in slot order; a slot's position in this list is not the achievement index it
	/// shows.
	/// </summary>
	private List<AchievementItemController> Achs;

	// Use this for initialization
	void Start() {
		this.Refresh();
	}

	public void Refresh() {
		this.Achs = new List<AchievementItemController>();

		int count = AchsManager.GetAchievementsCount();
		float height = -64f;
		for (int i = 0; i < count; ++i) {
			// Even indices go in the left column and odd ones in the right, for example i=0 at
			// (-250,-64), i=1 at (250,-64) and i=2 at (-250,-192).
			float x = -250f;
			
			if ((i & 1) == 1) {
				x = 250f;
			}

			Transform item = Instantiate(this.Prefab, new Vector3(0f, 0f, 0f), Quaternion.Euler(0f, 0f, 0f));
			item.transform.SetParent(this.Content);
			item.transform.localScale = new Vector3(1f, 1f, 1f);
			RectTransform r = item.GetComponent<RectTransform>();
			r.anchoredPosition = new Vector3(x, height, 0f);
			// Resets z after setting the anchored position so the item lies flat on the canvas
			// plane.
			r.localPosition = new Vector3(r.localPosition.x, r.localPosition.y, 0f);

			AchievementItemController itemController = item.GetComponent<AchievementItemController>();
			this.Achs.Add(itemController);

			// The row only moves down after the right-hand item has been placed, so two items
			// share each row.
			if ((i & 1) == 1) {
				height -= 128f;
			}
		}

		// Makes the content height exactly rows × 128, where the row count is rounded up by
		// integer division. For example, 5 achievements give (5+1)/2 = 3 rows, which is 384 units.
		this.Content.sizeDelta += new Vector2(0f, (count + 1) / 2 * 128f - this.Content.rect.height);

		this.RefreshValues();
	}
	
	public void RefreshValues() {
        if (!this.gameObject.activeSelf) {
            return;
        }
		if (this.Achs == null) {
			return;
		}

		GameData gameData = (Archon.Instance == null) ? null : Archon.Instance.GameData;

		int count = AchsManager.GetAchievementsCount();
		// Next free slot. Unlocked achievements fill slots from 0 in index order, and locked ones
		// take the slots after them.
		int current = 0;

		// Display already unlocked achievements first.
		for (int j = 0; j < count; ++j) {
			AchievementItemController itemController = this.Achs[current];
			AchsManager.Achievement ach = AchsManager.GetAchievement(j);
			itemController.Background.sprite = itemController.Sprites[(int)ach.Type];

			if (gameData.AchievementUnlocks[j]) {
				itemController.Name.text = ach.Name;
				itemController.Description.text = AchsManager.GetDescription(j);

				Image image = itemController.gameObject.GetComponent<Image>();
				image.color = new Color(1f, 1f, 1f, 1f);

				++current;
			}
		}

		// If we've found them all then do nothing.
		if (current >= count) {
			return;
		}

		// Display the locked achievements.
		for (int j = 0; j < count; ++j) {
			AchievementItemController itemController = this.Achs[current];
			AchsManager.Achievement ach = AchsManager.GetAchievement(j);
			itemController.Background.sprite = itemController.Sprites[(int)ach.Type];

			if (!gameData.AchievementUnlocks[j]) {
				itemController.Name.text = "????";
				itemController.Description.text = "LOCKED";

				Image image = itemController.gameObject.GetComponent<Image>();
				// Locked items are tinted to half grey so they stand apart from the white unlocked
				// ones.
				image.color = new Color(0.5f, 0.5f, 0.5f, 1f);
				
				++current;

				// Stops once every slot is filled, so this.Achs[current] is never read past the
				// end of the list.
				if (current >= count) {
					break;
				}
			}
		}

	}

}
