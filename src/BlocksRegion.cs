/*
 * Serializable data holder grouping block GameObjects with a name, enabled flag and ordering
 * value.
 */
using UnityEngine;

[System.Serializable]
public class BlocksRegion {
    public string Name;
    public bool Enabled;
    public float OrderNumber;
    public GameObject[] Blocks;

}
