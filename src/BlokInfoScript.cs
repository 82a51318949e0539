using UnityEngine;

public class BlokInfoScript : MonoBehaviour
{
    public float length;
    public float degrees;
    public bool twoSidedRoad = false;

    GameObject car;

    // Start is called before the first frame update
    void Start()
    {
        car = GameObject.FindGameObjectWithTag("Car");
    }

    // Update is called once per frame
    void Update()
    {
        // Blocks are never removed while the game is over or when no Car-tagged object was found.
        if (car && !GameManagerScript.instance.gameOver)
        {
            // The car travels toward negative X, so this block is 200 units behind it.
            if (transform.position.x > car.transform.position.x + 200)
            {
                Destroy(gameObject);
            }
        }
    }
}
