/*
 * Plays short tracks through SceneTest.Play and checks the power-ups, pickup sounds, reversed
 * steering, road loading and moving obstacles. Each string passed to Play is one road of item
 * entries. Results are read from the scene's gaming data, the runner's position and props, and the
 * objects found in the scene after Host has stepped.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PowerUpAndTrackTests : SceneTest
{
    static bool Has(Run_Player p, Run_PropsType t) => p.HaveProps(t);

    [Fact]
    public void PickupsAreHiddenGoldCountsAndScoreX2DoublesTheScoreForItsTime()
    {
        Play("", "G@0,4 X@0,8", "");
        RunTo(19.5f);
        Assert.Equal(1, s.game.getGamingData.getGold);
        Assert.True(Has(s.player, Run_PropsType.ScoreX2));
        Assert.DoesNotContain(Object.FindObjectsOfType<Run_Props>(), p => p.transform.position.z < 20f);
        int score = s.game.getGamingData.getScore;
        // The score rises about 100 a second, so one second under ScoreX2 should add about 200,
        // with two points of slack for frame rounding. 4.5 s more ends the effect, and the rate
        // falls back to about 100.
        Host.Run(1f);
        Assert.InRange(s.game.getGamingData.getScore - score, 198, 202);
        Host.Run(4.5f);
        Assert.False(Has(s.player, Run_PropsType.ScoreX2));
        score = s.game.getGamingData.getScore;
        Host.Run(1f);
        Assert.InRange(s.game.getGamingData.getScore - score, 98, 102);
    }

    [Theory]
    [InlineData("J", 3.5f, 1.3f)]
    [InlineData("S", 9f, 1.5f)]
    public void FlyingPowerUpsRiseToTheirHeightAtTheirSpeedUntilTheyEnd(string kind, float height, float speed)
    {
        // Worked numbers: jet cans are expected to hold y 3.5 and move 12 × 1.3 = 15.6 a second,
        // and Superman y 9 and 12 × 1.5 = 18 a second. Three seconds later the runner must be
        // grounded again.
        Play("", kind + "@0,4", "");
        RunTo(16f);
        Host.Run(2f);
        Assert.Equal(height, At.y, 3);
        float z = At.z;
        Host.Run(1f);
        Assert.Equal(12f * speed, At.z - z, 1);
        Host.Run(3f);
        Assert.True(s.player.isGrounded);
    }

    [Fact]
    public void SecondPickupRestartsTheTimeAndMagnetPullsMagnetsIn()
    {
        // The runner never steers, so x stays 0, yet the magnet one lane over at 14 is still
        // expected to be taken. That second pickup restarts the time, so the magnet still holds
        // 5.5 s later and has ended 2 s after that.
        Play("", "M@0,2", "M@1,14", "");
        RunTo(14f);
        Assert.True(Has(s.player, Run_PropsType.Magnet));
        Host.Run(5.5f);
        Assert.True(Has(s.player, Run_PropsType.Magnet));
        Assert.Equal(0f, At.x);
        Host.Run(2f);
        Assert.False(Has(s.player, Run_PropsType.Magnet));
    }

    [Fact]
    public void PickupsUnderHalfASecondApartStepThroughTheirClips()
    {
        // Golds 2 apart reach a runner moving about 12 a second roughly 0.17 s apart, so their
        // clips step Gold1, Gold2, Gold3 and then repeat Gold3. After the last gold,
        // getInfo.getNumber must be back at 0.
        Play("", "G@0,2 G@0,4 G@0,6 G@0,8", "G@0,14", "");
        RunTo(28f);
        Assert.Equal(new[] { "Gold1", "Gold2", "Gold3", "Gold3" }, AudionManger.inter.GetComponents<AudioSource>().Select(a => a.clip.name));
        RunTo(44f);
        Assert.Equal(5, s.game.getGamingData.getGold);
        Assert.Equal(0, Run_Props.getInfo.getNumber);
    }

    [Fact]
    public void OperationReversedSwapsLeftAndRightButASideHitStillPushesBack()
    {
        // With reversed steering, A moves the runner right to x 4. Later, D moves it left into the
        // block on the middle lane, and that side hit pushes it back to 4 while the game keeps
        // running.
        Play("", "R@0,2", "B@0,8", "");
        RunTo(14f);
        Press(KeyCode.A);
        Host.Run(1f);
        Assert.Equal(4f, At.x);
        RunTo(33f);
        Press(KeyCode.D);
        Host.Run(1f);
        Assert.Equal((4f, Run_GameManger.GameStatus.Gaming), (At.x, s.game.gameStatus));
    }

    [Fact]
    public void TrackLoadsRoadsAheadShowsNearestGroupsAndRemovesRoadsBehind()
    {
        // Road k starts where road k-1 ends, the first at -4.5, and its shown group is min(k, 2).
        // The last loaded road must start 50 to 66 ahead of the runner.
        Play("B@1,8", "B@1,8 L@-1,8", "B@1,8 H@-1,8");
        Run_Road[] roads = Object.FindObjectsOfType<Run_Road>().OrderBy(r => r.startPoints.z).ToArray();
        Assert.Equal(-4.5f, roads[0].startPoints.z);
        for (int k = 1; k < roads.Length; k++)
        {
            Assert.Equal(roads[k - 1].endPoints.z, roads[k].startPoints.z);
            Assert.Equal(System.Math.Min(k, 2), roads[k].showGroupID);
        }
        Assert.InRange(roads.Last().startPoints.z - At.z, 50f, 66f);
        Run_Obstacle first = roads[0].showGameObjectPoints[0].initRunGameObject as Run_Obstacle;
        Assert.Equal("Block", first.name);

        // After 6 s the roads behind have been removed and the first remaining one starts at 11.5.
        // The first block is later seen active again beyond z 100, reused further along the track.
        Host.Run(6f);
        roads = Object.FindObjectsOfType<Run_Road>().OrderBy(r => r.startPoints.z).ToArray();
        Assert.Equal(11.5f, roads[0].startPoints.z);
        Assert.InRange(roads.Last().startPoints.z - At.z, 50f, 66f);
        Host.Run(3f);
        Assert.True(first.gameObject.activeSelf);
        Assert.True(first.transform.position.z > 100f);
    }

    [Fact]
    public void PropPointsSometimesBecomeARandomPropAndMovingPointsComeTowardTheRunner()
    {
        // 50 gold points are spread over three lanes and 16 distances. After 3 s, between 1 and 20
        // props of another kind are expected, a wide range that leaves room for chance.
        Play(string.Join(" ", Enumerable.Range(0, 50).Select(i => $"G@{i % 3 - 1},{i % 16}")));
        Host.Run(3f);
        int others = Object.FindObjectsOfType<Run_Props>().Count(p => p.propsType != Run_PropsType.Gold);
        Assert.InRange(others, 1, 20);

        // The moving obstacle's z must drop by 15 in one second, so it travels toward the runner.
        Play("", "", "V@1,8", "");
        Host.Step(Frame);
        float z = Object.FindObjectsOfType<Run_Obstacle>().Single().transform.position.z;
        Host.Run(1f);
        Assert.Equal(z - 15f, Object.FindObjectsOfType<Run_Obstacle>().Single().transform.position.z, 1);
    }
}
