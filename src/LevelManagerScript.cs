/*
 * Handles rank-ups based on total meters driven. CheckForNewLevel compares the saved checkpoint
 * plus current distance with the next rank's threshold and remembers that rank's index. LevelUp
 * then fills the panel with one centred row per reward and unlock. GetReward pays out gem rewards,
 * saves the new level and hides the panel, so it depends on indexReward having been set first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelManagerScript : MonoBehaviour {
	public static LevelManagerScript instance;
	public GameObject lvlUpPanel;
	public Text infoText;
	public GameObject unlockTextPrefab;
	public bool levelUpBtn;
	public List<Level> levels;
	void Awake(){
		if (instance == null)
			instance = this;
	}
	int indexReward;
	// Use this for initialization
	void Start () {
		indexReward = -1;
	}

	// Update is called once per frame
	public void Update () {
		// Setting this inspector flag shows the first rank's panel once, then clears the flag.
		if (levelUpBtn) {
			levelUpBtn = false;
			indexReward = 0;
			LevelUp ();
		}
	}
	public void CheckForNewLevelAndLevelUp(){
		if (CheckForNewLevel ()) {
			LevelUp ();
		}
	}
	public bool CheckForNewLevel(){
		// Rank n's threshold lives at levels[n-2]: saved level 1 means the next rank is 2, read
		// from levels[0]. If there is no entry, the threshold stays at int.MaxValue and no rank-up
		// happens.
		int nowLevel = PlayerPrefs.GetInt ("Level", 1);
		int nextLevel = nowLevel + 1;
		int nextMeters = int.MaxValue;
		if (levels.Count > nextLevel - 2) {
			nextMeters = levels [nextLevel - 2].Meters;
		}
		// Total meters are the checkpoint plus the car's distance, which is its negated x.
		float overallMeters = PlayerPrefs.GetFloat ("OverallMetersCheckpoint") + (-DriveScript.instance.transform.position.x);
		if (overallMeters >= nextMeters) {
			indexReward = nextLevel - 2;
			return true;
		}
		return false;
	}
	/// <summary>
	/// Runs the same threshold test for a given rank without setting indexReward.
	/// </summary>
	public bool HasScoreForLevel(int level){
		int nextMeters = int.MaxValue;
		if (levels.Count > level - 2) {
			nextMeters = levels [level - 2].Meters;
		}
		float overallMeters = PlayerPrefs.GetFloat ("OverallMetersCheckpoint") + (-DriveScript.instance.transform.position.x);
		if (overallMeters >= nextMeters) {
			return true;
		}
		return false;
	}
	void LevelUp(){
		if (!unlockTextPrefab)
			return;
		// Rows are centred on a six-slot column running from y -500 to -1100, 120 apart, whose
		// middle is -800. With 3 items the rows land at y -680, -800 and -920.
		float panelY = -500;
		int panelUnlocks = 6;
		float panelDistance = -120;
		float panelMaxY = (panelUnlocks - 1) * panelDistance + panelY;
		float panelMiddleY = (panelY + panelMaxY) / 2;

		int itemCount = levels [indexReward].Rewards.Count + levels [indexReward].Unlocks.Count;

		int rewardsCount = levels [indexReward].Rewards.Count;

		for (int i = 0; i < itemCount; i++) {
			GameObject unlock = Instantiate (unlockTextPrefab, lvlUpPanel.transform);
			Vector2 pos = unlock.GetComponent<RectTransform> ().anchoredPosition;
			float setY = i - (itemCount / 2.0f) + 0.5f;
			setY *= panelDistance;
			setY += panelMiddleY;
			pos.y = setY;
			unlock.GetComponent<RectTransform> ().anchoredPosition = pos;
			string text = string.Empty;
			// Rewards come first, then unlocks, indexed from where the rewards end.
			if (i < rewardsCount) {
				text += "+ ";
				text += levels [indexReward].Rewards [i].Amount;
				text += " ";
				text += levels [indexReward].Rewards [i].Name;
				text += "!";
			} else {
				text += levels [indexReward].Unlocks [i - rewardsCount].Text;
				text += " unlocked!";
			}
			unlock.GetComponent<Text> ().text = text;
		}
		string infoString = "You are now " + levels [indexReward].Name + "!";
		// The next threshold is shown only if another rank exists.
		if (indexReward + 1 < levels.Count) {
			infoString += "\nNext rank at " + levels [indexReward + 1].Meters + " meters!";
		}
		infoText.text = infoString;
		lvlUpPanel.SetActive (true);
	}
	public void GetReward(){
		foreach (var reward in levels[indexReward].Rewards) {
			// Only rewards named gem or gems, in any letter case, are paid out, and the amount is
			// truncated to an int.
			if (reward.Name.ToLower () == "gems" || reward.Name.ToLower () == "gem") {
				PlayerPrefs.SetInt ("Gems", PlayerPrefs.GetInt ("Gems") + (int)reward.Amount);
			}
		}

		// Saves indexReward + 2, the reverse of the index mapping in CheckForNewLevel.
		PlayerPrefs.SetInt ("Level", indexReward + 2);

		lvlUpPanel.SetActive (false);
	}
}

[System.Serializable]
public class Level{
	public string Name;
	public int Meters;
	public List<Reward> Rewards;
	public List<Unlock> Unlocks;
}
[System.Serializable]
public class Reward{
	public string Name;
	public float Amount;
}
[System.Serializable]
public class Unlock{
	public string Text;
}
