using UnityEngine;

public class WheelSpinScript : MonoBehaviour
{
    public float mySpeed;
}
