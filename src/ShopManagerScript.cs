/*
 * Runs the car shop by tracking which car is browsed (nowCar) and which is selected, and by
 * selling cars and per-car upgrades for coins. All progress lives in PlayerPrefs under keys such
 * as ShopLevel plus name plus car index, ShopCarUnlocked plus index, CarSelected and Coins. Values
 * and prices come from the Car entries in cars, matched by lowercase upgrade name. Each purchase
 * or change of car ends in UpdateStats, which makes every shop UI script on screen re-read its
 * numbers through the static instance, then re-reads the selection and sets button states.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShopManagerScript : MonoBehaviour {

    public GameObject arrow;

    /// <summary>
    /// Only used by ResetShop to build the ShopLevel keys it deletes.
    /// </summary>
    string[] commodityNames = { "battery", "max speed", "recuperation", "insane mode", "line change speed"};

    public static ShopManagerScript instance;

    public bool buyForFree = false;

    public Button nextCarBtn;
    public Button prevCarBtn;
    public Button buyCarButton;
    public Button paintCarButton;
    public GameObject newCarWarningObject;
    public List<Car> cars;
    public int nowCar = 0;
    int selectedCar = 0;
    public bool shopOpen = false;

    private void Awake()
    {
        // The first instance to wake stays; later ones do not replace it.
        if (!instance)
        {
            instance = this;
        }
        
    }

    void Start () {
        // Car 0 is always owned, so a fresh profile has a car to select.
        PlayerPrefs.SetInt("ShopCarUnlocked0", 1);

        // CarSelected reads 0 when absent, so browsing starts at the saved selection.
        selectedCar = nowCar = PlayerPrefs.GetInt("CarSelected");
	    UpdateStats();
        if (TutArrowScript.instance)
        {
            arrow = TutArrowScript.instance.gameObject;
        }
    }
	


    public void ResetShop()
    {
        // Clears all progress keys; the UI is not refreshed here.
        for (int i = 0; i < cars.Count; i++)
        {
            foreach (string name in commodityNames)
            {
                PlayerPrefs.DeleteKey("ShopLevel" + name + i);
            }
            PlayerPrefs.DeleteKey("ShopCarUnlocked" + i);
        }
        PlayerPrefs.DeleteKey("CarSelected");

        string[] powerupNames = { "GreenLine", "Magnet", "Shield", "Battery", "GreenLights"};
        foreach (string name in powerupNames)
        {
            PlayerPrefs.DeleteKey("ShopPwrLevel" + name);
        }

        string[] statNames = { "MaxSpeed", "Battery", "Recuperation", "InsaneMode", "LineChangeSpeed" };

        foreach (string name in statNames)
        {
            PlayerPrefs.DeleteKey("CarStats" + name);
        }

        PlayerPrefs.SetInt("Level", 1);
        PlayerPrefs.SetInt("Coins", 0);
        PlayerPrefs.SetInt("Gems", 0);
        PlayerPrefs.DeleteKey("OverallMetersCheckpoint");
        PlayerPrefs.DeleteKey("HighScore");
    }

    public void MoveCars(int dir)
    {
        // Steps past either end are ignored, e.g. with 3 cars, nowCar 2 and dir +1 gives 3 > 2 and
        // nothing changes.
        if (nowCar + dir < 0 || nowCar + dir > cars.Count - 1)
            return;
        nowCar += dir;

        // Browsing onto a car also selects it, but only if it is unlocked; otherwise the previous
        // selection stays.
        SelectSelectedCar();
        UpdateStats();
    }

    public void Buy(string name)
    {
        name = name.ToLower();
        // Nothing happens once the upgrade is at its top level, see GetMaxLevel.
        if (GetLevel(-1, name) + 1 >= GetMaxLevel(-1, name))
        {
            return;
        }

        if (name == "battery")
        {
            bool buyCarry = true;
            // Table upgrades cost the entry of the next level, e.g. level 2 charges
            // batteryCost[3]; the price is read before IncreaseLevel, so the coins taken match the
            // level bought.
            if (!buyForFree && PlayerPrefs.GetInt("Coins") < cars[nowCar].batteryCost[GetLevel(-1, name)+1])
            {
                buyCarry = false;
            }
                
            if (buyCarry)
            {
                if(!buyForFree)
                    PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") - cars[nowCar].batteryCost[GetLevel(-1, name) + 1]);

                IncreaseLevel(name);
            }
        }

        if (name == "max speed")
        {
            bool buyCarry = true;
            if (!buyForFree && PlayerPrefs.GetInt("Coins") < cars[nowCar].maxSpeedCost[GetLevel(-1, name) + 1])
            {
                buyCarry = false;
            }

            if (buyCarry)
            {
                if (!buyForFree)
                    PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") - cars[nowCar].maxSpeedCost[GetLevel(-1, name) + 1]);

                IncreaseLevel(name);
            }
        }

        if (name == "recuperation")
        {
            bool buyCarry = true;
            // Recuperation and insane mode have one flat price for their single level.
            if (!buyForFree && PlayerPrefs.GetInt("Coins") < cars[nowCar].recuperationCost)
            {
                buyCarry = false;
            }

            if (buyCarry)
            {
                if (!buyForFree)
                    PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") - cars[nowCar].recuperationCost);

                IncreaseLevel(name);
            }
            // The tutorial re-checks its stage after any press on this upgrade, whether or not it
            // was bought.
            if (TutArrowScript.instance)
            {
                TutArrowScript.instance.CheckTutStage();
            }

        }

        if (name == "insane mode")
        {
            bool buyCarry = true;
            if (!buyForFree && PlayerPrefs.GetInt("Coins") < cars[nowCar].insaneModeCost)
            {
                buyCarry = false;
            }

            if (buyCarry)
            {
                if (!buyForFree)
                    PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") - cars[nowCar].insaneModeCost);

                IncreaseLevel(name);
            }
            if (TutArrowScript.instance)
            {
                TutArrowScript.instance.CheckTutStage();
            }
        }
    }

    void IncreaseLevel(string name)
    {
        // Levels are written for the browsed car, not the selected one.
        int level = GetLevel(-1, name);
        if (level + 1 < GetMaxLevel(-1,name))
        {
            PlayerPrefs.SetInt("ShopLevel" + name + nowCar, level+1);
        }
        // SaveCarValues caches stats of the car in CarSelected, which can differ from nowCar;
        // UpdateStats then redraws the shop.
        SaveCarValues();
        UpdateStats();
    }

    public void UpdateStats()
    {
        // FindObjectsOfType only returns active objects, so scripts on inactive objects keep their
        // old text.
        foreach (ShopCarInfoScript shopInfo in FindObjectsOfType(typeof(ShopCarInfoScript)))
        {
            shopInfo.UpdateStats();
        }
        foreach (ShopItemValueScript sInfo in FindObjectsOfType(typeof(ShopItemValueScript)))
        {
            sInfo.UpdateStats();
        }
        foreach (ShopItemName sName in FindObjectsOfType(typeof(ShopItemName)))
        {
            sName.UpdateStats();
        }
        foreach (ShopCarScript car in FindObjectsOfType(typeof(ShopCarScript)))
        {
            car.UpdateStats();
        }
        // The selection is re-read from PlayerPrefs and handed to PlayerCarModelScript, so both
        // follow the saved value.
        selectedCar = PlayerPrefs.GetInt("CarSelected");
        PlayerCarModelScript.carSelected = selectedCar;

        UpdateButtons();
    }

    void UpdateButtons()
    {

        if (nextCarBtn)
        {
            nextCarBtn.interactable = (nowCar < cars.Count-1);
        }
        if (prevCarBtn)
        {
            prevCarBtn.interactable = (nowCar > 0);
        }

        // Car 0 counts as unlocked even without its flag.
        bool unlocked = PlayerPrefs.GetInt("ShopCarUnlocked" + nowCar.ToString()) == 1 || nowCar == 0;
        if (paintCarButton) // if unlocked
        {
            bool showPaint = true;
            if (!unlocked)
            {
                showPaint = false;
            }
            paintCarButton.gameObject.SetActive(showPaint);

            // The paint button doubles as a select button: SELECT while browsing another car,
            // PAINT on the selected one, matching the choice SelectOrPaintCar makes.
            if (selectedCar != nowCar)
            {
                paintCarButton.transform.GetComponentInChildren<Text>(true).text = "SELECT";
            }
            else
            {
                paintCarButton.transform.GetComponentInChildren<Text>(true).text = "PAINT";
            }
        }
        if (buyCarButton) // if !unlocked
        {
            bool showBuy = true;
            if (unlocked)
            {
                showBuy = false;
            }
            buyCarButton.gameObject.SetActive(showBuy);

            buyCarButton.GetComponentInChildren<Text>(true).text = cars[nowCar].carCost.ToString();
            // Shown only for locked cars, labelled with the price and pressable only when coins
            // cover it.
            buyCarButton.interactable = cars[nowCar].carCost <= PlayerPrefs.GetInt("Coins");
        }

        if (newCarWarningObject)
        {
            bool shouldShow = false;
            for (int i = 0; i < cars.Count; i++)
            {
                // A missing unlock key reads 0, so any never-bought car that the coins cover turns
                // the warning on.
                if (PlayerPrefs.GetInt("ShopCarUnlocked" + i.ToString(), 0) == 0 && cars[i].carCost <= PlayerPrefs.GetInt("Coins"))
                {
                    shouldShow = true;
                    Debug.Log("Can unlock car nr. " + i);
                    break;
                }
            }
            
            newCarWarningObject.SetActive(shouldShow);
        }
    }

    public void SelectOrPaintCar()
    {
        if (selectedCar == nowCar)
        {
            PaintCar();
        }
        else
        {
            SelectSelectedCar();
        }
    }

    public void PaintCar()
    {
    }

    string MakeNiceNumber(int n)
    {
        // Puts a space before the last three and then the last seven characters, e.g. 1234567
        // becomes 1234 567 and then 1 234 567; the second check measures the already spaced
        // string, so 12345 only becomes 12 345.
        string s = n.ToString();
        if (s.Length > 3)
        {
            s = s.Insert(s.Length - 3, " ");
        }
        if (s.Length > 7)
        {
            s = s.Insert(s.Length - 7, " ");
        }

        return s;
    }

    public void BuySelectedCar()
    {

        // An already unlocked car is just selected, with no charge.
        if (PlayerPrefs.GetInt("ShopCarUnlocked" + nowCar.ToString()) == 1)
        {
            SelectSelectedCar();
            return;
        }

        // With buyForFree the car is unlocked even without enough coins and nothing is deducted.
        bool buyCarry = buyForFree;
        if (cars[nowCar].carCost <= PlayerPrefs.GetInt("Coins"))
        {
            buyCarry = true;
        }

        if (buyCarry)
        {
            PlayerPrefs.SetInt("ShopCarUnlocked" + nowCar.ToString(), 1);
            if (!buyForFree)
                PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") - cars[nowCar].carCost);
            SelectSelectedCar();
        }
        UpdateStats();
    }
    
    public void SelectSelectedCar()
    {
        // Locked cars never become the selection; values are saved and the UI refreshed either
        // way.
        if (PlayerPrefs.GetInt("ShopCarUnlocked" + nowCar.ToString()) == 1 || nowCar == 0)
        {
            PlayerPrefs.SetInt("CarSelected", nowCar);
        }
        SaveCarValues();
        UpdateStats();

    }

    void SaveCarValues()
    {
        // Caches the selected car's stats in CarStats keys; recuperation and insane mode are
        // stored as -1 while not bought.
        int carId = PlayerPrefs.GetInt("CarSelected");
        PlayerPrefs.SetFloat("CarStatsMaxSpeed", GetValue(carId, "max speed"));
        PlayerPrefs.SetFloat("CarStatsBattery", GetValue(carId, "battery"));
        PlayerPrefs.SetFloat("CarStatsRecuperation", GetValue(carId, "recuperation"));
        PlayerPrefs.SetFloat("CarStatsInsaneMode", GetValue(carId, "insane mode"));
        PlayerPrefs.SetFloat("CarStatsLineChangeSpeed", GetValue(carId, "line change speed"));
    }

    public string GetCarName(int carId)
    {
        if (carId == -1)
        {
            carId = nowCar;
        }
        return cars[carId].name;
    }

    public float GetValue(int carId, string name)
    {
        // carId -1 stands for the browsed car; the other getters use the same rule.
        if (carId == -1)
        {
            carId = nowCar;
        }
        name = name.ToLower();

        if (name == "battery")
        {
            // Battery and max speed are tables indexed by level, so level 0 reads the first entry.
            return cars[carId].battery[GetLevel(carId, name)];
        }

        if (name == "max speed")
        {
            return cars[carId].maxSpeed[GetLevel(carId, name)];
        }

        if (name == "recuperation")
        {
            if (GetLevel(carId, name) < 1)
            {
                // -1 marks an on/off upgrade not yet bought, which ShopItemValueScript shows as
                // NOT ACTIVE.
                return -1;
            }

            return cars[carId].recuperation;
        }

        if (name == "insane mode")
        {
            if (GetLevel(carId, name) < 1)
            {
                return -1;
            }
            return cars[carId].insaneMode;
        }

        if (name == "line change speed")
        {
            // Line change speed has no levels and returns the car's fixed value.
            return cars[carId].lineChangeSpeed;
        }



        // Unknown names give 0.
        return 0;
    }



    public float GetNextValue(string name)
    {
        float value = -1;
        // Returns -1 at the top level; the checks below compare the name as passed, without
        // lowering it, so callers pass lowercase names.
        if (GetLevel(-1, name) + 1 >= GetMaxLevel(-1, name))
        {
            return value;
        }

        if (name == "battery")
        {
            return cars[nowCar].battery[GetLevel(-1, name) + 1];
        }

        if (name == "max speed")
        {
            return cars[nowCar].maxSpeed[GetLevel(-1, name) + 1];
        }

        if (name == "recuperation")
        {
            // On/off upgrades have one value, so the next value is that same number.
            return cars[nowCar].recuperation;
        }

        if (name == "insane mode")
        {
            return cars[nowCar].insaneMode;
        }
        return 0;
    }

    public int GetNextPrice(string name)
    {
        int value = -1;
        // Same top-level check as GetNextValue: -1 means nothing is left to buy.
        if (GetLevel(-1, name) + 1 >= GetMaxLevel(-1, name))
        {
            return value;
        }

        if (name == "battery")
        {
            return cars[nowCar].batteryCost[GetLevel(-1, name) + 1];
        }

        if (name == "max speed")
        {
            return cars[nowCar].maxSpeedCost[GetLevel(-1, name) + 1];
        }

        if (name == "recuperation")
        {
            return cars[nowCar].recuperationCost;
        }

        if (name == "insane mode")
        {
            return cars[nowCar].insaneModeCost;
        }

        return 0;
    }

    public int GetLevel(int carId, string name)
    {
        // Levels are stored per car under ShopLevel, the name and the car index, e.g. ShopLevelmax
        // speed2 for car 2.
        if (carId == -1)
        {
            carId = nowCar;
        }
        name = name.ToLower();

        if (name == "battery")
        {
            // An upgrade that has never been bought reads as level 0.
            return PlayerPrefs.GetInt("ShopLevel" + name + carId, 0);
        }

        if (name == "max speed")
        {
            return PlayerPrefs.GetInt("ShopLevel" + name + carId, 0);
        }

        if (name == "recuperation")
        {
            return PlayerPrefs.GetInt("ShopLevel" + name + carId, 0);
        }

        if (name == "insane mode")
        {
            return PlayerPrefs.GetInt("ShopLevel" + name + carId, 0);
        }

        // Line change speed is not stored per level and ends up here, logging and reading as level
        // 0.
        Debug.Log("Getting unknown level: " + name);
        return 0;
    }

    public int GetMaxLevel(int carId, string name)
    {
        if (carId == -1)
        {
            carId = nowCar;
        }
        name = name.ToLower();

        if (name == "battery")
        {
            // For table upgrades the level count is the table length, so valid levels run from 0
            // to Length-1.
            return cars[carId].battery.Length;
        }

        if (name == "max speed")
        {
            return cars[carId].maxSpeed.Length;
        }

        if (name == "recuperation")
        {
            // On/off upgrades have two levels: 0 off and 1 on.
            return 2;
        }

        if (name == "insane mode")
        {
            return 2;
        }

        if (name == "line change speed")
        {
            return 2;
        }


        return 0;
    }
}
