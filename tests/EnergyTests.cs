/*
 * Checks the battery during runs with recuperation and insane mode saved. Energy falls while
 * pulling away and with Right Shift, and it rises at speed and while coasting. The label turns red
 * and blinks when low, and the energy power-up keeps an empty battery from ending the run until it
 * wears off. A nearly full battery must stay at the maximum, shown as 100%.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EnergyTests
{
    [Fact]
    public void J04_Energy()
    {
        HostDriver d = new HostDriver();
        PlayerPrefs.SetFloat("CarStatsRecuperation", 2f);
        PlayerPrefs.SetFloat("CarStatsInsaneMode", 0.5f);
        d.Run().Drive(0.5f);
        Assert.True(d.Car.pedalUp && d.Kmh < 20f);
        float start = d.Car.myEnergy;
        d.Do("wait 0.2");
        Assert.True(d.Car.myEnergy < start);
        Assert.True(d.Until(() => d.Kmh > 25f, 5f));
        float charging = d.Car.myEnergy;
        d.Do("wait 0.5");
        Assert.True(d.Car.myEnergy > charging);

        d.Do("press RightShift", "wait 0.2", "release RightShift");
        float nitro = d.Car.myEnergy;
        d.Do("wait 0.5");
        Assert.True(d.Car.myEnergy < nitro);

        d.Car.myEnergy = d.Car.maxEnergy / 2f;
        // Half the capacity leaves room to charge once recuperationPercent passes 0.5.
        Assert.True(d.Until(() => d.Car.recuperationPercent > 0.5f, 10f));
        float coasting = d.Car.myEnergy;
        d.Do("wait 0.3");
        Assert.True(d.Car.myEnergy > coasting);

        d.Car.myEnergy = d.Car.maxEnergy * 0.1f;
        d.Do("wait 0.5");
        Text energy = GameObject.Find("Energy").GetComponent<Text>();
        // At 10% the label is red, and its enabled flag differs between two checks 0.35 s apart,
        // so it blinks.
        Assert.True(energy.color.r > 0.9f && energy.color.g < 0.2f);
        bool shown = energy.enabled;
        d.Do("wait 0.35");
        Assert.NotEqual(shown, energy.enabled);

        // The 3 s energy power-up lets a second of Right Shift on 0.3 energy pass with no cause of
        // death. After 3 s more, the same draw ends the run.
        PowerupsScript.instance.PickedUpPowerup("energy", 3f);
        d.Car.myEnergy = 0.3f;
        d.Do("press RightShift", "wait 1", "release RightShift");
        Assert.Equal("", d.Car.causeOfDeath);
        d.Do("wait 3");
        d.Car.myEnergy = 0.3f;
        d.Do("press RightShift", "wait 1", "release RightShift", "click NoThanks", "wait 1.1");
        Assert.Equal("Out of energy.", d.Text("CauseOfDeath"));
        HostDriver.NoErrors();
    }

    [Fact]
    public void EnergyStaysWithinTheBattery()
    {
        HostDriver d = new HostDriver().Run();
        // Starting 0.01 below the maximum, 4 s of driving would pass it unless the charge is
        // capped.
        d.Car.myEnergy = d.Car.maxEnergy - 0.01f;
        d.Drive(4f);
        Assert.True(d.Car.myEnergy <= d.Car.maxEnergy);
        Assert.Equal("100%", d.Text("Energy"));
    }
}
