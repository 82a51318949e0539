/*
 * Plays runs as a user would. The first test checks the start screen, the speed, distance and
 * score on the HUD, and that the pedal lets up. The second steers across lanes and off the road on
 * oil. The third brakes by key and by swipe, draws the braking path and uses insane mode.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class DrivingTests
{
    [Fact]
    public void J01_StartARun()
    {
        HostDriver d = new HostDriver();
        PlayerPrefs.SetInt("Level", 1);
        // Holding Up before the tap doesn't move the car.
        d.Do("load default", "press UpArrow", "wait 1", "release UpArrow");
        Assert.Equal(0f, d.Car.transform.position.x);
        Assert.Equal("TAP TO PLAY", d.Text("TapToPlayText"));

        d.Do("click TapToPlay");
        // Text returns null once the screen no longer prints that name.
        Assert.Null(d.Text("TapToPlayText"));
        Assert.True(d.DriveUntil(() => d.Car.pedalUp && d.Kmh > 20f, 5f));
        // Speed shows as whole km/h (nowSpeed times 3.6, cut). Distance shows as whole metres of
        // -x, since the car drives toward negative x: at x = -123.7 the label reads 123 m.
        Assert.Equal((int)d.Kmh + "\\nkm/h", d.Text("Kmh"));
        Assert.Equal((int)-d.Car.transform.position.x + " m", d.Text("Meters"));
        Assert.True(d.Until(() => GameManagerScript.instance.GetGroundType(d.Car.transform.position) == "Road", 10f));
        d.Do("wait 1");
        // Speed is sampled after a second on the road, and 0.8 s later it must have dropped with
        // the pedal no longer up.
        float speed = d.Kmh;
        d.Do("wait 0.8");
        Assert.False(d.Car.pedalUp);
        Assert.True(d.Kmh < speed);
        Assert.True(d.DriveUntil(() => int.Parse(d.Text("Score")) > 0, 10f));
        HostDriver.NoErrors();
    }

    [Fact]
    public void J02_Steer()
    {
        HostDriver d = new HostDriver().Run();
        Assert.True(d.DriveUntil(() => d.Kmh > 25f, 5f));
        // Targets the lane below, unless the car is on lane 0, in which case it targets the one
        // above.
        int line = d.Car.line > 0 ? d.Car.line - 1 : d.Car.line + 1;
        d.Do(line < d.Car.line ? "press LeftArrow" : "press RightArrow", "wait 1", "release LeftArrow", "release RightArrow");
        Assert.Equal(line, d.Car.line);
        // The car settles on its lane's z, checked to one decimal.
        Assert.Equal(GameManagerScript.instance.GetLineZ(line), d.Car.transform.position.z, 1);
        // Four half-second Right presses end on lane 3 from any start, so steering stops at that
        // lane.
        for (int i = 0; i < 4; i++)
        {
            d.Do("press RightArrow", "wait 0.5", "release RightArrow");
        }
        Assert.Equal(3, d.Car.line);
        d.Do("wait 1");
        Assert.Equal(5.25f, d.Car.transform.position.z, 1);
        Assert.False(d.Car.gameOver);

        Transform oil = GameObject.FindGameObjectWithTag("Oil").transform;
        // Oil goes 1 unit ahead of the car, and the wait ends once the car is more than 3 units
        // past it. A steering tap after that must still find onOil set and an Enabling line in the
        // log.
        oil.position = d.Car.transform.position + new Vector3(-1f, 0f, 0f);
        Assert.True(d.Until(() => d.Car.transform.position.x + 2f < oil.position.x - 1f, 4f));
        d.Do("press LeftArrow", "wait 0.1", "release LeftArrow");
        Assert.True(d.Car.onOil);
        Assert.Contains("Enabling", Engine.Log);
        // Declining with NoThanks lets the run end, and the off-road cause is shown.
        d.Do("wait 1", "click NoThanks", "wait 1.1");
        Assert.True(d.Car.gameOver);
        Assert.Equal("Stay on the road.", d.Text("CauseOfDeath"));
        HostDriver.NoErrors();
    }

    [Fact]
    public void J03_BrakeAndInsaneMode()
    {
        HostDriver d = new HostDriver().Run();
        Assert.True(d.DriveUntil(() => d.Kmh > 25f, 5f));
        float speed = d.Kmh;
        // One 0.016 s frame of braking must take more than 10 km/h off and turn on the brake
        // lights and path drawing.
        d.Do("press DownArrow", "wait 0.016", "release DownArrow");
        Assert.True(d.Kmh < speed - 10f);
        Assert.True(d.Car.leftLightMesh.enabled && d.Car.rightLightMesh.enabled);
        Assert.True(d.Car.GetComponent<PathDrawerScript>().drawPath);
        // Without a saved insane-mode level, Right Shift leaves instantPedal off.
        d.Do("press RightShift", "wait 0.1", "release RightShift");
        Assert.False(d.Car.instantPedal);

        Assert.True(d.DriveUntil(() => d.Kmh > 25f, 5f));
        speed = d.Kmh;
        // A swipe from y 1200 down to 700 must brake as hard as the key.
        Engine.Touch(new Vector2(500f, 1200f), TouchPhase.Began);
        d.Do("wait 0.016");
        Engine.Touch(new Vector2(500f, 700f), TouchPhase.Moved);
        d.Do("wait 0.016");
        Assert.True(d.Kmh < speed - 10f);

        // With insane mode saved at 0.5, a new run lets Right Shift turn instantPedal on, and it
        // must be off again 3 s later.
        PlayerPrefs.SetFloat("CarStatsInsaneMode", 0.5f);
        d.Run().Drive(1f);
        d.Do("press RightShift", "wait 0.1", "release RightShift");
        Assert.True(d.Car.instantPedal);
        d.Do("wait 3");
        Assert.False(d.Car.instantPedal);

        PathDrawerScript path = d.Car.GetComponent<PathDrawerScript>();
        // A lane change plus half a second of braking must record more than 20 path points. Once
        // drawing has stopped, the next brake resets the line to one point.
        d.Do(d.Car.line > 0 ? "press LeftArrow" : "press RightArrow", "wait 0.3", "release LeftArrow", "release RightArrow", "press DownArrow", "wait 0.5", "release DownArrow");
        Assert.True(path.pathDrawerR.GetComponent<LineRenderer>().positionCount > 20);
        Assert.True(d.DriveUntil(() => !path.drawPath, 5f));
        d.Do("press DownArrow", "wait 0.016", "release DownArrow");
        Assert.Equal(1, path.pathDrawerR.GetComponent<LineRenderer>().positionCount);
        HostDriver.NoErrors();
    }
}
