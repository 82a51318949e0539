using UnityEngine;

public class SwipeScript : MonoBehaviour
{
}
