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
}
