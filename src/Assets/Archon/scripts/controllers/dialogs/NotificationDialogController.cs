/*
 * Slides a message panel in and out horizontally and hides it by itself after a reading time set
 * from the message length. Update runs two timers: CurrentTime moves the slide between 0 and 1 in
 * the sign of Direction, and CurrentShowTime counts toward ShowTime. When the show timer runs out
 * while the panel is sliding in or shown, Update calls Show(false). SetMessage sets the text and
 * the time, Show forces a direction, and ToggleShow flips it.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class NotificationDialogController : MonoBehaviour {

    public TextMeshProUGUI Message;

    int _Priority;
    public int Priority
    {
        get { return this._Priority;}
        set { this._Priority = value;}
    }

    int Direction;
    float CurrentTime;
    float ShowTime;
    float CurrentShowTime;

    RectTransform Rect;

    bool Moving = true;
	
	// Use this for initialization
	void Start () {
        this.Rect = this.gameObject.GetComponent<RectTransform>();

	}
	
	// Update is called once per frame
	void Update () {
        if (this.Moving)
        {
            float xpos = 901; // End at 900

            // At 4 per second a full slide takes 0.25 s. While Direction is still 0, before any
            // Show call, the panel stays at its start position.
            this.CurrentTime += Time.deltaTime * this.Direction * 4;
            if (this.CurrentTime > 1f)
            {
                this.CurrentTime = 1f;
                this.Moving = false;
            }
            else if (this.CurrentTime < 0f)
            {
                this.CurrentTime = 0f;
                this.Moving = false;
            }

            // x runs from 450 at CurrentTime 0 to -451 at CurrentTime 1.
            this.Rect.anchoredPosition = new Vector2(450f/* min */ - xpos * this.CurrentTime, -232);
        }

        // Show time
        if (this.CurrentShowTime < this.ShowTime)
        {
            this.CurrentShowTime += Time.deltaTime;
            if (this.CurrentShowTime >= this.ShowTime)
            {
                this.CurrentShowTime = this.ShowTime;
                if (this.Direction > 0)
                    this.Show(false);
            }
        }
	}

    public float GetTimeLeft()
    {
        return this.ShowTime - this.CurrentShowTime;
    }

    public void SetMessage(string message)
    {
        this.Message.text = message;
        // The reading time is 0.05 s per character with a 2 s floor: 100 characters give 5 s, and
        // 20 characters give 1 s, which is raised to 2.
        this.ShowTime = message.Length * 0.05f;
        if (this.ShowTime < 2)
            this.ShowTime = 2;
        this.CurrentShowTime = 0;
    }
    public void Show(bool show)
    {
        AudioManager.Instance.PlaySound(AudioManager.SFX_SLIDE2);

        if (show)
        {
            this.Direction = 1;
            this.CurrentShowTime = 0;
        }
        else
        {
            this.Direction = -1;
            // Putting the show timer at its end stops Update from counting it again. The priority
            // drops to 0 on hide.
            this.CurrentShowTime = this.ShowTime;
            this.Priority = 0;
        }
        this.Moving = true;

        this.gameObject.SetActive(true);
    }
    public void ToggleShow()
    {
        AudioManager.Instance.PlaySound(AudioManager.SFX_TAP);

        // Do not allows toggles with no messages
        if (string.IsNullOrEmpty(this.Message.text))
            return;

        AudioManager.Instance.PlaySound(AudioManager.SFX_SLIDE2);

        // Toggle instead of forcing this time.
        this.Direction = -this.Direction;
        // Showing restarts the reading timer and hiding ends it. If Direction was still 0, it
        // stays 0, so neither branch runs.
        if (this.Direction > 0)
        {
            this.CurrentShowTime = 0f;
        }
        else if (this.Direction < 0)
        {
            this.CurrentShowTime = this.ShowTime;
        }
        this.Moving = true;
    }
}
