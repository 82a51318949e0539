/*
 * Counts trigger overlaps by layer to flag whether a layer 9 or a layer 12 object is inside this
 * volume. Front detectors also resize the volume from the parent EnemyCarScript's avoidance
 * settings.
 */
using UnityEngine;

public class CarDetectorScript : MonoBehaviour {
    public bool sideDetector;
    public bool rightSideDetector;
    public bool hasCarInFront;
    public bool hasObstacleInFront;
    int nOfCars, nOfObstacles;
	// Use this for initialization
	void Start () {
        gameObject.tag = "CarDetector";
        if (sideDetector)
            return;
        float avo = -1, avd = -1;
        EnemyCarScript ecs = gameObject.GetComponentInParent<EnemyCarScript>();
        if (ecs)
        {
            avo = ecs.avoidCarsOffset;
            avd = ecs.avoidCarsDistance;
        }
        // Destroy takes effect after the frame, so the placement below still runs.
        if (avo < 0 || avd < 0)
            Destroy(gameObject);

        Vector3 pos = transform.localPosition;
        Vector3 scale = transform.localScale;
        // Centres the box half a distance past the offset: with avo 2 and avd 6 it sits 5 units
        // forward and 1 up, spanning 2 to 8.
        pos = Vector3.zero + transform.forward * (avo + avd / 2) + transform.up * 1f;
        transform.localPosition = pos;
        scale.z = avd;
        transform.localScale = scale;
	}

    void OnTriggerEnter(Collider other)
    {
        
        if (other.gameObject.layer == 9)
        {
            nOfCars++;
            hasCarInFront = true;
            
        } else if (other.gameObject.layer == 12)
        {
            nOfObstacles++;
            hasObstacleInFront = true;
        }
    }
    void OnTriggerExit(Collider other)
    {
        
        if (other.gameObject.layer == 9)
        {
            nOfCars--;
            // The counters handle several overlapping colliders, so the flag clears only when the
            // last one leaves.
            if (nOfCars <= 0)
                hasCarInFront = false;
        }
        else if (other.gameObject.layer == 12)
        {
            nOfObstacles--;
            if (nOfObstacles <= 0)
                hasObstacleInFront = false;
        }
    }
}
