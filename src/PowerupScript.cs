/*
 * When enabled, the pickup draws a random unlocked powerup index, replaces its children with that
 * powerup's prefab, and on contact with the car passes the powerup's name and shop duration to the
 * powerup manager, then hides itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class PowerupScript : MonoBehaviour
{
	public GameObject[] prefabs;
	public string[] names;
	public float[] times;
	public Vector3[] offsets;

	private List<int> unlockedPwrs;

	private int myPowerup;

	private void Start(){
		
	}

	private void OnEnable(){
		SpawnPrefab();
	}

	private bool prefabSpawned;

	void SpawnPrefab(){
		unlockedPwrs = ShopPowerupScript.instance.GetUnlockedPwrs();

		if(unlockedPwrs.Count <= 0){
			Destroy(gameObject);
			return;
		}

		// The drawn value indexes the parallel prefabs, names and offsets arrays, so each must
		// have an entry for every unlocked index.
		myPowerup = unlockedPwrs[Random.Range(0, unlockedPwrs.Count)];

		foreach(Transform t in transform){
			Destroy(t.gameObject);
		}

		GameObject prefab = Instantiate(prefabs[myPowerup], transform.position + offsets[myPowerup], prefabs[myPowerup].transform.rotation, gameObject.transform);
		prefab.transform.localPosition = offsets[myPowerup];

		prefabSpawned = true;
	}

	void OnTriggerEnter(Collider other){
		if(other.gameObject.layer == 9 && other.transform.root.CompareTag("Car")){
			PowerupsScript.instance.PickedUpPowerup(names[myPowerup], ShopPowerupScript.instance.GetPwrDuration(names[myPowerup]));
			gameObject.SetActive(false);
		}
	}
}
