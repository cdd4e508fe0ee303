/*
 * Shows a short-lived banner for one newly unlocked achievement. Show fills in the name and a
 * description that states the coin reward, then activates the object; Update hides it five seconds
 * later. The share button passes the stored achievement id to the GameController found on the main
 * camera.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class AchievementPopup : MonoBehaviour {

	public TextMeshProUGUI Name;
	public TextMeshProUGUI Description;
	public GameObject ShareButton;

	/// <summary>
	/// Seconds since the last Show. Update only advances it while the object is active, so the
	/// five-second countdown starts from zero each time the banner is shown.
	/// </summary>
	private float CurrentTime;
	protected GameController _GameController;
	/// <summary>
	/// Looks up the GameController on the main camera on first use and caches it for later calls.
	/// </summary>
	protected GameController GameController { get {
		if (_GameController == null) {
			_GameController = Camera.main.GetComponent<GameController>();
		}
		return _GameController;
	} }
	/// <summary>
	/// Achievement id from the last Show, kept so SharePressed shares the same achievement.
	/// </summary>
	private int ID;

	void Update() {
		this.CurrentTime += Time.deltaTime;
		// Auto-hide also goes through Hide, so the tap sound plays even when the banner times out
		// on its own.
		if (this.CurrentTime > 5f) {
			this.Hide();
		}
	}

	public void Hide() {
		AudioManager.Instance.PlaySound(AudioManager.SFX_TAP, -1, 0f, false);
		this.gameObject.SetActive(false);
	}

	public void Show(int id) {
		if (Archon.WebOnly) {
			this.ShareButton.SetActive(false);
		}
		this.ID = id;
		this.CurrentTime = 0f;

		AchsManager.Achievement achievement = AchsManager.GetAchievement(id);
		this.Name.text = achievement.Name;
		// The word "coin" is pluralised only when the reward is above one, giving "1 coin" but "3
		// coins".
		this.Description.text = AchsManager.GetDescription(id) + " You earned " + achievement.Reward + " coin" + ((achievement.Reward > 1) ? "s" : string.Empty) + " to spend in the powerups shop.";
		this.gameObject.SetActive(true);
	}

    public void ClosePressed() {
        this.Hide();
    }

    public void SharePressed() {
		AudioManager.Instance.PlaySound(AudioManager.SFX_TAP, -1, 0f, false);
		this.GameController.ShareAchievement(this.ID);
    }
}
