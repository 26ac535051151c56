/*
 * Checks the katana in Level 2 and Level 1. "j" starts a swing only while the static
 * PickupKatana.hasKatana is set, and enemy hits show as "Enemy Health" lines in the console log.
 * "f" takes the pickup only in range. That flag outlives scene loads, so the tests set or check it
 * explicitly.
 */
using System;
using UnityEngine;
using Xunit;

public class KatanaTests
{
    [Fact]
    public void AttackKeySwingsTheKatanaAwayAndBack()
    {
        KatanaSwing katana = null;
        Game.Load("Level 2", () =>
        {
            GameObject go = Game.Make("Katana");
            katana = go.AddComponent<KatanaSwing>();
            katana.katanaSound = go.AddComponent<AudioSource>();
            katana.katanaAnimator = go.AddComponent<Animator>();
        });
        // Set after the load, since hasKatana is static and gates the swing.
        PickupKatana.hasKatana = true;

        Game.Hold("j");
        Engine.Frame();
        Assert.True(katana.isSwinging);
        Assert.True(katana.katanaSound.isPlaying);
        Assert.True(katana.katanaAnimator.GetBool("isSwinging"));

        // After eight frames from the press the blade is 45 degrees out; ten frames later it is
        // back at rest, within a tenth of a degree.
        Engine.Frames(7);
        Assert.Equal(45f, Quaternion.Angle(katana.transform.localRotation, Quaternion.identity), 1);
        Engine.Frames(10);
        Assert.False(katana.isSwinging);
        Assert.Equal(0f, Quaternion.Angle(katana.transform.localRotation, Quaternion.identity), 1);
    }

    [Fact]
    public void OnlyASwingingKatanaHurtsAnEnemyItTouchesUntilTheEnemyIsGone()
    {
        GameObject enemy = null;
        Game.Load("Level 2", () =>
        {
            Game.Ground(0f);
            Game.Player(0f, 0.5f);
            enemy = Game.Make("Enemy", 1.5f, 0.5f, "Enemy");
            enemy.AddComponent<BoxCollider2D>();
            enemy.AddComponent<EnemyHealth>();
        });
        // The katana at x 0.75 already overlaps the enemy at 1.5 if both boxes are one unit wide,
        // yet nothing is logged without a swing.
        Assert.DoesNotContain("Enemy Health", Game.Log(() => Engine.Frames(30)));
        string swing = Game.Log(() => Game.Hold("j", 20));
        // Each hit takes 10, so 100 becomes 90, and a 20-frame hold still gives only one hit.
        Assert.Contains("Enemy Health: 90", swing);
        Assert.DoesNotContain("Enemy Health: 80", swing); // one hit a swing
        // Up to nine more swings, ten hits in all, take 100 health to 0 and remove the enemy.
        for (int i = 0; i < 9 && enemy != null; i++) Game.Hold("j", 20);
        Assert.True(enemy == null);
    }

    [Fact]
    public void InteractTakesTheKatanaOnlyInRangeAndLaterLevelsStartWithIt()
    {
        PlayerMovement player = null;
        PickupKatana pickup = null;
        // One builder serves both levels, so player and pickup are reassigned on each load.
        Action level = () =>
        {
            Game.Ground(0f);
            player = Game.Player(0f, 0.5f);
            pickup = Game.Make("KatanaPickup", 4f, 0.5f).AddComponent<PickupKatana>();
            pickup.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
            pickup.changeObjective = Game.Make("Objective").AddComponent<ChangeObjective>();
            pickup.changeObjective.objectiveText = pickup.gameObject.AddComponent<TMPro.TextMeshProUGUI>();
        };
        Game.Load("Level 1", level);
        Engine.Frames(5);
        Game.Hold("f");
        Assert.False(PickupKatana.hasKatana);
        Assert.True(pickup.gameObject.activeSelf);

        // Now half a unit from the pickup at x 4, instead of four units.
        player.transform.position = new Vector3(3.5f, 0.5f, 0f);
        Engine.Frames(5);
        Game.Hold("f");
        Assert.True(PickupKatana.hasKatana);
        Assert.Equal("Explore...", pickup.changeObjective.objectiveText.text);
        Assert.False(pickup.gameObject.activeSelf);
        Assert.True(player.animator.GetBool("Pickup"));

        Game.Load("Level 2", level);
        // Cleared after loading to show that Level 2 grants the katana again on its first frame.
        PickupKatana.hasKatana = false;
        Engine.Frame();
        Assert.True(PickupKatana.hasKatana);
        Assert.False(pickup.gameObject.activeSelf); // taken out of range too
        Assert.Equal("Explore...", pickup.changeObjective.objectiveText.text);
    }
}
