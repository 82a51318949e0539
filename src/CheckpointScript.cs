/*
 * Plays a checkpoint celebration once the car comes within 25 units on x. It turns off the camera
 * follow, hides the checkpoint object and fires the cannons pair by pair, waiting delay seconds
 * between pairs. After the last pair it starts the fireworks and keeps them fixed relative to the
 * camera. ActivateCheckpoint sets up the play flag and offsets that Update then advances.
 */
using UnityEngine;

public class CheckpointScript : MonoBehaviour {
    public GameObject checkpoint;
    public GameObject[] cannons;
    public GameObject[] fireworks;
    Vector3[] firewOffsets;
    public float delay;

    float nowTime;
    int nowC;
    bool play;
    bool firewEnabled;
    bool activated;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (!activated)
        {
            // The camera follow is turned off and activated is set even if ActivateCheckpoint
            // returns early, so this check never repeats.
            if (DriveScript.instance.transform.position.x - 25 < transform.position.x)
            {
                Camera.main.GetComponent<CameraMoveScript>().enabled = false;
                ActivateCheckpoint();

                activated = true;
            }
        }
	    if (play)
        {
            nowTime += Time.deltaTime;
            if (nowTime > delay)
            {
                nowC++;

                // Cannons are used in pairs, indexed nowC*2 and nowC*2+1, and when the next pair
                // is missing the fireworks start instead. With 6 cannons, pairs 0, 1 and 2 fire
                // and the fourth step launches the fireworks.
                if (cannons.Length > nowC * 2 + 1)
                {
                    cannons[nowC * 2].GetComponentInChildren<ParticleSystem>().Play();
                    cannons[nowC * 2 + 1].GetComponentInChildren<ParticleSystem>().Play();
                }
                else
                {
                    foreach (GameObject firework in fireworks)
                    {
                        firework.GetComponent<ParticleSystem>().Play();
                        // The loop below still rewrites x and y from the offsets captured at
                        // activation.
                        firework.transform.parent = Camera.main.transform;
                    }
                    play = false;
                    firewEnabled = true;
                }
                nowTime = 0;
            }
        }

        if (firewEnabled)
        {
            for (int i = 0; i < fireworks.Length; i++ )
            {
                Vector3 fireworkPos = fireworks[i].transform.position;
                fireworkPos.x = Camera.main.transform.position.x - firewOffsets[i].x;
                fireworkPos.y = Camera.main.transform.position.y - firewOffsets[i].y;
                fireworks[i].transform.position = fireworkPos;
            }
        }
	}

    public void ActivateCheckpoint()
    {
        if (DriveScript.instance.gameOver && !DriveScript.instance.gameWon)
            return;
        // Returns before play is set, so no cannons fire where x is above -5.
        if (-transform.position.x < 5)
        {
            checkpoint.SetActive(false);
            return;
        }
        play = true;
        nowTime = 0;

        firewOffsets = new Vector3[fireworks.Length];
        for (int i = 0; i < fireworks.Length; i++)
        {
            firewOffsets[i] = Camera.main.transform.position - fireworks[i].transform.position;
        }

        checkpoint.SetActive(false);
        cannons[nowC * 2].GetComponentInChildren<ParticleSystem>().Play();
        cannons[nowC * 2 + 1].GetComponentInChildren<ParticleSystem>().Play();
    }
}
