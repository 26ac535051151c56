/*
 * The game's start. It plays the engine's part on the stand-in: registers the scenes in build
 * order (MainMenu, Level 1, Level 2), makes each in code from the game's own components, wired as
 * the scene's inspector would wire them, loads the first and runs frames from standard input:
 *   N key key ...   runs N frames holding those keys (named as in bindings: d, space, leftShift...)
 *   click Name      clicks the active button named Name
 * After each line it prints the frame, the scene, the player, time scale and the selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.Rendering;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.Rendering.Universal;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Program
{
    static void Main()
    {
        Engine.RegisterScene("MainMenu", MainMenu);
        Engine.RegisterScene("Level 1", () => Level("Level 2"));
        Engine.RegisterScene("Level 2", () => Level("MainMenu"));
        Engine.Load("MainMenu");
        Console.WriteLine(Status());

        var held = new HashSet<string>();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            if (words[0] == "click")
            {
                GameObject.Find(words[1])?.GetComponent<Button>()?.onClick.Invoke();
            }
            else if (int.TryParse(words[0], out int frames))
            {
                foreach (string key in held.Except(words.Skip(1)).ToList()) { Keyboard.current.Release(key); held.Remove(key); }
                foreach (string key in words.Skip(1)) { if (held.Add(key)) Keyboard.current.Press(key); }
                Engine.Frames(frames);
            }
            Console.WriteLine(Status());
        }
    }

    static string Status()
    {
        GameObject player = GameObject.FindWithTag("Player");
        string who = player == null ? "no player" : string.Format("player {0} velocity {1} health {2}",
            player.transform.position, player.GetComponent<Rigidbody2D>().linearVelocity, player.GetComponent<PlayerHealth>().getCurrentHealth());
        GameObject selected = EventSystem.current?.currentSelectedGameObject;
        return string.Format("frame {0} | {1} | {2} | katana {3} | timeScale {4} | selected {5}", Time.frameCount,
            SceneManager.GetActiveScene().name, who, PickupKatana.hasKatana ? "held" : "not held", Time.timeScale, selected?.name ?? "none");
    }

    static GameObject Make(string name, float x = 0f, float y = 0f, GameObject parent = null, string tag = "Untagged")
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.position = new Vector3(x, y, 0f);
        if (parent != null) go.transform.SetParent(parent.transform);
        return go;
    }

    static GameObject Box(string name, float x, float y, float width, float height, string tag = "Untagged")
    {
        GameObject go = Make(name, x, y, null, tag);
        go.transform.localScale = new Vector3(width, height, 1f);
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<BoxCollider2D>();
        return go;
    }

    static GameObject Edge(string name, float x, float y, float halfWidth)
    {
        GameObject go = Make(name, x, y, null, "Ground");
        go.AddComponent<EdgeCollider2D>().points = new[] { new Vector2(-halfWidth, 0f), new Vector2(halfWidth, 0f) };
        return go;
    }

    static Button Button(string name, GameObject panel, Action onClick)
    {
        var button = Make(name, 0f, 0f, panel).AddComponent<Button>();
        button.onClick.AddListener(() => onClick());
        return button;
    }

    static Image FadeImage() => Make("Fade").AddComponent<Image>();

    static void MainMenu()
    {
        Make("InputManager").AddComponent<InputManager>();
        Make("EventSystem").AddComponent<EventSystem>();
        Make("Main Camera", tag: "MainCamera").AddComponent<Camera>();
        GameObject background = Make("Background");
        background.AddComponent<SpriteRenderer>();
        background.AddComponent<Parralax>();
        Make("Cursor").AddComponent<unlockMouse>();
        var fader = Make("SceneFader").AddComponent<SceneFader>();
        fader.fadeImage = FadeImage();
        fader.fadeImage.color = new Color(0f, 0f, 0f, 0f);
        fader.isFirstSceneFirstTime = true;

        GameObject menus = Make("Menus");
        var audioMenu = menus.AddComponent<OpenAudioMenu>();
        var mute = menus.AddComponent<MuteUnmuteAudio>();
        GameObject mainPanel = Make("MainPanel"), audioPanel = Make("AudioPanel");
        Button play = Button("PlayButton", mainPanel, () => fader.FadeToScene("Level 1"));
        Button("AudioButton", mainPanel, audioMenu.Pause);
        var volume = Make("VolumeSlider", 0f, 0f, audioPanel).AddComponent<Slider>();
        volume.onValueChanged.AddListener(v => audioMenu.ChangeVolume());
        Button("MuteButton", audioPanel, mute.OnButtonPress);
        Button("BackButton", audioPanel, audioMenu.Resume);
        Engine.Set(mute, "soundOnIcon", Make("SoundOnIcon", 0f, 0f, audioPanel).AddComponent<Image>());
        Engine.Set(mute, "soundOffIcon", Make("SoundOffIcon", 0f, 0f, audioPanel).AddComponent<Image>());
        audioPanel.SetActive(false);
        audioMenu.mainMenuUI = mainPanel;
        audioMenu.audioMenuUI = audioPanel;
        Engine.Set(audioMenu, "VolumeSlider", volume);
        Engine.Set(audioMenu, "firstAudioButton", volume);

        var navigator = menus.AddComponent<MenuNavigator>();
        Engine.Set(navigator, "mainMenuPanel", mainPanel);
        Engine.Set(navigator, "audioMenuPanel", audioPanel);
        Engine.Set(navigator, "firstMainSelectable", play);
        Engine.Set(navigator, "firstAudioSelectable", volume);
    }

    // To the left of the start: a lift, a ledge, kill tiles, a wall; to the right: katana, enemy, exit.
    static void Level(string nextScene)
    {
        Make("InputManager").AddComponent<InputManager>();
        Make("EventSystem").AddComponent<EventSystem>();
        Image fade = FadeImage();

        GameObject hud = Make("HUD");
        var healthBar = hud.AddComponent<Animator>();
        var hearts = hud.AddComponent<HealthUI>();
        hearts.healthImages = Enumerable.Range(1, 5).Select(i => Make("Heart" + i, 0f, 0f, hud).AddComponent<RawImage>()).ToArray();
        var objective = Make("Objective", 0f, 0f, hud).AddComponent<ChangeObjective>();
        objective.objectiveText = objective.gameObject.AddComponent<TextMeshProUGUI>();
        objective.setText("Find the katana");
        var dashSlider = Make("DashSlider", 0f, 0f, hud).AddComponent<Slider>();

        var volume = Make("Volume").AddComponent<Volume>();
        volume.profile = ScriptableObject.CreateInstance<VolumeProfile>();
        volume.profile.Add<Vignette>();

        GameObject player = Make("Player", 0f, 0.5f, null, "Player");
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<BoxCollider2D>();
        player.AddComponent<SpriteRenderer>();
        var movement = player.AddComponent<PlayerMovement>();
        movement.animator = player.AddComponent<Animator>();
        movement.jumpSound = player.AddComponent<AudioSource>();
        movement.isSlowTimeEnabled = true;
        movement.dashCooldownSlider = dashSlider;
        player.AddComponent<AudioLoopController>().audioSource = player.AddComponent<AudioSource>();
        var health = player.AddComponent<PlayerHealth>();
        health.healthAnimator = healthBar;
        health.healthUI = hearts;
        health.postProcessVolume = volume;
        player.AddComponent<SceneFader>().fadeImage = fade;

        GameObject katana = Make("Katana", 0.75f, 0.5f, player);
        katana.transform.localScale = new Vector3(0.5f, 0.2f, 1f);
        katana.AddComponent<BoxCollider2D>().isTrigger = true;
        var swing = katana.AddComponent<KatanaSwing>();
        swing.katanaSound = katana.AddComponent<AudioSource>();
        swing.katanaAnimator = katana.AddComponent<Animator>();
        katana.AddComponent<KatanaDamage>();

        GameObject camera = Make("Main Camera", 0f, 0f, null, "MainCamera");
        camera.AddComponent<Camera>();
        camera.AddComponent<PostProcessLayer>();
        Engine.Set(camera.AddComponent<testPlayerFollowPlayer>(), "player", player.transform);
        var debugger = camera.AddComponent<PostProcessingDebugger>();
        debugger.postProcessVolume = camera.AddComponent<PostProcessVolume>();
        debugger.postProcessVolume.isGlobal = true;

        Edge("Ground", 0f, 0f, 40f);
        Box("Wall", -12f, 4f, 1f, 8f, "Wall");
        Box("KillTiles", -6f, -0.5f, 2f, 1f, "Tilemap");

        GameObject pickup = Box("KatanaPickup", 3f, 0.5f, 1f, 1f);
        pickup.GetComponent<BoxCollider2D>().isTrigger = true;
        pickup.AddComponent<PickupKatana>().changeObjective = objective;

        GameObject enemy = Box("Enemy", 7f, 0.5f, 1f, 1f, "Enemy");
        enemy.AddComponent<EnemyHealth>();
        Make("Eye", 7f, 0.8f, enemy, "ShootingEye");

        GameObject shockwave = Make("Shockwave");
        shockwave.AddComponent<SpriteRenderer>();
        shockwave.AddComponent<ShockWaveManager>();
        GameObject arrow = Engine.Prefab("Arrow");
        arrow.AddComponent<SpriteRenderer>();
        arrow.AddComponent<ArrowIndicator>();
        var scan = Make("ScanEffectManager").AddComponent<ScanEffectManager>();
        scan.shockwave = shockwave;
        Engine.Set(scan, "arrowPrefab", arrow);

        GameObject moving = Edge("MovingPlatform", -2.5f, 0f, 1.5f);
        moving.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        var mover = moving.AddComponent<MovingPlatform>();
        mover.pointA = Make("PointA", -2.5f, 0f).transform;
        mover.pointB = Make("PointB", -2.5f, 3f).transform;
        Edge("Platform", -5.5f, 2.5f, 1.5f).AddComponent<PlatformCollisionWithPlayer>();

        GameObject exit = Box("Exit", 24f, 2f, 1f, 4f);
        Engine.Set(exit.AddComponent<ChangeSceneOnCollision>(), "sceneToLoad", nextScene);
        exit.AddComponent<SceneFader>().fadeImage = fade;

        GameObject pausePanel = Make("PausePanel");
        var pause = Make("PauseMenu").AddComponent<PauseMenu>();
        pause.pauseMenuUI = pausePanel;
        pause.firstPauseSelectable = Button("ResumeButton", pausePanel, pause.Resume);
        Button("RestartButton", pausePanel, pause.Restart);
        Button("HomeButton", pausePanel, pause.Home);
        pausePanel.SetActive(false);
        var navigator = pause.gameObject.AddComponent<MenuNavigator>();
        Engine.Set(navigator, "pauseMenuPanel", pausePanel);
        Engine.Set(navigator, "firstPauseSelectable", pause.firstPauseSelectable);
    }
}
