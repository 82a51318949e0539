/*
 * Sets up a green line segment when its object starts. The segment may disable itself; otherwise
 * it keeps one random bonus gate, picks a random lane, and draws its speed range, length and
 * charge from a random green line powerup tier. The public min, max, chargePower and myLine hold
 * the chosen values, and the x scale is set from the chosen length.
 */
using System.Collections.Generic;
using UnityEngine;

public class GreenLineScript : MonoBehaviour {
	[Range(0, 1)]
	public float greenLineChance;
	[SerializeField] protected BonusGateScript[] _bonusGates;
	Transform _myTransform;
	[HideInInspector]
	public int myLine = -1;
	[HideInInspector]
	public float min, max;
	[Space]
	public float lengthDivider;
	float myLength;
	[HideInInspector]
	public float chargePower = 1f;
	void Start () {
		_myTransform = transform;
		if (greenLineChance != 0)
			greenLineChance = 1;
		float random = UnityEngine.Random.Range (0f, 1f);
		// The segment is also removed when the green line powerup is not unlocked.
		if (random > greenLineChance || !ShopPowerupScript.instance.greenLine.IsUnlocked()) {
			gameObject.SetActive (false);
			return;
		}
		// Exactly one gate stays active. With an empty array the index is 0 and nothing is
		// disabled.
		int randomBonusGateIndex = UnityEngine.Random.Range (0, _bonusGates.Length);
		for (int i = 0; i < _bonusGates.Length; i++) {
			if (i != randomBonusGateIndex)
				_bonusGates [i].gameObject.SetActive (false);
		}
		GetLineType ();
		Vector3 pos = _myTransform.position;
		myLine = UnityEngine.Random.Range (0, 4);
		pos.z = GameManagerScript.instance.GetLineZ (myLine);
		_myTransform.position = pos;
		Vector3 scale = _myTransform.localScale;
		scale.x = myLength / lengthDivider;
		_myTransform.localScale = scale;
	}
	void GetLineType(){
		GreenLine greenLine = ShopPowerupScript.instance.greenLine;
		greenLine.UpdateSelf ();
		List<int> availableLevels = new List<int>();
		// Collects the current powerup level and up to two levels below it, stopping at 0. Level 1
		// gives 1 and 0; level 5 gives 5, 4 and 3.
		for (int i = greenLine.Level; i > greenLine.Level - 3; i--) {
			if (i < 0)
				break;
			availableLevels.Add (i);
		}
		int level = availableLevels[UnityEngine.Random.Range(0, availableLevels.Count)];
		min = greenLine.startingSpeed [level];
		max = greenLine.endingSpeed [level];
		myLength = greenLine.length [level];
		// The stored charge value is divided by 100.
		chargePower = greenLine.chargePower [level] / 100;
	}
}
