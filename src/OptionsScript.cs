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
			// Buttons start parked off-screen at x = -500 and slide in once the menu opens.
			buttonsRects[i].transform.localPosition = new Vector3(-500, pos.y, pos.z);
		}

	}

	bool optEnabled;
	// Update is called once per frame
	void Update()
    {
		for (int i = 0; i < buttonsRects.Length; i++) {
			Vector3 pos = buttonsRects[i].localPosition;
			// Buttons further from y = -2500 move faster, which staggers the slide; for example a
			// button at y = -1500 lerps at twice the rate of one at -2000.
			buttonsRects[i].localPosition = Vector3.Lerp(pos, new Vector3(optEnabled ? defXPos[i] : -500,
				pos.y, pos.z), 5 * Time.deltaTime * (Mathf.Abs(pos.y + 2500) / 500));
		}
    }
	public void ToggleOptionsButtons() {
		
		optEnabled = !optEnabled;
		if (optEnabled) {
			LoadSettings();
		}
	}

	public void ToggleSound() {
		// A missing key counts as enabled, so sound and vibration default to on.
		bool enabled = PlayerPrefs.GetInt("SoundEnabled", 1) == 1;
		enabled = !enabled;
		soundOn.SetActive(enabled);
		soundOff.SetActive(!enabled);
		PlayerPrefs.SetInt("SoundEnabled", enabled ? 1 : 0);
		Debug.Log(enabled);
	}
	public void ToggleVibration() {
		bool enabled = PlayerPrefs.GetInt("VibrationEnabled", 1) == 1;
		enabled = !enabled;
		vibrationOn.SetActive(enabled);
		vibrationOff.SetActive(!enabled);
		PlayerPrefs.SetInt("VibrationEnabled", enabled ? 1 : 0);
		Debug.Log(enabled);
	}
	private void LoadSettings() {
		bool enabled = PlayerPrefs.GetInt("SoundEnabled", 1) == 1;
		soundOn.SetActive(enabled);
		soundOff.SetActive(!enabled);
		bool enabled1 = PlayerPrefs.GetInt("VibrationEnabled", 1) == 1;
		vibrationOn.SetActive(enabled1);
		vibrationOff.SetActive(!enabled1);
	}

	public void NoAds() {
		// This wipes every saved preference, including the selected car, before the level reloads.
		PlayerPrefs.DeleteAll();
		LevelChangerScript.instance.LoadLevel("default");
	}

	public void GDPR() {
		Application.OpenURL("https://publisher.example/privacy/");
	}
}
