/*
 * Places distance signs along the road at fixed intervals as the car drives toward negative x.
 * When the car comes within signMeters of the last sign, Update places the next one signMeters
 * further on. Each sign follows the road's height and slope, and its label adds the saved
 * checkpoint meters.
 */
using UnityEngine;

public class GenerateSignsScript : MonoBehaviour {
	float overallMetersCheckpoint;
	public GameObject signPrefab;
	public int signMeters;
	public float signY, signZ;
	int lastSign;
	GameObject car;
	// Use this for initialization
	void Start () {
		car = GameObject.FindGameObjectWithTag ("Car");
		overallMetersCheckpoint = PlayerPrefs.GetFloat ("OverallMetersCheckpoint");
	}

	// Update is called once per frame
	void Update () {
		// At most one sign is placed per frame. lastSign starts at 0, so with signMeters 50 the
		// first sign goes at x -50 once the car reaches x 50 or less.
		if (car.transform.position.x - signMeters <= lastSign) {
			GenerateSign (lastSign - signMeters);
			lastSign -= signMeters;
		}
	}
	void GenerateSign(int xPos){
		Vector3 pos = new Vector3 (xPos, 0, 0);
		pos = GameManagerScript.instance.GetPointOnRoad (pos);
		float rotY = GameManagerScript.instance.GetAngleOfTerrainAtPoint (pos);
		pos.y += signY;
		pos.z = signZ;
		GameObject sign = Instantiate (signPrefab, pos, signPrefab.transform.rotation);
		Vector3 rotation = sign.transform.rotation.eulerAngles;
		rotation.x = rotY;
		sign.transform.eulerAngles = rotation;
		// Example: a sign at x -200 with a checkpoint of 1000 reads 1200 m.
		sign.GetComponent<TextMesh> ().text = (-xPos + overallMetersCheckpoint).ToString () + " m";
		sign.GetComponent<ChangeSignColorScript> ().myMetres = -xPos;
	}
}
