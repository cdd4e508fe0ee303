/*
 * Confirming plays a tap sound and hands off to the game controller, which grants the last offline
 * cookies as an ad reward.
 */
using UnityEngine;
using TMPro;

public class AdRewardDialogController : DialogController {

    public void YesPressed() {
        AudioManager.Instance.PlaySound(AudioManager.SFX_TAP, -1, 0f, false);
        this.GameController.ShowAdAwardLastOfflineCookies();
    }
}
