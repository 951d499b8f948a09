/*
 * Wraps a particle system and an animation that stay hidden until Play shows the object and
 * restarts both from the beginning; Hide deactivates the object again.
 */
using UnityEngine;

//粒子特效
public class Run_Effect : MonoBehaviour
{
    ParticleSystem particle;        // 粒子
    new Animation animation;        //动画
    public float showTime = 1f;

    /// <summary>
    /// 初始化
    /// </summary>
    void Start()
    {
        gameObject.SetActive(false);
        particle = GetComponent<ParticleSystem>();
        animation = GetComponent<Animation>();
    }

    void Update()
    {

    }

    /// <summary>
    /// 播放
    /// </summary>
    public void Play()
    {
        gameObject.SetActive(true);

        if (particle != null)
        {
            // Clear drops leftover particles so each Play starts from an empty system.
            particle.Clear();
            particle.Play();
        }

        if (animation != null)
        {
            animation.Play();
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
