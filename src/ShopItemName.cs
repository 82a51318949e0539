/*
 * Labels an upgrade with its level out of its maximum, and scales a progress bar to that fraction.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopItemName : MonoBehaviour
{
	public string myName;
	private int nowCar;

	public GameObject progressBar;

	private void Start()
	{

	}

	public void UpdateStats()
	{
		int lvl = ShopManagerScript.instance.GetLevel(-1, myName);
		int maxLvl = ShopManagerScript.instance.GetMaxLevel(-1, myName);

		// When the max is above 2 the shown level is one higher (level 2 of 5 reads 3/5);
		// otherwise the shown max is one lower.
		if(maxLvl > 2){
			lvl++;
		} else {
			maxLvl--;
		}

		string s = myName + " (" + lvl + "/" + maxLvl + ")";

		GetComponent<Text>().text = s;

		if(progressBar){
			Vector3 ls = progressBar.transform.localScale;
			ls.x = (float)lvl / maxLvl;
			progressBar.transform.localScale = ls;
		}
	}
}
