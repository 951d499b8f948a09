/*
 * Makes this rider play its jumpUp animation whenever the main player jumps, by subscribing to the
 * player's onJump in Start.
 */
using UnityEngine;

//滑板运动员
public class Run_AIPlayer : MonoBehaviour
{
    Run_PlayerAnimator playerAnimator;
    
    /// <summary>
    /// 初始化
    /// </summary>
    void Start()
    {
        playerAnimator = GetComponent<Run_PlayerAnimator>();
        Run_GameManger.instance.getPlayer.onJump += OnJump;
    }

    void Update()
    {

    }

    /// <summary>
    /// 跳动时滑板车手动作的变化
    /// </summary>
    public void OnJump()
    {
        playerAnimator.Play(Run_PlayerAnimator.AnimationType.jumpUp);
    }
}
