using UnityEngine;

public class CarMainMenuScript : MonoBehaviour {
    public float maxX;
    public float moveX;
    public int lineCount;
	// Use this for initialization
	void Start () {
        // Picks a lane from 0 to lineCount - 1, since the int Range upper bound is exclusive.
        GetComponent<EnemyCarScript>().line = Random.Range(0, lineCount);
	}
	
	// Update is called once per frame
	void Update () {
        Vector3 newPos = transform.position;
        if (transform.position.x < maxX)
        {
            // Moves a fixed amount per frame, so speed depends on frame rate.
            newPos.x += moveX;
        }
        transform.position = newPos;
	}
}
