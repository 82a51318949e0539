/*
 * Exercises the power-up shop reached from the menu. Selecting a power-up fills in its name,
 * description, stat values, stat bars and upgrade button from its saved level and the player's
 * Level. Upgrading spends coins and saves the new level. A shield purchase and save then changes
 * the colour of the unlock icons.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PowerupShopTests
{
    [Fact]
    public void J18_PowerupShop()
    {
        HostDriver d = new HostDriver();
        // At the starting rank the magnet needs rank 4, so it is shown as locked with a single
        // stat value.
        d.Do("load menuNew", "click OpenShop", "wait 0.1", "click Select_magnet", "wait 0.1");
        Assert.Equal("Magnet (locked)", d.Text("PwrName"));
        Assert.Equal("RANK 4\\nNEEDED", d.Text("PwrUpgradeText"));
        Assert.Equal("6 sec", d.Text("PwrValue0"));
        Assert.Null(d.Text("PwrValue2"));

        d.Do("click Select_greenLine", "wait 0.1");
        Assert.Equal("Green Line (1/4)", d.Text("PwrName"));
        Assert.Equal("Charges the battery while you hold its speed.", d.Text("PwrDescription"));
        Assert.Equal("20 - 100 km/h", d.Text("PwrValue0"));
        Assert.Equal("Line Length", d.Text("PwrStat2"));
        Assert.Equal("RANK 2\\nNEEDED", d.Text("PwrUpgradeText"));
        // At level 1 of 4 the first stat bar is scaled to 1/4 = 0.25.
        Assert.Equal(0.25f, GameObject.Find("PwrBar0").transform.localScale.x);

        PlayerPrefs.SetInt("Level", 2);
        PlayerPrefs.SetInt("Coins", 150);
        // Selecting another power-up and then green line again refreshes the panel with the new
        // Level and Coins. The upgrade then costs 100 of the 150 coins, which leaves 50, and the
        // saved level goes from 0 to 1, shown as 2/4.
        d.Do("click Select_shield", "wait 0.1", "click Select_greenLine", "wait 0.1");
        Assert.Equal("LVL UP\\n100 coins", d.Text("PwrUpgradeText"));
        d.Do("click PwrUpgrade", "wait 0.1");
        Assert.Equal("Green Line (2/4)", d.Text("PwrName"));
        Assert.Equal(50, PlayerPrefs.GetInt("Coins"));
        Assert.Equal(1, PlayerPrefs.GetInt("ShopPwrLevelGreenLine"));
        Assert.Equal(1, ShopPowerupScript.instance.greenLine.Level);

        PlayerPrefs.SetInt("Level", 9);
        PlayerPrefs.SetInt("ShopPwrLevelShield", 2);
        d.Do("load menuNew", "click OpenShop", "wait 0.1", "click Select_shield", "wait 0.1");
        // A saved shield level of 2 must show MAX and leave the upgrade button disabled.
        Assert.Equal("MAX", d.Text("PwrUpgradeText"));
        Assert.Equal("disabled", d.Text("[PwrUpgrade]"));

        d.Do("click Show_shield", "click BuyPowerup", "click SavePowerups", "wait 0.1");
        Assert.Equal("About shield", d.Text("Info_shield"));
        d.Do("load menuNew", "click OpenShop", "wait 0.1");
        // After the save, the unlocked shield icon is white and the still-locked magnet icon stays
        // grey.
        Assert.Equal(Color.white, GameObject.Find("Unlock_shieldIcon").GetComponent<Image>().color);
        Assert.Equal(Color.grey, GameObject.Find("Unlock_magnetIcon").GetComponent<Image>().color);
        HostDriver.NoErrors();
    }
}
