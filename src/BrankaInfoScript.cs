/*
 * Shows the bonus gate count on a TextMesh, and removes the parent object when this sign starts at
 * a greater x than the driving car.
 */
using UnityEngine;

public class BrankaInfoScript : MonoBehaviour {
    TextMesh myText;

	// Use this for initialization
	void Start () {
        if (transform.position.x > DriveScript.instance.transform.position.x)
            Destroy(transform.parent.gameObject);

        myText = GetComponent<TextMesh>();
        UpdateInfo();
	}

    public void UpdateInfo()
    {
        // The shown number is one more than bonusGateCount, so zero counted gates shows 1.
        int nOfGates = ScoreScript.instance.bonusGateCount + 1;
        // Skips the update when the sign's x is above the car's x minus 5, unless the number to
        // show is 1.
        if (transform.position.x > DriveScript.instance.transform.position.x - 5 && nOfGates != 1)
            return;
        if (myText)
            myText.text = nOfGates.ToString();
        else
            Debug.Log("Nemám svůj text!");
    }
}
