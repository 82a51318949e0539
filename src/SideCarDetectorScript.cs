using UnityEngine;

/// <summary>
/// Holds a trigger callback that does nothing yet.
/// </summary>
public class SideCarDetectorScript : MonoBehaviour
{
    string carsInMe = string.Empty;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    private void OnTriggerStay(Collider other)
    {
    }
}
