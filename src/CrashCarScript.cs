/*
 * On each physics step, pushes the car forward at a fixed speed and pulls it down toward the road
 * height. It also pins z to defZ and keeps only the x rotation away from defRot.
 */
using UnityEngine;

public class CrashCarScript : MonoBehaviour {
    public float speed;
    Rigidbody rb;
    [HideInInspector]
    public float defZ;
    public Vector3 defRot;
	// Use this for initialization
	void Start () {
        rb = GetComponent<Rigidbody>();
	}
	
    void FixedUpdate()
    {
        float terrainAngle = GameManagerScript.instance.GetAngleOfTerrainAtPoint(transform.position);
        rb.velocity = transform.forward * speed;

        Vector3 pos = transform.position;
        float wantedY = GameManagerScript.instance.GetPointOnRoad(transform.position).y;

        if (pos.y > wantedY)
        {
            // Only lowers the car; a car below the road surface is left where it is.
            pos.y = Mathf.Lerp(pos.y, wantedY, 20 * Time.deltaTime);
        }

        pos.z = defZ;

        transform.position = pos;

        Vector3 newRot = transform.rotation.eulerAngles - defRot;
        newRot.y = 0;
        newRot.z = 0;
        transform.eulerAngles = newRot + defRot;
    }
}
