using UnityEngine;
using Xunit;

public class MovementTests
{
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
        Engine.Frames(60);
        Assert.Equal(0.5f, player.transform.position.y, 2);

        Game.Hold("space");
        float rise = Highest(90, player.transform) - 0.5f;
        Assert.InRange(rise, 1.15f, 1.3f);
        Assert.Equal(0.5f, player.transform.position.y, 2);
    }
}
