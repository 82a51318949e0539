using UnityEngine;

public class OpenGreenLineSignScript : MonoBehaviour {

	void OnTriggerEnter(Collider other){
		GetComponentInParent<Animator> ().SetBool ("open", true);
	}
	void OnTriggerExit(Collider other){
		// Only an enemy car's child collider leaving closes the sign.
		if (other.transform.parent && other.transform.parent.CompareTag ("EnemyCar"))
			GetComponentInParent<Animator> ().SetBool ("open", false);
	}
}
