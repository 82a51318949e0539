/*
 * Starts a drive and shows the end-of-run menu. TapToPlay starts DriveScript, shows the next
 * region sign and hides the tap screen. Start runs TapToPlay once by itself when the saved
 * LoadGameplayOnStartup flag is 1, and clears the flag first. EnableWinMenu picks the win or lost
 * form from a saved string.
 */
using UnityEngine;

public class TapToPlayScript : MonoBehaviour
{
    public static TapToPlayScript instance;
    public GameObject screen;
    public GenerateRoadScript generateRoad;
    [Header("End of run")]
    public GameObject winMenu;
    public GameObject winForm;
    public GameObject lostForm;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    void Start()
    {
        if (PlayerPrefs.GetInt("LoadGameplayOnStartup") == 1)
        {
            PlayerPrefs.SetInt("LoadGameplayOnStartup", 0);
            TapToPlay();
        }
    }

    public void TapToPlay()
    {
        DriveScript.instance.StartGame();
        generateRoad.ShowNextRegionSign();
        screen.SetActive(false);
    }

    public void EnableWinMenu()
    {
        EnableWinMenu(true);
    }

    /// <summary>
    /// WinMenuShowOption, "win" or "lost", picks the form the menu opens in.
    /// </summary>
    public void EnableWinMenu(bool enable)
    {
        // A missing key, or any value other than "win", shows the lost form.
        bool win = PlayerPrefs.GetString("WinMenuShowOption") == "win";
        winMenu.SetActive(enable);
        winForm.SetActive(win);
        lostForm.SetActive(!win);
    }
}
