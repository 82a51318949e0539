/*
 * On level 0 only, an arrow hovers 5 units above the first lane whose ground is green area, 12
 * units ahead of the car. It disables itself on any level above 0.
 */
using UnityEngine;

public class GreenAreaTutorialArrowScript : MonoBehaviour {
	float nowZ;
	int myGreenLine;
	// Use this for initialization
	void Start () {
		if (LevelFillScript.instance.nowLevel > 0)
			gameObject.SetActive (false);
	}
	
	// Update is called once per frame
	void Update () {
		int approprietaLine = -1;
		// Checks lanes 0 to 3 in order. If none is green, the arrow keeps its previous lane rather
		// than aiming at lane -1.
		for(int i = 0; i < 4; i++){
			if (GameManagerScript.instance.GetGroundType (GetDesiredPos (i)) == "GreenArea") {
				approprietaLine = i;
				break;
			}
		}
		if(approprietaLine != -1)
			myGreenLine = approprietaLine;
		if(!DriveScript.instance.gameOver)
			transform.position = Vector3.Lerp (transform.position, GetDesiredPos (myGreenLine) + Vector3.up * 5, 10 * Time.deltaTime);
	}
	Vector3 GetDesiredPos(int line){
		return new Vector3 (DriveScript.instance.transform.position.x - 12, 0, GameManagerScript.instance.GetLineZ (line));
	}
}
