/*
 * Drives the menu scenes through HostDriver command strings and checks on-screen labels, saved
 * PlayerPrefs values and the active scene after each step. J20 seeds a high score and coins, then
 * walks through the settings toggle, the shop, garage and ranks panels, the delayed switch into
 * play, the loading of a tutorial scene, the tutorial reset and quit. J21 covers the sliding
 * options panel, the sound and vibration toggles, the privacy link and the no-ads action. Each
 * test ends with a call to HostDriver.NoErrors.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void J20_MenuAndNavigation()
    {
        HostDriver d = new HostDriver();
        // The prefs are written before the menu loads, and the labels then show them: 42 and 7
        // appear as "Best Score: 42" and "Coins: 7".
        PlayerPrefs.SetInt("HighScore", 42);
        PlayerPrefs.SetInt("Coins", 7);
        d.Do("load menuNew", "wait 0.1");
        Assert.Equal("Best Score: 42", d.Text("BestScore"));
        Assert.Equal("Coins: 7", d.Text("MenuCoins"));
        // The test never writes Level, yet it must read 1 after the menu has loaded.
        Assert.Equal(1, PlayerPrefs.GetInt("Level"));

        Assert.Null(d.Text("OptionsText"));
        // Settings works as a toggle: the first click shows OPTIONS and the second click hides it
        // again.
        d.Do("click Settings");
        Assert.Equal("OPTIONS", d.Text("OptionsText"));
        d.Do("click Settings");
        Assert.Null(d.Text("OptionsText"));

        d.Do("click OpenShop", "wait 0.1");
        Assert.Null(d.Text("PlayText"));
        Assert.Equal("BACK", d.Text("ShopBackText"));
        d.Do("click ShopBack", "click OpenGarage", "wait 0.1");
        Assert.Equal("Hatchback", d.Text("CarName"));
        Assert.Null(d.Text("ShopBackText"));
        d.Do("click GarageBack", "click ShowRanksPanel", "wait 0.1");
        Assert.Equal("PLAY", d.Text("PlayText"));
        Assert.Equal("active", d.Text("RanksPanel animator"));
        Assert.Null(d.Text("PlayPanel animator"));

        // Play does not switch scenes at once. After 0.3 s the menu is still active, and only
        // after another 0.3 s is default loaded, so the switch falls between 0.3 and 0.6 s.
        d.Do("click Play", "wait 0.3");
        Assert.Equal("menuNew", Engine.ActiveScene);
        d.Do("wait 0.3");
        Assert.Equal("default", Engine.ActiveScene);

        // When SceneToLoad is set, Play in the older menu scene loads that scene instead of
        // default.
        PlayerPrefs.SetString("SceneToLoad", "tutorial2");
        d.Do("load menu", "click Play", "wait 0.6");
        Assert.Equal("tutorial2", Engine.ActiveScene);

        PlayerPrefs.SetString("ShopTutStage", "pressPlay");
        PlayerPrefs.SetInt("BoughtInsaneMode", 1);
        PlayerPrefs.SetInt("ShopLevelbattery0", 2);
        // ResetTutorial must delete the tutorial keys, the bought upgrade and the shop level, and
        // it must leave Coins at 0.
        d.Do("load menu", "click Settings", "click ResetTutorial");
        Assert.False(PlayerPrefs.HasKey("SceneToLoad") || PlayerPrefs.HasKey("ShopTutStage") || PlayerPrefs.HasKey("BoughtInsaneMode") || PlayerPrefs.HasKey("ShopLevelbattery0"));
        Assert.Equal(0, PlayerPrefs.GetInt("Coins"));
        Assert.False(d.Host.Quit);
        d.Do("click Quit");
        Assert.True(d.Host.Quit);
        HostDriver.NoErrors();
    }

    [Fact]
    public void J21_Options()
    {
        HostDriver d = new HostDriver();
        d.Do("load menuNew", "click Settings", "wait 0.1");
        Transform sound = GameObject.Find("Sound").transform;
        // The Sound panel starts off-screen at x = -500. Options slides it to 0 within one second,
        // and a second click slides it back. The third argument lets Assert.Equal accept a
        // difference within one decimal place.
        Assert.Equal(-500f, sound.localPosition.x);
        d.Do("click Options", "wait 1");
        Assert.Equal(0f, sound.localPosition.x, 1);
        Assert.Equal("Sound: on", d.Text("SoundOn"));
        d.Do("click Options", "wait 1");
        Assert.Equal(-500f, sound.localPosition.x, 1);

        // Sound and Vibration each flip their own pref between 1 and 0 and swap which on/off label
        // is shown.
        d.Do("click Sound", "click Vibration");
        Assert.Equal("Sound: off", d.Text("SoundOff"));
        Assert.Equal("Vibration: off", d.Text("VibrationOff"));
        Assert.Null(d.Text("SoundOn"));
        Assert.Equal(0, PlayerPrefs.GetInt("SoundEnabled"));
        Assert.Equal(0, PlayerPrefs.GetInt("VibrationEnabled"));
        d.Do("click Sound");
        Assert.Equal("Sound: on", d.Text("SoundOn"));
        Assert.Equal(1, PlayerPrefs.GetInt("SoundEnabled"));

        d.Do("click Privacy");
        Assert.Contains("OpenURL https://publisher.example/privacy/", Engine.Log);
        PlayerPrefs.SetInt("Coins", 5);
        // NoAds must delete the stored prefs, coins and sound setting included, and then load
        // default within 0.6 s.
        d.Do("click NoAds");
        Assert.False(PlayerPrefs.HasKey("Coins") || PlayerPrefs.HasKey("SoundEnabled"));
        d.Do("wait 0.6");
        Assert.Equal("default", Engine.ActiveScene);
        HostDriver.NoErrors();
    }
}
