using UnityEngine;

public class SpawnGreenLineScript : MonoBehaviour
{
    public void SpawnLine(int line)
    {
    }
}
