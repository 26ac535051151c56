// What the tests share: a fresh engine with one scene made in code, and keys pressed on its keyboard.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;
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

    public static EdgeCollider2D Ground(float y, string tag = "Ground")
    {
        var edge = Make("Ground", 0f, y, tag).AddComponent<EdgeCollider2D>();
        edge.points = new[] { new Vector2(-100f, 0f), new Vector2(100f, 0f) };
        return edge;
    }

    /// <summary>The player as the levels wire it, with the katana as its child.</summary>
    public static PlayerMovement Player(float x, float y)
    {
        GameObject go = Make("Player", x, y, "Player");
        go.AddComponent<Rigidbody2D>();
        go.AddComponent<BoxCollider2D>();
        go.AddComponent<SpriteRenderer>();
        var movement = go.AddComponent<PlayerMovement>();
        movement.animator = go.AddComponent<Animator>();
        movement.jumpSound = go.AddComponent<AudioSource>();
        movement.isSlowTimeEnabled = true;
        go.AddComponent<AudioLoopController>().audioSource = go.AddComponent<AudioSource>();
        var health = go.AddComponent<PlayerHealth>();
        health.healthAnimator = Make("HealthBar").AddComponent<Animator>();
        health.postProcessVolume = Make("Volume").AddComponent<Volume>();
        health.postProcessVolume.profile = ScriptableObject.CreateInstance<VolumeProfile>();
        health.postProcessVolume.profile.Add<Vignette>();
        go.AddComponent<SceneFader>().fadeImage = Make("Fade").AddComponent<Image>();

        GameObject katana = Make("Katana", x + 0.75f, y);
        katana.transform.SetParent(go.transform);
        katana.AddComponent<BoxCollider2D>().isTrigger = true;
        var swing = katana.AddComponent<KatanaSwing>();
        swing.katanaSound = katana.AddComponent<AudioSource>();
        swing.katanaAnimator = katana.AddComponent<Animator>();
        katana.AddComponent<KatanaDamage>();
        return movement;
    }

    /// <summary>What the game logs while it runs.</summary>
    public static string Log(Action run)
    {
        TextWriter console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try { run(); }
        finally { Console.SetOut(console); }
        return log.ToString();
    }

    /// <summary>Holds a key for some frames, then lets it go.</summary>
    public static void Hold(string key, int frames = 1)
    {
        Keyboard.current.Press(key);
        Engine.Frames(frames);
        Keyboard.current.Release(key);
    }
}
