using UnityEngine;

/// <summary>
/// 障碍物
/// </summary>
public class Run_Obstacle : Run_GameObject {

    /// <summary>
    /// 玩家可跳跃经过障碍物
    /// </summary>
    public bool jumpPass;
    /// <summary>
    /// 玩家可向左跳跃经过障碍物
    /// </summary>
    public bool leftMovePass;
    /// <summary>
    /// 玩家可向右跳跃经过障碍物
    /// </summary>
    public bool rightMovePass;
    /// <summary>
    /// 玩家可低身经过障碍物
    /// </summary>
    public bool downPass;

    void Start () {
	
	}
	
	void Update () {
	
	}
}
