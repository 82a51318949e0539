/*
 * Links UI buttons to rewarded video ads. Each frame it enables or disables every button in
 * adButtons to match adAvailable, and it forwards ad requests to SingletonScript. Its result
 * handlers revive the player, end the game or show a reward button. GetReward adds coins under the
 * "Coins" PlayerPrefs key and re-enables the play button.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class UnityAdsScript : MonoBehaviour
{
    /// <summary>
    /// Set by Awake to the first instance that wakes; any later instance leaves it unchanged.
    /// </summary>
    public static UnityAdsScript instance;

    public Button receiveRewardButton, tapToPlayButton;
    public Button[] adButtons;

    public bool adAvailable;

    string placementId = "rewardedVideo";
    string rewardedReason = string.Empty;

    void Awake()
    {
        if (instance == null)
            instance = this;
    }

    void Start()
    {
    }

    void Update()
    {
        // Runs every frame, so a change to adAvailable reaches the buttons within one frame.
        foreach (Button button in adButtons)
            button.interactable = adAvailable;
    }

    public void ShowAd()
    {
        SingletonScript.instance.ShowRewardedAd();
    }

    public void ShowReviveAd()
    {
        SingletonScript.instance.ShowReviveAd();
    }

    void ResultsRevive(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            Debug.Log("Video completed - Offer a reward to the player");
            // The revive video is marked used whatever the result, so it is offered once.
            DriveScript.instance.reviveVideoAvailable = false;
            DriveScript.instance.RevivePlayer();
        }
        else if (result == ShowResult.Skipped)
        {
            Debug.LogWarning("Video was skipped - Do NOT reward the player");
            DriveScript.instance.reviveVideoAvailable = false;
            DriveScript.instance.GameOver();
        }
        else if (result == ShowResult.Failed)
        {
            Debug.LogError("Video failed to show");
            DriveScript.instance.reviveVideoAvailable = false;
            DriveScript.instance.GameOver();
        }

        // Restores normal time after every result, including results that match no branch.
        Time.timeScale = 1f;
    }

    void HandleShowResult(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            Debug.Log("Video completed - Offer a reward to the player");
            receiveRewardButton.gameObject.SetActive(true);
        }
        else if (result == ShowResult.Skipped)
        {
            Debug.LogWarning("Video was skipped - Do NOT reward the player");
            tapToPlayButton.interactable = true;
        }
        else if (result == ShowResult.Failed)
        {
            Debug.LogError("Video failed to show");
        }
    }

    public void GetReward(int amount)
    {
        // Zero selects the default reward: with 50 coins stored, GetReward(0) leaves 70.
        if (amount == 0)
            amount = 20;

        receiveRewardButton.gameObject.SetActive(false);

        // A missing "Coins" key reads as 0, so the first reward starts from zero.
        PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + amount);
        tapToPlayButton.interactable = true;
    }
}
