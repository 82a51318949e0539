/*
 * Checks traffic and crash rules. Standing still brings a warning and then a crash car, unless a
 * shield is active or the car stands on a crossroad entry. Spawn counts follow the road blocks
 * that spawn traffic, and cars keep to their lanes. Crashes can be fatal, or with insane mode or a
 * car that is already being destroyed the run goes on. Higher levels bring more and faster
 * traffic, and cars far behind are cleared. Traffic and SpawningBlocks give the counts that the
 * spawn assertions compare.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TrafficTests
{
    /// <summary>
    /// Keeps only script-bearing objects tagged EnemyCar, so that other objects carrying
    /// EnemyCarScript are not counted.
    /// </summary>
    static EnemyCarScript[] Traffic()
    {
        return Object.FindObjectsOfType<EnemyCarScript>().Where(e => e.CompareTag("EnemyCar")).ToArray();
    }

    /// <summary>
    /// ?. skips road blocks without a spawner, and == true turns the resulting null into false.
    /// </summary>
    static int SpawningBlocks()
    {
        return GameObject.FindGameObjectsWithTag("Road").Count(r => r.GetComponent<SpawnEnemiesOnRoadScript>()?.spawnEnemies == true);
    }

    [Fact]
    public void J05_StandingStill()
    {
        HostDriver d = new HostDriver().RunStandingStill();
        // After 2.1 s standing still the not-driving panel shows. After 2 s more a crash car sits
        // behind the car (larger x) in its lane. Driving for 0.75 s removes that car and hides the
        // panel.
        d.Do("wait 2.1");
        Assert.Equal("notDriving", d.Text("NotDrivingPanel animator"));
        d.Do("wait 2");
        GameObject crash = GameObject.Find("CrashCar(Clone)");
        Assert.True(crash.transform.position.x > d.Car.transform.position.x);
        Assert.Equal(d.Car.transform.position.z, crash.transform.position.z);
        d.Drive(0.75f);
        Assert.True(d.Car.nowSpeed > 0.2f);
        Assert.False(crash);
        Assert.Null(d.Text("NotDrivingPanel animator"));

        d.RunStandingStill();
        // A 10 s shield keeps the crash car away for 5 s. Without a shield, 6 s of standing still
        // ends in a crash.
        PowerupsScript.instance.PickedUpPowerup("shield", 10f);
        d.Do("wait 5");
        Assert.Null(GameObject.Find("CrashCar(Clone)"));
        d.RunStandingStill().Do("wait 6");
        Assert.Equal("You had a crash.", d.Car.causeOfDeath);

        PlayerPrefs.SetInt("Level", 3);
        d.RunStandingStill();
        // At level 3, standing on a crossroad entry suppresses both the warning and the crash car.
        GameObject.Find("CrossroadEntry").transform.position = d.Car.transform.position;
        d.Do("wait 5");
        Assert.Null(d.Text("NotDrivingPanel animator"));
        Assert.Null(GameObject.Find("CrashCar(Clone)"));
        HostDriver.NoErrors();
    }

    [Fact]
    public void J06_TrafficAndCrashes()
    {
        HostDriver d = new HostDriver();
        PlayerPrefs.SetInt("Level", 1);
        d.Run().Do("wait 0.1");
        // Level 1 spawns one car for each spawning road block, none of them undestroyable, and
        // after 2 s each car is at its lane's z to within one decimal place.
        Assert.Equal(SpawningBlocks(), Traffic().Length);
        Assert.DoesNotContain(Traffic(), e => e.undestroyableCar);
        d.Do("wait 2");
        Assert.All(Traffic(), e => Assert.Equal(GameManagerScript.instance.GetLineZ(e.line), e.transform.position.z, 1));

        d.Drive(2f);
        d.SlowCarAhead();
        d.Do("wait 1", "click NoThanks", "wait 1.1");
        Assert.Equal("You had a crash.", d.Text("CauseOfDeath"));
        Assert.True(d.Car.GetComponent<Animator>().GetBool("dead"));
        Assert.True(d.Car.GetComponentsInChildren<ParticleSystem>().First(p => p.CompareTag("CarCrashSmoke")).isPlaying);
        Assert.False(Camera.main.GetComponent<CameraMoveScript>().enabled);

        // With insane mode set to 0.5 and triggered by RightShift, hitting a slow car destroys it
        // for +15 score and a single popup. The car from SlowCarAhead(true) still ends the run.
        PlayerPrefs.SetFloat("CarStatsInsaneMode", 0.5f);
        d.Run().Drive(2f);
        d.Do("press RightShift", "wait 0.1", "release RightShift");
        float score = ScoreScript.instance.score;
        EnemyCarScript destroyed = d.SlowCarAhead();
        d.Do("wait 1");
        Assert.False(d.Car.gameOver);
        Assert.True(destroyed.collidedWithPlayer);
        Assert.Equal(score + 15f, ScoreScript.instance.score);
        Assert.Single(Object.FindObjectsOfType<ScoreTextScript>());
        d.SlowCarAhead(true);
        d.Do("wait 1", "click NoThanks", "wait 1.1");
        Assert.Equal("You had a crash.", d.Text("CauseOfDeath"));

        d.Run().Drive(2f);
        Assert.True(d.Until(() => !d.Car.instantPedal, 3f));
        EnemyCarScript thrown = d.SlowCarAhead();
        // Hitting a car whose destruction has already started registers the collision but does not
        // end the game.
        thrown.StartDestroyingCar();
        d.Do("wait 1", "click NoThanks", "wait 1.1");
        Assert.True(thrown.collidedWithPlayer);
        Assert.False(d.Car.gameOver);

        PlayerPrefs.SetInt("Level", 4);
        d.Run().Do("wait 0.1");
        // Level 4 spawns two cars for each block, with maxSpeed 7 × 1.3 or 8 × 1.3. An
        // undestroyable car appears within 30 s, and after 15 s more no car is over 60 units
        // behind the player.
        Assert.Equal(2 * SpawningBlocks(), Traffic().Length);
        Assert.All(Traffic(), e => Assert.Contains(e.maxSpeed, new[] { 7f * 1.3f, 8f * 1.3f }));
        Assert.True(d.DriveUntil(() => Traffic().Any(e => e.undestroyableCar), 30f));
        d.Drive(15f);
        d.Until(() => Time.frameCount % 100 == 0, 2f);
        Assert.DoesNotContain(Traffic(), e => e.transform.position.x > d.Car.transform.position.x + 60f);
        HostDriver.NoErrors();
    }
}
