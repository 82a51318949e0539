/*
 * Powerup shop screen. Unlock flags load from PlayerPrefs keys PowerupUnlocked0, PowerupUnlocked1
 * and so on. Choosing a name shows its info panel and the buy button, and buying marks the
 * selected slot unlocked. Each slot's first-child image is tinted by its unlock state.
 */
using UnityEngine;
using UnityEngine.UI;

public class PowerupsShop : MonoBehaviour
{
	public GameObject[] powerupObjects;
	public string[] names;
	public bool[] unlocked;
	public GameObject[] infos;

	public GameObject buyButton;

	public Color unlockedColor;
	public Color lockedColor;

	public bool updateMe;

	private int nowSelected = -1;

	private void Start(){
		Load();
		UpdateColors();
	}

	public void ShowPowerup(string name){
		int powerupNumber = GetPowerupNumber(name);

		if(powerupNumber == -1)
			return;

		if(nowSelected != -1)
			infos[nowSelected].SetActive(false);

		infos[powerupNumber].SetActive(true);
		nowSelected = powerupNumber;

		buyButton.SetActive(true);
	}

	void Load(){
		for (int i = 0; i < powerupObjects.Length; i++)
		{
			// Load only sets flags to true; a stored 0 leaves the inspector value as it is.
			if(PlayerPrefs.GetInt("PowerupUnlocked" + i) == 1){
				unlocked[i] = true;
			}
		}
	}

	public void Save(){
		for (int i = 0; i < powerupObjects.Length; i++)
		{
			if(unlocked[i]){
				PlayerPrefs.SetInt("PowerupUnlocked" + i, 1);
			} else {
				PlayerPrefs.SetInt("PowerupUnlocked" + i, 0);
			}
		}
	}

	public void BuyPowerup(){
		// ShowPowerup must select a slot first, because nowSelected starts at -1. The change is
		// not written to PlayerPrefs until Save is called.
		if(unlocked[nowSelected])
			return;

		unlocked[nowSelected] = true;
		UpdateColors();
	}

	private void Update(){
		if(updateMe){
			updateMe = false;
			UpdateColors();
		}
	}

	private int GetPowerupNumber(string name){
		for (int i = 0; i < powerupObjects.Length; i++)
		{
			if(names[i] == name){
				return i;
			}
		}

		return -1;
	}

	void UpdateColors(){
		for (int i = 0; i < powerupObjects.Length; i++)
		{
			if(unlocked[i]){
				powerupObjects[i].transform.GetChild(0).GetComponent<Image>().color = unlockedColor;
			} else if(!unlocked[i]){
				powerupObjects[i].transform.GetChild(0).GetComponent<Image>().color = lockedColor;
			}
		}
	}
}
