/*
 * Floating score text parented to the main camera. Over lifeTime seconds it glides from its spawn
 * offset toward the camera's origin while fading, then destroys itself.
 */
using UnityEngine;

public class ScoreTextScript : MonoBehaviour
{
	private Vector3 defPosFromCam;
	private GameObject mainCam;

	private float nowLifeTime;

	public float lifeTime = 2f;

	private void Start(){
		mainCam = Camera.main.gameObject;
		transform.SetParent(mainCam.transform);
		defPosFromCam = transform.localPosition;
	}

	private void Update(){
		if(!mainCam)
			mainCam = Camera.main.gameObject;

		transform.localPosition = Vector3.zero * (nowLifeTime / lifeTime) + defPosFromCam  * (1 - nowLifeTime / lifeTime);

		nowLifeTime += Time.deltaTime;

		Color col = GetComponent<MeshRenderer>().material.color;

		// Alpha falls quadratically: halfway through lifeTime it is 1 - 0.25 = 0.75.
		col.a = 1 - Mathf.Pow(nowLifeTime / lifeTime, 2);
		GetComponent<MeshRenderer>().material.color = col;

		if(nowLifeTime >= lifeTime)
			Destroy(transform.gameObject);
	}
}
