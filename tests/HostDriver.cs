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
    /// A run as a player starts it: rank 1 from the menu's first launch, the default scene, the tap.
    /// </summary>
    public HostDriver Run()
    {
        if (!PlayerPrefs.HasKey("Level"))
        {
            PlayerPrefs.SetInt("Level", 1);
        }
        Do("load default", "click TapToPlay");
        return this;
    }

    /// <summary>
    /// Waits, steering with the arrow keys onto the green lane ahead, as a player follows them.
    /// </summary>
    public void Drive(float seconds)
    {
        for (float t = 0f; t < seconds && !Car.gameOver; t += 0.25f)
        {
            GreenLineScript lane = UnityEngine.Object.FindObjectsOfType<GreenLineScript>()
                .Where(g => g.myLine >= 0 && g.transform.position.x - g.transform.localScale.x / 2f < Car.transform.position.x - 1f && g.transform.position.x + g.transform.localScale.x / 2f < Car.transform.position.x + 40f)
                .OrderByDescending(g => g.transform.position.x).FirstOrDefault();
            string key = lane == null || lane.myLine == Car.line ? null : lane.myLine > Car.line ? "RightArrow" : "LeftArrow";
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
