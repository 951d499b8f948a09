/*
 * Checks the saved player data held by PlayerDataManger.inter, TimeManger.inter and Run_Props:
 * energy clamping and refill, the rank table, the daily video limit, close-time day detection,
 * frame time and prop level prices. Each test inherits GameTest's constructor, so it starts from
 * an emptied PlayerPrefs file. It then writes PlayerPrefs keys directly to set up a case, or reads
 * them to see what the managers saved. The refill and time-span tests seed "LastGetEnergyTime"
 * through SetEnergyClock before calling TimeManger.inter.Init, so Init sees a clock that many
 * seconds old.
 */
using System;
using System.Reflection;
using UnityEngine;
using Xunit;

public class PlayerDataTests : GameTest
{
    /// <summary>
    /// Writes a time secondsAgo before now to "LastGetEnergyTime" in DateTime's default string form
    /// and returns that exact string, so a test can tell whether later code overwrote it.
    /// </summary>
    static string SetEnergyClock(int secondsAgo)
    {
        string saved = DateTime.Now.AddSeconds(-secondsAgo).ToString();
        PlayerPrefs.SetString("LastGetEnergyTime", saved);
        return saved;
    }

    [Fact]
    public void EnergyIsClampedToZeroToFive()
    {
        PlayerDataManger data = PlayerDataManger.inter;
        // 9 and -3 lie outside the 0 to 5 range the test expects the setter to keep, so they read
        // back as 5 and 0.
        data.energy = 9;
        Assert.Equal(5, data.energy);
        data.energy = -3;
        Assert.Equal(0, data.energy);
    }

    [Fact]
    public void AssignedDiamondGoldAndEnergyAreSavedAsSet()
    {
        PlayerDataManger data = PlayerDataManger.inter;
        data.diamond = 10;
        Assert.Equal(10, PlayerPrefs.GetInt("PlayerDiamond"));
        data.gold = 20;
        Assert.Equal(20, PlayerPrefs.GetInt("PlayerGold"));
        data.energy = 3;
        Assert.Equal(3, PlayerPrefs.GetInt("PlayerEnergy"));
    }

    [Fact]
    public void GainingOrSpendingFromFullRestartsTheRefillClockButSpendingBelowFullKeepsIt()
    {
        PlayerDataManger data = PlayerDataManger.inter;
        // Each case starts from a clock 600 seconds old. Setting 5 (full), or dropping from full
        // to 4, must write a new time. Going from 4 to 3 must leave the saved string untouched.
        string old = SetEnergyClock(600);
        data.energy = 5;
        Assert.NotEqual(old, PlayerPrefs.GetString("LastGetEnergyTime"));
        old = SetEnergyClock(600);
        data.energy = 4;
        Assert.NotEqual(old, PlayerPrefs.GetString("LastGetEnergyTime"));
        old = SetEnergyClock(600);
        data.energy = 3;
        Assert.Equal(old, PlayerPrefs.GetString("LastGetEnergyTime"));
    }

    [Fact]
    public void RefillAddsOneEnergyPer1800SecondsAndRestartsTheClockWithTheRemainder()
    {
        // Worked numbers: 3700 seconds hold two whole 1800-second refills (3600), which take
        // energy from 1 to 3. The remaining 100 seconds become the new time span, with one second
        // of slack for the time between SetEnergyClock and Init.
        PlayerDataManger.inter.energy = 1;
        SetEnergyClock(3700);
        TimeManger.inter.Init();
        Host.Step(Frame);
        Assert.Equal(3, PlayerDataManger.inter.energy);
        Assert.InRange(TimeManger.inter.getLastEnergyTimeSpace, 100, 101);
        // A second frame must not refill again, which shows the clock was moved forward by the
        // refills taken rather than left 3700 seconds back.
        Host.Step(Frame);
        Assert.Equal(3, PlayerDataManger.inter.energy);
    }

    [Fact]
    public void RankNeedsAStrictlyHigherScoreAndSavingMovesTheLowerScoresDown()
    {
        PlayerPrefs.SetInt("PlayerRank1", 500);
        PlayerPrefs.SetInt("PlayerRank2", 300);
        PlayerPrefs.SetInt("PlayerRank3", 100);
        PlayerDataManger data = PlayerDataManger.inter;
        // Ranks are 1-based and 0 means no place. 100 only ties the third score and gets 0, while
        // 301 beats 300 but not 500 and gets 2.
        Assert.Equal(0, data.GetRankFromScore(100));
        Assert.Equal(2, data.GetRankFromScore(301));

        // Saving 400 takes second place, moves 300 down to third and drops the old 100.
        // Run_GamingData.GetRankingScore reads the same table 1-based.
        data.SaveRankScore(100);
        data.SaveRankScore(400);
        Assert.Equal(new[] { 500, 400, 300 }, data.rankScore);
        Assert.Equal(300, PlayerPrefs.GetInt("PlayerRank3"));
        Assert.Equal(500, new Run_GamingData().GetRankingScore(1));
        Assert.Equal(400, new Run_GamingData().GetRankingScore(2));
    }

    [Fact]
    public void VideoRewardStopsAtTenVideosADay()
    {
        PlayerDataManger.PlayerNewDayData day = PlayerDataManger.inter.playerNewDayData;
        // 4 + 3 + 3 = 10 videos reach the daily limit. Lowering one count brings the total to 9,
        // which allows another reward.
        day.videoGetDiamond = 4;
        day.videoGetEnergy = 3;
        day.videoGetMoves = 3;
        Assert.False(PlayerDataManger.inter.canGetVideoReward);
        day.videoGetMoves = 2;
        Assert.True(PlayerDataManger.inter.canGetVideoReward);
    }

    [Fact]
    public void EnergyTimeSpaceCountsWholeSecondsSinceTheSavedTime()
    {
        SetEnergyClock(90);
        TimeManger.inter.Init();
        Assert.InRange(TimeManger.inter.getLastEnergyTimeSpace, 90, 91);
        TimeManger.SaveGetEnergyTime();
        Assert.Equal(0, TimeManger.inter.getLastEnergyTimeSpace);
    }

    [Fact]
    public void CloseTimeIsSavedWithItsDateOnPauseAndOnlyAnEarlierDayIsANewDay()
    {
        // _isNewDay is a private static field, so it would otherwise carry its value over from
        // earlier tests; reflection clears it first.
        typeof(TimeManger).GetField("_isNewDay", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        // A close time from today is not a new day. Init also empties the saved string, and a
        // pause writes today's date back into it.
        PlayerPrefs.SetString("LastCloseAppTime", DateTime.Today.ToString());
        TimeManger.inter.Init();
        Assert.False(TimeManger.isNewDay);
        Assert.Equal("", PlayerPrefs.GetString("LastCloseAppTime"));
        Host.Raise("OnApplicationPause", true);
        Assert.StartsWith(DateTime.Today.ToShortDateString(), PlayerPrefs.GetString("LastCloseAppTime"));

        // Host.Reset comes before the second Init. A close time one day back must then make
        // isNewDay true.
        Host.Reset();
        PlayerPrefs.SetString("LastCloseAppTime", DateTime.Now.AddDays(-1).ToString());
        TimeManger.inter.Init();
        Assert.True(TimeManger.isNewDay);
    }

    [Fact]
    public void FpsTimeIsTheLastFramesDuration()
    {
        TimeManger time = TimeManger.inter;
        // The test expects getFpsTime after Run to be one 1/60 s frame, and after a single 0.1 s
        // Step to be 0.1.
        Host.Run(0.05f);
        Assert.Equal(Frame, time.getFpsTime, 4);
        Host.Step(0.1f);
        Assert.Equal(0.1f, time.getFpsTime, 4);
    }

    [Fact]
    public void PropsPriceRisesBy1500ALevelUntilMaxAtFour()
    {
        // Worked prices: level 0 to 1 costs 2000 and the next 3500 (2000 + 1500). The five further
        // level-ups stop at level 4, where the string is "Max" and the price 0.
        Run_Props magnet = new GameObject("Magnet").AddComponent<Run_Props>();
        Assert.Equal(2000, magnet.LevelUpPrice());
        magnet.LevelUp();
        Assert.Equal("3500", magnet.LevelUpPriceString());
        for (int i = 0; i < 5; i++)
        {
            magnet.LevelUp();
        }
        Assert.Equal(4, magnet.propsLevel);
        Assert.Equal("Max", magnet.LevelUpPriceString());
        Assert.Equal(0, magnet.LevelUpPrice());
    }

    [Fact]
    public void PropsLevelIsSavedUnderTheNameAndLoadedByANamesake()
    {
        // The level is saved under the GameObject name plus "Level", so a second object also named
        // Magnet loads 2 from "MagnetLevel".
        Run_Props magnet = new GameObject("Magnet").AddComponent<Run_Props>();
        magnet.LevelUp();
        magnet.LevelUp();
        Assert.Equal(2, PlayerPrefs.GetInt("MagnetLevel"));
        Run_Props other = new GameObject("Magnet").AddComponent<Run_Props>();
        other.Load();
        Assert.Equal(2, other.propsLevel);
    }
}
