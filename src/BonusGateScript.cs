/*
 * Scores each bonus gate once. A layer-9 CarTrigger entering the trigger reports a hit. The car's
 * x dropping below the gate's x without a hit reports a miss. Gates placed at positive x destroy
 * themselves on start.
 */
using UnityEngine;

public class BonusGateScript : MonoBehaviour
{
    public bool pickable = true;
    bool playerPicked = false;

    Transform carTransform;
    Transform myTransform;

    // Start is called before the first frame update
    void Start()
    {
        myTransform = transform;

        if (myTransform.position.x > 0)
        {
            Destroy(gameObject);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!carTransform)
        {
            carTransform = DriveScript.instance.gameObject.transform;
        }

        if (carTransform == null)
        {
            return;
        }

        // playerPicked stops a miss from being reported after a hit or a previous miss.
        if (!playerPicked)
        {
            if (carTransform.position.x < myTransform.position.x)
            {
                // Score popups appear 1.75 units back along z from the gate.
                ScoreScript.instance.BonusGateMiss(myTransform.position - Vector3.forward * 1.75f);
                pickable = false;
                playerPicked = true;
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (pickable && other.gameObject.layer == 9 && other.CompareTag("CarTrigger"))
        {
            ScoreScript.instance.BonusGateHit(myTransform.position - Vector3.forward * 1.75f);
            pickable = false;
            playerPicked = true;
        }
    }
}
