/*
 * Shows one upgrade stat of the car being browsed in the shop: the value text on this object, plus
 * an optional upgrade button and optional rows of level icons. All numbers come from
 * ShopManagerScript.instance, looked up by upgrade name with car id -1, meaning the browsed car.
 * UpdateStats must run again whenever levels, coins or the browsed car change, which the manager
 * does for every instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopItemValueScript : MonoBehaviour {

    public string myUnits;
    public string myName;
    public Button myButton;
    public Text nextLevelText;
    public Text buttonCostText;
    public GameObject coinImage;

    public GameObject levelIconsActive;
    public GameObject levelIconsInactive;



    void Start () {
		
	}
	
    public void UpdateStats()
    {
        float value = ShopManagerScript.instance.GetValue(-1, myName);
        string displayValue = value +" "+ myUnits;
        // GetValue returns -1 for recuperation and insane mode until they are bought.
        if (value == -1)
        {
            displayValue = "NOT ACTIVE";
        }
        gameObject.GetComponent<Text>().text = displayValue;
        if (myButton)
        {
            // Treated as maxed once the next level would reach the level count, e.g. 4 battery
            // values and level 3 gives 4 >= 4.
            if (ShopManagerScript.instance.GetLevel(-1, myName) + 1 >= ShopManagerScript.instance.GetMaxLevel(-1, myName))
            {
                nextLevelText.text = "MAX\nLEVEL";
                myButton.interactable = false;
                coinImage.SetActive(false);
                buttonCostText.gameObject.SetActive(false);
            }
            else
            {
                coinImage.SetActive(true);
                buttonCostText.gameObject.SetActive(true);
                nextLevelText.text =  ShopManagerScript.instance.GetNextValue(myName) +" "+ myUnits;
                buttonCostText.text = ShopManagerScript.instance.GetNextPrice(myName).ToString();
                // Upgrades can only be bought for a car whose unlock flag is 1.
                myButton.interactable = PlayerPrefs.GetInt("ShopCarUnlocked" + ShopManagerScript.instance.nowCar) == 1;

                string arrowStage = PlayerPrefs.GetString("TutArrowStage");
                // While the tutorial arrow is at one of these stages, only the matching upgrade
                // stays pressable.
                if (arrowStage == "recup" && myName != "recuperation")
                {
                    myButton.interactable = false;
                }
                else if (arrowStage == "insane" && myName != "insane mode")
                {
                    myButton.interactable = false;
                }
            }
        }


        // Level icon stuff :)
        if (levelIconsInactive)
        {
            // Icon i shows while i is at most the level count minus 1, or minus 2 for the two
            // on/off upgrades, so those show a single icon.
            int maxLevel = ShopManagerScript.instance.GetMaxLevel(-1, myName) + (myName == "recuperation" || myName == "insane mode" ? -2 : -1);

            for (int i = 0; i < levelIconsInactive.transform.childCount; i++)
            {
                bool activate = true;
                if (i > maxLevel)
                {
                    activate = false;
                }
                levelIconsInactive.transform.GetChild(i).gameObject.SetActive(activate);
            }
        }
        if (levelIconsActive)
        {
            // Active icons fill up to the current level, shifted down by one for the on/off
            // upgrades: level 0 shows none, level 1 shows one.
            int level = ShopManagerScript.instance.GetLevel(-1, myName) + ((myName == "recuperation" || myName == "insane mode") ? -1 : 0);
            for (int i = 0; i < levelIconsActive.transform.childCount; i++)
            {
                bool activate = true;
                if (i > level)
                {
                    activate = false;
                }
                levelIconsActive.transform.GetChild(i).gameObject.SetActive(activate);
            }
            
        }


    }


}
