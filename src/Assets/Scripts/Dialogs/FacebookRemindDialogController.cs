/*
 * Reminder dialog that offers Facebook login or guest play. At start it hides itself when the
 * player is logged in now or has logged in before.
 */
using UnityEngine;
using TMPro;

public class FacebookRemindDialogController : DialogController {

	public GameObject MobilePanel;
	public GameObject WebPanel;

	// Use this for initialization
	void Start() {
		GameData gameData = Archon.Instance.GameData;
		FacebookManager fbManager = Archon.Instance.FacebookManager;

		bool isLoggedIn = fbManager.IsLoggedIn();
		if (isLoggedIn || gameData.LoggedInBefore) {
            this.gameObject.SetActive(false);
        }

		// The mobile panel is the one shown; the web panel stays hidden.
		this.MobilePanel.SetActive(true);
		this.WebPanel.SetActive(false);
	}

	void OnEnable() {
	}

    public void LoginPressed() {
        this.GameController.HandleFacebookLogin(null);
        this.Show(false);
    }

    public void GuestPressed() {
		this.Show(false);
    }
}
