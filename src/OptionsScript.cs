/*
 * Slides a set of option buttons in from off-screen and out again. It also shows sound and
 * vibration settings, which are stored in PlayerPrefs as 1 or 0 and default to on when unset.
 */
using UnityEngine;

public class OptionsScript : MonoBehaviour
{
	public GameObject[] allOptButtons;
	float[] defXPos;
	RectTransform[] buttonsRects;
	public GameObject soundOn, soundOff, vibrationOn, vibrationOff;
    // Start is called before the first frame update
    void Start()
    {
		defXPos = new float[allOptButtons.Length];
		buttonsRects = new RectTransform[allOptButtons.Length];
		for (int i = 0; i < allOptButtons.Length; i++) {
			buttonsRects[i] = allOptButtons[i].GetComponent<RectTransform>();
			defXPos[i] = buttonsRects[i].localPosition.x;
			Vector3 pos = buttonsRects[i].localPosition;
			// Each button's home x is remembered, and the button is parked at x = -500 until the
			// options are opened.
			buttonsRects[i].transform.localPosition = new Vector3(-500, pos.y, pos.z);
		}

	}

	bool optEnabled;
	// Update is called once per frame
	void Update()
    {
		for (int i = 0; i < buttonsRects.Length; i++) {
			Vector3 pos = buttonsRects[i].localPosition;
			// The easing rate scales with distance from y = -2500; a button at y 0 moves with t =
			// 25 times deltaTime, so buttons placed higher arrive sooner.
			buttonsRects[i].localPosition = Vector3.Lerp(pos, new Vector3(optEnabled ? defXPos[i] : -500,
				pos.y, pos.z), 5 * Time.deltaTime * (Mathf.Abs(pos.y + 2500) / 500));
		}
    }
	public void ToggleOptionsButtons() {
		
		optEnabled = !optEnabled;
		if (optEnabled) {
			// The on/off icons are refreshed from stored values only when the options are opening.
			LoadSettings();
		}
	}

	public void ToggleSound() {
		bool soundEnabled = PlayerPrefs.GetInt("SoundEnabled", 1) == 1;
		soundEnabled = !soundEnabled;
		soundOn.SetActive(soundEnabled);
		soundOff.SetActive(!soundEnabled);
		PlayerPrefs.SetInt("SoundEnabled", soundEnabled ? 1 : 0);
		Debug.Log(soundEnabled);
	}
	public void ToggleVibration() {
		bool vibrationEnabled = PlayerPrefs.GetInt("VibrationEnabled", 1) == 1;
		vibrationEnabled = !vibrationEnabled;
		vibrationOn.SetActive(vibrationEnabled);
		vibrationOff.SetActive(!vibrationEnabled);
		PlayerPrefs.SetInt("VibrationEnabled", vibrationEnabled ? 1 : 0);
		Debug.Log(vibrationEnabled);
	}
	private void LoadSettings() {
		bool soundEnabled = PlayerPrefs.GetInt("SoundEnabled", 1) == 1;
		soundOn.SetActive(soundEnabled);
		soundOff.SetActive(!soundEnabled);
		bool vibrationEnabled = PlayerPrefs.GetInt("VibrationEnabled", 1) == 1;
		vibrationOn.SetActive(vibrationEnabled);
		vibrationOff.SetActive(!vibrationEnabled);
	}

	public void NoAds() {
		// Clears every stored preference, including the car selection and these toggles, then
		// loads the level named default.
		PlayerPrefs.DeleteAll();
		LevelChangerScript.instance.LoadLevel("default");
	}

	public void GDPR() {
		// Opens an external privacy page through the platform's URL handler.
		Application.OpenURL("https://publisher.example/privacy/");
	}
}
