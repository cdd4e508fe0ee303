/*
 * Slides a notification panel in and out, and slides it out again once its message has been shown
 * long enough. SetMessage sets the text and its display time, and Show or ToggleShow pick a slide
 * direction. Update both animates the slide and counts the display time, starting the slide-out
 * when that time runs out.
 */
using UnityEngine;
using TMPro;

public class ExtraNotificationDialogController : MonoBehaviour {

    public TextMeshProUGUI Message;

    /// <summary>
    /// Stored here and reset to 0 whenever the panel is hidden through Show(false).
    /// </summary>
    private int _Priority;
    public int Priority { get {
        return _Priority;
    }
    set {
        _Priority = value;
    } }

    /// <summary>
    /// +1 slides the panel in, -1 slides it out, and 0 before the first Show leaves it where it is.
    /// </summary>
    private int Direction;
    /// <summary>
    /// Slide progress, clamped to the range 0 to 1.
    /// </summary>
    private float CurrentTime;
    private bool Moving = true;

    private float ShowTime;
    private float CurrentShowTime;

    private RectTransform Rect;

    /// <summary>
    /// Seconds of display left. It is zero once the time has run out or the panel has been hidden.
    /// </summary>
    public float GetTimeLeft() {
        return this.ShowTime - this.CurrentShowTime;
    }

    public void SetMessage(string message) {
        this.Message.text = message;
        // Allows 0.05 s per character with a 2 s minimum; for example, 20 characters give 1 s,
        // raised to 2 s, and 100 characters give 5 s.
        this.ShowTime = message.Length * 0.05f;
        if (this.ShowTime < 2f) {
            this.ShowTime = 2f;
        }
        this.CurrentShowTime = 0f;
    }

	// Use this for initialization
	void Start () {
        this.Rect = this.gameObject.GetComponent<RectTransform>();
	}
	
	// Update is called once per frame
	void Update () {
		if (this.Moving) {
			float w = 901f;
			// At four times real time a full slide takes a quarter of a second.
			this.CurrentTime += Time.deltaTime * this.Direction * 4f;
			if (this.CurrentTime > 1f) {
				this.CurrentTime = 1f;
				this.Moving = false;
			} else if (this.CurrentTime < 0f) {
				this.CurrentTime = 0f;
				this.Moving = false;
			}

			// Progress 0 puts the panel at x=450 and progress 1 at x=-451.
			this.Rect.anchoredPosition = new Vector2(450f - w * this.CurrentTime, 232f);
		}

        if (this.CurrentShowTime < this.ShowTime) {
            this.CurrentShowTime += Time.deltaTime;
            if (this.CurrentShowTime >= this.ShowTime) {
                this.CurrentShowTime = this.ShowTime;
                // Only a panel that is shown or sliding in is sent back out, so a panel already
                // sliding out is not restarted.
                if (this.Direction > 0) {
                    this.Show(false);
                }
            }
        }
	}

    public void Show(bool show) {
   		AudioManager.Instance.PlaySound(AudioManager.SFX_SLIDE2, -1, 0f, false);
        if (show) {
            this.Direction = 1;
            this.CurrentShowTime = 0f;
        } else {
            this.Direction = -1;
            // Sets the display timer to its end so Update stops counting and does not trigger
            // another hide.
            this.CurrentShowTime = this.ShowTime;
            this.Priority = 0;
        }
		this.Moving = true;
        this.gameObject.SetActive(true);
    }

    public void ToggleShow() {
		AudioManager.Instance.PlaySound(AudioManager.SFX_TAP, -1, 0f, false);

        // With no message only the tap sound plays and the panel does not move.
        if (string.IsNullOrEmpty(this.Message.text)) {
            return;
        }

		AudioManager.Instance.PlaySound(AudioManager.SFX_SLIDE2, -1, 0f, false);
        this.Direction = -this.Direction;

        // Showing restarts the display countdown so the panel hides again on its own; hiding sets
        // the countdown to its end.
        if (this.Direction > 0) {
            this.CurrentShowTime = 0f;
        } else if (this.Direction < 0) {
            this.CurrentShowTime = this.ShowTime;
        }

        this.Moving = true;
    }
}
