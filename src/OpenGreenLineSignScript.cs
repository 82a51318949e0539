using UnityEngine;

public class OpenGreenLineSignScript : MonoBehaviour {

	void OnTriggerEnter(Collider other){
		GetComponentInParent<Animator> ().SetBool ("open", true);
	}
	void OnTriggerExit(Collider other){
		// Only an enemy car leaving closes the sign, and the collider must have a parent.
		if (other.transform.parent.CompareTag ("EnemyCar"))
			GetComponentInParent<Animator> ().SetBool ("open", false);
	}
}
