/*
 * Checks in-run pickups: coins and their collection, the magnet's wider reach, the shield with its
 * timer, the throwing of cars and its bonus cost, the hack's hold on crossroads, and the powerup
 * list and UI lists as timers expire. The Ahead helper places an object in the car's path so that
 * a pickup happens within a few seconds. PowerupsScript.instance is driven directly with
 * PickedUpPowerup calls where a spawned pickup is not needed.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PowerupTests
{
    /// <summary>
    /// The tests treat a lower x as further along the road. Ahead therefore puts the object 6 units
    /// toward negative x from the car. A sideways z offset of 3.5 places it one lane over.
    /// </summary>
    static Transform Ahead(HostDriver d, GameObject thing, float sideways = 0f)
    {
        thing.transform.position = d.Car.transform.position + new Vector3(-6f, 0f, sideways);
        return thing.transform;
    }

    [Fact]
    public void J13_Coins()
    {
        HostDriver d = new HostDriver();
        PlayerPrefs.SetInt("Coins", 10);
        d.Run();
        Assert.True(d.DriveUntil(() => d.Kmh > 20f, 5f));
        // Only coins more than 10 units ahead are kept, so the first of them has been neither
        // collected nor passed yet.
        GameObject[] coins = GameObject.FindGameObjectsWithTag("Coin").Where(c => c.transform.position.x < d.Car.transform.position.x - 10f).ToArray();
        Transform coin = coins[0].transform;
        float y = coin.localPosition.y, turn = coin.eulerAngles.y;
        // Coins bob and spin, so after 0.2 s both the local height and the yaw must have changed.
        d.Do("wait 0.2");
        Assert.NotEqual(y, coin.localPosition.y);
        Assert.NotEqual(turn, coin.eulerAngles.y);

        Ahead(d, coin.gameObject);
        // !coin uses Unity's overloaded bool test, which becomes true once the coin object is
        // destroyed on pickup.
        Assert.True(d.Until(() => !coin, 2f));
        Assert.Equal("1", d.Text("RunCoins"));
        Assert.Equal(11, PlayerPrefs.GetInt("Coins"));
        Assert.NotNull(GameObject.Find("CoinPickup(Clone)"));

        // Without a magnet, a coin one lane over stays uncollected and RunCoins remains 1. After a
        // 10 s magnet pickup, the same offset is collected and RunCoins reaches 2.
        Transform beside = Ahead(d, coins[1], 3.5f);
        d.Do("wait 1.5");
        Assert.True(beside);
        Assert.Equal("1", d.Text("RunCoins"));
        PowerupsScript.instance.PickedUpPowerup("magnet", 10f);
        beside = Ahead(d, beside.gameObject, 3.5f);
        Assert.True(d.Until(() => !beside, 2f));
        Assert.Equal("2", d.Text("RunCoins"));
        HostDriver.NoErrors();
    }

    [Fact]
    public void J14_Powerups()
    {
        HostDriver d = new HostDriver();
        // No powerup pickup spawns at level 1, while level 2 spawns one with a shield child.
        PlayerPrefs.SetInt("Level", 1);
        d.Run();
        Assert.Null(GameObject.Find("PowerupPickup(Clone)"));

        PlayerPrefs.SetInt("Level", 2);
        d.Run();
        GameObject pickup = GameObject.Find("PowerupPickup(Clone)");
        Assert.Equal("Pickup_shield(Clone)", pickup.transform.GetChild(0).name);
        Assert.True(d.DriveUntil(() => d.Kmh > 20f && GameObject.Find("Powerup") != null, 5f));
        Ahead(d, pickup);
        // Picking up the shield registers a single name and a 5 s timer, and it parents the shield
        // model to the car and enables its capsule collider.
        Assert.True(d.Until(() => PowerupsScript.instance.pwrNames.Count == 1, 2f));
        Assert.Equal("shield", PowerupsScript.instance.pwrNames[0]);
        Assert.Equal("5", d.Text("PowerupTime"));
        GameObject model = GameObject.Find("ShieldModel(Clone)");
        Assert.Same(d.Car.transform, model.transform.parent);
        Assert.True(d.Car.GetComponentInChildren<PlayerShieldScript>().GetComponent<CapsuleCollider>().enabled);

        // A second shield pickup extends the timer to 10 instead of adding a second entry.
        Ahead(d, GameObject.Find("Powerup"));
        Assert.True(d.Until(() => d.Text("PowerupTime") == "10", 2f));
        Assert.Single(PowerupsScript.instance.pwrNames);

        // With the fill at 0.5 and timeToZero at 0, hitting a slow car while shielded throws it.
        // Its rigidbody turns non-kinematic and moves faster than 20, the fill falls from 0.5 to
        // 0.3, and the run goes on.
        BonusFillScript.instance.fillValue = 0.5f;
        BonusFillScript.instance.timeToZero = 0f;
        EnemyCarScript thrown = d.SlowCarAhead();
        Assert.True(d.Until(() => thrown.beingDestroyed, 2f));
        d.Do("wait 0.2");
        Assert.False(thrown.GetComponent<Rigidbody>().isKinematic);
        Assert.True(thrown.GetComponent<Rigidbody>().velocity.magnitude > 20f);
        Assert.Equal(0.3f, BonusFillScript.instance.fillValue, 2);
        Assert.False(d.Car.gameOver);

        // When the timer runs out, the model first stops rendering and is then destroyed, and the
        // shield collider is disabled again.
        Assert.True(d.Until(() => !model.GetComponent<MeshRenderer>().enabled, 10f));
        Assert.True(d.Until(() => !model, 3f));
        Assert.Null(d.Text("PowerupTime"));
        Assert.Empty(PowerupsScript.instance.pwrNames);
        Assert.False(d.Car.GetComponentInChildren<PlayerShieldScript>().GetComponent<CapsuleCollider>().enabled);

        PlayerPrefs.SetInt("Level", 5);
        d.Run();
        // A 3 s hack holds every crossroad with traffic not green, cars allowed to go and the
        // first green light on. The state is checked every 0.25 s for 12 steps, which covers the 3
        // s. Ten seconds later at least one crossroad must have left that state.
        PowerupsScript.instance.PickedUpPowerup("hack", 3f);
        CrossroadScript[] crossroads = Object.FindObjectsOfType<CrossroadScript>();
        Assert.NotEmpty(crossroads);
        for (int i = 0; i < 12; i++)
        {
            d.Do("wait 0.25");
            Assert.All(crossroads, c => Assert.True(!c.trafficGreen && c.carsCanGo && c.greenLights[0].activeSelf));
        }
        d.Do("wait 10");
        Assert.Contains(crossroads, c => c.trafficGreen || !c.carsCanGo);
        HostDriver.NoErrors();
    }

    [Fact]
    public void PowerupTimersExtendExpireAndKeepTheirListsInStep()
    {
        HostDriver d = new HostDriver().Run();
        PowerupsScript powerups = PowerupsScript.instance;
        // The second shield (3 + 2) extends the first to 5 s, and "unknown" is ignored, which
        // leaves two names and two UI entries. At 4.9 s both are still present. At 5.1 s the
        // shield has expired, and the magnet's 0.9 s left shows as "1". By 6.1 s every list is
        // empty.
        powerups.PickedUpPowerup("shield", 3f);
        powerups.PickedUpPowerup("magnet", 6f);
        powerups.PickedUpPowerup("shield", 2f);
        powerups.PickedUpPowerup("unknown", 2f);
        Assert.Equal(new[] { "shield", "magnet" }, powerups.pwrNames);
        Assert.Equal(2, powerups.pwrUis.Count);
        d.Do("wait 4.9");
        Assert.Equal(2, powerups.pwrNames.Count);
        d.Do("wait 0.2");
        Assert.Equal(new[] { "magnet" }, powerups.pwrNames);
        Assert.Single(powerups.pwrUis);
        Assert.Equal(powerups.magnetImg, powerups.pwrUis[0].GetComponent<Image>().sprite);
        Assert.Null(GameObject.Find("ShieldModel(Clone)"));
        Assert.NotNull(GameObject.Find("MagnetModel(Clone)"));
        Assert.Equal("1", d.Text("PowerupTime"));
        d.Do("wait 1");
        Assert.Empty(powerups.pwrNames);
        Assert.Empty(powerups.pwrUis);
        Assert.Null(GameObject.Find("MagnetModel(Clone)"));
    }
}
