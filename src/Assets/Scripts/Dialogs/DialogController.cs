/*
 * Base for all dialogs. It plays the open and close animations, finds the game controller on the
 * main camera once and caches it, and offers shared actions for buttons.
 */
using UnityEngine;

public class DialogController : MonoBehaviour {

	public Animator Animator;
    protected GameController _GameController;

    /// <summary>
    /// The lookup runs on first use and is cached; the main camera must carry a GameController
    /// component.
    /// </summary>
    protected GameController GameController { get {
        if (this._GameController == null) {
            this._GameController = Camera.main.GetComponent<GameController>();
        }
        return this._GameController;
    } }

	public virtual void Show(bool show) {
		if (show) {
            this.Animator.Play("dialog_open");
        } else {
			AudioManager.Instance.PlaySound(AudioManager.SFX_TAP, -1, 0f, false);
			AudioManager.Instance.PlaySound(AudioManager.SFX_SLIDE, -1, 0f, false);
            this.Animator.Play("dialog_close");
        }
	}

    /// <summary>
    /// Show(false) only plays the close animation, so this separate call is what actually
    /// deactivates the dialog.
    /// </summary>
    public void Deaciveate() {
        this.gameObject.SetActive(false);
    }

    public void CloseAndShowNotification() {
		AudioManager.Instance.PlaySound(AudioManager.SFX_TAP, -1, 0f, false);
         this.Animator.Play("dialog_close");
    }

    public void ExitGame() {
        Application.Quit();
    }
}
