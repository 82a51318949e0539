/*
 * Chains road objects along the road. Once the road exists far enough ahead, each instance places
 * one copy of prefab a random spacing further along negative x, in a random lane, tilted to the
 * slope. spawnedNext limits each instance to one spawn. The spacing comes from density, and
 * objects marked noCrossroad hide themselves if they sit on a crossroad block.
 */
using UnityEngine;

public class OnroadObjectsScript : MonoBehaviour {
    public GameObject prefab;
    public string myName;
    [Range(0, 1)]
    public float density;
    public Vector3 offset;
    public Vector3 defRot;
    [Range(0, 9)]
    public int orderInSpawn;
    float distance;
    public bool banOnGreenArea;
    [HideInInspector]
    public bool spawnedNext;
    public bool noCrossroad;
    void Start () {
        // A density of 0 or below leaves distance at 0.
        if (density <= 0)
            return;
        
        if (myName == "Oil") density *= GameManagerScript.instance.tutChanceMultiplier;

        // Example: density 0.2 gives 10, which is scaled by 0.5 to 1.5, rounded to 5 through 15,
        // then multiplied by 10 to give 50 through 150 units. orderInSpawn then shifts different
        // kinds of object by up to 9 units.
        distance = 2 / density;
        distance *= Random.Range(0.5f, 1.5f);
        distance = Mathf.RoundToInt(distance);
        distance *= 10;
        distance += orderInSpawn;
	}
	
	// Update is called once per frame
	void Update () {
        if(!spawnedNext)
            SpawnNextObject();
        // A noCrossroad object checks the road under it once it has spawned. On a crossroad block
        // it hides; otherwise it clears the flag and stops checking.
        if (noCrossroad && spawnedNext) {
            if (GameManagerScript.instance.GetRoadAtPosition (transform.position).GetComponent<CrossroadScript> ()) {
                gameObject.SetActive (false);
            } else {
                noCrossroad = false;
            }
        }
	}
    void SpawnNextObject() {
        // Waits until a road block exists 50 units beyond the spawn point before placing anything.
        if (!GameManagerScript.instance.GetRoadAtPosition (transform.position + new Vector3(-distance - 50, 0, 0)))
            return;
        Vector3 pos = transform.position + new Vector3 (-distance, 0, 0);
        pos.z = GameManagerScript.instance.GetLineZ (Random.Range (0, 4));
        pos.y = GameManagerScript.instance.GetPointOnRoad (pos).y;
        // On green area with banOnGreenArea set, this object's own renderer and collider are
        // turned off.
        if (GameManagerScript.instance.GetGroundType (pos + offset) == "GreenArea" && banOnGreenArea) {
            Debug.Log ("Ban at " + (pos + offset));
            GetComponent<MeshRenderer> ().enabled = false;
            GetComponent<BoxCollider> ().enabled = false;
        }
        pos += offset;

        GameObject obj = Instantiate (prefab, pos, Quaternion.identity);

        // The copy is tilted to the terrain slope at its point, and defRot is added on top.
        obj.transform.eulerAngles = new Vector3 (
            GameManagerScript.instance.GetAngleOfTerrainAtPoint (pos), 0, 0) + defRot;

        obj.name = myName;
        spawnedNext = true;
    }
}
