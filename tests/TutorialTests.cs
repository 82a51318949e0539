/*
 * Follows the tutorial arrow through the shop and garage, checks the ad-reward button flow with
 * its success and failure events, and covers ad reloading, consent and analytics calls. ArrowOn
 * reports which object holds the arrow, so each step can assert where the tutorial is pointing. Ad
 * and lifecycle events are delivered with "send Singleton ..." commands, and their effects are
 * read back from PlayerPrefs, the interactable state of buttons and Engine.Log.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TutorialTests
{
    /// <summary>
    /// The arrow is parented to the control it points at, so the parent is returned while the arrow
    /// is active and null once it is hidden.
    /// </summary>
    static Transform ArrowOn()
    {
        return TutArrowScript.instance.gameObject.activeSelf ? TutArrowScript.instance.transform.parent : null;
    }

    [Fact]
    public void J19_ShopTutorial()
    {
        HostDriver d = new HostDriver();
        // The shop tutorial starts on BuyInsaneMode with play disabled. Clicking BuyRecuperation
        // is refused, and Do returns the refusal text.
        d.Do("load shopCars", "wait 0.1");
        Assert.Equal("BuyInsaneMode", ArrowOn().name);
        Assert.Equal("disabled", d.Text("[TutorialPlay]"));
        Assert.Equal("BuyRecuperation is not interactable", d.Do("click BuyRecuperation"));
        Assert.False(PlayerPrefs.HasKey("BoughtRecuperation"));
        Assert.Equal("NOT ACTIVE", d.Text("RecuperationValue"));
        Assert.False(GameObject.Find("InsaneBought").GetComponent<Image>().enabled);

        // Buying insane mode moves the arrow to TutorialPlay, enables it and shows the bought
        // image, and play loads tutorial2.
        d.Do("click BuyInsaneMode", "wait 0.1");
        Assert.Equal("TutorialPlay", ArrowOn().name);
        Assert.Equal("interactable", d.Text("[TutorialPlay]"));
        Assert.True(GameObject.Find("InsaneBought").GetComponent<Image>().enabled);
        d.Do("click TutorialPlay", "wait 0.6");
        Assert.Equal("tutorial2", Engine.ActiveScene);

        // Escaping tutorial2 records tutorial3 as the next scene and "recup" as the arrow stage.
        d.Do("press Escape", "wait 0.6", "release Escape");
        Assert.Equal("tutorial3", PlayerPrefs.GetString("SceneToLoad"));
        Assert.Equal("recup", PlayerPrefs.GetString("TutArrowStage"));

        d.Do("load shopCars", "wait 0.1");
        Assert.Equal("BuyRecuperation", ArrowOn().name);
        Assert.Equal("disabled", d.Text("[TutorialPlay]"));
        d.Do("click BuyRecuperation", "wait 0.1", "click TutorialPlay", "wait 0.6");
        Assert.Equal("tutorial3", Engine.ActiveScene);

        // After both tutorials no arrow is shown, and play goes to default.
        d.Do("load shopCars", "wait 0.1");
        Assert.Null(ArrowOn());
        d.Do("click TutorialPlay", "wait 0.6");
        Assert.Equal("default", Engine.ActiveScene);

        // With stage "insane", the insane mode level removed and 1000 coins, the garage arrow
        // points at BuyInsaneMode and the battery purchase is disabled. It then moves to
        // GarageBack, then to Play, and the stage is saved as "play".
        PlayerPrefs.SetString("TutArrowStage", "insane");
        PlayerPrefs.DeleteKey("ShopLevelinsane mode0");
        PlayerPrefs.SetInt("Coins", 1000);
        d.Do("load menuNew", "click OpenGarage", "wait 0.1");
        Assert.Equal("BuyInsaneMode", ArrowOn().name);
        Assert.Equal("disabled", d.Text("[BuyBattery]"));
        d.Do("click BuyInsaneMode", "wait 0.1");
        Assert.Equal("GarageBack", ArrowOn().name);
        d.Do("click GarageBack", "wait 0.1");
        Assert.Equal("Play", ArrowOn().name);
        Assert.Equal("play", PlayerPrefs.GetString("TutArrowStage"));
        HostDriver.NoErrors();
    }

    [Fact]
    public void J22_CoinsForAnAd()
    {
        HostDriver d = new HostDriver();
        d.Do("load menuNew");
        // WatchAd is disabled on load and becomes interactable after 0.1 s.
        Assert.Equal("disabled", d.Text("[WatchAd]"));
        d.Do("wait 0.1");
        Assert.Equal("interactable", d.Text("[WatchAd]"));

        // While the ad is showing, Play is disabled. With no reward event sent, coins become 20
        // after 0.1 s.
        d.Do("click WatchAd");
        Assert.Equal("disabled", d.Text("[Play]"));
        d.Do("wait 0.1");
        Assert.Equal(20, PlayerPrefs.GetInt("Coins"));
        Assert.Equal("interactable", d.Text("[Play]"));
        Assert.Equal("interactable", d.Text("[WatchAd]"));

        // An approved event carrying 2.9 coins raises the total from 20 to 22.
        d.Do("click WatchAd", "send Singleton onAppLovinEventReceived REWARDAPPROVED|2.9|coins", "wait 0.1");
        Assert.Equal(22, PlayerPrefs.GetInt("Coins"));
        // Each failure event re-enables Play and grants nothing, so coins stay at 22.
        foreach (string failure in new[] { "REWARDREJECTED", "REWARDTIMEOUT", "USERCLOSEDEARLY" })
        {
            d.Do("click WatchAd");
            Assert.Equal("disabled", d.Text("[Play]"));
            d.Do("send Singleton onAppLovinEventReceived " + failure, "wait 0.1");
            Assert.Equal("interactable", d.Text("[Play]"));
        }
        Assert.Equal(22, PlayerPrefs.GetInt("Coins"));

        // The short ad and the banner on/off calls each leave their own log entry.
        d.Do("send Singleton ShowShortAd", "send Singleton AdBanner true", "send Singleton AdBanner false");
        Assert.Contains("AppLovin.ShowInterstitial", Engine.Log);
        Assert.Contains("AppLovin.ShowAd", Engine.Log);
        Assert.Contains("AppLovin.HideAd", Engine.Log);
        HostDriver.NoErrors();
    }

    [Fact]
    public void AdEventsLoadAndReloadAds()
    {
        HostDriver d = new HostDriver();
        // A failed load disables WatchAd and a successful load enables it again. Two short ads 0.1
        // s apart both show, and an approved event with no ad watched adds no coins.
        d.Do("load menuNew", "wait 0.1", "send Singleton onAppLovinEventReceived LOADREWARDEDFAILED", "wait 0.1");
        Assert.Equal("disabled", d.Text("[WatchAd]"));
        d.Do("send Singleton onAppLovinEventReceived LOADEDREWARDED", "wait 0.1");
        Assert.Equal("interactable", d.Text("[WatchAd]"));
        d.Do("send Singleton ShowShortAd", "wait 0.1", "send Singleton ShowShortAd");
        Assert.Equal(2, Engine.Log.FindAll(l => l == "AppLovin.ShowInterstitial").Count);
        d.Do("send Singleton onAppLovinEventReceived REWARDAPPROVED", "wait 0.1");
        Assert.Equal(0, PlayerPrefs.GetInt("Coins"));
    }

    [Fact]
    public void J23_ConsentAndAnalytics()
    {
        HostDriver d = new HostDriver();
        // Loading two scenes initialises the ad SDK only once, and analytics is initialised and
        // activated. The consent popup survives the terms link, while Okay closes it and saves
        // gdprAccepted = 1.
        d.Do("load menuNew", "load default", "wait 0.1");
        Assert.Single(Engine.Log.FindAll(l => l == "AppLovin.InitializeSdk"));
        Assert.Contains("FB.Init", Engine.Log);
        Assert.Contains("FB.ActivateApp", Engine.Log);
        Assert.StartsWith("Please read...", d.Text("GDPRPopup"));
        d.Do("send GDPRPopup TermsOfService", "wait 0.1");
        Assert.Contains("OpenURL https://publisher.example/terms/", Engine.Log);
        Assert.StartsWith("Please read...", d.Text("GDPRPopup"));
        d.Do("send GDPRPopup Okay", "wait 0.1");
        Assert.Null(d.Text("GDPRPopup"));
        Assert.Equal(1, PlayerPrefs.GetInt("gdprAccepted"));

        Engine.Log.Clear();
        // Pausing logs no analytics activation, and resuming logs one.
        d.Do("send Singleton OnApplicationPause true");
        Assert.DoesNotContain("FB.ActivateApp", Engine.Log);
        d.Do("send Singleton OnApplicationPause false");
        Assert.Contains("FB.ActivateApp", Engine.Log);

        // Once consent is saved, the popup stays hidden after the scenes reload.
        d.Do("load default", "load menuNew", "wait 1.1");
        Assert.Null(d.Text("GDPRPopup"));
        HostDriver.NoErrors();
    }
}
