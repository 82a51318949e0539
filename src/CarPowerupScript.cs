/*
 * Counts down a powerup's remaining duration and, in its last two seconds, blinks the mesh and
 * first child at a faster and faster rate.
 */
using UnityEngine;

public class CarPowerupScript : MonoBehaviour {
    [HideInInspector]
    public float myDuration;

    float myDisablingTime;
    float disablingTime = 0.5f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        myDuration -= Time.deltaTime;

        if (myDuration < 2)
        {
            myDisablingTime -= Time.deltaTime;
            if (myDisablingTime < 0)
            {
                MeshRenderer mr = GetComponent<MeshRenderer>();
                mr.enabled = !mr.enabled;
                transform.GetChild(0).gameObject.SetActive(mr.enabled);
                // myDisablingTime starts at 0, so the first toggle is immediate; later intervals
                // are 0.4, 0.32, 0.256 seconds.
                disablingTime *= 0.8f;
                myDisablingTime = disablingTime;
            }
        }
	}
}
