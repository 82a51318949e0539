using UnityEngine;

public class WheelSpinScript : MonoBehaviour
{
    public float mySpeed;

    void Update()
    {
        // A wheel of unit radius turns one radian per unit travelled.
        transform.localRotation = transform.localRotation * Quaternion.Euler(mySpeed * Time.deltaTime * Mathf.Rad2Deg, 0f, 0f);
    }
}
