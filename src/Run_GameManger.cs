/*
 * Runs the round as a state machine. Wait moves to StartGame when the static startGame flag is
 * set, StartGame moves to Gaming once the camera reports its game view, and Gaming accumulates
 * score. GameOver waits two seconds, records the score in the local ranking, picks HighScore or
 * GameOver, and adds the round's gold. Listeners on onGameStatusChange hear each change before the
 * state's own action runs.
 */
using UnityEngine;
using System.Collections;

//游戏控制器
public class Run_GameManger : Cyvotor_ComponentSingletonObject<Run_GameManger>
{
    public static bool startGame = false;

    public delegate void OnGameStatusChange(GameStatus changeStatus);
    public OnGameStatusChange onGameStatusChange;

    public enum GameStatus
    {
        Wait,           // 游戏世界挂起状态
        StartGame,      // 开始游戏
        Gaming,         // 游戏中
        WaitGameOver,   // 等待游戏结束
        HighScore,      // 打破记录得分高度用户打破记录
        GameOver,       // 游戏结束
    }

    public Run_GameObjectManger gameObjectManger;
    public Run_Player player;                      //玩家主角
    public Run_AIPlayer AIPlayer;                  //AI
    public GameStatus gameStatus;

	public Run_GamingData getGamingData
	{
		get
		{
			return gamingData;
		}
	}

	public Run_Player getPlayer
	{
		get
		{	
			return player;
		}
	}

    public GameStatus getGameStatus
    {
        get
        {
            return gameStatus;
        }
    }

	Run_GamingData gamingData = new Run_GamingData();
    float currentScore;

    public void SetGameStatus(GameStatus setStatus)
    {
        // The status is stored before listeners are called, so they can read the new value through
        // gameStatus.
        gameStatus = setStatus;

        if (onGameStatusChange != null)
        {
            onGameStatusChange(setStatus);
        }

        switch (setStatus)
        {
            case GameStatus.Wait:

                break;
            case GameStatus.StartGame:
                player.SetPlayerStatus(Run_Player.PlayerStatus.Runing);//玩家开始跑步
                Debug.Log("Start Game!");
                break;
            case GameStatus.Gaming:

                break;
            case GameStatus.WaitGameOver:

                break;
            case GameStatus.GameOver:

                break;
        }
    }

    /// <summary>
    /// 初始化
    /// </summary>
    void Start()
    {
        SetGameStatus(GameStatus.Wait);//设置玩家游戏状态为等待
    }

    void Update()
    {
        switch (gameStatus)
        {
            case GameStatus.Wait:
                // startGame is static and is not cleared here.
                if (startGame)
                {
                    SetGameStatus(GameStatus.StartGame);
                }
                break;
            case GameStatus.StartGame:
                if (Run_Camera.instance.isGamingView)
                {
                    SetGameStatus(GameStatus.Gaming);
                }
                break;
            case GameStatus.Gaming:
                Gaming();
                break;
            case GameStatus.WaitGameOver:

                break;
            case GameStatus.HighScore:

                break;
            case GameStatus.GameOver:

                break;
        }
    }

    public void StartGame()
    {
        SetGameStatus(GameStatus.StartGame);
    }

    void Gaming()
    {
        // 游戏中
        float scoreScale = 1;
        if (player.isScoreX2)//获得双倍得分道具
        {
            scoreScale = 2;
        }
        // Adds 100 points per second, doubled by the score item. The float keeps fractions and the
        // cast truncates, so 0.5 s at double rate adds 100.
        currentScore += 100 * Time.deltaTime * scoreScale;
		gamingData.getScore = (int)currentScore;
    }

    public void GameOver()
    {
        SetGameStatus(GameStatus.WaitGameOver);

        StartCoroutine(ToGameOver());
        
        Debug.Log("GameOver");
    }

    IEnumerator ToGameOver()
    {
        // WaitForSeconds uses scaled time, so the delay stretches if timeScale is lowered.
        yield return new WaitForSeconds(2);

        // The rank is taken before SaveRankScore. For example, 600 against [500, 300, 100] is rank
        // 1 before saving but rank 2 after.
        int rank = PlayerDataManger.inter.GetRankFromScore(gamingData.getScore);
        PlayerDataManger.inter.SaveRankScore(gamingData.getScore);

        // Only rank 1 leads to HighScore; places 2 and 3 and unranked scores all lead to GameOver.
        if (rank > 0)
        {
            if (rank == 1)
            {
                SetGameStatus(GameStatus.HighScore);
            }
            else
            {
                SetGameStatus(GameStatus.GameOver);
            }
        }
        else
        {
            SetGameStatus(GameStatus.GameOver);
        }

        // The gold setter saves the new total itself; the explicit Save writes it once more.
        PlayerDataManger.inter.gold += gamingData.getGold;
        PlayerDataManger.inter.Save();
    }
}
