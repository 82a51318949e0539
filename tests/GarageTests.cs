/*
 * Works the garage from the menu scene with a saved coin balance. Upgrades and cars cost coins
 * only when affordable, and buying updates their labels and the saved CarStats preferences.
 * ResetShop clears that progress, browsing leaves the selected car's stats saved, and on/off
 * upgrades switch between their icon sets.
 */
using UnityEngine;
using Xunit;

public class GarageTests
{
    static HostDriver Garage(int coins)
    {
        HostDriver d = new HostDriver();
        // Coins are saved before the scene loads, so the shop shows that balance.
        PlayerPrefs.SetInt("Coins", coins);
        d.Do("load menuNew", "click OpenGarage", "wait 0.1");
        return d;
    }

    [Fact]
    public void J17_Garage()
    {
        HostDriver d = Garage(0);
        Assert.Equal("Hatchback", d.Text("CarName"));
        // A screen line starting with '[' gives a control's state under its bracketed name, such
        // as "[PrevCar] disabled".
        Assert.Equal("disabled", d.Text("[PrevCar]"));
        Assert.Equal("30 kWh", d.Text("BatteryValue"));
        Assert.Equal("40 kWh", d.Text("BatteryNext"));
        Assert.Equal("100", d.Text("BatteryCost"));
        Assert.Equal("NOT ACTIVE", d.Text("RecuperationValue"));
        Assert.Equal("PAINT", d.Text("SelectCarText"));

        // With 0 coins the battery purchase changes nothing.
        d.Do("click BuyBattery", "wait 0.1");
        Assert.Equal("30 kWh", d.Text("BatteryValue"));

        PlayerPrefs.SetInt("Coins", 1000);
        // From 1000 coins the battery costs 100 and insane mode 200, leaving 700. The battery
        // reaches level 2 of 4 at 40 kWh, and insane mode is at its maximum after one purchase.
        d.Do("click BuyBattery", "click BuyInsaneMode", "wait 0.1");
        Assert.Equal("40 kWh", d.Text("BatteryValue"));
        Assert.Equal("battery (2/4)", d.Text("BatteryName"));
        Assert.Equal("0.5 s", d.Text("InsaneModeValue"));
        Assert.Equal("MAX\\nLEVEL", d.Text("InsaneModeNext"));
        Assert.Equal("disabled", d.Text("[BuyInsaneMode]"));
        Assert.Equal(700, PlayerPrefs.GetInt("Coins"));
        Assert.Equal(40f, PlayerPrefs.GetFloat("CarStatsBattery"));
        Assert.Equal(0.5f, PlayerPrefs.GetFloat("CarStatsInsaneMode"));

        d.Do("click NextCar", "wait 0.1");
        Assert.Equal("Sedan", d.Text("CarName"));
        // An unowned car offers its price and disables the upgrade buttons.
        Assert.Equal("500", d.Text("BuyCarText"));
        Assert.Equal("interactable", d.Text("[BuyCar]"));
        Assert.Equal("disabled", d.Text("[BuyBattery]"));
        // Buying the Sedan spends 500 of the 700, selects it and saves its stats, with -1 for
        // insane mode.
        d.Do("click BuyCar", "wait 0.1");
        Assert.Equal(200, PlayerPrefs.GetInt("Coins"));
        Assert.Equal(1, PlayerPrefs.GetInt("CarSelected"));
        Assert.Equal(85f, PlayerPrefs.GetFloat("CarStatsMaxSpeed"));
        Assert.Equal(-1f, PlayerPrefs.GetFloat("CarStatsInsaneMode"));
        Assert.Equal("PAINT", d.Text("SelectCarText"));

        d.Do("click NextCar", "wait 0.1");
        Assert.Equal("Roadster", d.Text("CarName"));
        // On the Roadster the next and buy buttons are disabled and no SelectCar state is printed.
        // The paint button's text, read including inactive children, says SELECT.
        Assert.Equal("disabled", d.Text("[NextCar]"));
        Assert.Equal("disabled", d.Text("[BuyCar]"));
        Assert.Null(d.Text("[SelectCar]"));
        Assert.Equal("SELECT", ShopManagerScript.instance.paintCarButton.GetComponentInChildren<UnityEngine.UI.Text>(true).text);
        // The disabled BuyCar spends nothing, and stepping back to the owned Hatchback makes it
        // the selected car again.
        d.Do("click BuyCar", "click PrevCar", "click PrevCar", "wait 0.1");
        Assert.Equal(200, PlayerPrefs.GetInt("Coins"));
        Assert.Equal(0, PlayerPrefs.GetInt("CarSelected"));

        d.Do("load default");
        // The driving scene takes the Hatchback's saved stats: speed 70, the 40 kWh battery,
        // insane mode allowed and no recuperation.
        Assert.Equal(70f, d.Car.carMaxSpeed);
        Assert.Equal(40f, d.Car.maxEnergy);
        Assert.True(d.Car.allowInstantPedal);
        Assert.False(d.Car.allowRecuperation);

        PlayerPrefs.SetInt("ShopPwrLevelGreenLine", 1);
        // ResetShop, pressed while the Sedan is shown, clears the coins, the CarSelected key and
        // the upgrades, and the garage returns to the Hatchback.
        d.Do("load menuNew", "click OpenGarage", "click NextCar", "wait 0.1", "click ResetShop", "wait 1");
        Assert.Equal("0", d.Text("Coins"));
        Assert.False(PlayerPrefs.HasKey("CarSelected"));
        Assert.Equal("Hatchback", d.Text("CarName"));
        Assert.Equal("30 kWh", d.Text("BatteryValue"));
        Assert.Equal("NOT ACTIVE", d.Text("InsaneModeValue"));
        PlayerPrefs.SetInt("Coins", 100);
        // After the reset, a battery upgrade costs 100 again.
        d.Do("click BuyBattery", "wait 0.1");
        Assert.Equal("40 kWh", d.Text("BatteryValue"));
        d.Do("click GarageBack", "click OpenShop", "wait 0.1", "click Select_greenLine", "wait 0.1");
        // The Green Line power-up, saved at level 1 before the reset, still shows as 1 of 4.
        Assert.Equal("Green Line (1/4)", d.Text("PwrName"));
        HostDriver.NoErrors();
    }

    [Fact]
    public void SavedStatsAreTheSelectedCarsWhileAnotherIsShown()
    {
        HostDriver d = Garage(1000);
        // Two battery upgrades take the Hatchback from 30 to 50 kWh. Showing the unowned Sedan
        // leaves CarSelected and the saved stats on the Hatchback.
        d.Do("click BuyBattery", "click BuyBattery", "click NextCar", "wait 0.1");
        Assert.Equal("Sedan", d.Text("CarName"));
        Assert.Equal(0, PlayerPrefs.GetInt("CarSelected"));
        Assert.Equal(50f, PlayerPrefs.GetFloat("CarStatsBattery"));
        Assert.Equal(70f, PlayerPrefs.GetFloat("CarStatsMaxSpeed"));
    }

    [Fact]
    public void OnOffUpgradesShowOneIconOnceBought()
    {
        HostDriver d = Garage(1000);
        GameObject on = GameObject.Find("RecuperationIconsOn"), off = GameObject.Find("RecuperationIconsOff");
        // Before purchase the first On icon is hidden and only the first Off icon shows.
        Assert.False(on.transform.GetChild(0).gameObject.activeSelf);
        Assert.True(off.transform.GetChild(0).gameObject.activeSelf);
        Assert.False(off.transform.GetChild(1).gameObject.activeSelf);
        d.Do("click BuyRecuperation", "wait 0.1");
        // Buying recuperation for 150 (1000 to 850) shows the first On icon alone and names the
        // upgrade 1 of 1.
        Assert.True(on.transform.GetChild(0).gameObject.activeSelf);
        Assert.False(on.transform.GetChild(1).gameObject.activeSelf);
        Assert.Equal("recuperation (1/1)", d.Text("RecuperationName"));
        Assert.Equal(850, PlayerPrefs.GetInt("Coins"));
        // The battery's icons likewise show its first level alone.
        GameObject battery = GameObject.Find("BatteryIconsOn");
        Assert.True(battery.transform.GetChild(0).gameObject.activeSelf);
        Assert.False(battery.transform.GetChild(1).gameObject.activeSelf);
    }
}
