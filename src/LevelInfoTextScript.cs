using UnityEngine;

/// <summary>
/// Shows the saved level plus an offset.
/// </summary>
public class LevelInfoTextScript : MonoBehaviour {
	public int add;
	// Use this for initialization
	void Start () {
		GetComponent<TextMesh> ().text = (PlayerPrefs.GetInt ("Level") + add).ToString ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
