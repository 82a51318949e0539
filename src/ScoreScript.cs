/*
 * Tracks the run score as event points plus distance points. Distance points accumulate each frame
 * from the car's x movement, scaled by a level multiplier and a gate multiplier. Named bonuses are
 * queued and applied one at a time, each shown by an animation that must be turned off before the
 * next is taken. Bonus gates build a streak that gives nitro and, from the third consecutive hit,
 * doubles the gate multiplier; a miss resets it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ScoreScript : MonoBehaviour
{
	public static ScoreScript instance = null;

	public Text bestScoreText;

	public float score;
	private float metersPassedScore;
	public GameObject scoreObject;
	public GameObject addingScoreObject;

	[SerializeField]
	private List<ScoreAdd> scoreAdds;

	/// <summary>
	/// Minimum seconds between two Full Speed bonuses.
	/// </summary>
	public float secsBetweenFullSpeeds;

	private GameObject car;
	private float lastX;
	private DriveScript ds;

	public float carDestroyedScore;
	public float nearMissScore;
	public float dangerousRideScore;
	public float superRecuperationScore;
	public float perfectChargeScore;
	public float insaneModeScore;
	public float perfectStopScore;
	public float fullSpeedScore;

	public int displayScore;

	private Text scoreText;
	private Text addingScoreText;

	private Animator scoreAnim;

	[Header("Gates")]

	public GameObject multiplierBonusTextObject;
	public Text multiplierValueText;

	[HideInInspector]
	public int bonusGateCount;
	public GameObject scoreAddTextObject;

	public GameObject multiplierParentObject;

	[HideInInspector]
	public float myPerfectMultiplier = 1;

	private float levelScoreMultiplier;

	void Awake(){
		if(instance == null){
			instance = this;
		}
	}

	// Use this for initialization
	void Start () {
		scoreText = scoreObject.GetComponent<Text>();
		car = GameObject.FindGameObjectWithTag("Car");
		ds = car.GetComponent<DriveScript>();
		scoreAnim = addingScoreObject.GetComponent<Animator>();
		scoreAdds = new List<ScoreAdd>();
		freeAdding = true;
		addingScoreText = addingScoreObject.GetComponent<Text>();
		myPerfectMultiplier = 1;

		// Beyond the defined levels the multiplier grows by one every five levels through integer
		// division: nowLevel 12 gives 12 / 5 + 1 = 3.
		if(LevelFillScript.instance.nowLevel < LevelFillScript.instance.levels.Count){
			levelScoreMultiplier = LevelFillScript.instance.NowLevel().ScoreMultiplier;
		} else {
			levelScoreMultiplier = LevelFillScript.instance.nowLevel / 5 + 1;
		}

		UpdateBonusGUI();
	}
	
	// Update is called once per frame
	void Update () {
		gameOver = GameManagerScript.instance.gameOver;
        bestScoreText.text = PlayerPrefs.GetInt("HighScore").ToString();

		TryToAnimate();

		if(!gameOver){
			// Distance score grows as x decreases, so progress is toward negative x. It is also
			// scaled by both multipliers.
			metersPassedScore += (lastX - car.transform.position.x) * myPerfectMultiplier *  levelScoreMultiplier;
		}
		// Kept current even during game over, so only movement made during play is scored.
		lastX = car.transform.position.x;

		displayScore = Mathf.RoundToInt(score + metersPassedScore);

		scoreText.text = "" + displayScore;
	}

	public bool freeAdding;

	void TryToAnimate(){
		// Only one queued bonus is shown at a time; freeAdding stays false until TurnOffAnimation
		// runs.
		if(!freeAdding || scoreAdds.Count == 0)
			return;

		// Bonus points reach score only when dequeued, not when AddScore is called.
		score += scoreAdds[0].Amount;
		ShowAnimation(scoreAdds[0].Name, (int)scoreAdds[0].Amount);
		scoreAdds.RemoveAt(0);
	}

	public void AddScore(string name, float amount){
		scoreAdds.Add(new ScoreAdd(name, amount));
	}

	void ShowAnimation(string name, int amount){
		addingScoreText.text = name + "!\n+" + amount + " score";

		freeAdding = false;

		scoreAnim.SetBool("enabled", true);
	}

	public void TurnOffAnimation(){
		scoreAnim.SetBool("enabled", false);
		freeAdding = true;
	}

	public void CheckForNearMiss(){
		if(!gameOver)
			NearMiss();
	}

	void NearMiss(){
		AddScore("Near Miss", nearMissScore);
	}

	public void CarDestroyed(Vector3 carPos){
		// The passed position is replaced by the car's position, so the floating text always
		// appears at the car.
		carPos = DriveScript.instance.gameObject.transform.position;

		if(DriveScript.instance.gameOver)
			return;

		//Score add text effect
		GameObject go = Instantiate(scoreAddTextObject, carPos, scoreAddTextObject.transform.rotation);
		// For example, carDestroyedScore 100 with level multiplier 2 and gate multiplier 2 gives
		// +400, truncated to an int.
		go.GetComponent<TextMesh>().text = "+" + (int)(carDestroyedScore * levelScoreMultiplier * myPerfectMultiplier);

		score += (int)(carDestroyedScore * levelScoreMultiplier * myPerfectMultiplier);
		UpdateBonusGUI();
	}

	public void BonusGateHit(Vector3 gatePos){
		gatePos = DriveScript.instance.gameObject.transform.position;

		if(gameOver)
			return;

		bonusGateCount++;

		// Streak effects: the first hit gives a third of full nitro and the second two thirds. The
		// third and later hits give full nitro and a doubled multiplier. Points equal the streak
		// count times both multipliers, so a third hit at level multiplier 1 gives 3 * 1 * 2 = 6.
		if(bonusGateCount >= 3){
			DriveScript.instance.StartNitro(1);
			myPerfectMultiplier = 2;
		} else {
			DriveScript.instance.StartNitro(bonusGateCount / 3f);
		}

		GameObject go = Instantiate(scoreAddTextObject, gatePos, scoreAddTextObject.transform.rotation);
		string s = "+" + (int)(bonusGateCount * levelScoreMultiplier * myPerfectMultiplier);
		go.GetComponent<TextMesh>().text = s;

		score += (int)(bonusGateCount * levelScoreMultiplier * myPerfectMultiplier);
		UpdateBonusGUI();
	}

	public void BonusGateMiss(Vector3 gatePos){
		gatePos = DriveScript.instance.gameObject.transform.position;

		if(gameOver)
			return;
		
		// Only a broken streak of three or more gives a small nitro burst; any miss zeroes the
		// streak and the multiplier.
		if(bonusGateCount >= 3){
			bonusGateCount = 0;
			DriveScript.instance.StartNitro(0.1f);
		}

		bonusGateCount = 0;
		myPerfectMultiplier = 1;

		GameObject go = Instantiate(scoreAddTextObject, gatePos, scoreAddTextObject.transform.rotation);
		go.GetComponent<TextMesh>().text = "MISSED";
		go.transform.localScale = Vector3.one * 0.5f;

		UpdateBonusGUI();
	}

	public void UpdateBonusGUI(){
		// On every fifth level (nowLevel 4, 9, ...) the label shows the level multiplier plus one;
		// on other levels the multiplier panel is hidden.
		if(multiplierValueText && (LevelFillScript.instance.nowLevel+1) % 5 == 0){
			multiplierValueText.text = "x" + (levelScoreMultiplier + 1).ToString();
		} else if(multiplierParentObject){
			multiplierParentObject.SetActive(false);
		}

		foreach(BrankaInfoScript r in FindObjectsOfType<BrankaInfoScript>()){
			r.UpdateInfo();
		}
	}

	public void CheckForDangerousRide(){
		if(ds.crossroadRedOnStart && !gameOver)
			DangerousRide();
	}

	void DangerousRide(){
		AddScore("Dangerous Ride", dangerousRideScore);
	}

	public void SuperRecuperation(){
	}

	public void CheckForPerfectCharge(){
		if(ds.validPerfectCharge && !gameOver)
			PerfectCharge();
	}

	void PerfectCharge(){
		AddScore("Perfect Charge", perfectChargeScore);
	}

	public void CheckForInsaneMode(){
	}

	void InsaneMode(){
		AddScore("Insane Mode", insaneModeScore);
	}

	public void PerfectStop(){
		if(!gameOver)
			AddScore("Perfect Stop", perfectStopScore);
	}

	private bool gameOver;

	public void CheckForFullSpeed(){
		// Needs the drive script's full-speed flag and at least secsBetweenFullSpeeds since the
		// last award; clearing the flag and stamping the time keep the bonus from repeating on
		// every call.
		if(ds.fullSpeedValid && Time.time - ds.lastFullSpeed > secsBetweenFullSpeeds && !gameOver){
			FullSpeed();
			ds.fullSpeedValid = false;
			ds.lastFullSpeed = Time.time;
		}
	}

	void FullSpeed(){
		AddScore("Full Speed", fullSpeedScore);
	}
}

[System.Serializable]
class ScoreAdd{
	public string Name { get; set; }
	public float Amount { get; set; }

	public ScoreAdd(string name, float amount){
		Name = name;
		Amount = amount;
	}
}
