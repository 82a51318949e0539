/*
 * Randomly keeps or disables a construction area. A kept area goes on a random lane other than the
 * parent's GreenLineScript lane and gets a random length.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ConstructionAreaScript : MonoBehaviour {
    [Range(0f, 1f)]
    public float areaChance;

    [Space]
    public float minLength;
    public float maxLength;
    public float lengthDivider;

	// Use this for initialization
	void Start () {
        if (SceneManager.GetActiveScene().name.Contains("tutorial"))
            areaChance = 0f;

        float randomNumber = Random.Range(0f, 1f);
        // The area is kept only when the roll is at most areaChance times tutChanceMultiplier. In
        // tutorial scenes areaChance is 0, so it is kept only on a roll of exactly 0.
        if (randomNumber > areaChance * GameManagerScript.instance.tutChanceMultiplier)
        {
            gameObject.SetActive(false);
            return;
        }

        int lineProhibited = -1;
        if (transform.parent.GetComponentInChildren<GreenLineScript>())
        {
            lineProhibited = transform.parent.GetComponentInChildren<GreenLineScript>().myLine;
        }
        Vector3 pos = transform.position;
        int lineDesired = Random.Range(0, 4);
        // Rerolls among lanes 0 to 3 until the lane differs from the prohibited one; -1 never
        // matches, so there is no reroll without a GreenLineScript.
        while (lineDesired == lineProhibited)
        {
            lineDesired = Random.Range(0, 4);
        }
        pos.z = GameManagerScript.instance.GetLineZ(lineDesired);
        transform.position = pos;

        Vector3 scale = transform.localScale;
        scale.x = Random.Range(minLength, maxLength) / lengthDivider;
        transform.localScale = scale;
	}
}
