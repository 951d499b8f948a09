/*
 * Turns Run_Player actions into Animator parameter changes and state plays. Run_Player calls Play
 * directly for runs, lane moves, jumps, slides and death. Awake subscribes to the player's
 * falling, landing and prop events, so it needs Run_Player on the same object and an Animator on
 * that object or a child. Play records the chosen type and the time, and Update uses them to end
 * the jump pose 0.3 s after a jump.
 */
using UnityEngine;
using System;

/// <summary>
/// 玩家Animator
/// </summary>
public class Run_PlayerAnimator : MonoBehaviour
{
    public enum AnimationType
    {
        /// <summary>
        /// 待机
        /// </summary>
        idle,
        /// <summary>
        /// 奔跑
        /// </summary>
        run,
        /// <summary>
        /// 左移
        /// </summary>
        leftMove,
        /// <summary>
        /// 右移
        /// </summary>
        rightMove,
        /// <summary>
        /// 上跳
        /// </summary>
        jumpUp,
        /// <summary>
        /// 下跳
        /// </summary>
        jumpDown,
        /// <summary>
        /// 低头移动
        /// </summary>
        downMove,
        /// <summary>
        /// 解除低头
        /// </summary>
        cancelDown,
        /// <summary>
        /// 死亡
        /// </summary>
        death,
    }
    /// <summary>
    /// 控制器
    /// </summary>
    public RuntimeAnimatorController animatorController;
    /// <summary>
    /// 动画器
    /// </summary>
    private Animator animator;
    /// <summary>
    /// 玩家
    /// </summary>
    private Run_Player player;
    /// <summary>
    /// The time of the last Play call, paired with animationType.
    /// </summary>
    private float time;
    /// <summary>
    /// 动画类型
    /// </summary>
    private AnimationType animationType;

    void Awake()
    {
        animator = GetComponentInChildren<Animator>();

        player = GetComponent<Run_Player>();

        if (animator != null)
        {
            animator.runtimeAnimatorController = animatorController;
        }

        player.onFalling += OnFalling;
        player.onGrounded += OnGrounded;
        player.onPropsGet += OnPropsGet;
        player.onPropsEffectStop += OnPropsStop;

    }

    void Start()
    {

    }

    void Update()
    {
        switch (animationType)
        {
            case AnimationType.idle:
                break;
            case AnimationType.run:
                break;
            case AnimationType.leftMove:
                break;
            case AnimationType.rightMove:
                break;
            case AnimationType.jumpUp:
                // 0.3 s after a jump starts, the type moves through jumpDown, which changes no
                // parameter, to run, which sets the Run bool; this also stops the check from
                // firing again.
                if (Time.time - time > 0.3f)
                {
                    Play(AnimationType.jumpDown);
                    Play(AnimationType.run);
                }
                break;
            case AnimationType.jumpDown:
                break;
            case AnimationType.downMove:
                break;
        }
    }

    /// <summary>
    /// 播放动画
    /// </summary>
    public void Play(AnimationType type)
    {
        switch (type)
        {
            case AnimationType.idle:

                break;

            case AnimationType.run:

                animator.SetBool("Run", true);

                break;
            case AnimationType.leftMove:

                // Side-step clips play only on the ground, but the type and time are still
                // recorded below.
                if (player.isGrounded)
                {
                    animator.Play("LeftMove");
                }

                break;
            case AnimationType.rightMove:

                if (player.isGrounded)
                {
                    animator.Play("RightMove");
                }

                break;
            case AnimationType.jumpUp:

                int index = UnityEngine.Random.Range(0, 1);
                animator.SetInteger("JumpID", index);

                animator.SetTrigger("Jump");

                break;
            case AnimationType.jumpDown:

                break;
            case AnimationType.downMove:

                animator.SetBool("Down", true);

                animator.Play("DownMove");

                break;
            case AnimationType.cancelDown:

                animator.SetBool("Down", false);

                break;
            case AnimationType.death:
                animator.Play("death");
                break;
        }
        // Recorded for every call, including types that change nothing on the Animator.
        animationType = type;
        time = Time.time;
    }

    public void PlayMagnet()
    {
        // Layer 1 is faded fully in while the magnet effect runs; StopMagnet sets its weight back
        // to 0.
        animator.SetLayerWeight(1, 1f);
    }

    public void StopMagnet()
    {
        animator.SetLayerWeight(1, 0f);
    }

    void OnFalling()
    {
        animator.SetTrigger("OnFalling");
    }

    void OnGrounded()
    {
        animator.SetTrigger("OnGround");
    }

    /// <summary>
    /// JetCans reuses the falling trigger, while Superman jumps straight to its state.
    /// </summary>
    void OnPropsGet(Run_PropsType getType)
    {
        switch (getType)
        {
            case Run_PropsType.JetCans:
                animator.SetTrigger("OnFalling");
                break;
            case Run_PropsType.Superman:
                animator.Play("Superman");
                break;
        }
    }

    /// <summary>
    /// Both flight effects end by firing the falling trigger, matching the drop back to the road.
    /// </summary>
    void OnPropsStop(Run_PropsType getType)
    {
        switch (getType)
        {
            case Run_PropsType.JetCans:
                animator.SetTrigger("OnFalling");
                break;
            case Run_PropsType.Superman:
                animator.SetTrigger("OnFalling");
                break;
        }
    }
}
