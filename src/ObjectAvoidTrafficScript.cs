/*
 * Keeps an object floating above the road and lifts it over traffic. Each frame, two short
 * downward rays one unit to either side test layer 9. A hit on anything other than the car sets a
 * target height from that object's box collider, and the object eases up to it; otherwise it eases
 * back to its default height, following the road surface.
 */
using UnityEngine;

public class ObjectAvoidTrafficScript : MonoBehaviour {
	public float avoidanceSpeed;
	public float defHeightAboveRoad;
	float myY;
	public bool goingUp, goingDown;
	[HideInInspector]
	public float nowHeight = 5f;
	void Start () {
		myY = defHeightAboveRoad;
	}
	void Update () {
		if (goingUp) {
			myY = Mathf.Lerp (myY, nowHeight, avoidanceSpeed * Time.deltaTime);
		} else if (goingDown) {
			myY = Mathf.Lerp (myY, defHeightAboveRoad, avoidanceSpeed * Time.deltaTime);
		}
		if (goingDown || goingUp) {
			Vector3 pos = GameManagerScript.instance.GetPointOnRoad (transform.position);
			pos.y += myY;
			transform.position = pos;
		}
		// The direction is chosen after this frame's move, so a change takes effect on the next
		// frame.
		if (TestForTraffic ()) {
			goingUp = true;
			goingDown = false;
		} else {
			goingDown = true;
			goingUp = false;
		}
	}
	bool TestForTraffic(){
		// Only layer 9 is tested. The rays start 5 units above the road point and reach 5 down, so
		// they span down to the surface whatever the current lift.
		int mask = 1 << 9;
		RaycastHit hit;
		Vector3 pos = transform.position + Vector3.up * (5 - myY);	
		// If the first ray hits, the second is not cast, so hit holds the first ray's result.
		if(Physics.Raycast(pos + Vector3.right * 1, Vector3.down, out hit, 5, mask) || Physics.Raycast(pos + Vector3.left * 1, Vector3.down, out hit, 5, mask)){
			if (hit.transform.CompareTag ("Car")) {
				return false;
			} else {
				
				// The target is the box's extent along z plus 1. Example: size z 3 and center z
				// 0.5 give 4.5.
				nowHeight = hit.transform.GetComponentInChildren<BoxCollider> ().size.z + hit.transform.GetComponentInChildren<BoxCollider> ().center.z + 1;
				return true;
			}
		} else {
			return false;
		}
	}
}
