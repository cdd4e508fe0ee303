/*
 * Runs the main cookie-clicker scene, and all of its state lives in the shared GameData reached
 * through Archon.Instance. Start loads the save, builds one ItemController row per item and
 * computes the cookie rate. For returning players it then grants the timed bonus and offline
 * cookies. FixedUpdate adds rate-based cookies each tick, polls for newly unlocked upgrades, mods
 * and achievements on countdown timers, autosaves and advances powerups and random events. Player
 * actions such as tapping, buying, evolving and Facebook login change GameData directly and then
 * call the refresh and Recalculate methods so the displayed counts and CPS match the new state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using System.Linq;
using UnityEngine.Analytics;
using Facebook.Unity;
using UnityEngine.SceneManagement;

/// <summary>
/// Scene controller that holds the inspector references for every panel, dialog and minigame. Its
/// methods are called from UI buttons, from Unity lifecycle messages and from other managers.
/// </summary>
public class GameController : MonoBehaviour
{
    /// <summary>
    /// Parent for pooled text floaters, and the canvas passed to the cookie shower event.
    /// </summary>
    public Transform Canvas;
    /// <summary>
    /// Instantiated once per item id by PopulateLeftPanel to build the scrolling item list.
    /// </summary>
    public Transform ItemPrefab;
    public Transform LeftPanelContent;
    /// <summary>
    /// Instantiated by AddItemSpriteToWorld under SpriteHolder for each owned item unit shown on
    /// the planet.
    /// </summary>
    public Transform StickerPrefab;
    public GameObject Earth;
    public GameObject Moon;
    public GameObject SpriteHolder;

    public TextMeshProUGUI CookieCounter;
    public TextMeshProUGUI CookiesPerSecond;
    public TextMeshProUGUI TotalCookies;
    public Transform FloaterPrefab;
    public GameObject UpgradesAvailableCountBG;
    public TextMeshProUGUI UpgradesAvailableCount;
    public Image UpgradeButtonPulse;
    public Image AudioButton;

    public GameObject ModsAvailableCountBG;
    public TextMeshProUGUI ModsAvailableCount;
    public Image ModButtonPulse;

    public Image EvolveButtonPulse;
    public Image PowerupButtonPulse;

    public Image ShopButtonPulse;

    public Image SocialButtonPulse;

    /// <summary>
    /// Every badge in this array is shown or hidden together by UpdateGiftsAvailable, from the same
    /// request count.
    /// </summary>
    public GameObject[] GiftsAvailableCountBG;
    public TextMeshProUGUI[] GiftsAvailableCount;

    public RectTransform Content;

    public AchievementPopup AchievementPopup;

    public Image FacebookAvatar;
    public Sprite FallbackAvatarSprite;

    public GameObject NotEnoughCookies;
    public GameObject TapArrow;
    public GameObject LeftArrow;
    /// <summary>
    /// Start reads entries 0 through 5, so the inspector must assign at least six bars.
    /// </summary>
    public RectTransform[] EvoBars;

    public DialogController IntroDialog;
    public HelpDialogController HelpDialog;
    public ItemInfoDialogController ItemInfoDialog;
    public UpgradeInfoDialogController UpgradeInfoDialog;
    public UpgradesDialogController UpgradesDialog;
    public ModInfoDialogController ModInfoDialog;
    public ModsDialogController ModsDialog;
    public PowerupInfoDialogController PowerupInfoDialog;
    public PowerupsDialogController PowerupsDialog;
    public NotificationDialogController NotificationDialog;
    public ShopItemsDialogController CoinsShopDialog;
    public ExtraNotificationDialogController ExtraNotificationDialog;
    public AchievementsDialogController AchievementsDialog;
    public StatsDialogController StatsDialog;
    public EvolveDialogController EvolveDialog;
    public SocialDialogController SocialDialog;
    public LeaderboardDialogController LeaderboardDialog;
    public BonusDialogController BonusDialog;
    public AdRewardDialogController AdRewardDialog;
    public InfoDialogController InfoDialog;
    public FacebookRemindDialogController FacebookRemindDialog;
    public BackupDialogController BackupDialog;
    public RequestsDialogController RequestsDialog;
    public TalbetroAdDialog TalbetroAdDialog;
    public SkillGame1DialogController SkillGame1Dialog;
    public DialogController ExitGameDialog;
    public SettingsDialogController SettingsDialog;

    public GameObject EvolveEffect;
    public RandomEventEffectController RandomEventEffect;

    public GameObject CardButton;
    public CardGameController CardGame;
    public GameObject HiLoButton;
    public HiLoGameController HiLoGame;
    public GameObject ReelsButton;
    public ReelsGameController ReelsGame;
    public GameObject MemoryGameButton;
    public MemoryGameController MemoryGame;
    public GameObject MunchGameButton;
    public MunchGameController MunchGame;
    public GameObject PoleGameButton;
    public PoleGameController PoleGame;
    public GameObject SocialButton;
    public GameObject CoinShopButton;
    public Transform CookiePrefab;
    public GameObject UIBlockerPanel;

    public GameObject UFOEvent;

    /// <summary>
    /// Indexed by item id in AddItemSpriteToWorld, so it needs one sprite per item up to MAX_ITEMS.
    /// </summary>
    public Sprite[] ItemSprites;
    public Sprite[] ModSprites;
    public Sprite[] PowerupSprites;
    public Sprite[] ShopItemSprites;

    public Material[] TextMaterials;

    /// <summary>
    /// SetBuyAmount indexes 0 to 3 for the 1, 10, 50 and 100 buy buttons, in that order.
    /// </summary>
    public Image[] AmountButtonImages;

    /// <summary>
    /// Seconds of fixed time since this scene started. It is not saved. FixedUpdate fires one-off
    /// hints and events when it crosses fixed thresholds.
    /// </summary>
    private float _SessionTime = 0.0f;
    public float SessionTime
    {
        get
        {
            return _SessionTime;
        }
        set
        {
            _SessionTime = value;
        }
    }

    /// <summary>
    /// Accumulates the dt returned by UpdateCookies, so while a time powerup is active it runs
    /// faster than SessionTime.
    /// </summary>
    private float _RunningTime = 0.0f;
    public float RunningTime
    {
        get
        {
            return _RunningTime;
        }
        set
        {
            _RunningTime = value;
        }
    }

    /// <summary>
    /// Row controllers indexed by item id, because PopulateLeftPanel adds them in id order.
    /// Upgrade, mod and random event code looks rows up by casting eItem to int.
    /// </summary>
    private List<ItemController> Items = new List<ItemController>();
    /// <summary>
    /// Base cookies per second from Utils.CalculateCPS, before the speed and powerup multipliers
    /// that UpdateCookies applies.
    /// </summary>
    private double _CPS = 0.0;
    public double CPS
    {
        get
        {
            return _CPS;
        }
        set
        {
            _CPS = value;
        }
    }

    /// <summary>
    /// Cookies added by the most recent rate-based UpdateCookies call. A call with a fixed amount
    /// leaves it unchanged, so callers read it immediately after a rate-based call to learn the
    /// payout.
    /// </summary>
    private double _LastDC = 0.0;
    public double LastDC
    {
        get
        {
            return _LastDC;
        }
    }

    /// <summary>
    /// Pool of text floaters. Start sets its Prefab before the first spawn.
    /// </summary>
    ObjectPool Floaters = new ObjectPool();

    /// <summary>
    /// Rebuilt from 1.0 on every PreUpdate call, so a value set from outside lasts only until the
    /// next UpdateCookies.
    /// </summary>
    private double _SpeedMultiplier = 1.0;
    public double SpeedMultiplier
    {
        get
        {
            return _SpeedMultiplier;
        }
        set
        {
            _SpeedMultiplier = value;
        }
    }

    private int _TotalItems = 0;
    public int TotalItems
    {
        get
        {
            return _TotalItems;
        }
        set
        {
            _TotalItems = value;
        }
    }

    private int _MinItems = 0;
    public int MinItems
    {
        get
        {
            return _MinItems;
        }
        set
        {
            _MinItems = value;
        }
    }

    /// <summary>
    /// Last seen counts of available upgrades and mods. The dialogs refresh and the button pulses
    /// only when a count changes.
    /// </summary>
    private int PrevAvailableUpgrades = 0;
    private int PrevAvailableMods = 0;

    /// <summary>
    /// Countdown in fixed-time seconds, so the first upgrade and mod poll happens one second after
    /// Start.
    /// </summary>
    private float UpgradesAvailableCheckTime = 1f;
    private SpinnerController MoonSpinner;
    private Renderer EarthRenderer;

    /// <summary>
    /// Offline payout kept so that watching a rewarded ad can pay the same amount a second time.
    /// </summary>
    private double LastOfflineReward = 0;
    /// <summary>
    /// True while a rewarded ad is showing. AwardOfflineCookies does nothing while it is set, so a
    /// pause and resume during the ad grants no offline cookies.
    /// </summary>
    private bool WatchingAd = false;

    /// <summary>
    /// Full-size rects of the six evolution bars, captured in Start as the reference that
    /// Utils.SetBarRect scales from.
    /// </summary>
    private Rect OrignalEvoRect1;
    private Rect OrignalEvoRect2;
    private Rect OrignalEvoRect3;
    private Rect OrignalEvoRect4;
    private Rect OrignalEvoRect5;
    private Rect OrignalEvoRect6;

    /// <summary>
    /// Autosave interval in seconds. SaveGameCheckTime starts at this value, so the first autosave
    /// comes one interval after the scene starts.
    /// </summary>
    static float SAVE_TIME = 15.0f;
    float AchievementsCheckTime = 0.5f;
    float SaveGameCheckTime = SAVE_TIME;

    /// <summary>
    /// Units bought per tap of an item. BuyItem uses it only when it is called with count 1 and
    /// charge true.
    /// </summary>
    private int _BuyAmount = 1;
    public int BuyAmount
    {
        get
        {
            return _BuyAmount;
        }
        set
        {
            _BuyAmount = value;
        }
    }

    /// <summary>
    /// Order matters here: GameData must be loaded before anything reads it, MoonSpinner must be
    /// set before PreUpdate reads its speed, and EarthRenderer and the evo rects must be set before
    /// the first FixedUpdate uses them.
    /// </summary>
    void Start()
    {
        // The seed is only the millisecond part of the current time, so at most 1000 distinct
        // seeds are possible.
        UnityEngine.Random.InitState(DateTime.Now.Millisecond);

        Archon.Instance.LoadGame();
        RandomEventsManager.Reset();

        Floaters.Prefab = FloaterPrefab;

        GameData data = Archon.Instance.GameData;
        // Captured before AwardBonus or the first-run branch can save the game, so the offline
        // calculation below uses the previous session's save time.
        DateTime last_save = data.SaveTime;

        bool first_run = Archon.Instance.GameData.FirstRun;

        MoonSpinner = Moon.GetComponent<SpinnerController>();

        PopulateLeftPanel();

        CookieCounter.text = Utils.NumberToString(data.Cookies);

        EarthRenderer = Earth.GetComponent<Renderer>();

        // Sets the speed multiplier and item totals before CPS is computed and the UI is drawn.
        PreUpdate();

        Recalculate();

        RefreshAllUI();

        // A new game is marked as no longer first run, saved, and shown the intro dialog. A
        // returning player instead gets the timed bonus check.
        if (first_run)
        {
            Archon.Instance.GameData.FirstRun = false;
            Archon.Instance.SaveGame();

            IntroDialog.gameObject.SetActive(true);
            IntroDialog.Show(true);
            BringDialogToTop(IntroDialog.gameObject);
        }
        else
        {
            AwardBonus();
        }

        RegenerateWorldItemSprites();

        RandomEventsManager.RestartRandomEvents();

        if (!Archon.WebOnly)
        {
            HandleFacebookInit();
        }

        // Offline cookies are paid only to returning players, measured from the save time read at
        // the top of Start.
        if (!first_run)
        {
            float seconds_offline = CalculateOfflineTime(last_save);
            AwardOfflineCookies(seconds_offline);
        }

        // The tap hint stays hidden once any cookie has ever been earned.
        if (data.LifetimeCookies > 0.0)
        {
            TapArrow.SetActive(false);
        }

        AudioManager.Instance.PlayMusic(AudioManager.SFX_MUSIC, 0.5f);

        CheckAndNotifyEvolveAvailable();

        if (Archon.WebOnly)
        {
            SocialButton.SetActive(false);
            CoinShopButton.SetActive(false);

            TalbetroAdDialog.gameObject.SetActive(true);
            TalbetroAdDialog.Show(true);
        }

        // If the option key is absent the game runs at 60 fps. Any stored value other than 1
        // selects 30 fps.
        bool hz_60 = true;
        if (data.Options.ContainsKey("60hz"))
        {
            hz_60 = data.Options["60hz"] == 1;
        }

        if (hz_60)
        {
            Application.targetFrameRate = 60;
        }
        else
        {
            Application.targetFrameRate = 30;
        }

        // Snapshot taken before UpdateEvoBars first resizes the bars, so later progress is always
        // scaled from the original size.
        OrignalEvoRect1 = EvoBars[0].rect;
        OrignalEvoRect2 = EvoBars[1].rect;
        OrignalEvoRect3 = EvoBars[2].rect;
        OrignalEvoRect4 = EvoBars[3].rect;
        OrignalEvoRect5 = EvoBars[4].rect;
        OrignalEvoRect6 = EvoBars[5].rect;

        // Highlights the x1 button and refreshes the UI. It also plays the tap sound once at
        // startup.
        SetBuyAmount(1);

        CheckAndShowMinigames();
    }

    /// <summary>
    /// Asks RandomEventsManager to decide, for each of the five minigames, whether its button
    /// should appear. Called at Start and again after Evolve.
    /// </summary>
    public void CheckAndShowMinigames()
    {
        RandomEventsManager.CheckAndShowCardGame();
        RandomEventsManager.CheckAndShowHiLoGame();
        RandomEventsManager.CheckAndShowMemoryGame();
        RandomEventsManager.CheckAndShowMunchGame();
        RandomEventsManager.CheckAndShowPoleGame();
    }

    /// <summary>
    /// Seconds since last_save, clamped to the range from zero to the evolution-based cap. With a
    /// 2-hour cap the cap is 7200 seconds, so being away 3 hours returns 7200. A system clock set
    /// backward gives a negative span, which returns 0.
    /// </summary>
    float CalculateOfflineTime(DateTime last_save)
    {
        float max_offline_seconds = EvolutionManager.GetOfflineCookieGenerationTimeInHours()*60f*60f;

        //Calc offline time
        float offline = (float)(DateTime.Now - last_save).TotalSeconds;

        Debug.Log("Offline for " + offline + " seconds");

        if (offline < 0f)
        {
            offline = 0f;
        }
        if (offline > max_offline_seconds)
        {
            offline = max_offline_seconds;
        }

        return offline;
    }

    /// <summary>
    /// Absences under a minute, or any absence while an ad is playing, pay nothing. The paid time
    /// is the offline seconds scaled by a percentage, run through rate mode without powerups. For
    /// example, 600 seconds at 50% gives dt 300; with CPS 10 and speed 1 that pays 3000 cookies.
    /// </summary>
    void AwardOfflineCookies(float offline_seconds)
    {
        if (WatchingAd || offline_seconds < 60) return;

        UpdateCookies(false, offline_seconds * EvolutionManager.GetOfflineCookieGenerationPercentage() / 100f);

        // A zero payout, for example when CPS is 0, skips the save, the message and the ad offer.
        if (LastDC == 0) return;

        Archon.Instance.SaveGame();

        LastOfflineReward = LastDC;

        // Under an hour the message reports minutes, so 600 seconds shows 10. At an hour or more
        // it reports hours, so 5400 seconds shows 1.5.
        if (offline_seconds < 60 * 60)
        {
            ShowNotification(1, "Welcome back, you earned " + Utils.NumberToString(LastOfflineReward) + " cookies whilst offline for " + Math.Round(offline_seconds / 60, 3) + " minutes.");
        }
        else
        {
            ShowNotification(1, "Welcome back, you earned " + Utils.NumberToString(LastOfflineReward) + " cookies whilst offline for " + Math.Round(offline_seconds / 60 / 60, 3) + " hours.");
        }

        // The option to double the reward through an ad is offered only when the payout exceeds
        // 100 cookies.
        if (LastOfflineReward > 100)
        {
            AdRewardDialog.gameObject.SetActive(true);
            BringDialogToTop(AdRewardDialog.gameObject);
        }
    }

    /// <summary>
    /// An ad result of 0.0 is treated as failure. Otherwise LastOfflineReward is paid again as a
    /// fixed amount, but only if the reward dialog is still open when the callback arrives.
    /// WatchingAd is cleared in every branch, which re-enables offline awards.
    /// </summary>
    public void ShowAdAwardLastOfflineCookies()
    {
        WatchingAd = true;

        AdsController.Instance.ShowRewarded((double amount)=>
        {
            if (amount == 0.0)
            {
                ShowInfoDialog("Oops", "Sorry, an error has occurred, please try again later.");
            }
            else if (AdRewardDialog.gameObject.activeSelf)
            {
                UpdateCookies(false, 0f, LastOfflineReward);
                Archon.Instance.SaveGame();
                AdRewardDialog.Show(false);
            }

            WatchingAd = false;
        });
    }

    /// <summary>
    /// Going to the background saves the game. Coming back recomputes offline time from the stored
    /// save time and pays it. The Facebook SDK is then re-activated if already initialised, or
    /// initialised again without triggering a login.
    /// </summary>
    void AppPaused(bool paused)
    {
        if (paused)
        {
            Archon.Instance.SaveGame();
        }
        else
        {
            //Calc offline time
            float offline_seconds = CalculateOfflineTime( Archon.Instance.GameData.SaveTime );

            AwardOfflineCookies(offline_seconds);

            if (!Archon.WebOnly)
            {
                FacebookManager fmanager = Archon.Instance.FacebookManager;
                if (fmanager != null)
                {
                    if (fmanager.IsInitialised())
                    {
                        fmanager.ActivateApp();
                    }
                    else
                    {
                        HandleFacebookInit(false);
                    }
                }
            }
        }
    }

    void OnApplicationFocus(bool paused)
    {
    }

    /// <summary>
    /// Unity sends this on background and foreground changes, and it forwards to AppPaused.
    /// </summary>
    void OnApplicationPause(bool paused)
    {
        AppPaused(paused);
    }

    /// <summary>
    /// Rows are placed 118 units apart, starting at y = (max/2 - 0.5) * 118 - 710 and moving down.
    /// With 20 items the first row sits at 9.5 * 118 - 710 = 411. Items is appended to without
    /// being cleared, so a second call would add duplicate rows and shift every index.
    /// </summary>
    public void PopulateLeftPanel()
    {
        GameData data = Archon.Instance.GameData;

        int max = ItemsManager.MAX_ITEMS;
        float y = ((max / 2f - 1) + 0.5f) * 118 - 710;
        for (int i = 0; i < max; i++)
        {
            Transform t = GameObject.Instantiate(ItemPrefab, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
            t.transform.SetParent(LeftPanelContent);
            t.transform.localScale = new Vector3(1, 1, 1);
            t.transform.localPosition = new Vector3(0, y, 0);

            ItemController c = t.GetComponent<ItemController>();
            Items.Add(c);
            c.Set(i);

            y = y - 118;
        }

        // Grows the scroll content height by the difference between its current height and max *
        // 118, so all rows fit.
        Content.sizeDelta += new Vector2(0, max * 118 - Content.rect.height);
    }

    /// <summary>
    /// Refreshes the mod cookie multiplier stored in GameData first, then recomputes CPS. Call it
    /// after any purchase or reset that changes production.
    /// </summary>
    public void Recalculate()
    {
        GameData data = Archon.Instance.GameData;

        data.CookieMultiplier = ModsManager.CalculateModCookieMultiplier();

        RecalculateCPS();
    }

    /// <summary>
    /// Rebuilds the speed multiplier from 1.0. Mod 82 adds (moon speed capped at 100, plus the
    /// current evolution) / 100. Mod 83 then doubles the result. For example, moon speed 150 is
    /// capped to 100, evolution 3 makes 103, mod 82 gives 2.03, and mod 83 makes that 4.06.
    /// </summary>
    void PreUpdate()
    {
        GameData data = Archon.Instance.GameData;

        _SpeedMultiplier = 1.0;

        float moon_speed = MoonSpinner.speed;
        if (moon_speed > 100) moon_speed = 100;

        moon_speed += data.CurrentEvolution;

        if (ModsManager.IsModOwned(82))
        {
            _SpeedMultiplier += (moon_speed) / 100;
        }

        if (ModsManager.IsModOwned(83))
        {
            _SpeedMultiplier = _SpeedMultiplier * 2;
        }

        TotalItems = ItemsManager.GetAllItemsCount();
        MinItems = ItemsManager.GetAllItemsMinCount();
    }

    /// <summary>
    /// Has two modes. With amount 0 it adds CPS * dt * speed * powerup multiplier, updates LastDC,
    /// the per-second label and per-item stats, and returns dt scaled by the powerup time
    /// multiplier. With a non-zero amount it adds exactly that amount and returns dt unchanged. For
    /// example, CPS 50, dt 0.02, time multiplier 2, speed 1.5 and cookie multiplier 3 give dt 0.04
    /// and 2 * 4.5 = 9 cookies.
    /// </summary>
    public float UpdateCookies( bool use_powerups, float dt, double amount = 0.0)
    {
        GameData data = Archon.Instance.GameData;
        double new_cookies = 0.0;

        PreUpdate();

        if (amount == 0.0)
        {
            if (use_powerups)
            {
                dt = dt * PowerupsManager.CalculateTimeMultiplier();
            }

            new_cookies = CPS * dt;
            double amount_multiplier = _SpeedMultiplier *
                (use_powerups ? PowerupsManager.CalculateCookieMultiplier() : 1.0);
            new_cookies = new_cookies * amount_multiplier;
            _LastDC = new_cookies;

            CookiesPerSecond.text = "Cookies/sec: " + Utils.NumberToString(CPS * amount_multiplier);

            for ( int i = 0; i < ItemsManager.MAX_ITEMS; i++ )
            {
                // Each item's share is its own CPS times the same scaled dt and multiplier, so the
                // stats add up to the total except for multipliers outside GetItemCPS.
                data.ItemCookiesProduced[i] += ItemsManager.GetItemCPS(i) * dt * amount_multiplier;
            }

        }
        else
        {
            new_cookies = amount;
        }

        data.Cookies += new_cookies;
        double cost = EvolutionManager.GetNextEvolutionCost();
        // The check runs before TotalCookies is increased, so the notification fires only on the
        // tick that crosses the cost, not on every later tick.
        if ( data.TotalCookies < cost && data.TotalCookies + new_cookies >= cost )
        {
            NotifyEvolveAvailable();
        }
        data.TotalCookies += new_cookies;
        data.LifetimeCookies += new_cookies;

        RefreshCookiesUI();

        // Crossing-only test, so the powerup tip appears on the single update that takes
        // TotalCookies from below 2000 to 2000 or more.
        if (data.TotalCookies - new_cookies < 2000 && data.TotalCookies >= 2000)
        {
            if ( Archon.WebOnly )
            {
                ShowExtraNotification(0, "You can purchase powerups from the powerups shop by clicking the powerups button at the bottom of the screen.");
            }
            else
            {
                ShowExtraNotification(0, "You can purchase powerups from the powerups shop by clicking the powerups button at the bottom of the screen. Coins can be purchased from the coin shop which is located next to the powerups shop.");
            }
        }

        return dt;
    }

    /// <summary>
    /// Throttles UpdateEvoBars. It starts at zero, so the first call redraws the bars.
    /// </summary>
    float EvoUpdateTimer = 0f;

    /// <summary>
    /// Redraws only when the timer drops below zero, then waits 10 seconds. Each bar shows 1 -
    /// TotalCookies / cost for successive upcoming evolutions, capped at full. For example, 250
    /// cookies against a cost of 1000 gives progress 0.25 and passes 0.75. Bar five appears from
    /// evolution 4 and bar six from evolution 15, and this method never hides them again.
    /// </summary>
    public void UpdateEvoBars()
    {
        EvoUpdateTimer -= Time.fixedDeltaTime;
        if (EvoUpdateTimer < 0f)
        {
            EvoUpdateTimer = 10;
        }
        else
        {
            return;
        }

        GameData data = Archon.Instance.GameData;
        double progress = 0;

        //0
        progress = data.TotalCookies / EvolutionManager.GetNextEvolutionCost(data.CurrentEvolution);
        if (progress > 1.0) progress = 1.0;
        Utils.SetBarRect(1.0 - progress, OrignalEvoRect1, EvoBars[0], true);

        //1
        progress = data.TotalCookies / EvolutionManager.GetNextEvolutionCost(data.CurrentEvolution+1);
        if (progress > 1.0) progress = 1.0;
        Utils.SetBarRect(1.0 - progress, OrignalEvoRect2, EvoBars[1], true);

        //2
        progress = data.TotalCookies / EvolutionManager.GetNextEvolutionCost(data.CurrentEvolution+2);
        if (progress > 1.0) progress = 1.0;
        Utils.SetBarRect(1.0 - progress, OrignalEvoRect3, EvoBars[2], true);

        //3
        progress = data.TotalCookies / EvolutionManager.GetNextEvolutionCost(data.CurrentEvolution+3);
        if (progress > 1.0) progress = 1.0;
        Utils.SetBarRect(1.0 - progress, OrignalEvoRect4, EvoBars[3], true);

        if (data.CurrentEvolution >= 4)
        {
            if (!EvoBars[4].gameObject.activeSelf) EvoBars[4].gameObject.SetActive(true);
            progress = data.TotalCookies / EvolutionManager.GetNextEvolutionCost(data.CurrentEvolution + 4);
            if (progress > 1.0) progress = 1.0;
            Utils.SetBarRect(1.0 - progress, OrignalEvoRect5, EvoBars[4], true);
        }

        if (data.CurrentEvolution >= 15)
        {
            if (!EvoBars[5].gameObject.activeSelf) EvoBars[5].gameObject.SetActive(true);
            progress = data.TotalCookies / EvolutionManager.GetNextEvolutionCost(data.CurrentEvolution + 5);
            if (progress > 1.0) progress = 1.0;
            Utils.SetBarRect(1.0 - progress, OrignalEvoRect6, EvoBars[5], true);
        }
    }

    /// <summary>
    /// Per fixed tick it adds cookies, animates the earth, runs the timed polls for upgrades, mods,
    /// achievements and saving, advances powerups and events, then handles session milestones, the
    /// reels button, the evo bars and the Escape key.
    /// </summary>
    void FixedUpdate()
    {
        GameData data = Archon.Instance.GameData;

        float time = Time.time;

        float dt = Time.fixedDeltaTime;
        float real_dt = UpdateCookies( true, dt );

        // Shader amplitude swings between 0.1 and 1.1 as PlayTime advances.
        EarthRenderer.material.SetFloat("_Amplitude", 0.6f + Mathf.Sin((data.PlayTime / 2f) % 180f) / 2.0f);

        //Upgrade available display
        UpgradesAvailableCheckTime -= dt;
        if (UpgradesAvailableCheckTime <= 0f)
        {
            // Adds one second instead of resetting the timer, so overshoot carries into the next
            // period and the average stays one check per second.
            UpgradesAvailableCheckTime++;

            // The callback runs for each upgrade this poll unlocks. It flashes that item's row,
            // and on the first unlock of the save it shows a one-time tip.
            int available = UpgradesManager.CountUnlockedUpgradesAndUpgrade((eItem item_id) => 
            {
                //Flash the item we just unlocked.
                Items[(int)item_id].FlashAll();

                if (!data.FirstUpgradeShown)
                {
                    data.FirstUpgradeShown = true;
                    ShowExtraNotification(1, "You have unlocked an upgrade, tap the flashing upgrade button at the bottom of the screen to take a look at available upgrades.");
                }
            });   
            if (available != 0)
            {
                if (!UpgradesAvailableCountBG.gameObject.activeSelf)
                {
                    UpgradesAvailableCountBG.gameObject.SetActive(true);
                }
                UpgradesAvailableCount.text = available.ToString();
            }
            else if (UpgradesAvailableCountBG.gameObject.activeSelf)
            {
                UpgradesAvailableCountBG.gameObject.SetActive(false);
            }

            // On a change the upgrades dialog refreshes and the button pulses for one second. If a
            // pulse is already showing, no second delay is started.
            if (available != PrevAvailableUpgrades)
            {
                PrevAvailableUpgrades = available;
                UpgradesDialog.Refresh();

                if (!UpgradeButtonPulse.gameObject.activeSelf)
                {
                    UpgradeButtonPulse.gameObject.SetActive(true);
                    Utils.RunAfterDelay(UpgradeButtonPulse, 1.0f, delegate
                    {
                        UpgradeButtonPulse.gameObject.SetActive(false);
                    });
                }
            }

            // The mod callback receives two item ids, and a negative id means there is no item to
            // flash for that slot.
            available = ModsManager.CountUnlockedModsAndUnlock( (eItem main_item, eItem minor_item) =>
            {
                if ((int)main_item > -1) Items[(int)main_item].FlashAll();
                if ((int)minor_item > -1) Items[(int)minor_item].FlashAll();

                if (!data.FirstModShown)
                {
                    data.FirstModShown = true;
                    ShowExtraNotification(1, "You have unlocked a mod, tap the flashing mods button at the bottom of the screen to take a look at available mods.");
                }
            });
            if (available != 0)
            {
                if (!ModsAvailableCountBG.gameObject.activeSelf)
                {
                    ModsAvailableCountBG.gameObject.SetActive(true);
                }
                ModsAvailableCount.text = available.ToString();
            }
            else if (ModsAvailableCountBG.gameObject.activeSelf)
            {
                ModsAvailableCountBG.gameObject.SetActive(false);
            }

            if (available != PrevAvailableMods)
            {
                PrevAvailableMods = available;
                ModsDialog.Refresh();

                if (!ModButtonPulse.gameObject.activeSelf)
                {
                    ModButtonPulse.gameObject.SetActive(true);
                    Utils.RunAfterDelay(ModButtonPulse, 1.0f, delegate
                    {
                        ModButtonPulse.gameObject.SetActive(false);
                    });
                }
            }
        }

        // Starts at 0.5 and adds 1 on each trigger, so achievements are checked at 0.5 seconds and
        // then once per second.
        AchievementsCheckTime -= dt;
        if (AchievementsCheckTime <= 0f)
        {
            AchievementsCheckTime++;
            AchsManager.CheckforAchievementUnlocks();
        }

        SaveGameCheckTime -= dt;
        if (SaveGameCheckTime <= 0f)
        {
            SaveGameCheckTime += GameController.SAVE_TIME;
            Archon.Instance.SaveGame();
        }

        PowerupsManager.UpdateTimers(dt);
        RandomEventsManager.UpdateRandomEvents( dt);

        // PlayTime advances by unscaled fixed time, while RunningTime uses the powerup-scaled dt
        // from UpdateCookies.
        data.PlayTime += dt;
        RunningTime += real_dt;

        // Each milestone tests a crossing between the previous and new SessionTime, so it fires
        // once per session. The milestones are the invite hint at 60 s, the cookie shower at 240 s
        // (web builds only), the powerups hint at 300 s, and the UFO at 320 s (only after at least
        // one evolution).
        float prev_session_time = SessionTime;
        SessionTime += dt;
        if (prev_session_time < 60f && SessionTime >= 60f)
        {
            HintManager.ShowHint(HintManager.eHint.Invite);
        }
        if (prev_session_time < 300f && SessionTime >= 300f)
        {
            HintManager.ShowHint(HintManager.eHint.Powerups);
        }
        if (Archon.WebOnly && prev_session_time < 240f && SessionTime >= 240f)
        {
            RandomEventsManager.StartCookieShower(Canvas);
            ShowExtraNotification(0, "Cookie Shower! Catch the cookies before they escape!");
        }
        if ((data.CurrentEvolution > 0) && prev_session_time < 320f && SessionTime >= 320f)
        {
            RandomEventsManager.StartUFO();
            ShowExtraNotification(0, "UFO! Catch the UFO before it goes home!");
        }

        // The reels minigame button is shown only while base CPS, without multipliers, is above
        // 10, and it hides again when CPS falls back.
        if ( CPS > 10 )
        {
            if (!ReelsButton.activeSelf)
            {
                ReelsButton.SetActive(true);
            }
        }
        else
        {
            if (ReelsButton.activeSelf)
            {
                ReelsButton.SetActive(false);
            }
        }

        UpdateEvoBars();

        // Escape opens the exit dialog, or closes it if it is already open.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if ( !ExitGameDialog.gameObject.activeSelf )
            {
                ExitGameDialog.gameObject.SetActive(true);
            }
            else
            {
                ExitGameDialog.Show(false);
            }
        }
    }

    /// <summary>
    /// Pays at most once per 16 hours, measured from the stored BonusTime, which is reset when a
    /// bonus is given. Which 0 or 1 gives Cookies * Value, so 10000 cookies at 0.1 gives 1000.
    /// Which 2 to 4 gives Value minutes of production with no powerups. Which 5 to 8 gives powerup
    /// Which - 5. Which 9 gives 5 coins and 10 gives 10 coins. The dialog is shown after the save.
    /// </summary>
    void AwardBonus()
    {
        GameData data = Archon.Instance.GameData;

        var hours = (float)(DateTime.Now - data.BonusTime).TotalHours;
        if (hours >= 16.0f)
        {
            data.BonusTime = DateTime.Now;
            BonusManager.Bonus bonus = BonusManager.GetRandomBonus();

            BonusDialog.Text.text = bonus.Description;
            if (bonus.Which < 2)
            {
                double bonus_cookies = data.Cookies * bonus.Value;
                UpdateCookies(false, 0f, bonus_cookies);
                AudioManager.Instance.PlaySound(AudioManager.SFX_TAP);
                BonusDialog.Text.text = BonusDialog.Text.text + " (" + Utils.NumberToString(bonus_cookies) + ").";
            }
            else if (bonus.Which < 5)
            {
                // Rate mode with dt = Value * 60, so Value 5 pays 300 seconds of CPS times the
                // speed multiplier. The amount added is then read back from LastDC for the
                // message.
                UpdateCookies(false, bonus.Value * 60, 0);
                AudioManager.Instance.PlaySound(AudioManager.SFX_TAP);
                BonusDialog.Text.text = BonusDialog.Text.text + " (" + Utils.NumberToString(LastDC) + ").";
            }
            else if (bonus.Which < 9)
            {
                PowerupsManager.AwardPowerup(bonus.Which - 5);
            }
            else if (bonus.Which == 9)
            {
                data.CoinBalance += 5;
                AudioManager.Instance.PlaySound(AudioManager.SFX_COINS);
            }
            else if (bonus.Which == 10)
            {
                data.CoinBalance += 10;
                AudioManager.Instance.PlaySound(AudioManager.SFX_COINS);
            }

            Archon.Instance.SaveGame();
            BonusDialog.gameObject.SetActive(true);
            BringDialogToTop(BonusDialog.gameObject);
        }
    }

    /// <summary>
    /// Pays one minute of production, including powerup multipliers.
    /// </summary>
    public void AwardFriendCookies()
    {
        UpdateCookies(true, 60.0f);
    }

    public void StartCardGame()
    {
        AudioManager.Instance.PlaySound(AudioManager.SFX_TAP2);
        RandomEventsManager.StartCardGame();
    }

    public void StartHiLoGame()
    {
        AudioManager.Instance.PlaySound(AudioManager.SFX_TAP2);
        RandomEventsManager.StartHiLoGame();
    }

    public void StartMemoryGame()
    {
        AudioManager.Instance.PlaySound(AudioManager.SFX_TAP2);
        RandomEventsManager.StartMemoryGame();
    }
    public void StartMunchGame()
    {
        AudioManager.Instance.PlaySound(AudioManager.SFX_TAP2);
        RandomEventsManager.StartMunchGame();
    }
    public void StartPoleGame()
    {
        AudioManager.Instance.PlaySound(AudioManager.SFX_TAP2);
        RandomEventsManager.StartPoleGame();
    }

    /// <summary>
    /// In Unity UI the last sibling draws on top, so the dialog covers any panel opened before it.
    /// </summary>
    public void BringDialogToTop( GameObject dialog )
    {
        dialog.transform.SetAsLastSibling();
    }

    /// <summary>
    /// The tap value starts from the finger upgrade applied to the cookie multiplier, then the tap
    /// mod. CookieApprentice doubles it and CookieMaster multiplies it by 10, so both together give
    /// x20 and a base of 5 yields 100. The speed multiplier is not applied, but each tap raises the
    /// moon's speed, which mod 82 turns into faster passive production.
    /// </summary>
    public void CookiePressed()
    {
        GameData data = Archon.Instance.GameData;
        double new_cookies = UpgradesManager.ApplyUpgrade(eItem.Finger, data.CookieMultiplier);
        new_cookies = ModsManager.ApplyTapMod(new_cookies);
        if (data.PowerupTimers[(int)ePowerup.CookieApprentice] > 0) new_cookies = new_cookies * 2;
        if (data.PowerupTimers[(int)ePowerup.CookieMaster] > 0) new_cookies = new_cookies * 10;

        data.TappedCookies += new_cookies;
        data.LifetimeCookiesTapped += new_cookies;
        data.Cookies += new_cookies;
        double cost = EvolutionManager.GetNextEvolutionCost();
        // Same crossing test as UpdateCookies, run before TotalCookies grows, so a tap that
        // crosses the evolve cost announces it once.
        if (data.TotalCookies < cost && data.TotalCookies + new_cookies >= cost)
        {
            NotifyEvolveAvailable();
        }
        data.TotalCookies += new_cookies;
        data.LifetimeCookies += new_cookies;

        CookieCounter.text = Utils.NumberToString(data.Cookies, true);

        //Spin the moon
        MoonSpinner.speed++;

        SpawnTextFloater(new_cookies);

        Utils.CompressScore(data.Cookies);

        AudioManager.Instance.PlaySound(AudioManager.SFX_CRUNCH);

        RandomEventsManager.CookiePressed();

        if (TapArrow.activeSelf)
        {
            TapArrow.SetActive(false);
        }
    }

    /// <summary>
    /// Stores the buy amount and highlights its button. Amounts other than 1, 10, 50 or 100 leave
    /// every button white. The full UI refresh lets item rows show prices for the new amount.
    /// </summary>
    public void SetBuyAmount( int amount )
    {
        BuyAmount = amount;

        foreach(Image i in AmountButtonImages)
        {
            i.color = new Color(1f, 1f, 1f);
        }
        if (amount == 1)
        {
            AmountButtonImages[0].color = new Color(1f, 0.5f, 0.5f);
        }
        else if (amount == 10)
        {
            AmountButtonImages[1].color = new Color(1f, 0.5f, 0.5f);
        }
        else if (amount == 50)
        {
            AmountButtonImages[2].color = new Color(1f, 0.5f, 0.5f);
        }
        else if (amount == 100)
        {
            AmountButtonImages[3].color = new Color(1f, 0.5f, 0.5f);
        }

        RefreshAllUI();
        AudioManager.Instance.PlaySound(AudioManager.SFX_TAP);
    }

    /// <summary>
    /// Pooled floater showing "+ value", placed 200 units along z from the moon's local position
    /// before it flies.
    /// </summary>
    public void SpawnTextFloater( double value )
    {
        FloaterController f = Floaters.Spawn(Canvas).GetComponent<FloaterController>();
        f.Value = "+ " + Utils.NumberToString(value);
        f.transform.localScale = new Vector3(1, 1, 1);
        f.transform.localPosition = Moon.transform.localPosition - new Vector3(0, 0, 200);
        f.StartFly(true);
    }

    /// <summary>
    /// Same as above, but flies toward the given position instead of starting at the moon.
    /// </summary>
    public void SpawnTextFloater(double value, Vector3 position)
    {
        FloaterController f = Floaters.Spawn(Canvas).GetComponent<FloaterController>();
        f.Value = "+ " + Utils.NumberToString(value);
        f.transform.localScale = new Vector3(1, 1, 1);
        f.StartFlyTarget(position);
    }

    public void SpawnTextFloater(string info, Vector3 position)
    {
        FloaterController f = Floaters.Spawn(Canvas).GetComponent<FloaterController>();
        f.Value = info;
        f.transform.localScale = new Vector3(1, 1, 1);
        f.StartFlyTarget(position);
    }

    public void ShowStatsPressed()
    {
        AudioManager.Instance.PlaySound(AudioManager.SFX_TAP2);
        AudioManager.Instance.PlaySound(AudioManager.SFX_SLIDE);
        StatsDialog.gameObject.SetActive(true);
        BringDialogToTop(StatsDialog.gameObject);
    }

    public void ShowNotEnoughCookies()
    {
        NotEnoughCookies.SetActive(true);
        AudioManager.Instance.PlaySound(AudioManager.SFX_WRONG);
        HintManager.ShowHint(HintManager.eHint.LowCookies);
    }

    public void ShowReelsGame()
    {
        AudioManager.Instance.PlaySound(AudioManager.SFX_TAP2);
        AudioManager.Instance.PlaySound(AudioManager.SFX_SLIDE);
        ReelsGame.gameObject.SetActive(true);
        ReelsGame.StartGame();
    }

    /// <summary>
    /// Web-only builds do not open the coin shop and only play the sound and hint.
    /// </summary>
    public void ShowNotEnoughCoins()
    {
        AudioManager.Instance.PlaySound(AudioManager.SFX_WRONG);
        HintManager.ShowHint(HintManager.eHint.LowCoins);
        if ( !Archon.WebOnly ) ShowCoinShopDialog();
    }

    /// <summary>
    /// Locked items are ignored, though both sounds have already played.
    /// </summary>
    public void ShowItemInfoDialog(int id)
    {
        AudioManager.Instance.PlaySound(AudioManager.SFX_TAP2);
        AudioManager.Instance.PlaySound(AudioManager.SFX_SLIDE);

        GameData data = Archon.Instance.GameData;
        if (!data.ItemUnlocks[id]) return;

        ItemInfoDialog.gameObject.SetActive(true);
        ItemInfoDialog.SetItem(id);
        BringDialogToTop(ItemInfoDialog.gameObject);
    }

    public void ShowInfoDialog(string title, string text)
    {
        InfoDialog.gameObject.SetActive(true);
        InfoDialog.SetDetails(title, text);
        BringDialogToTop(InfoDialog.gameObject);
    }

    public void ShowUpgradesDialog()
    {
        AudioManager.Instance.PlaySound(AudioManager.SFX_TAP2);
        AudioManager.Instance.PlaySound(AudioManager.SFX_SLIDE);
        UpgradesDialog.gameObject.SetActive(true);
        BringDialogToTop(UpgradesDialog.gameObject);
    }

    public void ShowUpgradeInfo(int id)
    {
        AudioManager.Instance.PlaySound(AudioManager.SFX_SLIDE);
        UpgradeInfoDialog.gameObject.SetActive(true);
        UpgradeInfoDialog.SetUpgrade(id);
        BringDialogToTop(UpgradeInfoDialog.gameObject);
    }

    public void ShowModsDialog()
    {
        AudioManager.Instance.PlaySound(AudioManager.SFX_TAP2);
        AudioManager.Instance.PlaySound(AudioManager.SFX_SLIDE);
        ModsDialog.gameObject.SetActive(true);
        BringDialogToTop(ModsDialog.gameObject);
    }

    public void ShowModInfo(int id)
    {
        AudioManager.Instance.PlaySound(AudioManager.SFX_SLIDE);
        ModInfoDialog.gameObject.SetActive(true);
        ModInfoDialog.SetMod(id);
        BringDialogToTop(ModInfoDialog.gameObject);
    }

    public void ShowPowerupsDialog()
    {
        AudioManager.Instance.PlaySound(AudioManager.SFX_TAP2);
        AudioManager.Instance.PlaySound(AudioManager.SFX_SLIDE);
        PowerupsDialog.gameObject.SetActive(true);
        BringDialogToTop(PowerupsDialog.gameObject);
    }

    public void ShowPowerupInfo(int id)
    {
        AudioManager.Instance.PlaySound(AudioManager.SFX_SLIDE);
        PowerupInfoDialog.gameObject.SetActive(true);
        PowerupInfoDialog.SetPowerup(id);
        BringDialogToTop(PowerupInfoDialog.gameObject);
    }

    public void ShowCoinShopDialog()
    {
        AudioManager.Instance.PlaySound(AudioManager.SFX_TAP2);
        AudioManager.Instance.PlaySound(AudioManager.SFX_SLIDE);
        CoinsShopDialog.gameObject.SetActive(true);
        BringDialogToTop(CoinsShopDialog.gameObject);
    }

    public void ShowAchievementsDialog()
    {
        AudioManager.Instance.PlaySound(AudioManager.SFX_TAP2);
        AudioManager.Instance.PlaySound(AudioManager.SFX_SLIDE);
        AchievementsDialog.gameObject.SetActive(true);
        AchievementsDialog.RefreshValues();
        BringDialogToTop(AchievementsDialog.gameObject);
    }

    public void ShowHelpDialog()
    {
        AudioManager.Instance.PlaySound(AudioManager.SFX_TAP2);
        AudioManager.Instance.PlaySound(AudioManager.SFX_SLIDE);
        HelpDialog.gameObject.SetActive(true);
        BringDialogToTop(HelpDialog.gameObject);
    }

    /// <summary>
    /// The message is set before the option check, so a suppressed note still replaces the dialog's
    /// text. Priority 0 is gated by lo_notes and priority 1 by hi_notes, each defaulting to on when
    /// the key is absent. Any other priority is always shown. Range(0,2) on ints returns 0 or 1,
    /// which picks between the two voice clips.
    /// </summary>
    public void ShowNotification(int priority, string message)
    {
        GameData data = Archon.Instance.GameData;

        NotificationDialog.SetMessage(message);

        if (priority == 0)
        {
            bool lo_notes = true;
            if (data.Options.ContainsKey("lo_notes"))
            {
                lo_notes = data.Options["lo_notes"] == 1;
            }
            if (lo_notes == false) return;
        }
        else if (priority == 1)
        {
            bool hi_notes = true;
            if (data.Options.ContainsKey("hi_notes"))
            {
                hi_notes = data.Options["hi_notes"] == 1;
            }
            if (hi_notes == false) return;
        }

        NotificationDialog.Show(true);

        int which = UnityEngine.Random.Range(0,2);
        switch (which)
        {
            case 0:
                AudioManager.Instance.PlaySound(AudioManager.SFX_HEY_BOSS);
                break;
            case 1:
                AudioManager.Instance.PlaySound(AudioManager.SFX_BREAKING_NEWS);
                break;
        }
    }

    /// <summary>
    /// Same gating and sound choice as ShowNotification, applied to the extra notification dialog.
    /// Priority 2, used by the evolve notice, is never suppressed.
    /// </summary>
    public void ShowExtraNotification(int priority, string message)
    {
        GameData data = Archon.Instance.GameData;

        ExtraNotificationDialog.SetMessage(message);

        if (priority == 0)
        {
            bool lo_notes = true;
            if (data.Options.ContainsKey("lo_notes"))
            {
                lo_notes = data.Options["lo_notes"] == 1;
            }
            if (lo_notes == false) return;
        }
        else if (priority == 1)
        {
            bool hi_notes = true;
            if (data.Options.ContainsKey("hi_notes"))
            {
                hi_notes = data.Options["hi_notes"] == 1;
            }
            if (hi_notes == false) return;
        }

        ExtraNotificationDialog.Show(true);

        int which = UnityEngine.Random.Range(0, 2);
        switch (which)
        {
            case 0:
                AudioManager.Instance.PlaySound(AudioManager.SFX_HEY_BOSS);
                break;
            case 1:
                AudioManager.Instance.PlaySound(AudioManager.SFX_BREAKING_NEWS);
                break;
        }
    }

    /// <summary>
    /// The badges are shown only when there are pending app requests. With zero requests the labels
    /// keep their old text but are hidden.
    /// </summary>
    public void UpdateGiftsAvailable()
    {
        FacebookManager fmanager = Archon.Instance.FacebookManager;
        int count = fmanager.AppRequests.Count;
        foreach ( GameObject g in GiftsAvailableCountBG )
        {
            g.SetActive(count != 0);
        }
        if ( count != 0 )
        {
            foreach (var t in GiftsAvailableCount)
            {
                t.text = count.ToString();
            }
        }
    }

    /// <summary>
    /// A call with count 1 and charge true buys BuyAmount units. Cost is read again for each unit
    /// because it rises with ownership. The loop stops at the first unit that cannot be paid for,
    /// keeps earlier units and shows the warning, so with BuyAmount 10 and enough for 4, four are
    /// bought. Passing charge false grants count units for free. No save happens here; the periodic
    /// autosave covers it.
    /// </summary>
    public void BuyItem( int id, int count = 1, bool charge = true )
    {
        if ( count == 1 && charge ) count = BuyAmount;

        GameData data = Archon.Instance.GameData;
        bool not_enough_cookies = false;
        for (int i = 0; i < count; i++)
        {
            double cost = ItemsManager.GetItemCost(id, 1);
            if ( !charge ) cost = 0;
            if (cost <= data.Cookies)
            {
                data.SpentCookies += cost;
                data.LifetimeCookiesSpent += cost;
                data.Cookies -= cost;
                data.IncreaseItemCount(id, 1);

                // After the increment the new unit's index is count - 1, which sets its position
                // on the planet.
                AddItemSpriteToWorld(id, ItemsManager.GetItemCount(id) - 1);
            }
            else
            {
                not_enough_cookies = true;
                break;
            }
        }
        if (not_enough_cookies)
        {
            ShowNotEnoughCookies();
        }

        RefreshCookiesUI();
        RefreshItemUI(id);
        Recalculate();
    }

    /// <summary>
    /// Buys an upgrade only if the full cost is affordable. It raises the upgrade level of the
    /// upgrade's item, records the purchase, recalculates CPS, refreshes the dialog and saves
    /// immediately.
    /// </summary>
    public void BuyUpgrade( int id )
    {
        GameData data = Archon.Instance.GameData;

        double cost = UpgradesManager.GetUpgradeCost(id);
        if (cost <= data.Cookies)
        {
            int item_id = (int)UpgradesManager.GetUpgradeItem(id);
            data.SpentCookies += cost;
            data.LifetimeCookiesSpent += cost;
            data.Cookies -= cost;
            data.Upgrades[item_id]++;

            UpgradesManager.PurchaseUpgrade( id );

            RefreshCookiesUI();
            RefreshItemUI(item_id);
            Recalculate();

            UpgradesDialog.Refresh();

            Archon.Instance.SaveGame();

            AudioManager.Instance.PlaySound(AudioManager.SFX_UPGRADE);
        }
        else
        {
            ShowNotEnoughCookies();
        }
    }

    /// <summary>
    /// Deducts the cost, records the mod, recalculates, because mods change the cookie multiplier,
    /// then refreshes and saves.
    /// </summary>
    public void BuyMod(int id)
    {
        GameData data = Archon.Instance.GameData;
        double cost = ModsManager.GetModCost(id);
        if (cost <= data.Cookies)
        {
            data.SpentCookies += cost;
            data.LifetimeCookiesSpent += cost;
            data.Cookies -= cost;

            ModsManager.PurchaseMod( id );

            RefreshCookiesUI();
            Recalculate();

            ModsDialog.Refresh();

            Archon.Instance.SaveGame();

            AudioManager.Instance.PlaySound(AudioManager.SFX_MOD);
        }
        else
        {
            ShowNotEnoughCookies();
        }
    }

    /// <summary>
    /// Powerups are paid for by PurchasePowerup itself, so any false result is shown as a coin
    /// shortage.
    /// </summary>
    public void BuyPowerup( int id )
    {
        GameData data = Archon.Instance.GameData;

        if (PowerupsManager.PurchasePowerup(id))
        {
            RefreshCookiesUI();
            Recalculate();

            PowerupsDialog.Refresh();
            EvolveDialog.UpdatePowerupButton();
        }
        else
        {
            ShowNotEnoughCoins();
        }
    }

    public void RefreshCookiesUI()
    {
        GameData data = Archon.Instance.GameData;
        CookieCounter.text = Utils.NumberToString(data.Cookies, true);
        TotalCookies.text = Utils.NumberToString(data.TotalCookies);
    }

    public void RefreshItemUI(int id)
    {
        Items[id].UpdateUI();
    }

    public void RefreshPowerup(int id)
    {
        PowerupsDialog.RefreshPowerupUI(id);
    }

    public void RefreshCoinsBalance()
    {
        CoinsShopDialog.RefreshBalance();
        PowerupsDialog.RefreshBalance();
        PowerupInfoDialog.UpdatePowerupUI();
    }

    /// <summary>
    /// Sets the base rate only. The mod multiplier is not refreshed here, so callers that change
    /// mods use Recalculate.
    /// </summary>
    public void RecalculateCPS()
    {
        GameData data = Archon.Instance.GameData;

        CPS = Utils.CalculateCPS();
    }

    /// <summary>
    /// Redraws the cookie counters and every item row, then recomputes CPS.
    /// </summary>
    public void RefreshAllUI()
    {
        RefreshCookiesUI();

        for (int i = 0; i < ItemsManager.MAX_ITEMS; i++)
        {
            RefreshItemUI(i);
        }

        RecalculateCPS();
    }

    List<Transform> WorldItemSprites = new List<Transform>();
    /// <summary>
    /// Places one sticker for unit which of item id on a sphere of radius 21. Each item has its own
    /// row at y = 11 - id, with ring width sqrt(441 - y^2); id 0 gives width sqrt(320), about 17.9.
    /// Units fan out in 3-degree steps, alternating sides: 1 goes to +3, 2 to -3, 3 to +6 and 4 to
    /// -6 degrees. Indexes above 40 are skipped.
    /// </summary>
    public void AddItemSpriteToWorld(int id, int which)
    {
        if (which > 40) return;

        float step = 3f / 180f * Mathf.PI;
        float alt = 0f;
        float y = (-(float)id) + 11.0f;
        float width = Mathf.Sqrt((21f * 21f) - (y * y));
        if (which != 0)
        {
            if ((which & 1) == 1)
            {
                alt = ((which + 1) / 2) * step;
            }
            else
            {
                alt = (which / -2) * step;
            }
        }
        Transform t = GameObject.Instantiate(StickerPrefab, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
        t.transform.SetParent(SpriteHolder.transform);
        t.transform.localScale = new Vector3(0.4f, 0.4f, 0.4f);
        t.transform.localPosition = new Vector3(Mathf.Sin(alt) * width, y, Mathf.Cos(alt) * width);
        t.GetComponent<SpriteRenderer>().sprite = ItemSprites[id];
        WorldItemSprites.Add(t);
    }

    public void CloseAchievementPopup()
    {
        AchievementPopup.Hide();
    }

    public void ShowAchievementPopup( int id )
    {
        AchievementPopup.Show(id);
    }

    public void ShowEvolutionPopup()
    {
        AudioManager.Instance.PlaySound(AudioManager.SFX_TAP2);
        AudioManager.Instance.PlaySound(AudioManager.SFX_SLIDE);
        EvolveDialog.gameObject.SetActive(true);
        BringDialogToTop(EvolveDialog.gameObject);
    }

    public void ShowSettings()
    {
        SettingsDialog.gameObject.SetActive(true);
        BringDialogToTop(SettingsDialog.gameObject);
    }

    /// <summary>
    /// Unlike the crossing checks, this fires whenever the total already meets the cost. It is used
    /// at Start and after Evolve.
    /// </summary>
    public void CheckAndNotifyEvolveAvailable()
    {
        GameData data = Archon.Instance.GameData;
        double cost = EvolutionManager.GetNextEvolutionCost();
        if (data.TotalCookies >= cost)
        {
            NotifyEvolveAvailable();
        }
    }

    public void ShowBonusCoinGame()
    {
        SkillGame1Dialog.gameObject.SetActive(true);
    }

    /// <summary>
    /// Priority 2 bypasses the notification settings, and the evolve button keeps pulsing until
    /// Evolve turns it off.
    /// </summary>
    public void NotifyEvolveAvailable()
    {
        AudioManager.Instance.PlaySound(AudioManager.SFX_EVOLUTION_READY);
        ShowExtraNotification(2, "You have earned enough cookies to evolve, tap the blue evolve button to the top right to evolve if you so wish.");
        EvolveButtonPulse.gameObject.SetActive(true);
    }

    /// <summary>
    /// A timer value of -100 marks an armed protection powerup. Protection keeps all cookies and
    /// takes precedence. Insurance keeps 30%, so 1,000,000 cookies keeps 300,000. The armed timer
    /// is replaced by a small positive value. Evolution advances by every level now affordable,
    /// GameData is reset, and the saved cookies are added back before saving. Item rows, world
    /// stickers and minigame buttons are then rebuilt for the fresh state.
    /// </summary>
    public void Evolve()
    {
        GameData data = Archon.Instance.GameData;

        double save_from_powerups = 0;
        if (data.PowerupTimers[(int)ePowerup.EvolutionProtection] == -100f)
        {
            data.PowerupTimers[(int)ePowerup.EvolutionProtection] = 0.001f;
            save_from_powerups += data.Cookies;
        }
        else if (data.PowerupTimers[(int)ePowerup.EvolutionInsurance] == -100f)
        {
            data.PowerupTimers[(int)ePowerup.EvolutionInsurance] = 0.001f;
            save_from_powerups += data.Cookies * 0.3;
        }

        data.CurrentEvolution += EvolutionManager.GetMaxPossibleEvolutions();

        data.Reset();
        data.Cookies += save_from_powerups;
        data.TotalCookies += save_from_powerups;
        Archon.Instance.SaveGame();

        EvolveButtonPulse.gameObject.SetActive(false);
        foreach (ItemController i in Items)
        {
            i.Reset();
        }

        Recalculate();
        RefreshAllUI();
        RefreshCookiesUI();

        ClearWorldItemSprites();

        EvolveDialog.Show(false);

        EvolveEffect.SetActive(true);
        AudioManager.Instance.PlaySound(AudioManager.SFX_EVOLVING);

        CheckAndNotifyEvolveAvailable();
        CheckAndShowMinigames();
    }

    /// <summary>
    /// Destroys every sticker created by AddItemSpriteToWorld and empties the list, so Regenerate
    /// starts from nothing.
    /// </summary>
    public void ClearWorldItemSprites()
    {
        foreach (Transform t in WorldItemSprites)
        {
            Destroy(t.gameObject);
        }
        WorldItemSprites.Clear();
    }

    /// <summary>
    /// Rebuilds the stickers from saved counts, capped at 40 per item, so indexes 0 to 39 are used.
    /// Items with a zero entry in ItemCounts are skipped.
    /// </summary>
    public void RegenerateWorldItemSprites()
    {
        GameData data = Archon.Instance.GameData;

        for (int i = 0; i < ItemsManager.MAX_ITEMS; i++)
        {
            if (data.ItemCounts[i] == 0) continue;
            
            int count = ItemsManager.GetItemCount(i);
            if (count > 40)
            {
                count = 40;
            }
            for (int j = 0; j < count; j++)
            {
                AddItemSpriteToWorld(i, j);
            }
        }
    }

    /// <summary>
    /// Updates the targeted item row's event icon, then moves the shared effect object onto that
    /// icon.
    /// </summary>
    public void ChangeRandomEvent(RandomEventsManager.RandomEventProgress rep, bool enable)
    {
        RandomEventsManager.RandomEvent re = RandomEventsManager.GetRandomEvent(rep.ID);

        ItemController item = Items[(int)re.Target];

        item.ShowRandomEvent(re.Effect, enable);

        RandomEventEffect.gameObject.SetActive(true);
        RandomEventEffect.SetRandomEvent(re);
        RandomEventEffect.transform.position = item.EventIcon.transform.position;
    }

    public void ShowLeftArrow()
    {
        LeftArrow.SetActive(true);
    }

    public void SocialButtonPressed()
    {
        AudioManager.Instance.PlaySound(AudioManager.SFX_SLIDE);
        SocialDialog.gameObject.SetActive(true);
        BringDialogToTop(SocialDialog.gameObject);
    }

    /// <summary>
    /// If the SDK is not initialised it initialises and activates. Players who never logged in see
    /// the reminder once Archon has loaded, and others are logged in when login is true. The second
    /// callback sets timeScale to 0 when it reports false and back to 1 when true. If the SDK is
    /// already initialised and logged in, it hides the reminder, applies the one-time login award,
    /// loads requests and shows the avatar, fetching it first if needed.
    /// </summary>
    public void HandleFacebookInit( bool login = true )
    {
        FacebookManager fmanager = Archon.Instance.FacebookManager;

        if (!fmanager.IsInitialised())
        {
            fmanager.Initialise(delegate (bool success)
            {
                fmanager.PrintLog("Facebook initialisation returned " + success);

                if (success)
                {
                    fmanager.ActivateApp();

                    if (!Archon.Instance.GameData.LoggedInBefore)
                    {
                        if (Archon.Instance.Loaded)
                        {
                            FacebookRemindDialog.gameObject.SetActive(true);
                        }
                    }
                    else if (login)
                    {
                        HandleFacebookLogin();
                    }
                }
            }, delegate (bool shown)
            {
                if (shown)
                {
                    Time.timeScale = 1;
                }
                else
                {
                    Time.timeScale = 0;
                }
            });
        }
        else
        {
            fmanager.ActivateApp();

            if ( fmanager.IsLoggedIn() )
            {
                FacebookRemindDialog.gameObject.SetActive( false );

                HandleLoginAward();
                RequestsDialog.Load();

                if (fmanager.GetPlayerProfileSprite() == null)
                {
                    fmanager.LoadPlayerDetails( delegate( bool success )
                    {
                        if (success)
                        {
                            FacebookAvatar.gameObject.SetActive( true );
                            FacebookAvatar.sprite = fmanager.GetPlayerProfileSprite();

                            fmanager.PrintLog("Got player details");
                        }
                        else
                        {
                            fmanager.PrintLog("Error: Could not get player details");
                        }
                    });
                }
                else
                {
                    FacebookAvatar.gameObject.SetActive( true );
                    FacebookAvatar.sprite = fmanager.GetPlayerProfileSprite();
                }
            }
        }
    }

    /// <summary>
    /// Returns false when already logged in, after calling done_callback(true) synchronously.
    /// Otherwise it returns true. When the SDK is initialised, login runs and done_callback reports
    /// the result later. When it is not initialised, nothing happens and done_callback is never
    /// called.
    /// </summary>
    public bool HandleFacebookLogin( Action<bool> done_callback = null )
    {
        FacebookManager fmanager = Archon.Instance.FacebookManager;
        fmanager.PrintLog("Facebook processing started");

        if ( fmanager.IsLoggedIn() )
        {
            RequestsDialog.Load();

            FacebookRemindDialog.gameObject.SetActive(false);
            fmanager.PrintLog("Facebook already logged in");
            if (done_callback != null) done_callback(true);

            if (fmanager.GetPlayerProfileSprite() == null)
            {
                fmanager.LoadPlayerDetails(delegate (bool success)
                {
                    if (success)
                    {
                        FacebookAvatar.gameObject.SetActive(true);
                        FacebookAvatar.sprite = fmanager.GetPlayerProfileSprite();

                        fmanager.PrintLog("Got player details");
                    }
                    else
                    {
                        fmanager.PrintLog("Error: Could not get player details");
                    }
                });
            }

            return false;
        }
        else if ( fmanager.IsInitialised() )
        {
            fmanager.Login( delegate(bool success)
            {
                if (success)
                {
                    FacebookRemindDialog.gameObject.SetActive(false);
                    fmanager.PrintLog("Logged into Facebook");

                    HandleLoginAward();
                    RequestsDialog.Load();

                    if (done_callback != null) done_callback(true);

                    fmanager.LoadPlayerDetails(delegate (bool success2)
                    {
                        if (success2)
                        {
                            FacebookAvatar.gameObject.SetActive(true);
                            FacebookAvatar.sprite = fmanager.GetPlayerProfileSprite();

                            fmanager.PrintLog("Got player details");
                        }
                        else
                        {
                            fmanager.PrintLog("Error: Could not get player details");
                        }
                    });
                }
                else
                {
                    if (done_callback != null) done_callback(false);
                    fmanager.PrintLog("Error: Could not log into Facebook");
                }
            });
        }

        return true;
    }

    /// <summary>
    /// Runs once per save, guarded by LoggedInBefore. It grants 10 coins, 500 cookies as a fixed
    /// amount, a CookieApprentice powerup and a two-second pulse on the powerups button, then
    /// saves.
    /// </summary>
    void HandleLoginAward()
    {
        GameData data = Archon.Instance.GameData;

        if (!Archon.Instance.GameData.LoggedInBefore)
        {
            Archon.Instance.GameData.LoggedInBefore = true;
            data.CoinBalance += 10f;
            UpdateCookies(true, 0.0f, 500f);
            PowerupsManager.AwardPowerup((int)ePowerup.CookieApprentice);

            if (!PowerupButtonPulse.gameObject.activeSelf)
            {
                PowerupButtonPulse.gameObject.SetActive(true);
                Utils.RunAfterDelay(PowerupButtonPulse, 2.0f, delegate
                {
                    PowerupButtonPulse.gameObject.SetActive(false);
                });
            }

            Archon.Instance.SaveGame();

            AudioManager.Instance.PlaySound(AudioManager.SFX_COINS);
        }
    }

    /// <summary>
    /// Shares the achievement's name and description only after a successful login. The share
    /// result is ignored.
    /// </summary>
    public void ShareAchievement( int id )
    {
        HandleFacebookLogin(delegate (bool success)
        {
            if (success)
            {
                GameData data = Archon.Instance.GameData;
                AchsManager.Achievement ach = AchsManager.GetAchievement(id);

                Archon.Instance.FacebookManager.ShareProgress("Cookie Clicker Save the World Achievement Unlocked!",
                    "I just unlocked " + ach.Name + " - " + AchsManager.GetDescription(id),
                    string.Empty, delegate (bool success2)
                    {
                    }
                );
            }
        });
    }
}
