/*
 * Keeps a moving window of road segments around the player. Start places one random start road.
 * Each frame, Update appends a follow-on road to the newest segment once the player is under 50
 * units from that segment's start point. It destroys the oldest segment once the player is more
 * than 50 units past its end point, so at most one segment is added and one removed per frame.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// 加载、卸载加载跑道
/// </summary>
public class Run_LoadRoad : MonoBehaviour {

    public Run_RoadManger roadManger;

    public float loadValue;

    List<InSceneRoad> inSceneRoad = new List<InSceneRoad>();

    void Start()
    {
        Run_Road startRoad = roadManger.GetRandomStartRoad();

        AddRoad(startRoad);
    }

	void Update () {

        // The list runs oldest first and newest last, and it must hold at least one road, which
        // Start provides.
        Run_Road startRoad = inSceneRoad[inSceneRoad.Count - 1].road;
        Run_Road endRoad = inSceneRoad[0].road;

        if (startRoad != null)
        {
            float endZ = startRoad.startPoints.z;

            float distance = endZ - Run_GameManger.instance.getPlayer.transform.position.z;

            if (distance < 50f)
            {
                AddRoad(startRoad.GetRandomNextRoad());
            }
        }

        if (endRoad != null)
        {
            float nowZ = Run_GameManger.instance.getPlayer.transform.position.z;

            float endZ = endRoad.endPoints.z;

            float distance = nowZ - endZ;

            if (distance > 50f)
            {
                inSceneRoad.RemoveAt(0);

                HideRoad(endRoad);
            }
        }

	}

    /// <summary>
    /// 增加一个跑道
    /// </summary>
    Run_Road AddRoad(Run_Road assetRoad)
    {
        InSceneRoad sceneRoad = new InSceneRoad();
        sceneRoad.assetRoad = assetRoad;
        GameObject go = GameObject.Instantiate(assetRoad.gameObject, Vector3.zero, Quaternion.identity) as GameObject;
        go.name = assetRoad.name;
        Run_Road road = go.GetComponent<Run_Road>();
        sceneRoad.road = road;
        if (inSceneRoad.Count > 0)
        {
            // Later instances are handed the previous newest segment through Bridge; only the
            // first is placed directly, at z -4.5.
            road.Bridge(inSceneRoad[inSceneRoad.Count - 1].road);
        }else
        {
            road.transform.position = new Vector3(0f, 0f, -4.5f);
        }
        road.Init(loadValue);
        inSceneRoad.Add(sceneRoad);

        // Each road's Init receives the value from before this increment: starting from 0, roads
        // get 0, 0.15, 0.3 and so on.
        loadValue += 0.15f;

        return road;
    }

    /// <summary>
    /// 隐藏道路
    /// </summary>
    void HideRoad(Run_Road hideRoad)
    {

        hideRoad.HideBackground();

        hideRoad.HideItems();

        GameObject.Destroy(hideRoad.gameObject);

    }



    public class InSceneRoad
    {
        public Run_Road assetRoad;

        public Run_Road road;
    }


}
