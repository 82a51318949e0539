/*
 * Drives the program one text command at a time: the constructor resets the engine and registers
 * the scenes, then each Run call parses a line and returns a reply that is empty on success.
 * Commands act on objects found by name in the live scene: buttons are invoked, Text fields set,
 * and messages sent with arguments converted by reflection. Show lists enabled texts, every text
 * mesh, button states and animators with bools on. Quit passes on the engine's quit request, so a
 * caller knows when to stop.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The engine's part: registers the scenes, reads the commands (load, press, release, wait, click,
/// type, send, show) and prints the screen.
/// </summary>
public class Host
{
    public Host()
    {
        Engine.Reset();
        Scenes.Register();
    }

    public bool Quit
    {
        get { return Engine.QuitRequested; }
    }

    public string Run(string line)
    {
        // Everything from the first '#' is dropped; the rest splits into at most three words, so
        // the third keeps its inner spaces: "type CheatInput give 100 # x" gives type, CheatInput
        // and "give 100".
        int comment = line.IndexOf('#');
        string[] words = (comment >= 0 ? line.Substring(0, comment) : line).Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        // A blank or comment-only line yields no words and an empty reply.
        if (words.Length == 0)
        {
            return string.Empty;
        }
        // Missing words default to empty strings, so no command reads past the end of the split.
        string argument = words.Length > 1 ? words[1] : string.Empty;
        string rest = words.Length > 2 ? words[2] : string.Empty;
        switch (words[0])
        {
            case "load":
                Engine.Load(argument);
                Engine.Frame();
                return string.Empty;
            case "press":
                // Enum.Parse throws for a name that is not a KeyCode member, and Run does not
                // catch it.
                Engine.Press(Enum.Parse<KeyCode>(argument));
                return string.Empty;
            case "release":
                Engine.Release(Enum.Parse<KeyCode>(argument));
                return string.Empty;
            case "wait":
                // The number is parsed with the invariant culture, so "0.5" reads as one half
                // whatever the machine's locale.
                Engine.Run(float.Parse(argument, CultureInfo.InvariantCulture));
                return string.Empty;
            case "click":
                return Click(argument);
            case "type":
                return Type(argument, rest);
            case "send":
                return Send(argument, rest);
            case "show":
                return Show();
            default:
                return "unknown command: " + words[0];
        }
    }

    static T Find<T>(string name) where T : Component
    {
        // Returns the first component of type T whose object name matches, or null when none does;
        // if several share a name, FindObjectsOfType's order decides which.
        return UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault(c => c.name == name);
    }

    static string Click(string name)
    {
        Button button = Find<Button>(name);
        // Unity's bool test on an Object is false for both null and destroyed objects, so either
        // gives this reply.
        if (!button)
        {
            return "no button " + name;
        }
        if (!button.interactable)
        {
            return name + " is not interactable";
        }
        button.onClick.Invoke();
        return string.Empty;
    }

    static string Type(string name, string text)
    {
        Text field = Find<Text>(name);
        if (!field)
        {
            return "no text " + name;
        }
        field.text = text;
        return string.Empty;
    }

    static string Send(string name, string rest)
    {
        GameObject target = GameObject.Find(name);
        if (!target)
        {
            return "no object " + name;
        }
        // The rest splits into a method name and an optional argument; with no argument value
        // stays null.
        string[] parts = rest.Split(' ', 2);
        object value = null;
        if (parts.Length > 1)
        {
            value = parts[1];
            foreach (MonoBehaviour mb in target.GetComponents<MonoBehaviour>())
            {
                // Non-public methods are searched too, as SendMessage also reaches them; the first
                // component with a one-parameter method of that name sets the argument's type, and
                // otherwise it stays a string.
                MethodInfo method = mb.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(m => m.Name == parts[0] && m.GetParameters().Length == 1);
                if (method != null)
                {
                    Type type = method.GetParameters()[0].ParameterType;
                    // Convert.ChangeType throws if the text does not fit the type, so "send Car
                    // Foo abc" fails when Foo takes an int.
                    value = Convert.ChangeType(parts[1], type, CultureInfo.InvariantCulture);
                    break;
                }
            }
        }
        target.SendMessage(parts[0], value);
        return string.Empty;
    }

    static string Show()
    {
        List<string> lines = new List<string>();
        foreach (Component c in UnityEngine.Object.FindObjectsOfType<Component>())
        {
            // Disabled Text components are skipped, while text meshes are listed whatever their
            // state; newlines print as \n so each entry stays on one line.
            if (c is Text text && text.enabled)
            {
                lines.Add(c.name + ": " + text.text.Replace("\n", "\\n"));
            }
            else if (c is TextMesh mesh)
            {
                lines.Add(c.name + ": " + mesh.text.Replace("\n", "\\n"));
            }
            else if (c is Button button)
            {
                lines.Add("[" + c.name + "] " + (button.interactable ? "interactable" : "disabled"));
            }
            else if (c is Animator animator && animator.enabled && animator.BoolsOn.Any())
            {
                lines.Add(c.name + " animator: " + string.Join(", ", animator.BoolsOn));
            }
        }
        return string.Join(Environment.NewLine, lines);
    }
}
