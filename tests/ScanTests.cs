/*
 * Builds Level 2 with two enemies whose ShootingEye children sit at x 6 and 30, a shockwave sprite
 * whose material carries the wave, and an arrow prefab for ScanEffectManager. "q" scans and "e"
 * slows time. The tests check arrow placement and removal, the slow-time window and recharge, and
 * that scan and slow time exclude each other.
 */
using UnityEngine;
using Xunit;

public class ScanTests
{
    static PlayerMovement player;
    static ScanEffectManager scan;
    static Material wave;

    static void Level()
    {
        Game.Load("Level 2", () =>
        {
            Game.Ground(0f);
            player = Game.Player(0f, 0.5f);
            foreach (float x in new[] { 6f, 30f })
            {
                GameObject enemy = Game.Make("Enemy", x, 0.5f, "Enemy");
                enemy.AddComponent<BoxCollider2D>();
                Game.Make("Eye", x, 1f, "ShootingEye").transform.SetParent(enemy.transform);
            }
            GameObject shockwave = Game.Make("Shockwave");
            wave = shockwave.AddComponent<SpriteRenderer>().material;
            shockwave.AddComponent<ShockWaveManager>();
            GameObject arrow = Engine.Prefab("Arrow");
            arrow.AddComponent<SpriteRenderer>();
            arrow.AddComponent<ArrowIndicator>();
            scan = Game.Make("ScanEffectManager").AddComponent<ScanEffectManager>();
            scan.shockwave = shockwave;
            Engine.Set(scan, "arrowPrefab", arrow);
        });
        Engine.Frames(5);
    }

    [Fact]
    public void ScanShowsOneArrowPointingAtEachEyeInRangeThenRemovesThem()
    {
        Level();
        Game.Hold("q");
        Engine.Frames(20);
        // After 21 frames the wave has left its centre, but no arrow shows yet.
        Assert.True(wave.GetFloat("_WaveDistanceFromCenter") > 0f);
        Assert.Empty(player.GetComponentsInChildren<ArrowIndicator>());

        Engine.Frames(15);
        // By 36 frames there is one arrow, for the eye at x 6; the eye at x 30 is out of range.
        ArrowIndicator arrow = Assert.Single(player.GetComponentsInChildren<ArrowIndicator>());
        Vector3 toEye = new Vector3(6f, 1f, 0f) - arrow.transform.position;
        // The arrow's up direction points at the eye, and it sits two units from the player.
        Assert.Equal(0f, Vector2.Distance(arrow.transform.rotation * Vector3.up, toEye.normalized), 2);
        Assert.Equal(2f, Vector2.Distance(arrow.transform.position, player.transform.position), 2);

        Engine.Frames(300);
        Assert.Empty(player.GetComponentsInChildren<ArrowIndicator>());
    }

    [Fact]
    public void SlowTimeSlowsToAFifthForItsWindowThenRecharges()
    {
        Level();
        Game.Hold("e");
        Assert.Equal(0.2f, Time.timeScale);
        // Seventy-seven frames after the press, time is still slowed.
        Engine.Frames(76);
        Assert.Equal(0.2f, Time.timeScale);
        Engine.Frames(3); // slowCooldown 1.3 s, in unscaled time
        Assert.Equal(1f, Time.timeScale);

        // Pressing again at once is refused while recharging.
        Game.Hold("e");
        Assert.Equal(1f, Time.timeScale);
        Engine.Frames(180); // slowRecharge 3 s
        Game.Hold("e");
        Assert.Equal(0.2f, Time.timeScale);
    }

    [Fact]
    public void ScanAndSlowTimeExcludeEachOther()
    {
        Level();
        Game.Hold("q");
        Game.Hold("e");
        Assert.Equal(1f, Time.timeScale);
        // Slow time is refused while the scan runs and allowed once its window has passed.
        Engine.Frames(80); // the scan's window is over
        Game.Hold("e");
        Assert.Equal(0.2f, Time.timeScale);
    }
}
