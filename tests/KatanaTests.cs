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
        PickupKatana.hasKatana = true;

        Game.Hold("j");
        Engine.Frame();
        Assert.True(katana.isSwinging);
        Assert.True(katana.katanaSound.isPlaying);
        Assert.True(katana.katanaAnimator.GetBool("isSwinging"));

        Engine.Frames(7);
        Assert.Equal(45f, Quaternion.Angle(katana.transform.localRotation, Quaternion.identity), 1);
        Engine.Frames(10);
        Assert.False(katana.isSwinging);
        Assert.Equal(0f, Quaternion.Angle(katana.transform.localRotation, Quaternion.identity), 1);
    }
}
