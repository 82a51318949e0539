/*
 * Keeps the camera following the car in the x-y plane. Its offset and rotation are blended between
 * straight, uphill and downhill poses by the terrain angle under the car, plus the effectsOffset
 * written by CameraEffectsScript. Position and rotation both ease toward their targets, and the
 * easing rate ramps up over the first two seconds. GetClosestRoad is a separate helper that
 * searches objects tagged Road.
 */
using UnityEngine;

public class CameraMoveScript : MonoBehaviour {
    public GameObject car;
    Vector3 defPos;
    public float adjustSpeed = 1;
    
    public Vector3 posStraight;
    public Vector3 rotStraight;

    public Vector3 posDown;
    public Vector3 rotDown;

    public Vector3 posUp;
    public Vector3 rotUp;

    public float minDeg;
    public float maxDeg;

    public Vector3 effectsOffset;

    /// <summary>
    /// Grows from 0 to 1 at half speed, so over two seconds, and scales the follow rate so the
    /// camera starts out slowly.
    /// </summary>
    float timeSinceComponentEnabled;

	// Use this for initialization
	void Start () {
        foreach (Transform childTransform in transform)
        {
            if (childTransform.GetComponent<Camera>())
            {
                childTransform.gameObject.SetActive(true);
            }
        }

        defPos = transform.position;
        car = GameObject.FindGameObjectWithTag("Car");
	}

	// Update is called once per frame
	void Update () {
        if (timeSinceComponentEnabled < 1f)
            timeSinceComponentEnabled += Time.deltaTime * 0.5f;

        //Move:
        Vector3 pos = transform.position;
        Vector3 rot = transform.rotation.eulerAngles;
        // Euler angles come back in 0..360; mapping values above 180 to negative ones (350 becomes
        // -10) keeps the Lerp below from turning the long way round.
        if (rot.x > 180f)
            rot.x -= 360f;
        if (rot.y > 180f)
            rot.y -= 360f;
        if (rot.z > 180f)
            rot.z -= 360f;

        // The sign is flipped so that a positive angle selects the up pose. Dividing by maxDeg or
        // minDeg gives the blend fraction, and Vector3.Lerp clamps it to 0..1.
        float carTerrainAngle = -GameManagerScript.instance.GetAngleOfTerrainAtPoint(car.transform.position);
        Vector3 targetPos, targetRot;
        if (carTerrainAngle >= 0)
        {
            targetPos = Vector3.Lerp(posStraight, posUp, carTerrainAngle / maxDeg);
            targetRot = Vector3.Lerp(rotStraight, rotUp, carTerrainAngle / maxDeg);
        }
        else
        {
            targetPos = Vector3.Lerp(posStraight, posDown, carTerrainAngle / minDeg);
            targetRot = Vector3.Lerp(rotStraight, rotDown, carTerrainAngle / minDeg);
        }
        targetPos += effectsOffset;

        Vector3 relToCar = pos - car.transform.position;
        Vector3 newRelToCar = Vector3.Lerp(relToCar, targetPos, adjustSpeed * Time.deltaTime * 3 * timeSinceComponentEnabled);
        // Only x and y follow the car; z keeps the camera's own value, so the z part of the target
        // offset has no effect.
        pos.x = car.transform.position.x + newRelToCar.x;
        pos.y = car.transform.position.y + newRelToCar.y;
        rot = Vector3.Lerp(rot, targetRot, adjustSpeed * Time.deltaTime * timeSinceComponentEnabled);

        transform.position = pos;
        transform.eulerAngles = rot;
    }

    public GameObject GetClosestRoad(Vector3 fromPoint)
    {
        GameObject roadRet = GameObject.FindGameObjectWithTag("Road");

        GameObject[] roads = GameObject.FindGameObjectsWithTag("Road");
        foreach (GameObject road in roads)
        {
            // Starts from any Road object and keeps each nearer one; with no Road-tagged objects
            // the loop does not run and null is returned.
            if (Vector3.Distance(road.transform.position, fromPoint) < Vector3.Distance(roadRet.transform.position, fromPoint))
            {
                roadRet = road;
            }
        }

        return roadRet;
    }
}
