/*
 * Wraps the AppLovin SDK for rewarded ads, adds a time gate for interstitials, and is reached
 * through a lazily cached singleton found in the scene. Init starts the SDK, preloads a rewarded
 * ad and opens the gate. ShowRewarded stores one pending callback. onAppLovinEventReceived fires
 * that callback with the reward amount, or with 0 on a load failure or close, and then drops it.
 */
using UnityEngine;

public class AdsController : MonoBehaviour
{
    private static AdsController _Instance = null;

    public static AdsController Instance
    {
        get
        {
            // The search runs only while nothing is cached, so a scene without this component
            // returns null and the next access searches again.
            if (_Instance == null)
            {
                _Instance = GameObject.FindObjectOfType<AdsController>();
                if (_Instance != null)
                {
                    // Keeps the found object alive across scene loads, so later accesses keep
                    // returning the cached instance.
                    DontDestroyOnLoad(_Instance.gameObject);
                }
            }
            return _Instance;
        }
    }

    /// <summary>
    /// Stored as Time.unscaledTime, so a changed timeScale does not stretch the gap between
    /// interstitials.
    /// </summary>
    public float LastAdShowTime;

    public bool MoreAppsEnabled = true;

    public float MinTimeBetweenAds = 180;

    //-------------------------------------------------------------------------------------
    public void Init()
    {
        Debug.Log("-------------------------------------");
        Debug.Log("Ads Init");
        Debug.Log("-------------------------------------");
        AppLovin.SetUnityAdListener("AdsManager");
        AppLovin.InitializeSdk();
        AppLovin.LoadRewardedInterstitial();
        // Called last so the first interstitial request passes the MinTimeBetweenAds check
        // straight away.
        ForceNextAd();
    }

    //------------------------------------
    // Handle rewarded responses
    System.Action<double> RewardedCompleteCallback;

    private GameObject AdGO;

    //-------------------------------------------------------------------------------------
    private void onAppLovinEventReceived(string ev)
    {
        Debug.Log("-------------------------------------");
        Debug.Log(ev);
        Debug.Log("-------------------------------------");
        // Approval is matched first. The event text is split on '|' with the amount in field 1, so
        // "REWARDAPPROVEDINFO|25|x" passes 25 to the callback.
        if (ev.Contains("REWARDAPPROVEDINFO"))
        {
            char[] delim = { '|' };
            string[] split = ev.Split(delim);
            double amount = double.Parse(split[1]);
            string msg = split[2];
            if (RewardedCompleteCallback != null)
            {
                RewardedCompleteCallback(amount);
            }
            // Because the callback is cleared here, a hide event that follows an approval finds no
            // callback and cannot report 0 afterwards.
            RewardedCompleteCallback = null;
        }
        else if (ev.Contains("LOADEDREWARDED"))
        {
        }
        else if (ev.Contains("LOADREWARDEDFAILED"))
        {
            if (RewardedCompleteCallback != null)
            {
                RewardedCompleteCallback(0);
            }
            RewardedCompleteCallback = null;
        }
        else if (ev.Contains("HIDDENREWARDED"))
        {
            // Closed before the reward: the ad paid nothing
            if (RewardedCompleteCallback != null)
            {
                RewardedCompleteCallback(0);
            }
            RewardedCompleteCallback = null;
            // Starts loading the next rewarded ad so one can be ready for the following
            // ShowRewarded.
            CacheRewarded();
        }
    }
    //-------------------------------------------------------------------------------------
    // Interstitial Ad
    public void LoadedInterstitial()
    {
    }
    //--------------------------------------
    // is ad currently visible?
    public bool IsAdVisible()
    {
        return false;
    }
    //--------------------------------------
    public void CacheInterstitial()
    {
        if(Archon.Instance.GameData.AdsEnabled)
        {
        }
    }
    //--------------------------------------
    public void ShowInterstitial()
    {
        if (Archon.Instance.GameData.AdsEnabled)
        {
            // The timestamp moves only when at least MinTimeBetweenAds seconds have passed;
            // earlier calls leave it unchanged.
            if (Time.unscaledTime - LastAdShowTime >= MinTimeBetweenAds)
            {
                LastAdShowTime = Time.unscaledTime;
            }
        }
    }
    //--------------------------------------
    // force the next ad to be shown
    public void ForceNextAd()
    {
        // Backdates the timestamp by exactly the minimum gap. At time 10 with a gap of 180 it
        // becomes -170, and 10 - (-170) = 180 passes the >= test.
        LastAdShowTime = Time.unscaledTime - MinTimeBetweenAds;
    }

    //-------------------------------------
    // Cache a video reward
    public void CacheRewarded()
    {
        AppLovin.LoadRewardedInterstitial();
    }
    //---------------------------------
    public void ShowRewarded(System.Action<double> complete)
    {
        // Only one callback is held, so a second call before the first resolves replaces the
        // earlier one.
        RewardedCompleteCallback = complete;

        // If rewarded isn't ready, handle it as a no-reward success
        if (!AppLovin.IsIncentInterstitialReady())
        {
            // Cleared before the call so that a later SDK event cannot invoke it a second time.
            RewardedCompleteCallback = null;
            if (complete != null)
            {
                complete(0);
            }
            return;
        }

        AppLovin.ShowRewardedInterstitial();
    }

    //---------------------------------
    public void ShowMoreApps()
    {
    }

    //---------------------------------
    public void CacheMoreApps()
    {

    }

}
