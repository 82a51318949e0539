using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the host as a user does, one command a line, and reads the printed screen back.
/// </summary>
public class HostDriver
{
    public readonly Host Host = new Host();

    public string Do(params string[] commands)
    {
        return string.Join("\n", commands.Select(Host.Run).Where(o => o.Length > 0));
    }

    public Dictionary<string, string> Screen()
    {
        Dictionary<string, string> screen = new Dictionary<string, string>();
        foreach (string line in Host.Run("show").Split('\n'))
        {
            int split = line.StartsWith("[") ? line.IndexOf("] ") + 1 : line.IndexOf(": ");
            string key = split < 0 ? line.Trim() : line.Substring(0, split);
            if (!screen.ContainsKey(key))
            {
                screen[key] = split < 0 ? string.Empty : line.Substring(split + (line.StartsWith("[") ? 1 : 2)).TrimEnd('\r');
            }
        }
        return screen;
    }

    public string Text(string name)
    {
        return Screen().TryGetValue(name, out string text) ? text : null;
    }

    public DriveScript Car
    {
        get { return DriveScript.instance; }
    }

    public float Kmh
    {
        get { return Car.nowSpeed * 3.6f; }
    }

    /// <summary>
    /// A run: the default scene and the tap. With no saved Level it is the first level, which has
    /// no traffic.
    /// </summary>
    public HostDriver Run()
    {
        Do("load default", "click TapToPlay");
        return this;
    }

    /// <summary>
    /// A run where the car stands still: before the tap it moves off the start's green lane.
    /// </summary>
    public HostDriver RunStandingStill()
    {
        Do("load default");
        int lane = UnityEngine.Object.FindObjectsOfType<GreenLineScript>().Single(g => g.transform.position.x == 0f).myLine;
        if (lane == Car.line)
        {
            Do(lane > 0 ? "press LeftArrow" : "press RightArrow", "wait 0.5", "release LeftArrow", "release RightArrow");
        }
        Do("click TapToPlay");
        return this;
    }

    /// <summary>
    /// Waits, steering with the arrow keys onto the green lane ahead, as a player follows them.
    /// </summary>
    public void Drive(float seconds)
    {
        DriveUntil(() => false, seconds);
    }

    public bool DriveUntil(Func<bool> condition, float seconds)
    {
        for (float t = 0f; t < seconds && !Car.gameOver && !condition(); t += 0.25f)
        {
            GreenLineScript lane = UnityEngine.Object.FindObjectsOfType<GreenLineScript>()
                .Where(g => g.myLine >= 0 && g.transform.position.x - g.transform.localScale.x / 2f < Car.transform.position.x - 1f && g.transform.position.x + g.transform.localScale.x / 2f < Car.transform.position.x + 40f)
                .OrderByDescending(g => g.transform.position.x).FirstOrDefault();
            int target = lane == null ? Car.line : lane.myLine;
            if (Blocked(target))
            {
                target = new[] { Car.line, Car.line - 1, Car.line + 1 }.FirstOrDefault(l => l >= 0 && l < Car.lineCount && !Blocked(l), Car.line);
            }
            bool crossing = GameObject.FindGameObjectsWithTag("CrossroadCar").Any(v => Car.transform.position.x - v.transform.position.x > 0f && Car.transform.position.x - v.transform.position.x < 10f && Mathf.Abs(v.transform.position.z - Car.transform.position.z) < 5f);
            string key = crossing ? "DownArrow" : target == Car.line || Near("Oil", Car.line, -4f, 8f) ? null : target > Car.line ? "RightArrow" : "LeftArrow";
            if (key != null)
            {
                Do("press " + key);
            }
            Do("wait 0.25");
            if (key != null)
            {
                Do("release " + key);
            }
        }
        return condition();
    }

    /// <summary>
    /// Whether a vehicle or oil is in the lane just ahead of the car or beside it.
    /// </summary>
    bool Blocked(int line)
    {
        return new[] { "EnemyCar", "CrossroadCar", "Oil" }.Any(tag => Near(tag, line, -4f, 25f)) || Near("OpposingCar", line, -4f, 60f);
    }

    bool Near(string tag, int line, float behind, float ahead)
    {
        float z = GameManagerScript.instance.GetLineZ(line);
        return GameObject.FindGameObjectsWithTag(tag).Any(v => Car.transform.position.x - v.transform.position.x > behind && Car.transform.position.x - v.transform.position.x < ahead && Mathf.Abs(v.transform.position.z - z) < 2.5f);
    }

    /// <summary>
    /// Puts a car of the traffic just ahead of the player, in its lane, crawling.
    /// </summary>
    public EnemyCarScript SlowCarAhead(bool undestroyable = false)
    {
        EnemyCarScript car = UnityEngine.Object.FindObjectsOfType<EnemyCarScript>().OrderBy(e => e.transform.position.x).Last(e => e.CompareTag("EnemyCar") && e.transform.position.x < Car.transform.position.x - 10f);
        car.transform.position = Car.transform.position + new Vector3(-6f, 0f, 0f);
        car.line = Car.line;
        car.LineChanged();
        car.undestroyableCar = undestroyable;
        car.maxSpeed = 1f;
        return car;
    }

    public bool Until(Func<bool> condition, float seconds)
    {
        for (int i = 0; i < seconds * 60f; i++)
        {
            if (condition())
            {
                return true;
            }
            Engine.Frame();
        }
        return condition();
    }

    public static void NoErrors()
    {
        Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Error: ") && l.Contains("Exception"));
    }
}
