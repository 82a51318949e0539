/*
 * Static builders that create named GameObjects under a parent: plain objects, UI objects, text
 * labels, captioned buttons, the tagged main camera and the level-change blacker. They also
 * provide a helper to deactivate an object and a reflection setter for private fields.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Plain builders for the objects that the scenes are made of.
/// </summary>
public static class SceneKit
{
    public static GameObject Obj(string name, Transform parent = null, params System.Type[] components)
    {
        GameObject go = new GameObject(name, components);
        // Passing false keeps the local position, rotation and scale, so a child starts at its
        // parent's origin. A null parent leaves the object at the scene root.
        go.transform.SetParent(parent, false);
        return go;
    }

    public static GameObject Ui(string name, Transform parent)
    {
        return Obj(name, parent, typeof(RectTransform));
    }

    public static Text Label(string name, Transform parent, string text = "")
    {
        Text label = Ui(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    public static Button Button(string name, Transform parent, UnityAction onClick, string caption = "")
    {
        GameObject go = Ui(name, parent);
        go.AddComponent<Image>();
        Button button = go.AddComponent<Button>();
        button.onClick.AddListener(onClick);
        // The caption is a child label named after the button plus "Text", and it is empty when no
        // caption is given.
        Label(name + "Text", go.transform, caption);
        return button;
    }

    public static GameObject Camera(string name)
    {
        GameObject camera = Obj(name, null, typeof(Camera));
        camera.tag = "MainCamera";
        return camera;
    }

    public static GameObject Blacker(Transform parent)
    {
        GameObject blacker = Ui("Blacker", parent);
        blacker.AddComponent<Animator>().AddClipEvent("changeLevel", "FinallyLoadLevel", 0.5f);
        blacker.AddComponent<LevelChangerScript>();
        return blacker;
    }

    /// <summary>
    /// Sets a non-public serialized field, as the Inspector does.
    /// </summary>
    public static void Serialized(object target, string field, object value)
    {
        // This finds only instance fields declared on the runtime type. If the name is wrong,
        // GetField returns null and SetValue throws NullReferenceException.
        target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(target, value);
    }

    public static GameObject Hidden(GameObject go)
    {
        go.SetActive(false);
        return go;
    }
}
