/*
 * Reflects and flips the player's music, sound, notification, frame-rate and auto-buy preferences.
 * OnEnable reads the current values from Archon and from GameData.Options flags stored as 0 or 1,
 * and sets each button's sprite. Each Pressed handler plays a tap sound, flips one value and
 * redraws its sprite immediately. Changes to Options are written to disk when BackButtonPressed
 * calls SaveGame before hiding the dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class SettingsDialogController : DialogController {
	public Image MusicButton;
	public Image SoundButton;

    public Image HighPriorityButton;
    public Image LowPriorityButton;

	public Image EnergySaverButton;
	public Image AutoBuyButton;

	/// <summary>
	/// Index 0 is the off image and index 1 the on image; the energy saver button uses them the
	/// other way round.
	/// </summary>
	public Sprite[] ToggleSprites;
	
	// Use this for initialization
	public void OnEnable () {
		if (Archon.Instance.IsMusicOn())
			MusicButton.sprite = this.ToggleSprites[1];
		else
			MusicButton.sprite = this.ToggleSprites[0];

		if (Archon.Instance.IsAudioOn())
			SoundButton.sprite = this.ToggleSprites[1];
		else
			SoundButton.sprite = this.ToggleSprites[0];

        GameData gd = Archon.Instance.GameData;

        // A missing key counts as enabled for both notification flags and for 60hz, but as
        // disabled for auto_buy, matching the defaults the press handlers insert.
        bool toggle = gd.Options.ContainsKey("hi_notes") ? gd.Options["hi_notes"] == 1 : true;
        if (toggle)
            this.HighPriorityButton.sprite = this.ToggleSprites[1];
        else
            this.HighPriorityButton.sprite = this.ToggleSprites[0];

        toggle = gd.Options.ContainsKey("lo_notes") ? gd.Options["lo_notes"] == 1 : true;
        if (toggle)
            this.LowPriorityButton.sprite = this.ToggleSprites[1];
        else
            this.LowPriorityButton.sprite = this.ToggleSprites[0];
		
		
		toggle = gd.Options.ContainsKey("60hz") ? gd.Options["60hz"] == 1 : true;
        // The button stands for energy saving, so 60hz on (full frame rate) draws the off sprite.
        if (toggle)
            this.EnergySaverButton.sprite = this.ToggleSprites[0];
        else
            this.EnergySaverButton.sprite = this.ToggleSprites[1];
		
		
		toggle = gd.Options.ContainsKey("auto_buy") ? gd.Options["auto_buy"] == 1 : false;
        if (toggle)
            this.AutoBuyButton.sprite = this.ToggleSprites[1];
        else
            this.AutoBuyButton.sprite = this.ToggleSprites[0];
	}
	
	public void MusicButtonPressed()
	{
		AudioManager.Instance.PlaySound(AudioManager.SFX_TAP);
        Archon.Instance.SetMusic(!Archon.Instance.IsMusicOn());
        if (Archon.Instance.IsMusicOn())
            this.MusicButton.sprite = this.ToggleSprites[1];
        else
            this.MusicButton.sprite = this.ToggleSprites[0];
    }
    public void SoundButtonPressed()
    {
    	AudioManager.Instance.PlaySound(AudioManager.SFX_TAP);
        Archon.Instance.SetAudio(!Archon.Instance.IsAudioOn());
        if (Archon.Instance.IsAudioOn())
            this.SoundButton.sprite = this.ToggleSprites[1];
        else
            this.SoundButton.sprite = this.ToggleSprites[0];
    }

    public void HighPriorityButtonPressed()
    {
        AudioManager.Instance.PlaySound(AudioManager.SFX_TAP);
        GameData gd = Archon.Instance.GameData;
        // Inserting the default before reading makes the first press flip the same value OnEnable
        // displayed, here 1, so the first tap turns these notifications off.
        if (!gd.Options.ContainsKey("hi_notes"))
            gd.Options.Add("hi_notes", 1);
        if (gd.Options["hi_notes"] == 0)
        {
            gd.Options["hi_notes"] = 1;
            this.HighPriorityButton.sprite = this.ToggleSprites[1];
        }
        else
        {
            gd.Options["hi_notes"] = 0;
            this.HighPriorityButton.sprite = this.ToggleSprites[0];
        }
    }
    public void LowPriorityButtonPressed()
    {
        AudioManager.Instance.PlaySound(AudioManager.SFX_TAP);
        GameData gd = Archon.Instance.GameData;
        if (!gd.Options.ContainsKey("lo_notes"))
            gd.Options.Add("lo_notes", 1);
        if (gd.Options["lo_notes"] == 0)
        {
            gd.Options["lo_notes"] = 1;
            this.LowPriorityButton.sprite = this.ToggleSprites[1];
        }
        else
        {
            gd.Options["lo_notes"] = 0;
            this.LowPriorityButton.sprite = this.ToggleSprites[0];
        }
    }

    public void AutoBuyButtonPressed()
    {
        AudioManager.Instance.PlaySound(AudioManager.SFX_TAP);
        GameData gd = Archon.Instance.GameData;
        if (!gd.Options.ContainsKey("auto_buy"))
            gd.Options.Add("auto_buy", 0);
        if (gd.Options["auto_buy"] == 0)
        {
            gd.Options["auto_buy"] = 1;
            this.AutoBuyButton.sprite = this.ToggleSprites[1];
        }
        else
        {
            gd.Options["auto_buy"] = 0;
            this.AutoBuyButton.sprite = this.ToggleSprites[0];
        }
    }


	public void EnergySaverButtonPressed()
    {
        AudioManager.Instance.PlaySound(AudioManager.SFX_TAP);
        GameData gd = Archon.Instance.GameData;
        if (!gd.Options.ContainsKey("60hz"))
            gd.Options.Add("60hz", 1);
        if (gd.Options["60hz"] == 0)
        {
            gd.Options["60hz"] = 1;
            this.EnergySaverButton.sprite = this.ToggleSprites[0];
            // This handler sets the frame rate: flag 1 targets 60 fps and flag 0 targets 30, while
            // OnEnable only redraws the sprite.
            Application.targetFrameRate = 60;
        }
        else
        {
            gd.Options["60hz"] = 0;
            this.EnergySaverButton.sprite = this.ToggleSprites[1];
            Application.targetFrameRate = 30;
        }
    }

    public void BackButtonPressed()
    {
        // Saving here persists every Options change made while the dialog was open.
        Archon.Instance.SaveGame(null);
        this.Show(false);
    }
}
