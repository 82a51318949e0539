/*
 * Bobs the coin up and down around its local origin and spins it about y.
 */
using UnityEngine;

public class CoinScript : MonoBehaviour {
    public float rotSpeed;
    public float floatSpeed;
    public float floatMaxY;
    float targetY;
	// Use this for initialization
	void Start () {
        targetY = floatMaxY;
	}
	
	// Update is called once per frame
	void Update () {
        Vector3 pos = transform.localPosition;
        pos.y += (targetY > pos.y ? floatSpeed : -floatSpeed) * Time.deltaTime;
        if (Mathf.Abs(pos.y - targetY) < floatMaxY / 5)
        {
            // Within a fifth of floatMaxY of the target, the target flips sign, so with floatMaxY
            // 1 the coin turns back at about 0.8 and -0.8.
            targetY = -targetY / Mathf.Abs(targetY) * floatMaxY;
        }
        transform.localPosition = pos;
        Vector3 rot = transform.localEulerAngles;
        rot.y += Time.deltaTime * rotSpeed;
        transform.localEulerAngles = rot;
	}
}
