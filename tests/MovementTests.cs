/*
 * Drives the player with keys on flat ground, walls and ledges, checking velocities, positions and
 * animator flags after counted frames, at 60 frames a second. Highest samples the peak of a jump.
 * The tests cover jump height, run ramp and slowdown, wall slide and wall jump, coyote time,
 * buffered and double jumps, the dash with its cooldown, and the looping step sound.
 */
using UnityEngine;
using Keyboard = UnityEngine.InputSystem.Keyboard;
using Xunit;

public class MovementTests
{
    /// <summary>
    /// Level 2 is the default; the dash test passes Level 1 to start without the katana.
    /// </summary>
    static PlayerMovement OnGround(string scene = "Level 2")
    {
        PlayerMovement player = null;
        Game.Load(scene, () =>
        {
            Game.Ground(0f);
            player = Game.Player(0f, 0.5f);
        });
        Engine.Frames(5);
        return player;
    }

    /// <summary>
    /// Starts from the current height and takes the highest position after each of the given
    /// frames.
    /// </summary>
    static float Highest(int frames, Transform t)
    {
        float top = t.position.y;
        for (int i = 0; i < frames; i++)
        {
            Engine.Frame();
            top = Mathf.Max(top, t.position.y);
        }
        return top;
    }

    [Fact]
    public void JumpLiftsThePlayerByJumpForceSquaredOverTwoGravities()
    {
        PlayerMovement player = null;
        Game.Load("Level 2", () =>
        {
            Game.Ground(0f);
            player = Game.Player(0f, 2f);
        });
        // Dropped from y 2, the player settles at 0.5, half a unit above the ground at 0.
        Engine.Frames(60);
        Assert.Equal(0.5f, player.transform.position.y, 2);

        Game.Hold("space");
        // The rise is measured from the resting height of 0.5.
        float rise = Highest(90, player.transform) - 0.5f;
        Assert.InRange(rise, 1.15f, 1.3f);
        Assert.Equal(0.5f, player.transform.position.y, 2);
    }

    [Fact]
    public void RunRampsUpOverAccelerateTimeSlowsDownWhenLetGoAndTurnsThePlayerAndKatana()
    {
        PlayerMovement player = OnGround();
        var body = player.GetComponent<Rigidbody2D>();
        // Nine frames is 0.15 s, so the velocity reached shows how far the ramp has got.
        Game.Hold("d", 9);
        Assert.Equal(5f, body.linearVelocity.x, 1); // half of moveSpeed at half of accelerateTime
        Game.Hold("d", 20);
        Assert.Equal(10f, body.linearVelocity.x, 1);
        Engine.Frames(60);
        // Sixty frames after letting go is one second: 10 minus 5 gives 5.
        Assert.Equal(5f, body.linearVelocity.x, 1); // groundDeceleration 5 per second
        Assert.True(player.transform.localScale.x > 0f);

        // Turning left flips the player, and the katana child goes behind it.
        Game.Hold("a", 2);
        Assert.True(player.transform.localScale.x < 0f);
        Transform katana = player.GetComponentInChildren<KatanaSwing>().transform;
        Assert.True(katana.localScale.x < 0f);
        Assert.True(katana.position.x < player.transform.position.x);
        Assert.True(player.GetComponent<SpriteRenderer>().flipX);
    }

    [Fact]
    public void PressingTowardAWallInTheAirSlidesDownAndAJumpThereIsAWallJump()
    {
        PlayerMovement player = null;
        Game.Load("Level 2", () =>
        {
            Game.Ground(0f);
            Game.Make("Wall", -3f, 4f, "Wall").AddComponent<BoxCollider2D>().transform.localScale = new Vector3(1f, 8f, 1f);
            player = Game.Player(-1f, 0.5f);
        });
        Engine.Frames(5);
        var body = player.GetComponent<Rigidbody2D>();
        // "a" stays pressed through the jump and the slide, pushing toward the wall at x -3.
        Keyboard.current.Press("a");
        Game.Hold("space");
        Engine.Frames(25);
        Assert.Equal(-2f, body.linearVelocity.y, 2);
        Assert.True(player.animator.GetBool("isWallSliding"));

        // Jumping while sliding pushes away from the wall on the left, so x is positive.
        Game.Hold("space");
        Assert.Equal(new Vector2(player.wallJumpForce, player.jumpForce), body.linearVelocity); // away from the wall
        Keyboard.current.Release("a");
    }

    [Fact]
    public void JumpIsBufferedBeforeLandingAllowedJustAfterWalkingOffAndDoubledOnlyOnce()
    {
        PlayerMovement player = null;
        Game.Load("Level 2", () =>
        {
            // A box four units wide with a Ground edge along its top at y 0.5 from x -2 to 2, and
            // lower ground at y -5.
            Game.Make("Ledge").AddComponent<BoxCollider2D>().transform.localScale = new Vector3(4f, 1f, 1f);
            Game.Make("LedgeTop", 0f, 0.5f, "Ground").AddComponent<EdgeCollider2D>().points = new[] { new Vector2(-2f, 0f), new Vector2(2f, 0f) };
            Game.Ground(-5f);
            player = Game.Player(0f, 1f);
        });
        Engine.Frames(10);
        var body = player.GetComponent<Rigidbody2D>();

        // Past the edge end at x 2, three frames into the fall.
        player.transform.position = new Vector3(3f, 1f, 0f); // just off the ledge's end: falling, within coyote time
        Engine.Frames(3);
        Game.Hold("space");
        Assert.Equal(player.jumpForce, body.linearVelocity.y, 2);
        Engine.Frames(20);
        Game.Hold("space");
        Assert.Equal(player.jumpForce, body.linearVelocity.y, 2); // the double jump
        Engine.Frames(20);
        // A third press gives no new jumpForce, so the vertical speed stays below it.
        Game.Hold("space");
        Assert.True(body.linearVelocity.y < player.jumpForce - 0.5f); // no third jump

        while (player.transform.position.y > -4.2f) Engine.Frame();
        // The loop above stops about 0.3 above the resting height of -4.5.
        Game.Hold("space"); // pressed just before landing
        Engine.Frames(8);
        Assert.True(body.linearVelocity.y > 0f);

        // Seventy frames between presses let each jump land before the next.
        Engine.Frames(70);
        for (int i = 0; i < 10; i++) // each press is buffered for the full 0.2 s
        {
            Game.Hold("space");
            Assert.Equal(player.jumpForce, body.linearVelocity.y, 2);
            Engine.Frames(70);
        }
        // A jump, then a press five frames later in the air, counts as the double jump, not a
        // coyote jump, so the third is refused.
        Game.Hold("space");
        Engine.Frames(5);
        Game.Hold("space"); // within coyote time, yet the double jump
        Engine.Frames(20);
        Game.Hold("space");
        Assert.True(body.linearVelocity.y < player.jumpForce - 0.5f);
    }

    [Fact]
    public void DashMovesDashDistanceOverDashTimeSwingsTheKatanaAndFillsTheCooldownSlider()
    {
        PlayerMovement player = OnGround();
        // Added after loading, so the cooldown has to reach it through the field set next.
        var slider = Game.Make("DashSlider").AddComponent<UnityEngine.UI.Slider>();
        player.dashCooldownSlider = slider;
        Game.Hold("leftShift");
        Assert.True(player.GetComponentInChildren<KatanaSwing>().isSwinging);
        // Thirty frames after the press, 0.5 s, the slider is half full.
        Engine.Frames(29);
        Assert.Equal(0.5f, slider.value, 1);
        Engine.Frames(40);
        Assert.Equal(player.dashDistance, player.transform.position.x, 0);
        Assert.Equal(1f, slider.value);
    }

    [Fact]
    public void DashIsRefusedWithoutTheKatanaAndDuringItsCooldown()
    {
        PlayerMovement player = OnGround("Level 1");
        Game.Hold("leftShift");
        Engine.Frames(30);
        Assert.Equal(0f, player.transform.position.x, 2);

        PickupKatana.hasKatana = true;
        Game.Hold("leftShift");
        Engine.Frames(50);
        // One plus fifty frames is 0.85 s after the first dash.
        Game.Hold("leftShift"); // 0.85 s in: still cooling down
        Engine.Frames(60);
        // Only one dash happened, so the player moved dashDistance once.
        Assert.Equal(player.dashDistance, player.transform.position.x, 0);
    }

    [Fact]
    public void StepSoundLoopsWhileRunningOnGroundOnly()
    {
        PlayerMovement player = OnGround();
        // The second edge spans x 100 to 300, meeting the first at x 100, which the player crosses
        // running from x 99.
        Game.Ground(0f).transform.position = new Vector3(200f, 0f, 0f); // meets the first ground at x = 100
        player.transform.position = new Vector3(99f, 0.5f, 0f);
        AudioSource steps = player.GetComponent<AudioLoopController>().audioSource;
        Keyboard.current.Press("d");
        Engine.Frames(30);
        Assert.True(steps.isPlaying && steps.loop); // still grounded across the seam
        // Leaving the ground stops the step loop.
        Game.Hold("space", 10);
        Assert.False(steps.isPlaying);
        Keyboard.current.Release("d");
    }

    [Fact]
    public void AnUnassignedStepSoundIsReported()
    {
        PlayerMovement player = OnGround();
        player.GetComponent<AudioLoopController>().audioSource = null;
        // Game.Log captures what the frame writes to the console.
        Assert.Contains("AudioSource is not assigned in the Inspector!", Game.Log(() => Engine.Frame()));
    }
}
