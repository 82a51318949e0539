/*
 * Tracks progress through the current level and ends the level when the car passes its distance.
 * It maps the saved level to an entry in levels. Each frame it sets the fill bar to distance over
 * LevelDistance, tinted while three or more bonus gates are held. On completion it stops the
 * camera, logs an event through the Facebook SDK, saves the next level and schedules the win menu.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelFillScript : MonoBehaviour {
	public static LevelFillScript instance;
	void Awake(){
		if (instance == null)
			instance = this;
	}
	public List<LevelStats> levels;
	List<int> levelDistances;
	GameObject car;
	public int nowLevel;
	public Text nowLevelText, nextLevelText;
	public Image imgFill;
	Color defFillColor;
	public Color maxFillColor;
	public GameObject maxTurboLevelFillParticles;
	// Use this for initialization
	void Start () {
		defFillColor = imgFill.color;
		nowLevel = PlayerPrefs.GetInt ("Level", 0);
		car = GameObject.FindGameObjectWithTag ("Car");
		UpdateLevels ();
		UpdateStats ();
	}

	int levelAddValue;
	public LevelStats NowLevel(){
		nowLevel = PlayerPrefs.GetInt ("Level", 0);
		UpdateLevels ();
		// Levels past the end of the list are shifted by levelAddValue. Example: 5 entries and
		// saved level 7 give an offset of 3, so level 7 uses entry 4, the last one.
		return levels [nowLevel - levelAddValue];
	}
	public void UpdateLevels(){
		// The offset is set only while it is still 0.
		if (levels.Count - 1 < nowLevel && levelAddValue == 0) {
			levelAddValue = nowLevel - levels.Count + 1;
		}
	}
	bool gameWon;
	public void Update () {
		if (!car) {
			car = GameObject.FindGameObjectWithTag ("Car");
		}
		if (!car || GameManagerScript.instance.gameOver)
			return;
		// The road grows toward negative x, so distance driven is the car's negated x. fill passes
		// 1 at the finish.
		float distance = -car.transform.position.x;
		float fill = distance / levels [nowLevel  - levelAddValue].LevelDistance;

		// gameWon ensures this block runs once, even though fill stays above 1 on later frames.
		if (fill > 1 && !gameWon) {
			gameWon = true;
			DriveScript.instance.LevelComplete ();
			Camera.main.GetComponent<CameraMoveScript> ().enabled = false;
			UpdateStats ();
			if (Facebook.Unity.FB.IsInitialized) {
				Facebook.Unity.FB.LogAppEvent (
					Facebook.Unity.AppEventName.AchievedLevel,
					null,
					new Dictionary<string, object> { { Facebook.Unity.AppEventParameterName.Level, nowLevel + 1 } }
				);
			} else {
				Debug.LogError("Facebook SDK not initialized!");
			}

			// The new level is saved after UpdateStats, so the texts still show the level just
			// won.
			PlayerPrefs.SetInt ("Level", nowLevel + 1);
			PlayerPrefs.SetString ("WinMenuShowOption", "win");
			// The win menu is called by name on TapToPlayScript and appears 2 seconds later.
			TapToPlayScript.instance.Invoke ("EnableWinMenu", 2f);

		}
		imgFill.fillAmount = fill;
		if(ScoreScript.instance.bonusGateCount >= 3){
			// The color eases toward the target at rate 12 per second.
			imgFill.color = Color.Lerp (imgFill.color, maxFillColor, 12 * Time.deltaTime);
			maxTurboLevelFillParticles.SetActive (true);
		} else {
			imgFill.color = Color.Lerp (imgFill.color, defFillColor, 12 * Time.deltaTime);
			maxTurboLevelFillParticles.SetActive (false);
		}
	}
	public void UpdateStats(){
		UpdateLevels ();
		nowLevel = PlayerPrefs.GetInt ("Level");
		nowLevelText.text = nowLevel.ToString ();
		nextLevelText.text = (nowLevel + 1).ToString ();
	}
}
/// <summary>
/// Per-level tuning set in the inspector. LevelDistance drives both the fill bar and the finish
/// placement.
/// </summary>
[System.Serializable]
public class LevelStats {
	public float LevelDistance;
	public float ScoreMultiplier;
	public float PlayerMaxSpeed;
	public float PerfectTotalTime;
	public float EnemyCountMultiplier;
	public float EnemySpeedMultiplier;
	[Range(0, 1)]
	public float UndestroyableEnemyPercent;
}
