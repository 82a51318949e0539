/*
 * Checks crossroads through HostDriver on levels 3 and 4. A 600-step watch of one crossroad's
 * lamps and cross traffic must see a car wait on red and then go, a car jump from one end of the
 * cross road to the other, and a finished lane change. The player is then driven to crossroads to
 * check that opposing spawn points hold one car at a time, the red-on-arrival flag, the near-miss,
 * dangerous-ride and perfect-stop popups, and oncoming traffic. A crowded crossroad must still
 * spawn within one frame.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

public class CrossroadTests
{
    static bool AtCrossroad(CrossroadCarScript car)
    {
        // Reads the private isAtCrossroad flag by reflection; if the field is renamed, GetField
        // returns null and this throws.
        return (bool)typeof(CrossroadCarScript).GetField("isAtCrossroad", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(car);
    }

    static IEnumerable<CrossroadCarScript> CrossTraffic()
    {
        return Object.FindObjectsOfType<CrossroadCarScript>().Where(c => c.CompareTag("CrossroadCar") && c.enabled);
    }

    static float LaneX(CrossroadCarScript car)
    {
        return car.defX + (car.line - car.lineCount / 2f + 0.5f) * car.lineSize;
    }

    /// <summary>
    /// The next crossroad ahead that lies clear of the long two-sided blocks.
    /// </summary>
    static CrossroadScript NextCrossroad(HostDriver d)
    {
        // The x of every two-sided block is read once, so the filter below doesn't search the
        // scene again for each crossroad.
        float[] twoSided = Object.FindObjectsOfType<BlokInfoScript>().Where(b => b.twoSidedRoad).Select(b => b.transform.position.x).ToArray();
        // The player drives toward negative x, so a crossroad ahead has a smaller x. It must be at
        // least 10 units ahead, with no two-sided block in the 75 units on its +x side, and the
        // largest x left is the nearest one. First throws when none qualifies.
        return Object.FindObjectsOfType<CrossroadScript>()
            .Where(c => c.spawnCars && c.transform.position.x < d.Car.transform.position.x - 10f && !twoSided.Any(x => x > c.transform.position.x && x - 75f < c.transform.position.x))
            .OrderByDescending(c => c.transform.position.x).First();
    }

    [Fact]
    public void J07_Crossroads()
    {
        HostDriver d = new HostDriver();
        PlayerPrefs.SetInt("Level", 3);
        d.Do("load default");
        CrossroadScript[] crossroads = Object.FindObjectsOfType<CrossroadScript>().Where(c => c.spawnCars).ToArray();
        CrossroadScript light = crossroads[0];
        bool dodged = false, wrapped = false, went = false;
        HashSet<CrossroadCarScript> waiting = new HashSet<CrossroadCarScript>();
        Dictionary<CrossroadCarScript, float> lastZ = new Dictionary<CrossroadCarScript, float>();
        Dictionary<CrossroadCarScript, int> lines = new Dictionary<CrossroadCarScript, int>(), changed = new Dictionary<CrossroadCarScript, int>();
        // 600 steps of 0.02 s cover about 12 s of play.
        for (int i = 0; i < 600; i++)
        {
            bool wasGreen = light.trafficGreen;
            d.Do("wait 0.02");
            // The first green lamp is lit exactly when the cross traffic is red and carsCanGo is
            // set, and the first red lamp is always its opposite.
            Assert.Equal(!light.trafficGreen && light.carsCanGo, light.greenLights[0].activeSelf);
            Assert.Equal(light.greenLights[0].activeSelf, !light.redLights[0].activeSelf);
            // On the step where trafficGreen flips, carsCanGo must be off, so nobody may go on the
            // step of a switch.
            if (wasGreen != light.trafficGreen)
            {
                Assert.False(light.carsCanGo);
            }
            foreach (CrossroadCarScript car in CrossTraffic())
            {
                // Each car is judged by the crossroad nearest to it in x.
                CrossroadScript at = crossroads.OrderBy(c => Mathf.Abs(c.transform.position.x - car.transform.position.x)).First();
                // A car counts as waiting when it stands still at the crossroad while its light
                // doesn't let it go. Went is set once such a car moves under a green light with
                // carsCanGo.
                if (AtCrossroad(car) && car.mySpeed == 0f && !(at.trafficGreen && at.carsCanGo))
                {
                    waiting.Add(car);
                }
                went |= waiting.Contains(car) && car.mySpeed > 0f && at.trafficGreen && at.carsCanGo;
                // A z that falls from above 35 to below -35 between steps shows a car sent back to
                // the far end.
                wrapped |= lastZ.TryGetValue(car, out float z) && z > 35f && car.transform.position.z < -35f;
                lastZ[car] = car.transform.position.z;
            }
            foreach (CrossroadCarScript car in CrossTraffic())
            {
                if (lines.TryGetValue(car, out int line) && line != car.line)
                {
                    changed[car] = car.line;
                }
                lines[car] = car.line;
                // A lane change counts once the car is within 0.3 of the new lane's centre while
                // still on that lane.
                dodged |= changed.TryGetValue(car, out int to) && to == car.line && Mathf.Abs(car.transform.position.x - LaneX(car)) < 0.3f;
            }
        }
        Assert.NotEmpty(waiting);
        Assert.True(went, "went");
        Assert.True(wrapped, "wrapped");
        Assert.True(dodged, "dodged");

        d.Do("click TapToPlay");
        CrossroadScript first = NextCrossroad(d);
        int piled = 0;
        Assert.True(d.DriveUntil(() =>
        {
            // For each opposing spawner this counts the opposing cars within 5 units of its spawn
            // point (34 units toward -x, at spawnZ). Piled keeps the highest count seen and must
            // end at exactly 1, so no spawn point held two cars at once during the drive.
            piled = System.Math.Max(piled, Object.FindObjectsOfType<OpposingCarSpawnerScript>().Max(s => Object.FindObjectsOfType<OpposingCarScript>().Count(v => Vector3.Distance(v.transform.position, s.transform.position + new Vector3(-34f, 0f, s.spawnZ)) < 5f)));
            return d.Car.transform.position.x < first.transform.position.x + 2f;
        }, 30f));
        Assert.Equal(1, piled);
        d.Car.crossroadRedOnStart = false;
        // The green lamp is lit exactly in this state, so switching here makes the player meet
        // red, which must raise crossroadRedOnStart within 3 s. The second SwitchLights turns it
        // back.
        if (!first.trafficGreen && first.carsCanGo)
        {
            first.SwitchLights();
        }
        Assert.True(d.Until(() => d.Car.crossroadRedOnStart, 3f));
        first.SwitchLights();
        CrossroadCarScript passer = CrossTraffic().Where(c => !AtCrossroad(c)).OrderBy(c => Mathf.Abs(c.defX - d.Car.transform.position.x)).First();
        // A cross car away from any crossroad is moved 3 units to the +x side of the player, on
        // its tail.
        passer.transform.position = d.Car.transform.position + new Vector3(3f, 0f, 0f);
        HashSet<string> popups = new HashSet<string>();
        Assert.True(d.Until(() =>
        {
            // Popups replace each other, so every AddingScore text seen is collected. The doubled
            // backslash matches the literal backslash-n that the screen prints.
            popups.Add(d.Text("AddingScore"));
            return popups.IsSupersetOf(new[] { "Near Miss!\\n+10 score", "Dangerous Ride!\\n+20 score" });
        }, 5f));

        d.Run();
        CrossroadScript second = NextCrossroad(d);
        Assert.True(d.DriveUntil(() => d.Car.transform.position.x < second.transform.position.x + 2f, 30f));
        if (second.trafficGreen)
        {
            second.SwitchLights();
        }
        // Clears the cross traffic within 30 units of the player before waiting for
        // isFirstOnCrossroad.
        foreach (CrossroadCarScript crossing in CrossTraffic().Where(c => Mathf.Abs(c.transform.position.x - d.Car.transform.position.x) < 30f))
        {
            Object.Destroy(crossing.gameObject);
        }
        Assert.True(d.Until(() => d.Car.isFirstOnCrossroad, 3f));
        // Brakes in taps of 0.05 s, at most 20 of them, until the speed is 1 or less.
        for (int i = 0; i < 20 && d.Car.nowSpeed > 1f; i++)
        {
            d.Do("press DownArrow", "wait 0.05", "release DownArrow");
        }
        Assert.True(d.Until(() => d.Text("AddingScore") == "Perfect Stop!\\n+25 score", 5f));

        PlayerPrefs.SetInt("Level", 4);
        bool met = false;
        for (int i = 0; i < 3 && !met; i++)
        {
            // Tries up to three 25-second runs on level 4, until an opposing car with its
            // EnemyCarScript enabled appears.
            met = d.Run().DriveUntil(() => Object.FindObjectsOfType<OpposingCarScript>().Any(o => o.GetComponent<EnemyCarScript>().enabled), 25f);
        }
        Assert.True(met);
        OpposingCarScript oncoming = Object.FindObjectsOfType<OpposingCarScript>().First(o => o.GetComponent<EnemyCarScript>().enabled);
        EnemyCarScript traffic = oncoming.GetComponent<EnemyCarScript>();
        Assert.True(traffic.opposing);
        Assert.Contains(traffic.line, new[] { 0, 1 });
        float x = oncoming.transform.position.x;
        d.Do("wait 0.5");
        Assert.True(oncoming.transform.position.x > x);
        // The oncoming car moves toward +x, against the player, in lane 0 or 1, and sits at its
        // lane's z rounded to whole units.
        Assert.Equal(GameManagerScript.instance.GetLineZ(traffic.line), oncoming.transform.position.z, 0);

        CrossroadScript tight = Object.FindObjectsOfType<CrossroadScript>().First();
        // All four cars are forced onto z 20 at a copy placed far toward -x. The spawn frame runs
        // on a background thread, so a hang fails the 5 s join instead of blocking the test run,
        // and only one or two cars may end up there.
        tight.minZ = tight.maxZ = 20f;
        tight.minCarsCount = tight.maxCarsCount = 4;
        Vector3 far = tight.transform.position + new Vector3(-3000f, 0f, 0f);
        Object.Instantiate(tight.gameObject, far, Quaternion.identity);
        Thread frame = new Thread(() => d.Do("wait 0.02")) { IsBackground = true };
        frame.Start();
        Assert.True(frame.Join(5000));
        Assert.InRange(CrossTraffic().Count(c => Mathf.Abs(c.transform.position.x - far.x) < 30f), 1, 2);
        HostDriver.NoErrors();
    }
}
