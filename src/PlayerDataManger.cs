/*
 * Keeps the local player's energy, gold, diamonds, daily video-reward counts and top three scores
 * in memory, and mirrors them to PlayerPrefs. The first access to inter builds a persistent
 * object, then Init loads the saved values and resets the video counts on a new day. Setters clamp
 * their values and save on change. Update refills energy from the time span reported by TimeManger
 * and restarts its refill clock. The ranking keeps three scores, highest first, under keys
 * PlayerRank1 to PlayerRank3.
 */
using UnityEngine;

//本地玩家数据管理
public class PlayerDataManger : MonoBehaviour
{
    /// <summary>
    /// Set only by the inter getter; no other shown code assigns it.
    /// </summary>
    static PlayerDataManger _inter;

    int _energy = 0;        // 体力
    int _gold = 0;          // 金币
    int _diamond= 0;        // 钻石

    int[] _rankScore;       // 本地排名数据

    public const int maxEnergy = 5;                 // 最大体力
    public const int getEnergyTime = 1800;          // 获取1点体力需要的时间

    PlayerNewDayData _playerNewDayData = new PlayerNewDayData();    // 用户的每日观看视频情况

    public static PlayerDataManger inter
    {
        get
        {
            // 如果为空则创建本地数据管理实例
            if (_inter == null)
            {
                // Lazily creates the instance: Init runs before the object is returned, and
                // DontDestroyOnLoad keeps it across scene loads.
                GameObject g = new GameObject();
                _inter = g.AddComponent<PlayerDataManger>();
                _inter.Init();
                DontDestroyOnLoad(g);
            }

            return _inter;
        }
    }

    // 用户的每日视频数据
    public PlayerNewDayData playerNewDayData
    {
        get
        {
            return _playerNewDayData;
        }
    }

    // 看视频获取奖励
    public bool canGetVideoReward
    {
        get
        {
            // The cap of 10 applies to the sum of all three video kinds, so 4 diamonds, 3 energy
            // and 3 moves already block further rewards.
            if (playerNewDayData.getTotal >= 10)
            {
                return false;
            }

            return true;
        }
    }

    // 体力
    public int energy
    {
        get
        {
            return _energy;
        }

        set
        {
            // A rise restarts the refill clock; a drop restarts it only when energy was full, so
            // the wait for the next point begins when energy leaves the maximum.
            if (value > _energy)        // 获取了体力
            {
                TimeManger.SaveGetEnergyTime();
            }
            else
            {
                if (_energy == maxEnergy)       // 使用了体力后之前体力是最大体力，保存获取体力时间
                {
                    TimeManger.SaveGetEnergyTime();
                }
            }

            int oldEnergy = _energy;

            // The result is clamped to 0..maxEnergy: setting 8 stores 5, and setting -2 stores 0.
            if (value >= 0)
            {
                _energy = value;
            }
            else
            {
                _energy = 0;
            }

            if (_energy > maxEnergy)
            {
                _energy = maxEnergy;
            }

            // Compares the raw requested value, not the clamped result, with the old value.
            if (value != oldEnergy)
            {
                Save();
            }
        }
    }

    public bool isFullEnergy
    {
        get
        {
            if (energy >= maxEnergy)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }

    public int gold
    {
        get
        {
            return _gold;
        }

        set
        {
            int oldGold = _gold;

            // Negative values store 0; no upper limit applies.
            if (value >= 0)
            {
                _gold = value;
            }
            else
            {
                _gold = 0;
            }

            if (value != oldGold)
            {
                Save();
            }
        }
    }

    public int diamond
    {
        get
        {
            return _diamond;
        }

        set
        {
            int oldDiamond = _diamond;

            if (value >= 0)
            {
                _diamond = value;
            }
            else
            {
                _diamond = 0;
            }

            if (value != oldDiamond)
            {
                Save();
            }
        }
    }

    public int[] rankScore
    {
        get
        {
            return _rankScore;
        }
    }

    public void Init()
    {
        // Loads currencies and ranks first; the video counts come from the branch below, since
        // Load does not read them.
        Load();

        // 如果是新玩家（新的一天）
        if (TimeManger.isNewDay)   // 用户每天首次用视频获取奖励，初始化记录的视频获取数据为0
        {
            playerNewDayData.videoGetDiamond = 0;
            playerNewDayData.videoGetEnergy = 0;
            playerNewDayData.videoGetMoves = 0;

            PlayerPrefs.SetInt("Player_VideoGetDiamond", 0);
            PlayerPrefs.SetInt("Player_VideoGetEnergy", 0);
            PlayerPrefs.SetInt("Player_VideoGetMoves", 0);
        }
        else   // 老玩家（视频次数记录更新）
        {
            playerNewDayData.videoGetDiamond = PlayerPrefs.GetInt("Player_VideoGetDiamond");
            playerNewDayData.videoGetEnergy = PlayerPrefs.GetInt("Player_VideoGetEnergy");
            playerNewDayData.videoGetMoves = PlayerPrefs.GetInt("Player_VideoGetMoves");
        }
    }

    public void Load()
    {
        // Keys that were never written read back as 0, so a new player starts with no energy, gold
        // or diamonds and an all-zero ranking.
        _energy = PlayerPrefs.GetInt("PlayerEnergy");
        _gold = PlayerPrefs.GetInt("PlayerGold");
        _diamond = PlayerPrefs.GetInt("PlayerDiamond");

        // 读取本地排名得分数据
        _rankScore = new int[3];
        for (int i = 0; i < 3; i++)
        {
            _rankScore[i] = PlayerPrefs.GetInt("PlayerRank" + (i + 1));
        }
    }

    // 获取输入得分的排名
    public int GetRankFromScore(int score)
    {
        // Assumes _rankScore is sorted highest first and returns the first slot the score strictly
        // beats, so ties do not place. With [500, 300, 100], a score of 300 returns 3 and 600
        // returns 1.
        for (int i = 0; i < _rankScore.Length; i++)
        {
            if (score > _rankScore[i])
            {
                return (i + 1);
            }
        }

        // 0 means the score beats none of the three.
        return 0;
    }

    // 获取一个排名的得分
    public int GetScoreFromRank(int rank)
    {
        // Rank is 1-based; out-of-range ranks give 0.
        if (rank > 0 && rank <= _rankScore.Length)
        {
            return _rankScore[rank - 1];
        }

        return 0;
    }

    public void SaveRankScore(int score)
    {
        int rank = GetRankFromScore(score);

        if (rank > 0 && rank <= _rankScore.Length)
        {
            // The beaten slot and those below it move down one place; the last score drops out.
            for (int i = _rankScore.Length - 1; i >= rank; i--)
            {
                // With [500, 300, 100], a score of 400 gives rank 2: slot 3 takes 300, then slot 2
                // takes 400, leaving [500, 400, 300].
                _rankScore[i] = _rankScore[i - 1];
                PlayerPrefs.SetInt("PlayerRank" + (i + 1), _rankScore[i]);
            }

            _rankScore[rank - 1] = score;

            PlayerPrefs.SetInt("PlayerRank" + rank, score);
        }
    }

    public void Save()
    {
        // Writes currencies and video counts but not ranks, which SaveRankScore writes itself.
        PlayerPrefs.SetInt("PlayerEnergy", _energy);
        PlayerPrefs.SetInt("PlayerGold", _gold);
        PlayerPrefs.SetInt("PlayerDiamond", _diamond);

        //观看视频相关
        PlayerPrefs.SetInt("Player_VideoGetDiamond",playerNewDayData.videoGetDiamond);
        PlayerPrefs.SetInt("Player_VideoGetEnergy",playerNewDayData.videoGetEnergy);
        PlayerPrefs.SetInt("Player_VideoGetMoves",playerNewDayData.videoGetMoves);
    }

    // 每帧体力检测
    void Update()
    {
        // Integer division counts whole refill spans, and the clock restarts with the remainder
        // kept. A span of 4000 adds 2 points and leaves 400 towards the next.
        if (inter.energy < maxEnergy && TimeManger.inter.getLastEnergyTimeSpace > getEnergyTime)
        {
            int timeSpace = TimeManger.inter.getLastEnergyTimeSpace;
            // Writes _energy directly instead of going through the setter, so the setter's clock
            // restart is skipped and the remainder passed below sets the clock instead.
            _energy += timeSpace / getEnergyTime;

            if (_energy > maxEnergy)
            {
                _energy = maxEnergy;
            }

            TimeManger.SaveGetEnergyTime(timeSpace % getEnergyTime);
            Save();
        }
    }

    // 观看视频获取钻石和体力，使用迷题，每天只能看十次视频
    // 每日观看视频次数更新
    public class PlayerNewDayData
    {
        public int videoGetDiamond;      // 获得钻石的次数
        public int videoGetEnergy;       // 获得体力的次数
        public int videoGetMoves;        // 获得迷题的次数

        public int getTotal
        {
            get
            {
                // This sum is what canGetVideoReward compares against 10.
                return videoGetDiamond + videoGetEnergy + videoGetMoves;
            }
        }
    }
}
