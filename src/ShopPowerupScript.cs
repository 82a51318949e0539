/*
 * Shows and upgrades five powerups in a shop panel. Each powerup's per-level stats sit in parallel
 * arrays indexed by a level that is stored in PlayerPrefs. DisplayPowerup only records the
 * selected key; Update notices the change on the next frame and rebuilds every label, bar and the
 * upgrade button through DisplaySelectedPwr. UpgradePowerup subtracts coins, stores the next
 * level, reloads that powerup's Level through UpdateSelf and redraws. The static instance also
 * answers duration and unlock queries through GetPwrDuration and GetUnlockedPwrs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShopPowerupScript : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to run Awake; a later copy leaves it pointing at the first one.
    /// </summary>
    public static ShopPowerupScript instance;

    [Header("GUI")]
    public Text pwrName;
    public Text pwrDescription;
    public Image[] upgrImgs;
    /// <summary>
    /// Indexes 0 to 2 of upgrNames, upgrValues and upgrBars belong to the same stat row, and
    /// DisplaySelectedPwr hides a whole row through the parent of its upgrNames entry.
    /// </summary>
    public Text[] upgrNames;
    public Text[] upgrValues;
    /// <summary>
    /// Each bar shows progress through its X scale alone, set to a fraction between 0 and 1.
    /// </summary>
    public GameObject[] upgrBars;
    public Button pwrUpgrade;

    [Header("Powerups")]
    public GreenLine greenLine;
    public Magnet magnet;
    public Shield shield;
    public Battery battery;
    public GreenLights greenLights;

    /// <summary>
    /// One of "greenLine", "magnet", "shield", "battery" or "greenLights"; any other value hides
    /// the panel at the next redraw.
    /// </summary>
    public string selected;
    /// <summary>
    /// Holds the previous frame's selection so that Update can detect a change.
    /// </summary>
    string selectedLast;

    void Awake()
    {
        if(!instance)
		{
            instance = this;
		}
    }
    void Start()
    {
        // Copying the current selection first stops Update from redrawing on the first frame, so
        // the panel stays hidden until the selection changes.
        selectedLast = selected;
        DeactivateAll();

        // Until these calls run, each Level keeps whatever value was serialized with the object.
        greenLine.UpdateSelf();
        magnet.UpdateSelf();
        shield.UpdateSelf();
        battery.UpdateSelf();
        greenLights.UpdateSelf();
    }

    // Update is called once per frame
    void Update()
    {
        // The panel is redrawn only when the key changes, so selecting the powerup that is already
        // shown does not redraw it.
        if(selectedLast != selected)
		{
            DisplaySelectedPwr();
        }
        selectedLast = selected;
    }
    /// <summary>
    /// Maps "magnet", "shield", "energy" (battery) and "hack" (greenLights) to the current level's
    /// duration. Any other name, including the greenLine key, returns 0. These keys differ from the
    /// ones used for selected.
    /// </summary>
    public float GetPwrDuration(string name)
    {
        if (name == "magnet")
        {
            return magnet.GetDuration();
        }
        if (name == "shield")
        {
            return shield.GetDuration();
        }
        if (name == "energy")
        {
            return battery.GetDuration();
        }
        if (name == "hack")
        {
            return greenLights.GetDuration();
        }
        return 0;
    }

    /// <summary>
    /// Returns codes in ascending order: 0 shield, 1 battery, 2 magnet, 3 greenLights. greenLine
    /// never appears in the list, and an empty list means none is unlocked.
    /// </summary>
    public List<int> GetUnlockedPwrs()
	{
        List<int> unlockedPwrs = new List<int>();

        if(shield.IsUnlocked())
		{
            unlockedPwrs.Add(0);
		}
        if (battery.IsUnlocked())
        {
            unlockedPwrs.Add(1);
        }
        if (magnet.IsUnlocked())
        {
            unlockedPwrs.Add(2);
        }
        if (greenLights.IsUnlocked())
        {
            unlockedPwrs.Add(3);
        }

        return unlockedPwrs;
	}

    public void DisplayPowerup(string name)
    {
        // Only records the choice; the visible redraw happens in the next Update.
        selected = name;
    }

    /// <summary>
    /// The price of the next level is priceSoft[Level + 1], so at Level 1 the upgrade costs
    /// priceSoft[2]. priceSoft must therefore have an entry at Level + 1. When Coins is below that
    /// price, nothing is stored, but the panel is still redrawn.
    /// </summary>
    public void UpgradePowerup()
    {      
        if (selected == "greenLine")
        {
            if(PlayerPrefs.GetInt("Coins") >= greenLine.priceSoft[greenLine.Level + 1])
            {
                // Coins is reduced and the new level is written before UpdateSelf, so the Level it
                // reads back is already the upgraded one.
                PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") - greenLine.priceSoft[greenLine.Level + 1]);
                PlayerPrefs.SetInt("ShopPwrLevelGreenLine", greenLine.Level + 1);
                // Reloads Level so that the redraw below shows the new stats and the next price.
                greenLine.UpdateSelf();
            }     
        }
        else if(selected == "magnet")
        {
            if (PlayerPrefs.GetInt("Coins") >= magnet.priceSoft[magnet.Level + 1])
            {
                PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") - magnet.priceSoft[magnet.Level + 1]);
                PlayerPrefs.SetInt("ShopPwrLevelMagnet", magnet.Level + 1);
                magnet.UpdateSelf();
            }
        }
        else if (selected == "shield")
        {
            if (PlayerPrefs.GetInt("Coins") >= shield.priceSoft[shield.Level + 1])
            {
                PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") - shield.priceSoft[shield.Level + 1]);
                PlayerPrefs.SetInt("ShopPwrLevelShield", shield.Level + 1);
                shield.UpdateSelf();
            }
        }
        else if (selected == "battery")
        {
            if (PlayerPrefs.GetInt("Coins") >= battery.priceSoft[battery.Level + 1])
            {
                PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") - battery.priceSoft[battery.Level + 1]);
                PlayerPrefs.SetInt("ShopPwrLevelBattery", battery.Level + 1);
                battery.UpdateSelf();
            }
        }
        else if (selected == "greenLights")
        {
            if (PlayerPrefs.GetInt("Coins") >= greenLights.priceSoft[greenLights.Level + 1])
            {
                PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") - greenLights.priceSoft[greenLights.Level + 1]);
                PlayerPrefs.SetInt("ShopPwrLevelGreenLights", greenLights.Level + 1);
                greenLights.UpdateSelf();
            }
        }

        // Runs for every selection, even when no purchase happened, so the button state always
        // matches the stored data.
        DisplaySelectedPwr();
    }

    /// <summary>
    /// Hides every direct child, then the panel's own Image if it has one.
    /// </summary>
    public void DeactivateAll()
	{
		foreach(Transform ob in transform)
		{
            ob.gameObject.SetActive(false);
		}
        if(GetComponent<Image>())
        {
            GetComponent<Image>().enabled = false;
		}
    }
    /// <summary>
    /// Re-shows every child, including rows hidden for the previous powerup, so each redraw starts
    /// from the full three-row layout.
    /// </summary>
    void ActivateAll()
    {
        foreach (Transform ob in transform)
        {
            ob.gameObject.SetActive(true);
        }
        GetComponent<Image>().enabled = true;
    }
    void DisplaySelectedPwr()
    {
        // Must run before the branches, which then hide the rows their powerup does not use.
        ActivateAll();
        if(selected == "greenLine")
        {
            int level = greenLine.Level;
            // Here "Level" in PlayerPrefs is the player's rank, not the powerup level. The powerup
            // counts as unlocked once that rank reaches the first threshold.
            bool isUnlocked = greenLine.rankUnlocks[0] <= PlayerPrefs.GetInt("Level");
            // The stored level is zero-based. Level 2 with five startingSpeed entries gives "Name
            // (3/5)"; a locked powerup shows "(locked)" instead.
            pwrName.text = greenLine.DisplayName + (isUnlocked ? " (" + (level + 1) + "/" + greenLine.startingSpeed.Length + ")" : " (locked)");
            pwrDescription.text = greenLine.Description;
            upgrNames[0].text = "Speed";
            upgrNames[1].text = "Charge Power";
            upgrNames[2].text = "Line Length";
            upgrValues[0].text = greenLine.startingSpeed[level] + " - " + greenLine.endingSpeed[level] + " km/h";
            upgrValues[1].text = greenLine.chargePower[level] + " %";
            upgrValues[2].text = greenLine.length[level] + " m";

            // Level 2 of 5 gives a width of 3/5 = 0.6. The float cast prevents integer division,
            // which would truncate every width below full to 0.
            upgrBars[0].transform.localScale = new Vector3((level + 1) / (float)greenLine.startingSpeed.Length, 1, 1);
            upgrBars[1].transform.localScale = new Vector3((level + 1) / (float)greenLine.chargePower.Length, 1, 1);
            upgrBars[2].transform.localScale = new Vector3((level + 1) / (float)greenLine.length.Length, 1, 1);

            // A next level exists only while level is below the last index. At the last index the
            // button shows MAX and is disabled.
            if(level < greenLine.startingSpeed.Length - 1)
			{
                // Enabling depends only on the rank needed for the next level; coins are checked
                // later in UpgradePowerup.
                if(greenLine.rankUnlocks[level + 1] <= PlayerPrefs.GetInt("Level"))
                {
                    pwrUpgrade.interactable = true;
                    pwrUpgrade.GetComponentInChildren<Text>().text = "LVL UP\n" + greenLine.priceSoft[level + 1] + " coins";
                }
                else
                {
                    pwrUpgrade.interactable = false;
                    // When the powerup itself is locked, the index is level rather than level + 1.
                    // For example, with rankUnlocks {3,5,8} at level 0: a player of rank 2 sees
                    // "RANK 3", and a player of rank 4 sees "RANK 5".
                    pwrUpgrade.GetComponentInChildren<Text>().text = "RANK " + greenLine.rankUnlocks[level + (isUnlocked ? 1 : 0)] + "\nNEEDED";
                }
            }
            else
			{
                pwrUpgrade.interactable = false;
                pwrUpgrade.GetComponentInChildren<Text>().text = "MAX";
            }
        }
        else if(selected == "magnet")
        {
            int level = magnet.Level;
            bool isUnlocked = magnet.rankUnlocks[0] <= PlayerPrefs.GetInt("Level");
            pwrName.text = magnet.DisplayName + (isUnlocked ? " (" + (level + 1) + "/" + magnet.durationSec.Length + ")" : " (locked)");
            pwrDescription.text = magnet.Description;
            // Magnet has two stats, so the third row is hidden after ActivateAll re-showed it.
            upgrNames[2].transform.parent.gameObject.SetActive(false);
            upgrNames[0].text = "Duration";
            upgrNames[1].text = "Distance";
            upgrValues[0].text = magnet.durationSec[level] + " sec";
            upgrValues[1].text = magnet.distanceLines[level] + " lines";

            upgrBars[0].transform.localScale = new Vector3((level + 1) / (float)magnet.durationSec.Length, 1, 1);
            upgrBars[1].transform.localScale = new Vector3((level + 1) / (float)magnet.distanceLines.Length, 1, 1);

            if (level < magnet.durationSec.Length - 1)
            {
                if (magnet.rankUnlocks[level + 1] <= PlayerPrefs.GetInt("Level"))
                {               
                    pwrUpgrade.interactable = true;
                    pwrUpgrade.GetComponentInChildren<Text>().text = "LVL UP\n" + magnet.priceSoft[level + 1] + " coins";
                }
                else
                {
                    pwrUpgrade.interactable = false;
                    pwrUpgrade.GetComponentInChildren<Text>().text = "RANK " + magnet.rankUnlocks[level + (isUnlocked ? 1 : 0)] + "\nNEEDED";
                }
            }
            else
            {
                pwrUpgrade.interactable = false;
                pwrUpgrade.GetComponentInChildren<Text>().text = "MAX";
            }
        }
        else if (selected == "shield")
        {
            int level = shield.Level;
            bool isUnlocked = shield.rankUnlocks[0] <= PlayerPrefs.GetInt("Level");
            pwrName.text = shield.DisplayName + (isUnlocked ? " (" + (level + 1) + "/" + shield.durationSec.Length + ")" : " (locked)");
            pwrDescription.text = shield.Description;
            upgrNames[2].transform.parent.gameObject.SetActive(false);
            upgrNames[0].text = "Duration";
            upgrNames[1].text = "Shield Power";
            upgrValues[0].text = shield.durationSec[level] + " sec";
            upgrValues[1].text = shield.shieldPower[level] + " %";

            upgrBars[0].transform.localScale = new Vector3((level + 1) / (float)shield.durationSec.Length, 1, 1);
            upgrBars[1].transform.localScale = new Vector3((level + 1) / (float)shield.shieldPower.Length, 1, 1);

            if (level < shield.durationSec.Length - 1)
            {
                if (shield.rankUnlocks[level + 1] <= PlayerPrefs.GetInt("Level"))
                {                
                    pwrUpgrade.interactable = true;
                    pwrUpgrade.GetComponentInChildren<Text>().text = "LVL UP\n" + shield.priceSoft[level + 1] + " coins";
                }
                else
                {
                    pwrUpgrade.interactable = false;
                    pwrUpgrade.GetComponentInChildren<Text>().text = "RANK " + shield.rankUnlocks[level + (isUnlocked ? 1 : 0)] + "\nNEEDED";
                }
            }
            else
            {
                pwrUpgrade.interactable = false;
                pwrUpgrade.GetComponentInChildren<Text>().text = "MAX";
            }
        }
        else if (selected == "battery")
        {
            int level = battery.Level;
            bool isUnlocked = battery.rankUnlocks[0] <= PlayerPrefs.GetInt("Level");
            pwrName.text = battery.DisplayName + (isUnlocked ? " (" + (level + 1) + "/" + battery.durationSec.Length + ")" : " (locked)");
            pwrDescription.text = battery.Description;
            upgrNames[2].transform.parent.gameObject.SetActive(false);
            // Battery has only a duration stat, so rows 1 and 2 are both hidden.
            upgrNames[1].transform.parent.gameObject.SetActive(false);
            upgrNames[0].text = "Duration";
            upgrValues[0].text = battery.durationSec[level] + " sec";

            upgrBars[0].transform.localScale = new Vector3((level + 1) / (float)battery.durationSec.Length, 1, 1);

            if (level < battery.durationSec.Length - 1)
            {
                if (battery.rankUnlocks[level + 1] <= PlayerPrefs.GetInt("Level"))
                {
                    pwrUpgrade.interactable = true;
                    pwrUpgrade.GetComponentInChildren<Text>().text = "LVL UP\n" + battery.priceSoft[level + 1] + " coins";
                }
                else
                {
                    pwrUpgrade.interactable = false;
                    pwrUpgrade.GetComponentInChildren<Text>().text = "RANK " + battery.rankUnlocks[level + (isUnlocked ? 1 : 0)] + "\nNEEDED";
                }
            }
            else
            {
                pwrUpgrade.interactable = false;
                pwrUpgrade.GetComponentInChildren<Text>().text = "MAX";
            }
        }
        else if (selected == "greenLights")
        {
            int level = greenLights.Level;
            bool isUnlocked = greenLights.rankUnlocks[0] <= PlayerPrefs.GetInt("Level");
            pwrName.text = greenLights.DisplayName + (isUnlocked ? " (" + (level + 1) + "/" + greenLights.durationSec.Length + ")" : " (locked)");
            pwrDescription.text = greenLights.Description;
            upgrNames[2].transform.parent.gameObject.SetActive(false);
            upgrNames[0].text = "Duration";
            upgrNames[1].text = "Car Siren";
            upgrValues[0].text = greenLights.durationSec[level] + " sec";
            // The siren stat is a yes/no flag for each level.
            upgrValues[1].text = greenLights.carSiren[level] ? "Yes" : "No";

            upgrBars[0].transform.localScale = new Vector3((level + 1) / (float)greenLights.durationSec.Length, 1, 1);
            // The bar is either full or empty, not proportional to the level.
            upgrBars[1].transform.localScale = new Vector3(greenLights.carSiren[level] ? 1 : 0, 1, 1);

            if (level < greenLights.durationSec.Length - 1)
            {
                if (greenLights.rankUnlocks[level + 1] <= PlayerPrefs.GetInt("Level"))
                {               
                    pwrUpgrade.interactable = true;
                    pwrUpgrade.GetComponentInChildren<Text>().text = "LVL UP\n" + greenLights.priceSoft[level + 1] + " coins";
                }
                else
                {
                    pwrUpgrade.interactable = false;
                    pwrUpgrade.GetComponentInChildren<Text>().text = "RANK " + greenLights.rankUnlocks[level + (isUnlocked ? 1 : 0)] + "\nNEEDED";
                }
            }
            else
            {
                pwrUpgrade.interactable = false;
                pwrUpgrade.GetComponentInChildren<Text>().text = "MAX";
            }
        }
        else
        {
            // An unknown key, for example an empty selection, leaves the whole panel hidden.
            DeactivateAll();
        }
    }
}
/// <summary>
/// Every stat array is indexed by Level, so each array needs at least Level + 1 entries.
/// rankUnlocks and priceSoft are indexed by Level + 1 for the next upgrade.
/// </summary>
[System.Serializable]
public class GreenLine
{
    public string DisplayName;
    public string Description;
    public int Level;
    public int[] rankUnlocks;
    public int[] priceSoft;
    public int[] pricePremium;
    public float[] startingSpeed;
    public float[] endingSpeed;
    public float[] chargePower;
    public float[] length;

    private GreenLine()
    {
    }

    public void UpdateSelf()
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so a powerup that was never upgraded
        // starts at level 0.
        Level = PlayerPrefs.GetInt("ShopPwrLevelGreenLine");
    }

    public bool IsUnlocked()
	{
        // Uses the same rule as the isUnlocked check in DisplaySelectedPwr: the player's rank must
        // reach the first entry of rankUnlocks.
        return PlayerPrefs.GetInt("Level") >= rankUnlocks[0];
	}

    public float GetChargePower()
	{
        // chargePower is stored as a percentage and returned as a fraction, so 25 becomes 0.25.
        return chargePower[Level] / 100;
	}
}

[System.Serializable]
public class Magnet
{
    public string DisplayName;
    public string Description;
    public int Level;
    public int[] rankUnlocks;
    public int[] priceSoft;
    public int[] pricePremium;
    public float[] durationSec;
    public float[] distanceLines;

    public void UpdateSelf()
    {
        // A missing key gives level 0; the getters below read their arrays at this index.
        Level = PlayerPrefs.GetInt("ShopPwrLevelMagnet");
    }
    public float GetDuration()
    {
        return durationSec[Level];
    }
    public bool IsUnlocked()
    {
        return PlayerPrefs.GetInt("Level") >= rankUnlocks[0];
    }
    public float GetMagnetDistance()
    {
        // The stored line count is turned into a distance: 2 lines gives (2 + 0.8) * 3.5 = 9.8.
        return (distanceLines[Level] + 0.8f) * 3.5f;
    }
}

[System.Serializable]
public class Shield
{
    public string DisplayName;
    public string Description;
    public int Level;
    public int[] rankUnlocks;
    public int[] priceSoft;
    public int[] pricePremium;
    public float[] durationSec;
    public float[] shieldPower;

    public void UpdateSelf()
    {
        Level = PlayerPrefs.GetInt("ShopPwrLevelShield");
    }

    public float GetDuration()
    {
        return durationSec[Level];
    }
    public bool IsUnlocked()
    {
        return PlayerPrefs.GetInt("Level") >= rankUnlocks[0];
    }
    public float GetShieldPower()
    {
        // Converts the stored percentage to a fraction, so 40 becomes 0.4.
        return shieldPower[Level] / 100;
    }
}

[System.Serializable]
public class Battery
{
    public string DisplayName;
    public string Description;
    public int Level;
    public int[] rankUnlocks;
    public int[] priceSoft;
    public int[] pricePremium;
    public float[] durationSec;

    public void UpdateSelf()
    {
        // A missing key gives level 0.
        Level = PlayerPrefs.GetInt("ShopPwrLevelBattery");
    }
    public float GetDuration()
    {
        return durationSec[Level];
    }
    public bool IsUnlocked()
    {
        return PlayerPrefs.GetInt("Level") >= rankUnlocks[0];
    }
}

[System.Serializable]
public class GreenLights
{
    public string DisplayName;
    public string Description;
    public int Level;
    public int[] rankUnlocks;
    public int[] priceSoft;
    public int[] pricePremium;
    public float[] durationSec;
    public bool[] carSiren;

    public void UpdateSelf()
    {
        // A missing key gives level 0.
        Level = PlayerPrefs.GetInt("ShopPwrLevelGreenLights");
    }
    public float GetDuration()
    {
        return durationSec[Level];
    }
    public bool IsUnlocked()
    {
        return PlayerPrefs.GetInt("Level") >= rankUnlocks[0];
    }
    public bool HasCarSiren()
	{
        // Reads the same per-level flag that the shop shows as "Yes" or "No".
        return carSiren[Level];
	}
}
