/*
 * Aligns an object once at start with the road's slope and height, both sampled at its x position
 * only.
 */
using UnityEngine;

public class PlaceOnRoadScript : MonoBehaviour
{
    public bool setOnX, setOnY, setOnZ;
    public bool negate;
    public float offsetY;
    public Vector3 defRot;
    // Start is called before the first frame update
    void Start()
    {
        float mult = negate ? -1 : 1;
        Vector3 rot = Vector3.zero;

        // The terrain angle is added to each selected axis, negated when negate is set, and defRot
        // is added on top.
        float xRot = GameManagerScript.instance.GetAngleOfTerrainAtPoint(new Vector3(transform.position.x, 0, 0));

        if (setOnX)
            rot.x += xRot * mult;

        if (setOnY)
            rot.y += xRot * mult;

        if (setOnZ)
            rot.z += xRot * mult;

        transform.localEulerAngles = rot + defRot;

        var placeY = GameManagerScript.instance.GetPointOnRoad(new Vector3(transform.position.x, 0, 0)).y;
        var pos = transform.position;
        pos.y = placeY + offsetY;
        transform.position = pos;
    }
}
