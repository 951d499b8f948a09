/*
 * Checks the camera, SmoothFollow, the runner's Animator calls, its sounds and its effects. Each
 * test reads the records these objects keep: Animation.played, the Animator's parameters,
 * triggers, played and layerWeights, the playing AudioSources and the spawned Run_Effect clones.
 * Most tests play a track through SceneTest.Play. The camera test builds the scene by hand so it
 * can look at the view before the run starts.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PresentationTests : SceneTest
{
    [Fact]
    public void CameraStartsAtItsViewFollowsTheRunnerAndShakesOnHitsAndLandings()
    {
        // Building without Play leaves startGame false, so the camera can be checked at startView
        // while the runners land.
        Application.isEditor = true;
        s = GameScene.Build(new[] { "", "B@-1,8" });
        Host.Step(Frame);
        Assert.Equal(s.camera.startView.position, s.camera.transform.position);
        Animation animation = s.camera.GetComponent<Animation>();
        Host.Run(0.1f);
        // Landing before the run plays CameraGround and nothing else.
        Assert.Equal(new[] { "CameraGround" }, animation.played);

        Run_GameManger.startGame = true;
        Host.Run(1f);
        Transform camera = s.camera.transform;
        // While running, the camera keeps 8 behind and 3 above the runner.
        Assert.Equal(At.z - 8f, camera.position.z, 3);
        Assert.Equal(3f, camera.position.y, 2);
        RunTo(17f);
        // At z 17, stepping left strikes the side of the block in lane -1, which must shake the
        // camera. Afterwards the camera's x is back at 0 with the runner, and its height holds at
        // 3 through a jump.
        Press(KeyCode.A);
        Host.Run(0.4f);
        Assert.Contains("CameraShake", animation.played);
        Host.Run(1f);
        Assert.Equal(0f, camera.position.x, 1);
        Press(KeyCode.W);
        Host.Run(0.5f);
        Assert.Equal(3f, camera.position.y, 2);

        // SaveSetting takes hight and distance from the current position, y 7 and z -10, and
        // SetToSetting puts z back to -10.
        camera.position = new Vector3(0f, 7f, -10f);
        s.camera.SaveSetting();
        Assert.Equal((7f, -10f), (s.camera.hight, s.camera.distance));
        s.camera.SetToSetting();
        Assert.Equal(-10f, camera.position.z);
    }

    [Fact]
    public void SmoothFollowStaysBehindItsTargetAndLooksAtIt()
    {
        // With the target at z 10, after 4 s the camera is expected 10 behind it (z 0) and 5 up.
        // Turning the target 90° about y moves the camera to x -10, behind the new facing, and
        // turns it the same way.
        Transform target = new GameObject("Target").transform;
        target.position = new Vector3(0f, 0f, 10f);
        SmoothFollow follow = new GameObject("Camera").AddComponent<SmoothFollow>();
        follow.target = target;
        Host.Run(4f);
        Assert.Equal(0f, follow.transform.position.z, 2);
        Assert.Equal(5f, follow.transform.position.y, 1);
        target.eulerAngles = new Vector3(0f, 90f, 0f);
        Host.Run(4f);
        Assert.Equal(-10f, follow.transform.position.x, 1);
        Assert.Equal(90f, follow.transform.eulerAngles.y, 0);
    }

    [Fact]
    public void AnimatorIsToldRunLaneJumpFallLandDownAndTheAIJumpsWithTheRunner()
    {
        // Run is set at the start, and the lane moves play LeftMove then RightMove. A jump
        // triggers Jump, OnFalling and OnGround in that order. The A pressed in the air adds
        // nothing to played, which keeps its two entries. S sets Down and plays DownMove.
        Play("");
        Animator animator = Animator(s.player);
        Assert.Equal(true, animator.parameters["Run"]);
        Press(KeyCode.A);
        Host.Run(1f);
        Press(KeyCode.D);
        Assert.Equal(new[] { "LeftMove", "RightMove" }, animator.played);
        Press(KeyCode.W);
        // The AI jumps on the key itself and once more with the runner.
        Assert.Equal(2, Animator(s.ai).triggers.Count(t => t == "Jump"));
        Press(KeyCode.A);
        Host.Run(1.5f);
        Assert.Equal(new[] { "Jump", "OnFalling", "OnGround" }, animator.triggers.SkipWhile(t => t != "Jump"));
        Assert.Equal(2, animator.played.Count);
        Press(KeyCode.S);
        Assert.Equal(true, animator.parameters["Down"]);
        Assert.Equal("DownMove", animator.played.Last());
    }

    [Fact]
    public void PowerUpsSetTheMagnetLayerAndSupermanAndTheEndOfJetCansTellsOfTheFall()
    {
        Play("", "M@0,2 J@0,8", "");
        Animator animator = Animator(s.player);
        RunTo(20f);
        // Layer 1's weight is 1 while the magnet holds and 0 afterwards. The end of jet cans must
        // add exactly one OnFalling.
        Assert.Equal(1f, animator.layerWeights[1]);
        int falls = animator.triggers.Count(t => t == "OnFalling");
        while (s.player.HaveProps(Run_PropsType.JetCans))
        {
            Host.Step(Frame);
        }
        Assert.Equal(falls + 1, animator.triggers.Count(t => t == "OnFalling"));
        Assert.Equal(0f, animator.layerWeights[1]);

        Play("", "S@0,2", "");
        RunTo(14f);
        Assert.Equal("Superman", Animator(s.player).played.Last());
    }

    [Fact]
    public void RunnerSoundsPlayThroughAudionManger()
    {
        // Each clip is found by name among AudionManger's playing AudioSources. Ground is checked
        // one frame after landing, and Hit 0.3 s after steering into the block.
        Play("", "B@-1,8");
        bool Playing(string clip) => AudionManger.inter.GetComponents<AudioSource>().Any(a => a.isPlaying && a.clip.name == clip);
        Press(KeyCode.W);
        Assert.True(Playing("Jump"));
        while (!s.player.isGrounded)
        {
            Host.Step(Frame);
        }
        Host.Step(Frame);
        Assert.True(Playing("Ground"));
        Press(KeyCode.S);
        Assert.True(Playing("Down"));
        RunTo(17f);
        Press(KeyCode.A);
        Host.Step(Frame);
        Assert.True(Playing("LaneChange"));
        Host.Run(0.3f);
        Assert.True(Playing("Hit"));
    }

    [Fact]
    public void EffectsSpawnOnLandingAndHitsPowerUpEffectsPlayAndHideAndTheShadowKeepsToTheGround()
    {
        // A jump hides the shadow. Landing spawns a GroundEffect clone under the runner, and the
        // shadow shows again one frame later. The side hit spawns exactly one HitEffect clone. Jet
        // cans taken on the next road turn their effect on and playing until it hides about 5.5 s
        // later.
        Play("", "B@-1,8 J@0,14", "");
        Run_PlayerEffect effect = s.player.GetComponent<Run_PlayerEffect>();
        int landings = 0;
        s.player.onGrounded += () => landings++;
        bool Spawned(string name) => Object.FindObjectsOfType<Run_Effect>().Any(e => e.name == name + "(Clone)" && e.transform.parent == s.player.transform);
        Assert.False(effect.jetCansEffect.gameObject.activeSelf);
        Press(KeyCode.W);
        Host.Run(0.2f);
        Assert.False(effect.shadow.activeSelf);
        while (landings == 0)
        {
            Host.Step(Frame);
        }
        Assert.True(Spawned("GroundEffect"));
        Host.Step(Frame);
        Assert.True(effect.shadow.activeSelf);

        RunTo(17f);
        Press(KeyCode.A);
        Host.Run(0.3f);
        Assert.Single(Object.FindObjectsOfType<Run_Effect>(), e => e.name == "HitEffect(Clone)");
        RunTo(27f);
        Assert.True(effect.jetCansEffect.gameObject.activeSelf);
        Assert.True(effect.jetCansEffect.GetComponent<ParticleSystem>().isPlaying);
        Host.Run(5.5f);
        Assert.False(effect.jetCansEffect.gameObject.activeSelf);
    }
}
