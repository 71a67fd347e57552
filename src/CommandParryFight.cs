/*
 * Skill that makes its user invincible from construction until Release and slows time to 0.3 while
 * it runs, unless bullet time is already playing. It also attaches a "ParryFight" effect to the
 * user. Release sets time scale back to 1 under the same bullet-time check, destroys the effect
 * and clears invincibility.
 */
using UnityEngine;

/// <summary>
/// 连续格挡后可以使用的主动技能
/// </summary>
public class CommandParryFight : CommandSkill
{
    const int MaxBulletTime = 9999;
    GameObject particle;

    public CommandParryFight(DBC_SKILL_CFG skill, Character me) : 
        base(skill, me)
    { 
        // Set in the constructor, so invincibility begins before Init runs.
        me.Invincible = true;
    }

    public override void Init()
    {
        base.Init();
        //开启子弹时间
        if (!BulletTimeSystem.Instance.IsPlaying)
        {
            Time.timeScale = 0.3f;
        }

        particle = GameGoManager.Instance.GenerateEffect("ParryFight", Me.transform, Vector3.zero, 10f);
        particle.AddComponent<PlayParticleNormalSpeed>();
    }
    public override void Tick()
    {
        base.Tick();
    }

    public override void Release()
    {
        base.Release();
        if (!BulletTimeSystem.Instance.IsPlaying)
        {
            Time.timeScale = 1f;
        }
        if (particle != null)
        {
            particle.SetActive(false);
            UnityEngine.GameObject.Destroy(particle);
        }
        Me.Invincible = false;
    }
}
