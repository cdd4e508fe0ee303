/*
 * Help dialog whose rate button is hidden on web builds or once the rating achievement is
 * unlocked. Pressing the button opens the rating page, awards that achievement and hides the
 * button, and VisitSupport opens the support page.
 */
using UnityEngine;

public class HelpDialogController : DialogController {

    public GameObject RateButton;

    /// <summary>
    /// This only hides the button and never shows it again, so it stays hidden after being hidden
    /// here or in RatePressed.
    /// </summary>
    void OnEnable() {
        if (Archon.WebOnly) {
            this.RateButton.SetActive(false);
        } else {
            GameData gameData = Archon.Instance.GameData;
            int r = AchsManager.FindWithTypeAndTarget(eAchievementType.Misc, (int)eMiscAchievement.Rated);
            if (gameData.AchievementUnlocks[r]) {
                this.RateButton.SetActive(false);
            }
        }
    }

    public void RatePressed() {
        RateApp.OpenRateApp();

        int r = AchsManager.FindWithTypeAndTarget(eAchievementType.Misc, (int)eMiscAchievement.Rated);
        // Awards the achievement as soon as the rating page is opened, so later OnEnable checks
        // keep the button hidden.
        AchsManager.AwardAchievement(r);

        this.RateButton.SetActive(false);
		AudioManager.Instance.PlaySound(AudioManager.SFX_TAP, -1, 0f, false);
    }

    public void VisitSupport() {
        Application.OpenURL("http://www.game-support.example/");
    }
}
