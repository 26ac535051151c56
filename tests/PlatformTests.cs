/*
 * Moving and still platforms are three-unit Ground edges. The moving one is kinematic and goes
 * between A at x 0 and B at x 4. The tests check that standing on a platform makes the player its
 * child and that jumping off lets go.
 */
using UnityEngine;
using Xunit;

public class PlatformTests
{
    static GameObject Platform(string name, float x)
    {
        GameObject go = Game.Make(name, x, 0f, "Ground");
        go.AddComponent<EdgeCollider2D>().points = new[] { new Vector2(-1.5f, 0f), new Vector2(1.5f, 0f) };
        return go;
    }

    [Fact]
    public void PlatformsCarryThePlayerStandingOnThemAndLetGoWhenItLeaves()
    {
        PlayerMovement player = null;
        GameObject moving = null, still = null;
        Game.Load("Level 2", () =>
        {
            moving = Platform("Moving", 0f);
            moving.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            var mover = moving.AddComponent<MovingPlatform>();
            mover.pointA = Game.Make("A", 0f, 0f).transform;
            mover.pointB = Game.Make("B", 4f, 0f).transform;
            still = Platform("Still", 20f);
            still.AddComponent<PlatformCollisionWithPlayer>();
            player = Game.Player(0f, 1f);
        });

        Engine.Frames(30);
        Assert.Same(moving.transform, player.transform.parent);
        float offset = player.transform.position.x - moving.transform.position.x;
        Engine.Frames(150);
        // One hundred eighty frames is three seconds at 2 units a second: two seconds to B at x 4,
        // one back to x 2.
        Assert.InRange(moving.transform.position.x, 1.5f, 2.5f); // 6 units in 3 s: to B, and halfway back
        // Carried as a child, the player keeps its offset from the platform.
        Assert.Equal(offset, player.transform.position.x - moving.transform.position.x, 2);
        Assert.Equal(0.5f, player.transform.position.y, 2);

        Game.Hold("space");
        Engine.Frames(5);
        Assert.Null(player.transform.parent);

        player.transform.position = new Vector3(20f, 1f, 0f);
        Engine.Frames(90);
        Assert.Same(still.transform, player.transform.parent);
        // Moving the parent moves the child at once, without a frame: x 20 becomes 21.
        still.transform.position += new Vector3(1f, 0f, 0f);
        Assert.Equal(21f, player.transform.position.x, 2);
    }
}
