/*
 * Builds Level 2 with a player above a disabled KillTiles tile and five heart images wired into
 * its PlayerHealth. Contacts are made by switching the tile on, and the tests check health, the
 * Health animator float, heart alphas, the sprite flash, the vignette and the restart.
 */
using UnityEngine;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;
using Xunit;

public class HealthTests
{
    static PlayerHealth health;
    static HealthUI hearts;
    static GameObject tile;

    static void Level()
    {
        Game.Load("Level 2", () =>
        {
            Game.Ground(0f);
            tile = Game.Make("KillTiles", 3f, -0.5f, "Tilemap");
            tile.AddComponent<BoxCollider2D>();
            tile.SetActive(false);
            health = Game.Player(3f, 0.5f).GetComponent<PlayerHealth>();
            hearts = Game.Make("Hearts").AddComponent<HealthUI>();
            hearts.healthImages = new RawImage[5];
            for (int i = 0; i < 5; i++) hearts.healthImages[i] = Game.Make("Heart").AddComponent<RawImage>();
            health.healthUI = hearts;
        });
        Engine.Frames(5);
    }

    /// <summary>
    /// Switching the tile off and back on gives a fresh contact on each call, with two frames after
    /// each switch.
    /// </summary>
    static void TouchTile()
    {
        tile.SetActive(false);
        Engine.Frames(2);
        tile.SetActive(true);
        Engine.Frames(2);
    }

    [Fact]
    public void KillTileTakesOneHealthWithFlashAndVignetteAndTheHeartsFollow()
    {
        Level();
        Assert.Equal(5f, health.healthAnimator.GetFloat("Health"));

        TouchTile();
        Assert.Equal(4, health.getCurrentHealth());
        Assert.Equal(4f, health.healthAnimator.GetFloat("Health"));
        // With four of five health left, only the last heart is dimmed, to alpha 0.3.
        Assert.Equal(new[] { 1f, 1f, 1f, 1f, 0.3f }, System.Array.ConvertAll(hearts.healthImages, h => h.color.a));
        Assert.Equal(0.5f, health.GetComponent<SpriteRenderer>().color.a);
        health.postProcessVolume.profile.TryGet(out Vignette vignette);
        Assert.InRange(vignette.intensity.value, 0.3f, 0.4f);
    }

    [Fact]
    public void ASecondHitWithinASecondDoesNothingAndTheLastHitRestartsTheLevelThroughAFade()
    {
        Level();
        TouchTile();
        TouchTile();
        Assert.Equal(4, health.getCurrentHealth());
        // Each touch comes 60 frames, one second, after the last, so all four count and health
        // goes from 4 to 0.
        for (int i = 0; i < 4; i++)
        {
            Engine.Frames(60);
            TouchTile();
        }
        // Kept so the destroyed component can be seen to compare equal to null, while the restart
        // reruns the builder and fills health again.
        PlayerHealth dead = health;
        Assert.Equal(0, dead.getCurrentHealth());
        Engine.Frames(30);
        Assert.True(dead != null && dead.GetComponent<SceneFader>().changingSceneNow);
        Engine.Frames(35);
        Assert.True(dead == null);
        Assert.Equal(5, health.getCurrentHealth());
    }
}
