/*
 * Promotion dialog whose buttons play a tap sound and open a store page or web page in a new
 * browser window through the hosting page's JavaScript. Play just closes the dialog.
 */
using UnityEngine;

public class TalbetroAdDialog : DialogController {

    public void iOSButtonPressed() {
		AudioManager.Instance.PlaySound(AudioManager.SFX_TAP, -1, 0f, false);
		Application.ExternalEval("window.open(\"https://itunes.apple.com/us/app/cookie-clicker-save-the-world/id1286339442\",\"_blank\")");
    }

    public void AndroidButtonPressed() {
		AudioManager.Instance.PlaySound(AudioManager.SFX_TAP, -1, 0f, false);
        Application.ExternalEval("window.open(\"https://play.google.com/store/apps/details?id=com.talbetro.cookieclickersavetheworld\",\"_blank\")");
    }

    public void FacebookButtonPressed() {
		AudioManager.Instance.PlaySound(AudioManager.SFX_TAP, -1, 0f, false);
		Application.ExternalEval("window.open(\"https://apps.facebook.com/cookieclickerstw\",\"_blank\")");
    }

    public void PlayButtonPressed() {
        this.Show(false);
    }
}
