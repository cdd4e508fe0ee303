// Stand-in for the AppLovin SDK (ads): rewarded ads that report their events to the listener object, as the native plugin does.
using UnityEngine;

public class AppLovin
{
    // The reward the rewarded ad unit is set up to give
    const string Reward = "5|Coins";

    static string _Listener;
    static bool _SdkInitialized;
    static bool _RewardedLoaded;

    public static void SetUnityAdListener(string gameObjectName)
    {
        _Listener = gameObjectName;
    }

    public static void InitializeSdk()
    {
        _SdkInitialized = true;
    }

    public static void LoadRewardedInterstitial()
    {
        _RewardedLoaded = _SdkInitialized;
        Send(_RewardedLoaded ? "LOADEDREWARDED" : "LOADREWARDEDFAILED");
    }

    public static bool IsIncentInterstitialReady()
    {
        return _RewardedLoaded;
    }

    public static void ShowRewardedInterstitial()
    {
        if (!_RewardedLoaded)
        {
            return;
        }
        _RewardedLoaded = false;
        Send("REWARDAPPROVEDINFO|" + Reward);
        Send("HIDDENREWARDED");
    }

    static void Send(string ev)
    {
        GameObject listener = GameObject.Find(_Listener);
        if (listener != null)
        {
            listener.SendMessage("onAppLovinEventReceived", ev);
        }
    }
}
