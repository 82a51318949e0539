/*
 * Spawns a copy of greenLinePrefab under this object, sets its world z to GameManagerScript's z
 * for the given line, and stores that line in its GreenLineScript.
 */
using UnityEngine;

public class SpawnGreenLineScript : MonoBehaviour
{
    public GameObject greenLinePrefab;

    public void SpawnLine(int line)
    {
        Transform greenLine = Instantiate(greenLinePrefab, transform).transform;
        Vector3 pos = greenLine.position;
        pos.z = GameManagerScript.instance.GetLineZ(line);
        greenLine.position = pos;
        greenLine.GetComponent<GreenLineScript>().myLine = line;
    }
}
