/*
 * Shows one of four gameplay hints. ShowHint looks up the hint's text by enum value, briefly
 * switches on the pulse highlight of the related GameController button, and posts the description
 * through ShowExtraNotification. The GameController is fetched from the main camera on first use
 * and cached statically. On web builds only the Powerups hint gets through. The low-cookies
 * message is throttled to at most one every two minutes, though its button pulses still run on
 * each call.
 */
using UnityEngine;
using System;
using TMPro;

public class HintManager
{
    public enum eHint
    {
        Invite,
        Powerups,
        LowCoins,
        LowCookies
    }

    public class Hint
    {
        public eHint HintID;
        public string Name;
        public string Description;

        public Hint(eHint hint, string name, string description)
        {
            HintID = hint;
            Name = name;
            Description = description;
        }
    }

    static GameController _GameController = null;
    static GameController GameController
    {
        get
        {
            if (_GameController == null)
            {
                _GameController = Camera.main.GetComponent<GameController>();
            }
            return _GameController;
        }
    }

    /// <summary>
    /// This starts at DateTime's default value, so the first LowCookies call always passes the
    /// two-minute check.
    /// </summary>
    static DateTime LastCookieHintTime;

    /// <summary>
    /// Entries must stay in the same order as eHint, because ShowHint indexes this array with the
    /// enum's integer value; reordering either one gives the wrong text.
    /// </summary>
    public static Hint[] Hints = new Hint[] {
        new Hint(eHint.Invite, "Invite", "Nothing like a little healthy competition. Click the social button to invite friends and compete against in the leaderboards."),
        new Hint(eHint.Powerups, "Powerups", "Need a boost? Use the coins you have earnt to purchase powerups in the powerups shop."),
        new Hint(eHint.LowCoins, "Low Coins", "Running out of coins?. You can purchase more coins from the coin shop or even earn them for free!"),
        new Hint(eHint.LowCookies, "Low Cookies", "Low on cookies?. Try calling in cookie reinforcements from the coin shop or try a powerup to get cookies faster.")
    };

    public static void ShowHint(eHint hint)
    {
        if (Archon.WebOnly)
        {
            // Only show powerup hints on web version
            if (hint != eHint.Powerups) return;
        }

        var h = Hints[(int)hint];

        switch (hint)
        {
            case eHint.Invite:
                // The activeSelf check stops a second call from scheduling another hide while a
                // pulse is already showing. The hide is scheduled on the pulse object through
                // Utils.RunAfterDelay with a delay of 4.
                if (!GameController.SocialButtonPulse.gameObject.activeSelf)
                {
                    GameController.SocialButtonPulse.gameObject.SetActive(true);
                    Utils.RunAfterDelay(GameController.SocialButtonPulse, 4, () => {
                        GameController.SocialButtonPulse.gameObject.SetActive(false);
                    });
                }
                GameController.ShowExtraNotification(1, h.Description);
                break;
            case eHint.Powerups:
                if (!GameController.PowerupButtonPulse.gameObject.activeSelf)
                {
                    GameController.PowerupButtonPulse.gameObject.SetActive(true);
                    Utils.RunAfterDelay(GameController.PowerupButtonPulse, 4, () => {
                        GameController.PowerupButtonPulse.gameObject.SetActive(false);
                    });
                }
                GameController.ShowExtraNotification(1, h.Description);
                break;
            case eHint.LowCoins:
                if (!GameController.ShopButtonPulse.gameObject.activeSelf)
                {
                    GameController.ShopButtonPulse.gameObject.SetActive(true);
                    Utils.RunAfterDelay(GameController.ShopButtonPulse, 4, () => {
                        GameController.ShopButtonPulse.gameObject.SetActive(false);
                    });
                }
                // LowCoins is the only hint that passes 0 rather than 1 as the first argument to
                // ShowExtraNotification.
                GameController.ShowExtraNotification(0, h.Description);
                break;
            case eHint.LowCookies:
                // LowCookies pulses both the powerup and shop buttons, each guarded separately, so
                // one button already pulsing does not stop the other.
                if (!GameController.PowerupButtonPulse.gameObject.activeSelf)
                {
                    GameController.PowerupButtonPulse.gameObject.SetActive(true);
                    Utils.RunAfterDelay(GameController.PowerupButtonPulse, 4, () => {
                        GameController.PowerupButtonPulse.gameObject.SetActive(false);
                    });
                }
                if (!GameController.ShopButtonPulse.gameObject.activeSelf)
                {
                    GameController.ShopButtonPulse.gameObject.SetActive(true);
                    Utils.RunAfterDelay(GameController.ShopButtonPulse, 4, () => {
                        GameController.ShopButtonPulse.gameObject.SetActive(false);
                    });
                }
                // Only the notification is limited. For example, calls at 0:00, 1:30 and 2:10 show
                // text at 0:00 and 2:10, because 1:30 is under two minutes after the last shown
                // hint.
                if ((DateTime.Now - LastCookieHintTime).TotalMinutes > 2)
                {
                    LastCookieHintTime = DateTime.Now;
                    GameController.ShowExtraNotification(1, h.Description);
                }
                break;
        }
    }
}
