/*
 * Runs one crossroad: at start it spawns a random number of traffic cars on its lanes, and then it
 * cycles the light state that waiting CrossroadCarScript instances read. Each cycle lasts
 * myLightTime plus overallStopTime, after which SwitchLights flips trafficGreen and clears
 * carsCanGo. carsCanGo comes back after overallStopTime. EnableLights mirrors the state onto the
 * light objects, and an active hack powerup pins the state every frame.
 */
using System.Collections.Generic;
using UnityEngine;
using EZObjectPools;

public class CrossroadScript : MonoBehaviour {

    [Header("Basic")]
    public bool spawnCars;
    public int minCarsCount;
    public int maxCarsCount;
    public float minLightTime;
    public float maxLightTime;
    [Header("Advanced")]
    public GameObject[] enemies;
    public List<EZObjectPool> objectPools;
    public float offsetY;
    int carsCount;
    public float minZ;
    public float maxZ;
    public float carsDistance;
    float myLightTime;
    float nowLightTime;
    public bool trafficGreen;
    public float overallStopTime;
    float nowStopTime;
    public bool carsCanGo;

    public int lineCount;
    public float lineSize;

    public GameObject[] greenLights;
    public GameObject[] redLights;

    bool allCarsSpawned;

    bool hackActive;
    void Awake() {
        objectPools = new List<EZObjectPool>();
        // Gathers every pool in the scene whose name contains CrossroadTraffic.
        foreach (EZObjectPool pool in FindObjectsOfType(typeof(EZObjectPool))) {
            if (!pool.PoolName.Contains("CrossroadTraffic")) { continue; }
            objectPools.Add(pool);
        }
    }

    void Start() { 
        // The integer overload excludes its upper bound, hence the +1: min 2 and max 4 give 2, 3
        // or 4 cars.
        carsCount = Random.Range(minCarsCount, maxCarsCount + 1);
        if (spawnCars) {
            SpawnAllCars();
        }
        myLightTime = Random.Range(minLightTime, maxLightTime);
        EnableLights();


    }

    void Update() {
        // SpawnAllCars sets allCarsSpawned, so this loop body runs at most once.
        while (spawnCars && !allCarsSpawned) {
            SpawnAllCars();
        }
        
        // While the hack is active the timers are reset every frame, so the cycle is held with
        // carsCanGo true and trafficGreen false.
        if (hackActive) {
            trafficGreen = false;
            carsCanGo = true;
            nowLightTime = 0;
            nowStopTime = 0;
            EnableLights();
        }
        nowLightTime += Time.deltaTime;
        // With myLightTime 5 and overallStopTime 2, the switch comes 7 seconds after the previous
        // one.
        if (nowLightTime >= (myLightTime + overallStopTime)) {
            SwitchLights();
            EnableLights();
        }
        // Time is counted only while carsCanGo is false; after a switch with overallStopTime 2,
        // cars may go again 2 seconds later.
        if (!carsCanGo) { nowStopTime += Time.deltaTime; }
        if (nowStopTime >= overallStopTime) {
            carsCanGo = true;
            nowStopTime = 0;
            EnableLights();
        }
    }

    public void HackChanged() {
        if (PowerupsScript.instance.pwrNames.Contains("hack")) {
            hackActive = true;
        }
        else {
            hackActive = false;
        }
    }

    public void EnableLights() {
        foreach (GameObject gr in greenLights) {
            // Green objects show only when trafficGreen is false and carsCanGo is true, and red
            // objects show in every other state.
            if (trafficGreen || !carsCanGo) {
                gr.SetActive(false);
            }
            else {
                gr.SetActive(true);
            }
        }
        foreach (GameObject re in redLights) {
            if (trafficGreen || !carsCanGo) {
                re.SetActive(true);
            }
            else {
                re.SetActive(false);
            }
        }
    }

    public void SwitchLights() {
        trafficGreen = !trafficGreen;
        nowLightTime = 0;
        nowStopTime = 0;
        carsCanGo = false;
    }

    void SpawnAllCars() {
        if (allCarsSpawned) { return; }
        for (int i = 0; i < carsCount; i++) {
            int line = Random.Range(0, lineCount);

            Vector3 pos = GetRandomPos(line);
            // Positions with z strictly between -15 and 15 are moved to 15, so no car spawns in
            // that band; z = -4 becomes 15.
            pos.z = (pos.z < 15 && pos.z > -15) ? 15 : pos.z;

            if (GameManagerScript.instance.GetClosestCrossroadCar(pos)) {
                // This keeps drawing new positions until one is carsDistance away from the closest
                // car. After 100 draws the car is left out, as the Z range may hold no such spot.
                int draws = 0;
                while ((Vector3.Distance(GameManagerScript.instance.GetClosestCrossroadCar(pos).transform.position, pos) < carsDistance) && draws++ < 100) {
                    pos = GetRandomPos(line);
                    pos.z = (pos.z < 15 && pos.z > -15) ? 15 : pos.z;
                }
                if (draws > 100) { continue; }
            }
            SpawnCar(pos, line, Random.Range(0, enemies.Length));
        }
        allCarsSpawned = true;
    }

    void SpawnCar(Vector3 pos, int line, int carType) {
        GameObject car = Instantiate(enemies[carType], pos, Quaternion.identity);
        // These fields are set before MyStart because it derives defX from line and LineChanged
        // clamps line by opposing; each car is opposing with even odds.
        car.GetComponent<CrossroadCarScript>().line = line;
        car.GetComponent<CrossroadCarScript>().minZ = minZ;
        car.GetComponent<CrossroadCarScript>().maxZ = maxZ;
        car.GetComponent<CrossroadCarScript>().opposing = Random.Range(0, 2) == 0;
        car.GetComponent<CrossroadCarScript>().MyStart();
    }

    Vector3 GetRandomPos(int line) {
        Vector3 r = transform.position;

        if (line >= lineCount) { line = lineCount - 1; }
        if (line < 0) { line = 0; }
        float li = (line - (lineCount / 2f) + 0.5f);
        float lineOffset = li * lineSize - (GetComponent<BlokInfoScript>().length / 2f);
        r.x += lineOffset;
        //y-offset:
        r.y = GameManagerScript.instance.GetPointOnRoad(r).y + offsetY;

        // z is the crossroad's z plus a random offset between minZ and maxZ.
        r.z += Random.Range(minZ, maxZ);

        return r;
    }

}
