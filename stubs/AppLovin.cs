// Stand-in for the AppLovin ad SDK, an ad network with no server: a requested ad loads at once and
// each event is sent to the listener object's onAppLovinEventReceived on the next frame. Showing a
// rewarded ad approves it (no amount fields) and hides it, using it up; showing an interstitial
// hides it; the banner is shown or hidden. It makes up no amounts.
using UnityEngine;

public static class AppLovin
{
    static string listener = string.Empty;
    static bool rewardedLoaded;
    static bool interstitialLoaded;

    public static void InitializeSdk()
    {
        Debug.Log("AppLovin.InitializeSdk");
    }

    public static void SetUnityAdListener(string gameObjectName)
    {
        listener = gameObjectName;
    }

    public static void LoadRewardedInterstitial()
    {
        rewardedLoaded = true;
        Report("LOADEDREWARDED");
    }

    public static void PreloadInterstitial()
    {
        interstitialLoaded = true;
    }

    public static bool IsIncentInterstitialReady()
    {
        return rewardedLoaded;
    }

    public static bool HasPreloadedInterstitial()
    {
        return interstitialLoaded;
    }

    public static void ShowRewardedInterstitial()
    {
        if (!rewardedLoaded)
        {
            return;
        }
        rewardedLoaded = false;
        Debug.Log("AppLovin.ShowRewardedInterstitial");
        Report("REWARDAPPROVED");
        Report("HIDDENREWARDED");
    }

    public static void ShowInterstitial()
    {
        if (!interstitialLoaded)
        {
            return;
        }
        interstitialLoaded = false;
        Debug.Log("AppLovin.ShowInterstitial");
        Report("HIDDENINTER");
    }

    public static void ShowAd(float x, float y)
    {
        Debug.Log("AppLovin.ShowAd");
    }

    public static void HideAd()
    {
        Debug.Log("AppLovin.HideAd");
    }

    static void Report(string ev)
    {
        Engine.Schedule(null, null, 0f, () =>
        {
            GameObject go = GameObject.Find(listener);
            if (go)
            {
                go.SendMessage("onAppLovinEventReceived", ev);
            }
        });
    }

    internal static void Reset()
    {
        listener = string.Empty;
        rewardedLoaded = false;
        interstitialLoaded = false;
    }
}
