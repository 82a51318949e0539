/*
 * Builds the road ahead of the car as an endless chain of block prefabs. Start picks the block set
 * from the enabled regions using the saved level, places the finish marker, and takes the
 * Road-tagged object with the smallest x as the tail of the chain. Each frame, Update adds blocks
 * 30 units apart along negative x until the tail is at least 300 units below this object's x. The
 * green line moves by at most one lane per block. ShowNextRegionSign shows the current level
 * number on a sign for four seconds.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class GenerateRoadScript : MonoBehaviour {

	/// <summary>
	/// Levels played per region. Start divides by it and ShowNextRegionSign takes the remainder by
	/// it, so it must be positive.
	/// </summary>
	public int levelsToNextRegion = 1;

	public GameObject finishObject;
	public GameObject nextRegionSign;
	public BlocksRegion[] regions;
	List<BlocksRegion> enabledRegs;
	GameObject[] nowBlocks;
	public GameObject[] crossroads;
	bool nowTwoSided;
	[Range(0,1)]
	public float crossroadChance;

	// Use this for initialization
	void Start () {
		enabledRegs = new List<BlocksRegion> ();
		foreach (BlocksRegion region in regions) {
			if (region.Enabled) {
				enabledRegs.Add (region);
			}
		}
		if (enabledRegs.Count > 0) {
			// Sorting by OrderNumber makes the region index follow that order, not the inspector
			// order.
			enabledRegs = enabledRegs.OrderBy (x => x.OrderNumber).ToList ();
			float level = PlayerPrefs.GetInt ("Level");
			// Example: levelsToNextRegion 3 and level 7 give 2.33, truncated to 2. With two
			// enabled regions, 2 % 2 selects the first region.
			float regionNumber = level / levelsToNextRegion;
			nowBlocks = enabledRegs [(int)regionNumber % enabledRegs.Count].Blocks;
		} else {
			Debug.LogError ("Warning! No regions enabled!\nSelecting a random disabled region...");
			nowBlocks = regions [UnityEngine.Random.Range (0, regions.Length)].Blocks;
		}
		// The finish sits 25 units beyond the level distance along negative x, the direction the
		// road grows.
		Instantiate (finishObject, new Vector3(-LevelFillScript.instance.NowLevel().LevelDistance -25, 0, 0), Quaternion.identity);
		float min = int.MaxValue;
		// The road with the smallest x is the furthest along, so it becomes the tail that new
		// blocks attach to.
		foreach (GameObject road in GameObject.FindGameObjectsWithTag("Road")) {
			if (road.transform.position.x < min) {
				lastRoad = road;
				min = road.transform.position.x;
			}
		}
		// Rerolls until the first green lane differs from the car's lane. Because the start value
		// is 1, a car on lane 1 forces at least one roll.
		while (lastGreenLine == DriveScript.instance.line) {
			lastGreenLine = UnityEngine.Random.Range (0, 4);
		}
		lastRoad2 = lastRoad;
	}
	GameObject lastRoad, lastRoad2;
	void Update () {
		if (lastRoad) {
			// The loop can add several blocks in one frame if this object has moved far since the
			// last one.
			while (lastRoad.transform.position.x > transform.position.x - 300) {
				GenerateNextRoad ();
			}
		}
	}
	int lastGreenLine = 1;
	void GenerateNextRoad () {
		GameObject nextRoad = nowBlocks [UnityEngine.Random.Range (0, nowBlocks.Length)];
		
		float rot = 0;
		float factor = 30;
		float posX = 1 * factor;
		// rot is 0, so posY is 0. Each block sits exactly 30 units further along negative x, at
		// the previous block's height.
		float posY = rot * factor;
		Vector3 posses = new Vector3 (lastRoad.transform.position.x - posX, lastRoad.transform.position.y - posY, 0);
		var newRoad = Instantiate (nextRoad, posses, nextRoad.transform.rotation);

		// Blocks placed above x -20, near the start, get no enemies.
		if (newRoad.transform.position.x > -20 && newRoad.GetComponent<SpawnEnemiesOnRoadScript> ()) {
			newRoad.GetComponent<SpawnEnemiesOnRoadScript> ().spawnEnemies = false;
		}

		SpawnGreenLineScript spawnGreenLine = newRoad.GetComponent<SpawnGreenLineScript> ();
		if (spawnGreenLine) {
			int newLine = lastGreenLine;
			// Lanes 1 and 2 stay put with chance 1/3, and otherwise step up or down with equal
			// odds. Lanes 0 and 3 either stay or step inward, half and half. Example: from lane 2,
			// a roll of 0 keeps 2; any other roll gives 1 or 3.
			if (lastGreenLine == 1 || lastGreenLine == 2) {
				newLine = newLine + (UnityEngine.Random.Range (0, 3) == 0 
					? 0
					: (-1 + 2 * UnityEngine.Random.Range (0, 2)));
			} else if (lastGreenLine == 0) {
				newLine = newLine + UnityEngine.Random.Range (0, 2);
			} else {
				newLine = newLine + UnityEngine.Random.Range (0, 2) * -1;
			}
			// Clamps the result to the four lanes, 0 to 3.
			if (newLine > 3)
				newLine = 3;
			if (newLine < 0)
				newLine = 0;
			
			spawnGreenLine.SpawnLine (newLine);
			lastGreenLine = newLine;
		}
		lastRoad2 = lastRoad;
		lastRoad = newRoad;
	}

	public void ShowNextRegionSign(){
		int nowLevel = LevelFillScript.instance.nowLevel;
		// Shows the sign only on nonzero multiples of levelsToNextRegion. With 5, levels 5 and 10
		// show it; levels 0 and 7 return early.
		if (nowLevel % levelsToNextRegion != 0 || nowLevel == 0)
			return;
		Text nextRegionText = nextRegionSign.GetComponentInChildren<Text> (true);
		if (nextRegionText) {
			nextRegionText.text = nowLevel.ToString ();
		} else {
			return;
		}
		// The hide is called by method name, so renaming HideNextRegionSign silently stops the
		// sign from hiding.
		Invoke ("HideNextRegionSign", 4);
		nextRegionSign.SetActive (true);
	}
	void HideNextRegionSign(){
		nextRegionSign.SetActive (false);
	}
}
