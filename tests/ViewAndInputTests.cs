/*
 * Loads small scenes and checks four behaviours: the background texture scrolling, the camera
 * copying the player's position, the log lines of the post-processing check, and the keyboard
 * bindings of the input actions. The input test also checks which actions still answer once input
 * switches to the UI. Each test builds only the objects it needs inside Game.Load and advances
 * time with Engine frames.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Rendering.PostProcessing;
using Xunit;

public class ViewAndInputTests
{
    [Fact]
    public void BackgroundScrollsAtItsSpeed()
    {
        Material background = null;
        Game.Load("MainMenu", () =>
        {
            GameObject go = Game.Make("Background");
            background = go.AddComponent<SpriteRenderer>().material;
            go.AddComponent<Parralax>();
        });
        Engine.Frames(60);
        // After 60 frames the texture's horizontal offset must be 0.2, to three decimal places.
        Assert.Equal(0.2f, background.GetTextureOffset("_MainTex").x, 3);
    }

    [Fact]
    public void CameraTakesThePlayersPositionEachFrame()
    {
        GameObject camera = null, player = null;
        Game.Load("Level 1", () =>
        {
            player = Game.Make("Player", 2f, 3f);
            camera = Game.Make("Main Camera");
            Engine.Set(camera.AddComponent<testPlayerFollowPlayer>(), "player", player.transform);
        });
        // The first frame lets the follow script start. After the player moves, one more frame
        // must bring the camera exactly onto it, z included, since whole vectors are compared.
        Engine.Frame();
        player.transform.position = new Vector3(-4f, 1f, 0f);
        Engine.Frame();
        Assert.Equal(player.transform.position, camera.transform.position);
    }

    /// <summary>
    /// Each row sets the layer and the global flag together, covering the all-correct and the
    /// all-wrong messages.
    /// </summary>
    [Theory]
    [InlineData(true, true, "PostProcessLayer is present on the Main Camera.", "PostProcessVolume is correctly assigned and global.")]
    [InlineData(false, false, "Error: PostProcessLayer is missing on the Main Camera!", "Warning: PostProcessVolume is not set to Global.")]
    public void PostProcessingCheckLogsWhetherTheCameraHasItsLayerAndTheVolumeIsGlobal(bool layer, bool global, string cameraLine, string volumeLine)
    {
        string log = Game.Log(() =>
        {
            Game.Load("Level 1", () =>
            {
                // Tagged MainCamera so it counts as the scene's main camera.
                GameObject camera = Game.Make("Main Camera", tag: "MainCamera");
                camera.AddComponent<Camera>();
                if (layer) camera.AddComponent<PostProcessLayer>();
                var debugger = camera.AddComponent<PostProcessingDebugger>();
                debugger.postProcessVolume = camera.AddComponent<PostProcessVolume>();
                debugger.postProcessVolume.isGlobal = global;
            });
            // One frame lets the debugger run its check while the log is being captured.
            Engine.Frame();
        });
        Assert.Contains(cameraLine, log);
        Assert.Contains(volumeLine, log);
    }

    [Fact]
    public void EveryActionAnswersItsKeysAndWhilePausedOnlyPauseAndTheUIDo()
    {
        Game.Load("Level 1", () => { });
        InputSystem_Actions actions = InputManager.Instance.Actions;
        var bindings = new (InputAction action, string key)[]
        {
            (actions.Player.Attack, "j"), (actions.Player.Interact, "f"), (actions.Player.Jump, "space"),
            (actions.Player.Dash, "leftShift"), (actions.Player.Scan, "q"), (actions.Player.SlowTime, "e"),
            (actions.Player.Pause, "escape"), (actions.UI.Submit, "enter"), (actions.UI.Cancel, "escape"),
        };
        // Escape appears twice because it is bound to both Player Pause and UI Cancel.
        foreach (var (action, key) in bindings)
        {
            Game.Hold(key);
            Assert.True(action.triggered, key);
        }
        Keyboard.current.Press("w");
        Keyboard.current.Press("d");
        Keyboard.current.Press("leftArrow");
        Engine.Frame();
        // With w, d and leftArrow held, both Move and Navigate read the normalized up-right
        // vector. Navigate shows leftArrow's (-1, 0) only once w and d are released.
        Assert.True(actions.Player.Move.ReadValue<Vector2>() == new Vector2(1f, 1f).normalized);
        Assert.True(actions.UI.Navigate.ReadValue<Vector2>() == new Vector2(1f, 1f).normalized);
        Keyboard.current.Release("w");
        Keyboard.current.Release("d");
        Engine.Frame();
        Assert.True(actions.UI.Navigate.ReadValue<Vector2>() == new Vector2(-1f, 0f));
        // Released so the arrow is not still held during the UI checks.
        Keyboard.current.Release("leftArrow");

        // After the switch, space no longer triggers Jump, yet escape still triggers the Player
        // map's Pause alongside UI Submit.
        InputManager.Instance.SwitchToUI();
        Game.Hold("space");
        Assert.False(actions.Player.Jump.triggered);
        Game.Hold("escape");
        Assert.True(actions.Player.Pause.triggered);
        Game.Hold("enter");
        Assert.True(actions.UI.Submit.triggered);
    }
}
