/*
 * Two xUnit tests drive the game through HostDriver, then inspect scene objects by tag, name and
 * component, along with PlayerPrefs and the shared Engine.Log. The first covers road spawning and
 * region choice from saved progress, construction slowdown and road cleanup. The second covers the
 * greyscale effect, crash, vibration and camera follow. PlayerPrefs are set before each Run call
 * so the restarted game reads them.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WorldTests
{
    /// <summary>
    /// FindGameObjectsWithTag returns only active objects, so roads that were destroyed or disabled
    /// are not counted.
    /// </summary>
    static GameObject[] Roads()
    {
        return GameObject.FindGameObjectsWithTag("Road");
    }

    [Fact]
    public void J15_World()
    {
        HostDriver d = new HostDriver();
        PlayerPrefs.SetFloat("OverallMetersCheckpoint", 1000f);
        d.Run();
        Assert.All(Roads().Where(r => r.name.EndsWith("(Clone)")), r => Assert.StartsWith("Hills", r.name));
        // The car travels toward negative x, so the smallest x is the road furthest ahead,
        // expected 300 to 330 units beyond the car.
        float ahead = Roads().Min(r => r.transform.position.x);
        Assert.InRange(ahead, d.Car.transform.position.x - 330f, d.Car.transform.position.x - 300f);
        Assert.Contains("1100 m", Object.FindObjectsOfType<TextMesh>().Select(t => t.text));
        Assert.Equal(-325f, GameObject.Find("Finish(Clone)").transform.position.x);
        Assert.Equal(-300f, GameObject.Find("FinishLine").transform.position.x);
        Assert.Null(d.Text("NextRegionText"));
        d.Do("wait 0.1");
        GreenLineScript lane = Object.FindObjectsOfType<GreenLineScript>().First();
        Assert.Equal(20f, lane.min);
        Assert.Equal(100f, lane.max);
        Assert.Equal(20f, lane.transform.localScale.x);

        d.Drive(2f);
        Transform area = GameObject.FindGameObjectsWithTag("ConstructionArea").First().transform;
        // Places a 20-unit-wide construction area 8 units ahead of the car so that it drives into
        // it.
        area.position = d.Car.transform.position + new Vector3(-8f, 0f, 0f);
        area.localScale = new Vector3(20f, 1f, 1f);
        d.Do("wait 0.5");
        float x = d.Car.transform.position.x, speed = d.Car.nowSpeed;
        d.Do("wait 0.5");
        Assert.True(d.Car.isInConstruction && d.Car.leftLightMesh.enabled && d.Car.GetComponent<Animator>().GetBool("construction"));
        Assert.InRange(x - d.Car.transform.position.x, 0.2f * speed, 0.3f * speed);
        Assert.Contains("Vibrate", Engine.Log);

        d.Drive(25f);
        Assert.True(d.Car.transform.position.x < -175f);
        // Roads left more than 200 units behind the car must have been removed.
        Assert.DoesNotContain(Roads(), r => r.transform.position.x > d.Car.transform.position.x + 200f);

        PlayerPrefs.SetInt("Level", 3);
        d.Run();
        Assert.All(Roads().Where(r => r.name.EndsWith("(Clone)")), r => Assert.StartsWith("City", r.name));
        Assert.Equal("3", d.Text("NextRegionText"));
        d.Do("wait 4.5");
        Assert.Null(d.Text("NextRegionText"));
        HostDriver.NoErrors();
    }

    [Fact]
    public void J16_Camera()
    {
        // While the car stands still, the greyscale effect builds within 3 s, but the crash,
        // vibration and camera shake only come by 6 s.
        HostDriver d = new HostDriver().RunStandingStill();
        Material grey = Camera.main.GetComponent<CameraEffectsScript>().blackAndWhiteMat;
        d.Do("wait 3");
        Assert.True(grey.GetFloat("_EffectAmount") > 0.1f);
        Assert.DoesNotContain("Vibrate", Engine.Log);
        d.Do("wait 3");
        Assert.Equal("You had a crash.", d.Car.causeOfDeath);
        Assert.Contains("Vibrate", Engine.Log);
        Assert.NotEqual(Vector3.zero, Camera.main.GetComponent<CameraMoveScript>().effectsOffset);

        PlayerPrefs.SetInt("VibrationEnabled", 0);
        PlayerPrefs.SetFloat("CarStatsInsaneMode", 0.5f);
        d.RunStandingStill();
        // Clearing the log after the restart means only vibration from this run would be found.
        Engine.Log.Clear();
        d.Do("wait 6");
        Assert.Equal("You had a crash.", d.Car.causeOfDeath);
        Assert.DoesNotContain("Vibrate", Engine.Log);

        d.Run().Drive(4f);
        // Precision 2 compares to two decimal places.
        Assert.Equal(0f, grey.GetFloat("_EffectAmount"), 2);
        Assert.InRange(Camera.main.transform.position.x - d.Car.transform.position.x, 6f, 11f);
        d.Do("press RightShift", "wait 1", "release RightShift");
        Assert.True(Camera.main.fieldOfView > 65f);
        HostDriver.NoErrors();
    }
}
