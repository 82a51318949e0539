/*
 * Runs the shop tutorial as a stage string saved under "ShopTutStage", moving buyInsane →
 * pressPlay → buyRecup → pressPlay → tutorialDone. Buy records a purchase only when it matches the
 * current stage, and CheckForNewStage then moves to pressPlay and points the arrow at the play
 * button. PlayGame advances the stage and loads the next tutorial scene. Start rebuilds the
 * purchase flags from PlayerPrefs, and Update keeps the button states in sync every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopTutorialScript : MonoBehaviour
{
    private string stage;
    private bool boughtInsane;
    private bool boughtRecup;

    public Image insaneImg;
    public Image recupImg;

    public TutArrowScript arrowScript;

    public Button btnPlay;

    // Start is called before the first frame update
    void Start()
    {
        // A first visit, with no saved stage, starts at buyInsane.
        stage = PlayerPrefs.GetString("ShopTutStage", "buyInsane");
        Debug.Log(stage);
        // Reset first so that the branches below can override it; if none of them match, "nothing"
        // stays.
        PlayerPrefs.SetString("TutArrowStage", "nothing");
        if (stage == "buyInsane")
        {
            PlayerPrefs.SetString("TutArrowStage", "insane");
            arrowScript.UpdateArrow();
            PlayerPrefs.SetString("SceneToLoad", "shopCars");
        }
        // Also entered when insane mode was already bought, for example when the scene is
        // reloaded. boughtInsane is set only while recuperation is not yet bought.
        if (stage == "buyRecup" || PlayerPrefs.GetInt("BoughtInsaneMode") == 1)
        {
            if (PlayerPrefs.GetInt("BoughtRecuperation") == 0)
            {
                boughtInsane = true;
                PlayerPrefs.SetString("TutArrowStage", "recup");
                arrowScript.UpdateArrow();
                PlayerPrefs.SetString("SceneToLoad", "shopCars");
            }
        }
        // Once recuperation is bought, both flags are set, so UpdateButtons enables play.
        if (PlayerPrefs.GetInt("BoughtRecuperation") == 1)
        {
            boughtInsane = true;
            boughtRecup = true;
            PlayerPrefs.SetString("SceneToLoad", "menu");
        }
        UpdateButtons();
        arrowScript.MyStart();
    }
    void UpdateButtons()
    {
        // Play is enabled in pressPlay, in tutorialDone, or once both items are bought.
        btnPlay.interactable = stage == "pressPlay" || stage == "tutorialDone" || (boughtInsane && boughtRecup);
        insaneImg.enabled = boughtInsane;
        recupImg.enabled = boughtRecup;
    }

    // Update is called once per frame
    void Update()
    {
        UpdateButtons();
    }
    public void Buy(string name)
    {
        // A request for the wrong stage stores nothing; for example, "Recuperation" during
        // buyInsane leaves everything unchanged.
        bool works = false;
        if(name == "InsaneMode")
        {
            if(stage == "buyInsane")
            {
                works = true;
            }
        }
        else if(name == "Recuperation")
        {
            if (stage == "buyRecup")
            {
                works = true;
            }
        }

        if(works)
        {
            if(name == "InsaneMode")
            {
                PlayerPrefs.SetInt("BoughtInsaneMode", 1);
                boughtInsane = true;
            }
            else if (name == "Recuperation")
            {
                PlayerPrefs.SetInt("BoughtRecuperation", 1);
                boughtRecup = true;
            }
        }
        CheckForNewStage();
        // update buttons
        UpdateButtons();
    }
    public void PlayGame()
    {
        Debug.Log("BoughtRecup: " + boughtRecup + "\nBoughtInsane: " + boughtInsane);
        // The stage is saved before the load, so the next visit to the shop starts at buyRecup.
        if (stage == "pressPlay" && boughtInsane && !boughtRecup)
        {
            stage = "buyRecup";
            PlayerPrefs.SetString("ShopTutStage", stage);
            PlayerPrefs.SetString("SceneToLoad", "tutorial2");
            Camera.main.GetComponent<MainMenuScript>().LoadLevel("tutorial2");
            Debug.Log("Loading tutorial2...");
        }
        else if(stage == "pressPlay" && boughtRecup)
        {
            stage = "tutorialDone";
            PlayerPrefs.SetString("ShopTutStage", stage);
            PlayerPrefs.SetString("SceneToLoad", "tutorial3");
            Camera.main.GetComponent<MainMenuScript>().LoadLevel("tutorial3");
            Debug.Log("Loading tutorial3...");
        }
        else if(stage == "tutorialDone" || (boughtRecup && boughtInsane))
        {
            Camera.main.GetComponent<MainMenuScript>().LoadLevel("default");
            Debug.Log("Loading default...");
        }
    }
    void CheckForNewStage()
    {
        if (stage == "buyInsane" && boughtInsane)
        {
            stage = "pressPlay";
            PlayerPrefs.SetString("TutArrowStage", "play");
            arrowScript.UpdateArrow();
        }
        else if (stage == "buyRecup" && boughtRecup)
        {
            stage = "pressPlay";
            PlayerPrefs.SetString("TutArrowStage", "play");
            arrowScript.UpdateArrow();
        }
        // Saved on every call, even when the stage did not change.
        PlayerPrefs.SetString("ShopTutStage", stage);
    }
}
