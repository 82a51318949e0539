/*
 * Switches the menu scene between the shop, main and garage screens by disabling the other two
 * groups and enabling the chosen one. On start, a saved MenuSwitch of garage opens the garage; any
 * other value opens the main screen.
 */
using UnityEngine;

public class MenuSwitchingScript : MonoBehaviour {
	public GameObject[] shopPartsEnable;
	public GameObject[] mainScreenPartsEnable;
	public GameObject[] garagePartsEnable;
	// Use this for initialization
	void Start () {
		if (PlayerPrefs.GetString ("MenuSwitch") == "garage") {
			OpenGarage ();
		} else {
			OpenMain ();
		}
	}
	public void OpenShop(){
		DisableParts (mainScreenPartsEnable);
		DisableParts (garagePartsEnable);
		EnableParts (shopPartsEnable);
	}
	public void OpenMain(){
		// At the openPlay tutorial stage, the arrow moves under the first main-screen part and the
		// stage advances to play. mainScreenPartsEnable must then have at least one element.
		if (PlayerPrefs.GetString ("TutArrowStage") == "openPlay") {
			TutArrowScript.instance.transform.SetParent (mainScreenPartsEnable [0].transform);
			PlayerPrefs.SetString ("TutArrowStage", "play");
			TutArrowScript.instance.UpdateArrow ();
		}
		// Disabling before enabling means an object listed in two groups ends up active.
		DisableParts (shopPartsEnable);
		DisableParts (garagePartsEnable);
		EnableParts (mainScreenPartsEnable);
	}
	public void OpenGarage(){
		DisableParts (mainScreenPartsEnable);
		DisableParts (shopPartsEnable);
		EnableParts (garagePartsEnable);
	}
	void DisableParts(GameObject[] parts){
		foreach(var part in parts){
			part.SetActive (false);
		}
	}
	void EnableParts(GameObject[] parts){
		foreach(var part in parts){
			part.SetActive (true);
		}
	}
}
