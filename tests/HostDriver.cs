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

    public static void NoErrors()
    {
        Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Error: ") && l.Contains("Exception"));
    }
}
