/*
 * Checks the runner's audio: a jump event and a down event fired on Run_Player each play their own
 * clip on an AudioSource held by AudionManger.inter. Once a second of simulated time has passed, a
 * later jump reuses one of those sources rather than adding a third.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class AudioTests : GameTest
{
    [Fact]
    public void RunnerEventsPlayTheirClipsOnSourcesThatAreReusedOnceFinished()
    {
        GameObject go = new GameObject("Runner");
        Run_Player player = go.AddComponent<Run_Player>();
        player.enabled = false;
        Run_PlayerAudio audio = go.AddComponent<Run_PlayerAudio>();
        audio.jumpAudio = Clip("Jump");
        audio.donwAudio = Clip("Down");
        Host.Step(Frame);

        player.onJump();
        Host.Step(Frame);
        player.onDown();
        AudioSource[] sources = AudionManger.inter.GetComponents<AudioSource>();
        Assert.Equal(new[] { "Jump", "Down" }, sources.Select(s => s.clip.name));
        Assert.All(sources, s => Assert.True(s.isPlaying));

        // By now both clips have finished, so the jump below must find a free source among the two
        // already made; the source count stays at 2, and the first source plays again.
        Host.Run(1f);
        player.onJump();
        Assert.Equal(2, AudionManger.inter.GetComponents<AudioSource>().Length);
        Assert.True(sources[0].isPlaying);
    }
}
