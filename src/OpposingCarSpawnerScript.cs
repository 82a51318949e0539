/*
 * Spawns opposing cars at a fixed z whenever the nearest car to the spawn point has moved far
 * enough away.
 */
using UnityEngine;

public class OpposingCarSpawnerScript : MonoBehaviour {

    public GameObject[] prefabs;
    public float spawnZ;

	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
        // A new car appears only once the closest car's z exceeds spawnZ by more than 30.
        if(GameManagerScript.instance.GetClosestCar(transform.position + new Vector3(0, 0, spawnZ)).transform.position.z > spawnZ + 30)
            SpawnOneCar();
    }

    private void SpawnOneCar() {
        var spawnPos = transform.position; 
        spawnPos.z = spawnZ;
        spawnPos.y = GameManagerScript.instance.GetPointOnRoad(spawnPos).y;
        // Integer Range excludes its maximum, so line is 2 or 3, giving an x offset of 1.75 or
        // 5.25 minus half the block length.
        var line = Random.Range(2, 4);
        var spawnLine = line - 2 + .5f;
        var spawnOffsetX = (spawnLine * 3.5f) - (GetComponent<BlokInfoScript>().length / 2f);
        spawnPos.x += spawnOffsetX;

        var newCar = Instantiate(prefabs[Random.Range(0, prefabs.Length)], spawnPos, Quaternion.identity);

        newCar.GetComponent<OpposingCarScript>().defaultPos = spawnPos;
        // Start is called explicitly so the car is initialised immediately; line and the z limits
        // are assigned only afterwards.
        newCar.GetComponent<OpposingCarScript>().Start();
        newCar.GetComponent<CrossroadCarScript>().line = line;
        newCar.GetComponent<CrossroadCarScript>().minZ = spawnZ;
        newCar.GetComponent<CrossroadCarScript>().maxZ = -spawnZ;
    }
}
