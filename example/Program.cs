// The example: does Unity's part for the game on the stand-in host. It builds the scene, sets
// Run_GameManger.startGame, runs frames at 60 a second and delivers one move each 0.25 s, as a key
// (the editor) or with --touch as a finger drag (a device), then prints the run.
// Moves: a left, d right, w jump, s slide, . nothing; from the arguments, else standard input.
using System;
using System.Linq;
using UnityEngine;

static class Program
{
    const float FrameTime = 1f / 60f;
    const int FramesPerMove = 15;

    static void Main(string[] args)
    {
        bool touch = args.Contains("--touch");
        string moves = string.Concat(args.Where(a => a != "--touch"));
        if (moves.Length == 0 && Console.IsInputRedirected)
        {
            moves = Console.In.ReadToEnd();
        }
        moves = new string(moves.Where(c => "adws.".Contains(c)).ToArray());

        Application.isEditor = !touch;
        GameScene scene = GameScene.Build();
        Run_GameManger.startGame = true;
        for (int step = 0; !Over(scene.game) && (step < moves.Length || Time.time < 60f); step++)
        {
            char move = step < moves.Length ? moves[step] : '.';
            for (int frame = 0; frame < FramesPerMove; frame++)
            {
                Deliver(move, frame, touch);
                Host.Step(FrameTime);
            }
            Vector3 p = scene.player.transform.position;
            string props = string.Join(",", Enum.GetValues<Run_PropsType>().Where(scene.player.HaveProps));
            Console.WriteLine($"{Time.time,6:F2}s {move} {scene.game.gameStatus,-12} x={p.x:F2} y={p.y:F2} z={p.z:F2} score={scene.game.getGamingData.getScore} gold={scene.game.getGamingData.getGold} props={props}");
        }

        Console.WriteLine($"final: {scene.game.gameStatus} score={scene.game.getGamingData.getScore} gold={scene.game.getGamingData.getGold}");
        Console.WriteLine($"rank table: {string.Join(", ", PlayerDataManger.inter.rankScore)}");
        Console.WriteLine($"player gold: {PlayerDataManger.inter.gold}");
        Host.Raise("OnApplicationQuit");
    }

    static bool Over(Run_GameManger game) =>
        game.gameStatus == Run_GameManger.GameStatus.GameOver || game.gameStatus == Run_GameManger.GameStatus.HighScore;

    /// <summary>A key on the move's first frame; or a finger pressed at the screen's centre, dragged
    /// 5% of the screen's width on the next frame and lifted on the one after.</summary>
    static void Deliver(char move, int frame, bool touch)
    {
        int i = ".adws".IndexOf(move);
        if (i == 0 || frame > 2)
        {
            return;
        }
        if (!touch)
        {
            if (frame == 0)
            {
                Host.PressKey(new[] { KeyCode.A, KeyCode.D, KeyCode.W, KeyCode.S }[i - 1]);
            }
            return;
        }
        Vector3 centre = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
        float drag = Screen.width * 0.05f;
        Vector3 to = centre + new Vector3(new[] { -drag, drag, 0f, 0f }[i - 1], new[] { 0f, 0f, drag, -drag }[i - 1], 0f);
        Host.Mouse(frame == 0, frame < 2, frame == 0 ? centre : to);
    }
}
