/*
 * Keeps one game object alive across scene loads to start the Facebook and AppLovin SDKs, run
 * rewarded, interstitial and banner ads, and ask for consent until it is given. Each show call
 * first records why the ad was requested in adReason. AppLovin later reports outcomes as strings
 * to onAppLovinEventReceived, which routes them to the success or failure handler. Those handlers
 * act on adReason, touching UnityAdsScript or DriveScript, then clear it. Consent is stored under
 * the PlayerPrefs key gdprAccepted.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Facebook.Unity;
using UnityEngine.Advertisements;
public class SingletonScript : MonoBehaviour {
    /// <summary>
    /// Set to the first object that reaches Awake; any later copy destroys its own game object.
    /// </summary>
    public static SingletonScript instance;
    /// <summary>
    /// Holds "coins", "revive", "shortAd" or empty; the reward and failure handlers act only on the
    /// first two and reset it to empty afterwards.
    /// </summary>
    string adReason = string.Empty;
    /// <summary>
    /// Set true or false by the rewarded load events and copied to UnityAdsScript every frame in
    /// Update.
    /// </summary>
    private bool adAvailable;
    private GDPRPopup gdprPopup;
    void Awake() {
        //don't destroy the game manager
        if (instance == null) {
            instance = this;
            DontDestroyOnLoad(this.gameObject);
        } else {
            Destroy(gameObject);
        }
        if (Application.platform == RuntimePlatform.Android) {
            Application.targetFrameRate = 60;
        }
        // ActivateApp needs an initialized SDK, so when it is not ready yet the call moves into
        // the Init callback.
        if (FB.IsInitialized) {
            FB.ActivateApp();
        } else {
            //Handle FB.Init
            FB.Init(() => {
                FB.ActivateApp();
            });
        }
    }
    void Start() {
        InitializeAppLovin();//Initialize AppLovin MAX SDK
        if (!FB.IsInitialized) {
            //Handle FB.Init
            FB.Init();
        }
        StartCoroutine(CheckGDPR());
    }
    public void OnApplicationPause(bool pause) {
        // Check the pauseStatus to see if we are in the foreground
        // or background
        if (!pause) {
            // Runs on returning to the foreground, and only once the SDK has finished
            // initializing.
            if (FB.IsInitialized) {
                FB.ActivateApp();
            }
        }
    }
    void InitializeAppLovin() {
        AppLovin.InitializeSdk();
        // Gives AppLovin the listener name it uses for its event callbacks.
        AppLovin.SetUnityAdListener("Singleton");

        // Loads one rewarded and one interstitial ad up front; the hidden events reload each one
        // after it closes.
        AppLovin.LoadRewardedInterstitial();
        AppLovin.PreloadInterstitial();
    }
    void Update() {
        if (UnityAdsScript.instance) {

            UnityAdsScript.instance.adAvailable = adAvailable;
        }
    }
    public void ShowRewardedAd() {
        adReason = "coins";
        if (AppLovin.IsIncentInterstitialReady()) {
            // Blocks repeat taps while the ad runs; RewardedFailed re-enables the button for the
            // coins case.
            UnityAdsScript.instance.tapToPlayButton.interactable = false;
            AppLovin.ShowRewardedInterstitial();
        } else {
            RewardedFailed();
        }
    }
    public void ShowReviveAd()//show the rewarded video
    {
        adReason = "revive";
        if (AppLovin.IsIncentInterstitialReady()) {
            DriveScript.instance.reviveVideoAvailable = false;
            AppLovin.ShowRewardedInterstitial();
        } else {
            RewardedFailed();
        }


        Time.timeScale = 1; //Set time scale back to normal
    }
    void onAppLovinEventReceived(string ev) {
        // Matched by substring, and the first test that matches wins.
        if (ev.Contains("REWARDAPPROVED")) {
            RewardedSuccessfull(ev);
        } else if (ev.Contains("HIDDENREWARDED"))
          {
            AppLovin.LoadRewardedInterstitial();//Preload New Incentivized
        } else if (ev.Contains("HIDDENINTER")) {
            AppLovin.PreloadInterstitial();
        } else if (ev.Contains("LOADEDREWARDED")) {
            adAvailable = true;
        } else if (ev.Contains("LOADREWARDEDFAILED")) {
            adAvailable = false;
        } else if (ev.Contains("REWARDREJECTED") || ev.Contains("REWARDTIMEOUT") || ev.Contains("USERCLOSEDEARLY")) {
            RewardedFailed();
        }
    }
    void RewardedSuccessfull(string ev) {
        if (adReason == "coins") {
            char charSeperator = '|';
            string[] words = ev.Split(charSeperator);

            // Needs exactly two '|' separators, e.g. "REWARDAPPROVED|12.7|x" gives 12.7, truncated
            // to 12 coins; any other count pays a fixed 20.
            if (words.Length == 3) {
                double reward = double.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture);
                UnityAdsScript.instance.GetReward((int)reward);
            } else {
                UnityAdsScript.instance.GetReward(20);
            }
        } else if (adReason == "revive") {
            Debug.Log("Video completed - Offer a reward to the player");
            // Marking the video as used means each revive video can be offered only once.
            DriveScript.instance.reviveVideoAvailable = false;
            DriveScript.instance.RevivePlayer();
            Time.timeScale = 1; //Set time scale back to normal
        }
        adReason = string.Empty;
    }

    void RewardedFailed() {
        if (adReason == "coins") {
            UnityAdsScript.instance.tapToPlayButton.interactable = true;
        } else if (adReason == "revive") {

            Debug.LogError("Video failed to show");
            DriveScript.instance.reviveVideoAvailable = false;
            // When the revive video cannot play, the run ends at once instead of waiting.
            DriveScript.instance.GameOver();
        }
        adReason = string.Empty;

    }

    public void ShowShortAd() {
        // No handler branch matches "shortAd", so its events only clear the reason; nothing is
        // shown if no interstitial is preloaded.
        adReason = "shortAd";
        if (AppLovin.HasPreloadedInterstitial()) {
            AppLovin.ShowInterstitial();
        }
    }

    public void AdBanner(bool enable) {
        if (enable) {
            var xpos = -50000.0f;
            AppLovin.ShowAd(-10000, xpos);
        } else {
            AppLovin.HideAd();
        }
    }
    public IEnumerator CheckGDPR() {
        // Skips the popup entirely once consent has been stored.
        if (PlayerPrefs.GetInt("gdprAccepted", 0) == 1) {
            yield break;
        }

        var wfs = new WaitForSeconds(1.0f);
        instance.ShowGDPR();
        // Polls once a second until the Okay listener stores 1, keeping the coroutine alive until
        // then.
        while (PlayerPrefs.GetInt("gdprAccepted", 0) == 0) {
            yield return wfs;
        }
    }
    public void ShowGDPR() {
        instance.gdprPopup = new GDPRPopup("Please read...", "We use device identifiers and information related to your use of this digital product to personalize content and ads, to provide social media features and to analyze the use of our products. For details, see our Terms of Service and accept by hitting Okay to continue.");
        // Shows the popup again before opening the terms, so it is still waiting when the player
        // returns.
        instance.gdprPopup.AddToSListener(() => {
            instance.ShowGDPR();
            Application.OpenURL("https://publisher.example/terms/");
        });
        instance.gdprPopup.AddOkayListener(() => { PlayerPrefs.SetInt("gdprAccepted", 1); PlayerPrefs.Save(); });
        instance.gdprPopup.Show();
    }
}
