/*
 * When a road block starts and spawnEnemies is still true, it places its traffic: a count scaled
 * by the current level, spread evenly back along the block's length. Each car gets a random lane,
 * scaled speeds and its undestroyable flag before MyStart runs.
 */
using UnityEngine;

public class SpawnEnemiesOnRoadScript : MonoBehaviour
{
    [HideInInspector]
    public bool spawnEnemies = true;
    public GameObject[] enemies;
    [Tooltip("Cars on the block at an enemy count multiplier of 1.")]
    public int enemyCount;

    // Start, not Awake: GenerateRoadScript sets spawnEnemies right after Instantiate.
    void Start()
    {
        if (!spawnEnemies)
        {
            return;
        }
        LevelStats level = LevelFillScript.instance.NowLevel();
        // For example, enemyCount 4 with multiplier 1.5 gives 6 cars, and multiplier 0 gives none,
        // so the loop does not run.
        int count = Mathf.RoundToInt(enemyCount * level.EnemyCountMultiplier);
        float length = GetComponent<BlokInfoScript>().length;
        for (int i = 0; i < count; i++)
        {
            // Each car sits at the middle of an equal slice of the block: count 2 with length 100
            // puts them 25 and 75 behind the block's position. That is the span GetRoadAtPosition
            // assigns to this block.
            Vector3 pos = transform.position - new Vector3(length * (i + 0.5f) / count, 0f, 0f);
            GameObject car = Instantiate(enemies[Random.Range(0, enemies.Length)], pos, Quaternion.identity);
            EnemyCarScript ecs = car.GetComponent<EnemyCarScript>();
            // The integer overload excludes its upper bound, so the lane is between 0 and
            // lineCount - 1.
            ecs.line = Random.Range(0, DriveScript.instance.lineCount);
            ecs.minSpeed *= level.EnemySpeedMultiplier;
            ecs.maxSpeed *= level.EnemySpeedMultiplier;
            // With UndestroyableEnemyPercent 0.3, each car has about a 30% chance of being
            // undestroyable.
            ecs.undestroyableCar = Random.value < level.UndestroyableEnemyPercent;
            // This runs last, so MyStart picks its speed from the range already scaled above.
            ecs.MyStart();
        }
    }
}
