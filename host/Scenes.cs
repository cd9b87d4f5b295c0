// The scene builders: each [Scene("name")] method of Scenes (here and in Scenes/*.cs) builds the objects and
// prefab templates (inactive objects) that the scene's scripts look up or have assigned.
using System;
using System.Reflection;
using UnityEngine;

[AttributeUsage(AttributeTargets.Method)]
public sealed class SceneAttribute : Attribute
{
    public readonly string Name;
    public SceneAttribute(string name) { Name = name; }
}

public static partial class Scenes
{
    [Scene("empty")]
    static void Empty() { }

    // Registers every builder with the player; a scene with no builder loads empty and the player says so.
    internal static void RegisterAll()
    {
        foreach (MethodInfo m in typeof(Scenes).GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
        {
            var scene = m.GetCustomAttribute<SceneAttribute>();
            if (scene != null) Player.RegisterScene(scene.Name, () => m.Invoke(null, null));
        }
    }

    // ---- helpers the builders share ----

    // A new object under parent (at the top when parent is null), keeping its local values: it sits at its parent's origin.
    static GameObject Child(string name, GameObject parent)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        return go;
    }

    // A child with an NGUI label showing text.
    static GameObject Label(string name, GameObject parent, string text = "")
    {
        GameObject go = Child(name, parent);
        go.AddComponent<UILabel>().text = text;
        return go;
    }

    // A child whose click sends function to target (to the button itself when target is null). A touchable button
    // is a sprite with a collider under its UIButtonMessage, as the game HUD's buttons are.
    static GameObject Button(string name, GameObject parent, GameObject target, string function, bool touchable = false)
    {
        GameObject go = Child(name, parent);
        if (touchable)
        {
            go.AddComponent<UISprite>();
            go.AddComponent<BoxCollider>();
        }
        var message = go.AddComponent<UIButtonMessage>();
        message.target = target;
        message.functionName = function;
        return go;
    }
}
