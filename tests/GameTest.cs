using System.IO;
using UnityEngine;
using Xunit;

// The stand-in engine's state is static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty scene with a PlayerPrefs file of its own.</summary>
public abstract class GameTest
{
    protected const float Frame = 1f / 60f;

    protected GameTest()
    {
        Host.Reset();
        GoogleMobileAd.Reset();
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "game-tests-prefs.txt");
        PlayerPrefs.DeleteAll();
        Run_GameManger.startGame = false;
        Run_Props.getInfo = new Run_Props.PropsGetInfo();
    }

    protected static AudioClip Clip(string name, float seconds = 1f) => AudioClip.Create(name, (int)(44100 * seconds), 1, 44100, false);
}

/// <summary>Tests that play on the example's scene, with a track of their own.</summary>
public abstract class SceneTest : GameTest
{
    protected GameScene s;

    protected Vector3 At => s.player.transform.position;

    /// <summary>Builds the scene, lets the runners land, sets startGame and steps into Gaming;
    /// keys as in the editor.</summary>
    protected void Play(params string[] track)
    {
        Host.Reset();
        Application.isEditor = true;
        s = GameScene.Build(track);
        Host.Run(0.1f);
        Run_GameManger.startGame = true;
        Host.Step(Frame);
        Host.Step(Frame);
    }

    protected void Press(KeyCode key)
    {
        Host.PressKey(key);
        Host.Step(Frame);
    }

    /// <summary>Steps until the runner's z reaches the given one.</summary>
    protected void RunTo(float z)
    {
        while (At.z < z)
        {
            Host.Step(Frame);
        }
    }

    protected static Animator Animator(Run_Player runner) => runner.GetComponentInChildren<Animator>();
}
