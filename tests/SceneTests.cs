/*
 * Builds Level 1 with a ground, a player and an exit three units to its right. The tests then
 * check three things: the fade in when the scene loads, the fade out before a solid exit loads
 * Level 2, and a trigger exit that loads at once but only for the player.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class SceneTests
{
    static PlayerMovement player;
    static Image fade;

    /// <summary>
    /// triggerExit makes the exit's collider either a trigger or a solid body, and Level 2 is
    /// registered empty so the exit has a scene to load.
    /// </summary>
    static void Level(bool triggerExit)
    {
        Game.Load("Level 1", () =>
        {
            Game.Ground(0f);
            player = Game.Player(0f, 0.5f);
            fade = player.GetComponent<SceneFader>().fadeImage;
            GameObject exit = Game.Make("Exit", 3f, 0.5f);
            exit.AddComponent<BoxCollider2D>().isTrigger = triggerExit;
            Engine.Set(exit.AddComponent<ChangeSceneOnCollision>(), "sceneToLoad", "Level 2");
            exit.AddComponent<SceneFader>().fadeImage = fade;
        });
        Engine.RegisterScene("Level 2", () => { });
    }

    [Fact]
    public void ASceneStartsBlackAndClearsOverFadeDurationInUnscaledTime()
    {
        Level(false);
        Time.timeScale = 0f;
        Engine.Frames(15);
        // With timeScale at 0, the alpha has still dropped by a quarter after 15 frames, so the
        // fade runs on unscaled time.
        Assert.Equal(0.75f, fade.color.a, 2);
        Engine.Frames(47);
        Assert.Equal(0f, fade.color.a);
    }

    [Fact]
    public void TouchingASolidExitFadesToBlackThenLoadsTheNextScene()
    {
        Level(false);
        // Waits out the opening fade before the player walks right into the exit.
        Engine.Frames(61);
        Game.Hold("d", 30);
        Assert.Equal("Level 1", SceneManager.GetActiveScene().name);
        // The scene is unchanged but the alpha is rising, so the solid exit fades out first and
        // loads only afterwards.
        Assert.True(fade.color.a > 0f);
        Engine.Frames(60);
        Assert.Equal("Level 2", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ATriggerExitLoadsAtOnceAndIgnoresOthersThanThePlayer()
    {
        Level(true);
        GameObject crate = Game.Make("Crate", 3f, 2f);
        crate.AddComponent<Rigidbody2D>();
        crate.AddComponent<BoxCollider2D>();
        Engine.Frames(60);
        // The crate falls through the trigger exit and settles without any scene load.
        Assert.Equal(0.5f, crate.transform.position.y, 2);
        Assert.Equal("Level 1", SceneManager.GetActiveScene().name);

        // Placing the player inside the exit loads Level 2 within two frames, with no fade wait.
        player.transform.position = new Vector3(2.5f, 0.5f, 0f);
        Engine.Frames(2);
        Assert.Equal("Level 2", SceneManager.GetActiveScene().name);
    }
}
