/*
 * Fades the sign's material colour from fogColor toward fontColor as the car comes within
 * distance.
 */
using UnityEngine;

public class ChangeSignColorScript : MonoBehaviour {
    public Color checkpointColor;
    public Color fontColor;
    public Color fogColor;
    public float distance;
    public float showingDistance;
    public GameObject checkpointObject;
    GameObject car;
    Material mat;

    public int myMetres;
	// Use this for initialization
	void Start () {
        car = GameObject.FindGameObjectWithTag("Car");
        mat = GetComponent<MeshRenderer>().material;
        
	}
	
	// Update is called once per frame
	void Update () {
        if (!car)
            return;
        float dist = Vector3.Distance(transform.position, car.transform.position);

        if (dist < distance)
        {
            // The fraction is (dist - (distance - showingDistance)) / showingDistance: with
            // distance 100 and showingDistance 20, the colour is fogColor at 100 and fontColor at
            // 80 or nearer, since Color.Lerp clamps.
            mat.color = Color.Lerp(fontColor, fogColor, (dist - (distance - showingDistance)) / (distance - (distance - showingDistance)));
        }
	}
}
