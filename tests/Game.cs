// What the tests share: a fresh engine with one scene made in code, and keys pressed on its keyboard.
using System;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Game
{
    /// <summary>Starts the engine afresh in one scene, with the InputManager first as in each of the game's scenes.</summary>
    public static void Load(string scene, Action make)
    {
        Engine.Reset();
        Engine.RegisterScene(scene, () =>
        {
            new GameObject("InputManager").AddComponent<InputManager>();
            make();
        });
        Engine.Load(scene);
    }

    public static GameObject Make(string name, float x = 0f, float y = 0f, string tag = "Untagged")
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.position = new Vector3(x, y, 0f);
        return go;
    }

    /// <summary>Holds a key for some frames, then lets it go.</summary>
    public static void Hold(string key, int frames = 1)
    {
        Keyboard.current.Press(key);
        Engine.Frames(frames);
        Keyboard.current.Release(key);
    }
}
