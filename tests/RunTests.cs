/*
 * Plays whole runs and checks the status sequence Wait, StartGame, Gaming, WaitGameOver and then
 * HighScore or GameOver, along with what is saved at the end. Other tests cover steering by keys
 * and by swipes in screen-width fractions, the jump and slide timing, and side or head-on hits for
 * the runner and the AI. Status aliases Run_GameManger.GameStatus.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Status = Run_GameManger.GameStatus;

public class RunTests : SceneTest
{
    [Fact]
    public void RunStartsScoresAndEndsOnAHeadOnHitSavingRankAndGold()
    {
        // Built without Play, so Wait can be checked before startGame. One frame after startGame
        // the status is StartGame, and one frame later it is Gaming with the camera in its gaming
        // view.
        s = GameScene.Build(new[] { "G@0,6 G@0,8", "L@0,8" });
        Host.Run(0.5f);
        Assert.Equal(Status.Wait, s.game.gameStatus);
        Run_GameManger.startGame = true;
        Host.Step(Frame);
        Assert.Equal(Status.StartGame, s.game.gameStatus);
        Host.Step(Frame);
        Assert.True(s.camera.isGamingView);
        Assert.Equal(Status.Gaming, s.game.gameStatus);

        Host.Run(1f);
        // About 100 points a second, less a few for the frames before Gaming.
        Assert.InRange(s.game.getGamingData.getScore, 97, 100);
        while (s.game.gameStatus == Status.Gaming)
        {
            Host.Step(Frame);
        }
        Assert.Equal(Status.WaitGameOver, s.game.gameStatus);
        // The runner dies against the low obstacle and stops at z 18.5. The game stays in
        // WaitGameOver for about 2 s before HighScore, which saves the score as rank 1 and both
        // golds.
        Assert.Equal(18.5f, At.z, 3);
        Assert.Equal(Run_Player.PlayerStatus.Death, s.player.playerStatus);
        int score = s.game.getGamingData.getScore;
        Host.Run(1.9f);
        Assert.Equal(Status.WaitGameOver, s.game.gameStatus);
        Host.Run(0.2f);
        Assert.Equal(Status.HighScore, s.game.gameStatus);
        Assert.Equal(score, PlayerPrefs.GetInt("PlayerRank1"));
        Assert.Equal(2, PlayerPrefs.GetInt("PlayerGold"));
    }

    [Fact]
    public void RunThatTakesNoFirstPlaceEndsInGameOverAndTakesItsSlot()
    {
        // A rank 1 of 100000 is out of reach, so this run ends in GameOver and its score takes
        // rank 2.
        PlayerPrefs.SetInt("PlayerRank1", 100000);
        Play("L@0,8");
        Host.Run(3.5f);
        Assert.Equal(Status.GameOver, s.game.gameStatus);
        Assert.Equal(100000, PlayerPrefs.GetInt("PlayerRank1"));
        Assert.Equal(s.game.getGamingData.getScore, PlayerPrefs.GetInt("PlayerRank2"));
    }

    [Fact]
    public void KeysChangeLaneJumpAndSlide()
    {
        // Lanes are 4 apart and stop at ±4. A second A stays at -4, and two D presses go from -4
        // to 4. After the jump lands, S shrinks the controller to 0.2 high.
        Play("");
        Press(KeyCode.A);
        Host.Run(1f);
        Assert.Equal(-4f, At.x);
        Press(KeyCode.A);
        Host.Run(1f);
        Assert.Equal(-4f, At.x);
        Press(KeyCode.D);
        Press(KeyCode.D);
        Host.Run(1.5f);
        Assert.Equal(4f, At.x);
        Press(KeyCode.W);
        Host.Run(0.2f);
        Assert.True(At.y > 1f);
        Host.Run(1.5f);
        Press(KeyCode.S);
        Assert.Equal(0.2f, s.player.GetComponent<CharacterController>().height);
    }

    [Fact]
    public void SwipesOverTwoPercentOfTheWidthSteerOneActionATouch()
    {
        Play("");
        Application.isEditor = false;
        // Drag presses at (500, 900), moves in frames equal steps to dx and dy times Screen.width,
        // then releases. The second that follows lets any move finish.
        void Drag(float dx, float dy, int frames = 1)
        {
            Vector3 from = new Vector3(500f, 900f, 0f);
            Host.Mouse(true, true, from);
            Host.Step(Frame);
            for (int i = 1; i <= frames; i++)
            {
                Host.Mouse(false, true, from + new Vector3(dx * i / frames, dy * i / frames, 0f) * Screen.width);
                Host.Step(Frame);
            }
            Host.Mouse(false, false, from);
            Host.Run(1f);
        }

        // Worked thresholds: 0.019 of the width does nothing and 0.03 moves one lane. A 0.2 drag
        // spread over 10 frames still moves only one lane. A drag over the threshold both ways
        // does one action, here the lane change with no Jump, while a vertical 0.03 jumps once.
        Drag(0.019f, 0f);
        Assert.Equal(0f, At.x);
        Drag(0.03f, 0f);
        Assert.Equal(4f, At.x);
        Drag(-0.2f, 0f, 10);
        Assert.Equal(0f, At.x);
        Drag(-0.03f, 0.05f);
        Assert.Equal(-4f, At.x);
        Assert.DoesNotContain("Jump", Animator(s.player).triggers);
        Drag(0f, 0.03f);
        Assert.Single(Animator(s.player).triggers, t => t == "Jump");
    }

    [Fact]
    public void OppositeMoveReplacesTheQueuedOne()
    {
        Play("");
        // D pressed one frame after A replaces the queued left move, so x never drops below -1 and
        // ends at 0.
        Press(KeyCode.A);
        Press(KeyCode.D);
        float least = 0f;
        for (int i = 0; i < 60; i++)
        {
            Host.Step(Frame);
            least = System.Math.Min(least, At.x);
        }
        Assert.Equal(0f, At.x);
        Assert.True(least > -1f);
    }

    [Fact]
    public void JumpLandsWithOneFallAndOneLandingAndAJumpInTheAirIsDoneOnLanding()
    {
        Play("");
        int jumps = 0, falls = 0, landings = 0;
        s.player.onJump += () => jumps++;
        s.player.onFalling += () => falls++;
        s.player.onGrounded += () => landings++;
        // The second W comes while the runner is in the air. It runs on landing, so at 1.3 s the
        // counts are 2 jumps, 1 fall and 1 landing, and 2 of each once the runner lands again.
        Press(KeyCode.W);
        Host.Run(0.5f);
        Press(KeyCode.W);
        Assert.Equal(1, jumps);
        Host.Run(0.8f);
        Assert.Equal((2, 1, 1), (jumps, falls, landings));
        Host.Run(1.5f);
        Assert.Equal((2, 2, 2), (jumps, falls, landings));
    }

    [Fact]
    public void SlideLastsAFractionOfASecondAndAJumpEndsIt()
    {
        Play("");
        CharacterController controller = s.player.GetComponent<CharacterController>();
        // The slide keeps height 0.2 for at least 0.35 s and has ended by 0.45 s. A jump straight
        // after a slide restores height 2 and center y 1 at once.
        Press(KeyCode.S);
        Host.Run(0.35f);
        Assert.Equal(0.2f, controller.height);
        Host.Run(0.1f);
        Assert.Equal(2f, controller.height);
        Press(KeyCode.S);
        Press(KeyCode.W);
        Assert.Equal(2f, controller.height);
        Assert.Equal(1f, controller.center.y);
    }

    [Fact]
    public void SlidePassesUnderTheHighObstacleAndAJumpClearsTheLowOne()
    {
        // Sliding from 16 passes under the high obstacle and jumping from 28 clears the low one,
        // so the run is still Gaming at 45.
        Play("", "H@0,8", "L@0,8", "");
        RunTo(16f);
        Press(KeyCode.S);
        RunTo(28f);
        Press(KeyCode.W);
        RunTo(45f);
        Assert.Equal(Status.Gaming, s.game.gameStatus);
    }

    [Fact]
    public void SideHitPushesBackWithoutEndingTheRunAndTheAIIgnoresHits()
    {
        Play("", "B@-1,8", "");
        int hits = 0;
        // Stepping left at 17 into the block in lane -1 counts one hit and pushes the runner back
        // to 0. Both the game and the runner keep running.
        s.player.onHit += p => hits++;
        RunTo(17f);
        Press(KeyCode.A);
        Host.Run(1f);
        Assert.Equal((1, 0f), (hits, At.x));
        Assert.Equal(Run_GameManger.GameStatus.Gaming, s.game.gameStatus);
        Assert.Equal(Run_Player.PlayerStatus.Runing, s.player.playerStatus);
        // The AI, 3.5 behind, went over with the same key and runs into the block head-on.
        Assert.Equal(-4f, s.ai.transform.position.x);
        Assert.Equal(18f, s.ai.transform.position.z, 3);
        Assert.NotEqual(Run_Player.PlayerStatus.Death, s.ai.playerStatus);
    }

    [Fact]
    public void HeadOnHitKillsOnceAndLaterFramesChangeNothing()
    {
        // A block straight ahead on the first road: four seconds are enough to reach HighScore.
        // The single hit and single death animation show that later frames did not repeat them.
        Play("B@0,8");
        int hits = 0;
        s.player.onHit += p => hits++;
        Host.Run(4f);
        Assert.Equal(1, hits);
        Assert.Single(Animator(s.player).played, "death");
        Assert.Equal(Status.HighScore, s.game.gameStatus);
    }
}
