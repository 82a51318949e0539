/*
 * Buttons shown after a run, changing scenes through the fade object's animator. Leaving one of
 * the three tutorial scenes saves which scene the main menu should load next and the tutorial
 * arrow stage. shop is mapped to menuNew with a garage flag before the fade trigger fires. The
 * fade is shown as soon as the object wakes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LostMenuScript : MonoBehaviour {
	public GameObject levelBlacker;
	Animator levelBlackerAnimator;

	/// <summary>
	/// Every trigger method below uses this cached animator, so levelBlacker must be assigned
	/// before Awake.
	/// </summary>
	void Awake(){
		levelBlackerAnimator = levelBlacker.GetComponent<Animator> ();
		ShowBlacker ();
	}
	public void RestartLevel () {
		SceneManager.LoadScene (SceneManager.GetActiveScene ().name);
	}
	public void LoadLevel(string name){
		if (SceneManager.GetActiveScene ().name == "tutorial1") {
			DisableSceneFromBuild ("tutorial1");
			// The tutorials chain in order: tutorial1 to tutorial2 to tutorial3, then back to the
			// menu.
			PlayerPrefs.SetString ("SceneToLoad", "tutorial2");
			PlayerPrefs.SetString ("TutArrowStage", "insane");
		} else if(SceneManager.GetActiveScene ().name == "tutorial2") {
			DisableSceneFromBuild ("tutorial2");
			PlayerPrefs.SetString ("SceneToLoad", "tutorial3");
			PlayerPrefs.SetString ("TutArrowStage", "recup");
		} else if(SceneManager.GetActiveScene ().name == "tutorial3"){
			DisableSceneFromBuild ("tutorial3");
			PlayerPrefs.SetString ("SceneToLoad", "menu");
			PlayerPrefs.SetString ("TutArrowStage", "nothing");
		}
		// MenuSwitchingScript reads MenuSwitch to open either the garage or the main screen.
		if (name == "shop") {
			PlayerPrefs.SetString ("MenuSwitch", "garage");
			name = "menuNew";
		} else if(name == "menuNew") {
			PlayerPrefs.SetString ("MenuSwitch", "menu");
		}
		// Only the target is stored here; LevelChangerScript.FinallyLoadLevel loads this stored
		// name.
		levelBlacker.GetComponent<LevelChangerScript> ().levelToLoad = name;
		levelBlackerAnimator.SetTrigger ("changeLevel");
	}
	public void InstantlyChangeLevel(string name){
		SceneManager.LoadScene (name);
	}
	public void DisableSceneFromBuild(string name){
	}
	public void ShowBlacker(){
		levelBlackerAnimator.SetTrigger ("Show");
	}
	public void FadeInBlacker(){
		levelBlackerAnimator.SetTrigger ("FadeIn");
	}
	public void FadeOutBlacker(){
		levelBlackerAnimator.SetTrigger ("FadeOut");
	}
}
