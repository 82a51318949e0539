/*
 * Main menu controls: shows best score and coins, toggles the settings panel, and loads scenes
 * through the fade object. If a tutorial scene is saved as pending, loading goes there instead.
 * ResetTutorial clears the tutorial progress keys and resets the shop.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenuScript : MonoBehaviour {
	public GameObject bestScoreText, coinsText;
	public GameObject levelBlacker;
	public GameObject settingsObject;
	public void ToggleSettings(){
		if (!settingsObject)
			return;
		settingsObject.SetActive (!settingsObject.activeSelf);
	}
	public bool updateStats = true;
	// Use this for initialization
	void Start () {
		// A first launch starts at level 1, which is also the default LevelManagerScript reads.
		if (!PlayerPrefs.HasKey("Level"))
			PlayerPrefs.SetInt ("Level", 1);
		if (updateStats)
			UpdateStats ();
	}
	void UpdateStats(){
		if(bestScoreText)
			bestScoreText.GetComponent<Text> ().text = "Best Score: " + PlayerPrefs.GetInt ("HighScore").ToString ();
		if(coinsText)
			coinsText.GetComponent<Text> ().text = "Coins: " + PlayerPrefs.GetInt ("Coins").ToString ();
	}
	public void LoadLevel(string name){
		// A saved SceneToLoad other than menu replaces the requested scene, so a pending tutorial
		// runs first. When the key is absent, the fallback is menu and the request stands.
		if (PlayerPrefs.GetString ("SceneToLoad", "menu") != "menu") {
			name = PlayerPrefs.GetString ("SceneToLoad", name);
		}
		levelBlacker.GetComponent<LevelChangerScript> ().levelToLoad = name;
		levelBlacker.GetComponent<Animator> ().SetTrigger ("changeLevel");
	}
	public void InstantlyChangeLevel(string name){
		SceneManager.LoadScene (name);
	}
	public void QuitGame(){
		Application.Quit ();
	}
	public void ResetTutorial(){
		PlayerPrefs.SetInt ("TutShownTimes", 0);
		PlayerPrefs.DeleteKey ("ShopTutStage");
		PlayerPrefs.DeleteKey ("TutArrowStage");
		PlayerPrefs.DeleteKey ("BoughtInsaneMode");
		PlayerPrefs.DeleteKey ("BoughtRecuperation");
		// Removing SceneToLoad lets LoadLevel use the requested scene again.
		PlayerPrefs.DeleteKey ("SceneToLoad");

		ShopManagerScript.instance.ResetShop ();
	}
}
