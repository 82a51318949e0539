/*
 * Slides the object along +z by a fixed 0.02 units every frame, regardless of frame time.
 */
using UnityEngine;

public class Move : MonoBehaviour
{
    MobilePostProcessingSingleton mpps;
    Vector3 motion = new Vector3(0f, 0, 1);
    void Awake()
    {
        mpps = MobilePostProcessingSingleton.Instance;
    }

    // Update is called once per frame
    void Update()
    {
        gameObject.transform.position += motion * 0.02f;
    }
}
