using UnityEngine;

public class AddingScoreUIScript : MonoBehaviour
{
    ScoreScript ss;
    // Start is called before the first frame update
    void Start()
    {
        ss = Camera.main.GetComponent<ScoreScript>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Relies on Start having run first, since ss is only set there.
    /// </summary>
    public void FreeToAdd()
    {
        ss.TurnOffAnimation();
    }
}
