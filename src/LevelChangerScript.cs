/*
 * Changes scenes through a fade object. LoadLevel stores the target scene and fires the
 * changeLevel animation trigger. FinallyLoadLevel performs the actual load of the stored scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelChangerScript : MonoBehaviour {
	public static LevelChangerScript instance;
	public string levelToLoad = "menu";
	void Awake(){
		instance = this;
	}
	public void FinallyLoadLevel () {
		SceneManager.LoadScene (levelToLoad);
	}
	public void LoadLevel(string name){
		// default-play is an alias: it loads default and sets a flag asking for gameplay on
		// startup.
		if (name == "default-play") {
			PlayerPrefs.SetInt ("LoadGameplayOnStartup", 1);
			name = "default";
		}
		levelToLoad = name;
		GetComponent<Animator> ().SetTrigger ("changeLevel");
		// Moving the object last among its siblings draws its fade above the other UI.
		transform.SetAsLastSibling ();
	}
	public void LoadLevel(string name, bool enableGameplay){
		PlayerPrefs.SetInt ("LoadGameplayOnStartup", enableGameplay ? 1 : 0);
		LoadLevel (name);
	}
}
