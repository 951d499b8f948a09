using UnityEngine;
using Xunit;

public class DecorTestPanel : Cyvotor_ComponentSingletonObject<DecorTestPanel> { }

public class DecorTestService : Cyvotor_SingletonObject<DecorTestService> { }

public class DecorTests : GameTest
{
    [Fact]
    public void MaterialOffsetScrollsBySpeedPerSecond()
    {
        GameObject go = new GameObject("Water");
        MaterialOffset scroll = go.AddComponent<MaterialOffset>();
        scroll.renderer = go.AddComponent<Renderer>();
        scroll.xSpeed = 0.5f;
        scroll.ySpeed = -0.25f;
        // One second at 0.5 and -0.25 per second gives an offset of (0.5, -0.25), compared to
        // three decimal places.
        Host.Run(1f);
        Assert.Equal(0.5f, scroll.renderer.material.mainTextureOffset.x, 3);
        Assert.Equal(-0.25f, scroll.renderer.material.mainTextureOffset.y, 3);
    }

    [Fact]
    public void RotatingParentTurnsWhileItsFixedAngleChildHoldsItsWorldRotation()
    {
        GameObject parent = new GameObject("Coin");
        ObjectRotate rotate = parent.AddComponent<ObjectRotate>();
        rotate.dir = Vector3.up;
        rotate.speed = 60f;
        GameObject child = new GameObject("Shadow");
        child.transform.parent = parent.transform;
        // The world rotation is set after parenting while the parent is still unrotated, so the
        // child starts at 30 degrees of yaw both locally and in the world.
        child.transform.rotation = Quaternion.Euler(0f, 30f, 0f);
        child.AddComponent<ObjectFixedAngle>();
        Host.Run(1f);
        // 60 degrees per second for one second puts the parent at 60, yet the child must still
        // read 30 in world space.
        Assert.Equal(60f, parent.transform.localEulerAngles.y, 2);
        Assert.Equal(30f, child.transform.eulerAngles.y, 2);
    }

    [Fact]
    public void EffectStartsHiddenAndPlayShowsAndRestartsIt()
    {
        GameObject go = new GameObject("Spark");
        ParticleSystem particle = go.AddComponent<ParticleSystem>();
        Animation animation = go.AddComponent<Animation>();
        Run_Effect effect = go.AddComponent<Run_Effect>();
        // A single frame is enough for the effect to hide its own object.
        Host.Step(Frame);
        Assert.False(go.activeSelf);

        effect.Play();
        Assert.True(go.activeSelf);
        Assert.True(particle.isPlaying);
        // Play clears the particle system once and starts its animation once.
        Assert.Equal(1, particle.clears);
        Assert.Single(animation.played);
        effect.Hide();
        Assert.False(go.activeSelf);
    }

    [Fact]
    public void ComponentSingletonIsTheLastAwakeAndHideShowSwitchItsObject()
    {
        // Two panels wake in turn; the instance must be the later one, not the first.
        new GameObject("Old").AddComponent<DecorTestPanel>();
        DecorTestPanel panel = new GameObject("Panel").AddComponent<DecorTestPanel>();
        Assert.Same(panel, DecorTestPanel.instance);
        panel.Hide();
        Assert.False(panel.gameObject.activeSelf);
        panel.Show();
        Assert.True(panel.gameObject.activeSelf);
    }

    [Fact]
    public void SingletonIsNullUntilSet()
    {
        DecorTestService service = new GameObject("Service").AddComponent<DecorTestService>();
        // Adding the component does not set the instance; only SetInstance does.
        Assert.Null(DecorTestService.instance);
        service.SetInstance(service);
        Assert.Same(service, DecorTestService.instance);
    }
}
