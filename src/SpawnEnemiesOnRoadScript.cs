using UnityEngine;

public class SpawnEnemiesOnRoadScript : MonoBehaviour
{
    [HideInInspector]
    public bool spawnEnemies = true;
}
