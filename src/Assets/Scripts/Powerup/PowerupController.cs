/*
 * Drives one on-screen power-up entry. Set stores the entry's index and fills its icon, cost, name
 * and brief through UpdateUI. Each physics step, FixedUpdate reads that entry's remaining time
 * from the shared game data and shows either a countdown bar or the brief text. Tapping goes
 * through ShowInfo, which buys at once or opens the info view depending on the auto_buy option.
 * Set must run before FixedUpdate, because the index starts at -1 and is used directly against the
 * timer array.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class PowerupController : MonoBehaviour
{
    public Image Icon;
    public TextMeshProUGUI Name;
    public TextMeshProUGUI Brief;
    public TextMeshProUGUI Cost;
    public Button Button;

    public GameObject TimerBG;
    public RectTransform TimerBar;
    public TextMeshProUGUI Timer;

    /// <summary>
    /// Index into the power-up table, the timer array and the sprite list; it stays -1 until Set is
    /// called.
    /// </summary>
    private int PowerupID = -1;

    GameController _GameController = null;
    GameController GameController
    {
        get
        {
            if (_GameController == null)
            {
                // Looked up from the main camera on first use and cached, so later reads skip the
                // component search.
                _GameController = Camera.main.GetComponent<GameController>();
            }
            return _GameController;
        }
    }

    Rect OriginalTimerBarRect;

    public void Set(int id)
    {
        PowerupID = id;
        Name.text = PowerupsManager.GetPowerup(id).Name;

        UpdateUI();
    }

    public void ShowInfo()
    {
        GameData data = Archon.Instance.GameData;
        // A missing option counts as off, and only a stored value of exactly 1 turns auto-buy on.
        bool autoBuy = data.Options.ContainsKey("auto_buy") ? data.Options["auto_buy"] == 1 : false;
        if( autoBuy )
        {
            // Auto buy!
            GameController.BuyPowerup(PowerupID);
        }
        else
        {
            GameController.ShowPowerupInfo(PowerupID);
        }        
    }

    void Start()
    {
        // Kept once so each bar update scales from the full-size rectangle rather than from a bar
        // that is already shrunk.
        OriginalTimerBarRect = TimerBar.rect;
    }

    void FixedUpdate ()
    {
        GameData data = Archon.Instance.GameData;

        float rmntime = data.PowerupTimers[PowerupID];        
        if( rmntime > 0.0f )
        {
            // Show timer
            if( !TimerBG.activeSelf )
            {
                TimerBG.SetActive(true);
            }

            // Hide brief
            if( Brief.gameObject.activeSelf)
            {
                Brief.gameObject.SetActive(false);
            }

            float duration = PowerupsManager.GetPowerup(PowerupID).Duration;
            // The fraction left drives the bar's width, so 30 seconds left of a 60 second duration
            // gives 0.5.
            Utils.SetBarRect(rmntime / duration, 1.0f, OriginalTimerBarRect, TimerBar);
            Timer.text = Utils.TimeToHMSString(rmntime);
        }
        else
        {
            if (TimerBG.activeSelf)
            {
                TimerBG.SetActive(false);
            }

            // Show brief
            if ( !Brief.gameObject.activeSelf)
            {
                Brief.gameObject.SetActive(true);
            }
        }
    }

    public void UpdateUI()
    {
        GameData data = Archon.Instance.GameData;
        PowerupsManager.Powerup powerup = PowerupsManager.GetPowerup(PowerupID);
 
        int upgradeIndex = (int)UpgradesManager.GetUpgradeItem(PowerupID);

        Icon.sprite = GameController.PowerupSprites[PowerupID];
        Cost.text = powerup.Cost.ToString();
        Name.text = powerup.Name;
        Brief.text = powerup.Brief;

        // A timer of -100 is the value stored for the entries with that duration, and the manager
        // never counts it down. The button stays disabled both while a timer is running and while
        // that marker is set.
        if( data.PowerupTimers[PowerupID] > 0.0f || data.PowerupTimers[PowerupID] == -100f )
        {
            Button.interactable = false;
        }
        else
        {
            Button.interactable = true;
        }
    }
}
