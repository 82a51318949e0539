/*
 * Scene-wide helper reached through a static instance. It answers road and car queries for the
 * other scripts: which road block covers an x, the height and slope there, the ground tag under a
 * point, the z of a lane, and the nearest car with a given tag. Road and car lookups search all
 * objects with the tag on every call.
 */
using UnityEngine;

public class GameManagerScript : MonoBehaviour
{
    public static GameManagerScript instance;
    [HideInInspector]
    public bool gameOver;
    public float tutChanceMultiplier = 1f;
    [Tooltip("Layers of the road surfaces and the green lanes.")]
    public int groundLayers;

    void Awake()
    {
        // The first instance to wake stays in the field. A later one leaves it unchanged but is
        // not destroyed.
        if (instance == null)
        {
            instance = this;
        }
    }

    public void GameOver()
    {
        gameOver = true;
    }

    /// <summary>
    /// A block covers the length of road from its position back along negative x.
    /// </summary>
    public GameObject GetRoadAtPosition(Vector3 point)
    {
        foreach (GameObject road in GameObject.FindGameObjectsWithTag("Road"))
        {
            float start = road.transform.position.x;
            // The range is half-open: start 100 with length 50 covers 50 < x ≤ 100. If blocks
            // overlap, whichever the tag search returns first wins. Null means no block covers the
            // point.
            if (point.x <= start && point.x > start - road.GetComponent<BlokInfoScript>().length)
            {
                return road;
            }
        }
        return null;
    }

    public GameObject GetClosestRoad(Vector3 point)
    {
        return Camera.main.GetComponent<CameraMoveScript>().GetClosestRoad(point);
    }

    public Vector3 GetPointOnRoad(Vector3 point)
    {
        GameObject road = GetRoadAtPosition(point);
        if (road)
        {
            // Off every block, the point comes back with its y unchanged.
            point.y = road.transform.position.y;
        }
        return point;
    }

    public float GetAngleOfTerrainAtPoint(Vector3 point)
    {
        GameObject road = GetRoadAtPosition(point);
        return road ? road.GetComponent<BlokInfoScript>().degrees : 0f;
    }

    public string GetGroundType(Vector3 point)
    {
        RaycastHit hit;
        // The ray starts 10 units above the point and is 20 long, so it finds ground up to 10
        // units above or below. Without a hit the result is an empty string.
        if (Physics.Raycast(point + Vector3.up * 10f, Vector3.down, out hit, 20f, groundLayers))
        {
            return hit.collider.tag;
        }
        return string.Empty;
    }

    public float GetLineZ(int line)
    {
        DriveScript ds = DriveScript.instance;
        // Lanes are centred on z = 0: with lineCount 3 and lineSize 4, lanes 0, 1 and 2 get z =
        // -4, 0 and 4. With lineCount 4 and the same lineSize, lane 0 gets -6.
        return (line - ds.lineCount / 2f + 0.5f) * ds.lineSize;
    }

    public GameObject GetClosestCrossroadCar(Vector3 point)
    {
        return GetClosest(point, "CrossroadCar");
    }

    /// <summary>
    /// The opposing stream that OpposingCarSpawnerScript spaces, and the player's car, which keeps
    /// the result from being null.
    /// </summary>
    public GameObject GetClosestCar(Vector3 point)
    {
        return GetClosest(point, "Car", "OpposingCar");
    }

    GameObject GetClosest(Vector3 point, params string[] tags)
    {
        GameObject closest = null;
        foreach (string tag in tags)
        {
            foreach (GameObject car in GameObject.FindGameObjectsWithTag(tag))
            {
                // Of equal distances the first one found is kept, and the tags are searched in the
                // order given. The result is null when no object has any of the tags.
                if (!closest || Vector3.Distance(car.transform.position, point) < Vector3.Distance(closest.transform.position, point))
                {
                    closest = car;
                }
            }
        }
        return closest;
    }
}
