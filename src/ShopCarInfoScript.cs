/*
 * Sets the name label from the shop manager's car name, queried with -1.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopCarInfoScript : MonoBehaviour
{
    public Text carNameText;

	private void Start () {
		
	}
	
	public void UpdateStats(){
		string name = ShopManagerScript.instance.GetCarName(-1);

		carNameText.text = name;
	}
}
