/*
 * Holds run data: a serializable group of points-data entries with a float value, and the gold and
 * score of the current run. The group keeps its list hidden in the Inspector and exposes it only
 * through count, indexed read, add, remove and clear. The ranking score is read from
 * PlayerDataManger.inter.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[System.Serializable]
public class Run_GameObjectPointsDataGroup {

    public float groupValue;
    [SerializeField][HideInInspector]
    private List<Run_GameObjectPointsData> pointsDatas=new List<Run_GameObjectPointsData>();

    public int pointsCount
    {
        get { return pointsDatas.Count; }
    }

  public Run_GameObjectPointsData GetPointsData(int index)
    {
        // An index at or past the count yields null instead of throwing.
        if (index < pointsCount)
        {
            return pointsDatas[index];
        }
        return null;
    }

    public void AddPointsData(Run_GameObjectPointsData addData)
    {
        // The Contains check makes a repeated add of the same entry a no-op.
        if (!pointsDatas.Contains(addData))
        {
            pointsDatas.Add(addData);
        }
    }

    public void RemovePointsData(Run_GameObjectPointsData removeData)
    {
        if (pointsDatas.Contains(removeData))
        {
            pointsDatas.Remove(removeData);
        }
    }

    public void ClearPointsData()
    {
        pointsDatas.Clear();
    }

}

public class Run_GamingData {

    private int gold;
    private int score;

    public int getGold
    {
        get { return gold; }
        set { gold = value; }
    }

    public int getScore
    {
        get { return score; }
        set { score = value; }
    }

    public int GetRankingScore(int ranking)
    {
        return PlayerDataManger.inter.GetScoreFromRank(ranking);
    }

}
