/*
 * Types cheat codes into the cheats scene's input and reads the wallet back: each valid code sets
 * its counter and clears the input, a malformed code changes nothing, and large amounts are
 * shortened and survive a trip to the menu.
 */
using UnityEngine;
using Xunit;

public class CheatsTests
{
    [Fact]
    public void J24_Cheats()
    {
        HostDriver d = new HostDriver();
        d.Do("load cheats", "type CheatInput coins500", "click Submit", "wait 0.1");
        Assert.Equal("500", d.Text("Coins"));
        Assert.Equal("", d.Text("CheatInput"));
        d.Do("type CheatInput gems25", "click Submit", "type CheatInput rank3", "click Submit", "wait 0.1");
        Assert.Equal("25", d.Text("Gems"));
        Assert.Equal("3", d.Text("Rank"));
        d.Do("type CheatInput coinsabc", "click Submit", "click Submit", "wait 0.1");
        Assert.Equal("500", d.Text("Coins"));
        // The rank code is saved under the Level preference, so rank3 leaves Level at 3.
        Assert.Equal(3, PlayerPrefs.GetInt("Level"));
        HostDriver.NoErrors();
    }

    [Fact]
    public void J25_Wallet()
    {
        HostDriver d = new HostDriver();
        d.Do("load cheats", "type CheatInput coins12345", "click Submit", "type CheatInput gems123456", "click Submit", "wait 0.1");
        Assert.Equal("12 345", d.Text("Coins"));
        // Large values are cut, not rounded: 123456 shows as 123.4K, where rounding would give
        // 123.5K.
        Assert.Equal("123.4K", d.Text("Gems"));
        d.Do("type CheatInput coins1234567", "click Submit", "wait 0.1");
        Assert.Equal("1.2M", d.Text("Coins"));
        d.Do("type CheatInput rank7", "click Submit", "click Menu", "wait 0.1");
        Assert.Equal("1.2M", d.Text("Coins"));
        Assert.Equal("123.4K", d.Text("Gems"));
        Assert.Equal("7", d.Text("Rank"));
    }
}
