using UnityEngine;

public class GameManagerScript : MonoBehaviour
{
    public static GameManagerScript instance;
    [HideInInspector]
    public bool gameOver;
    public float tutChanceMultiplier = 1f;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    public void GameOver()
    {
        gameOver = true;
    }

    public Vector3 GetPointOnRoad(Vector3 point)
    {
        return point;
    }

    public string GetGroundType(Vector3 point)
    {
        return string.Empty;
    }

    public GameObject GetRoadAtPosition(Vector3 point)
    {
        return null;
    }

    public GameObject GetClosestRoad(Vector3 point)
    {
        return null;
    }

    public float GetAngleOfTerrainAtPoint(Vector3 point)
    {
        return 0f;
    }

    public float GetLineZ(int line)
    {
        return 0f;
    }

    public GameObject GetClosestCrossroadCar(Vector3 point)
    {
        return null;
    }

    public GameObject GetClosestCar(Vector3 point)
    {
        return null;
    }
}
