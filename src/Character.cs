using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The shared base of heroes and monsters: HP and MP, level, commands and buffs.
/// </summary>
public class Character : MonoBehaviour
{
    public int Level = 1;
    public float MaxHp;
    public float CurrentHP;
    public float MaxMp;
    public float CurrentMP;
    public float MoveSpeed;
    public bool Invincible = false;
    public Animator MyAnimator;

    public AIManager aiManager;
    public BuffManager buffManager;

    /// <summary>
    /// Game time at which each skill (by id) may be cast again.
    /// </summary>
    Dictionary<int, float> skillReadyTimes = new Dictionary<int, float>();

    protected virtual void Awake()
    {
        if (MyAnimator == null)
        {
            MyAnimator = GetComponentInChildren<Animator>();
        }
        aiManager = new AIManager();
        buffManager = new BuffManager();
        buffManager.Me = this;
    }

    protected virtual void Update()
    {
        if (Utility.SkipTick())
            return;

        aiManager.Tick();
        buffManager.Tick();
    }

    public virtual void AddHp(float hp)
    {
        CurrentHP = Mathf.Min(MaxHp, CurrentHP + hp);
    }

    /// <summary>
    /// Does nothing while Invincible.
    /// </summary>
    public virtual void ReduceHp(float hp)
    {
        if (Invincible)
            return;

        CurrentHP = Mathf.Max(0f, CurrentHP - hp);
    }

    public virtual void AddMp(float mp)
    {
        CurrentMP = Mathf.Min(MaxMp, CurrentMP + mp);
    }

    public virtual bool IsDead()
    {
        return CurrentHP <= 0f;
    }

    public virtual float GetMoveSpeed()
    {
        return MoveSpeed;
    }

    /// <summary>
    /// The height of the character's collider (buff particles sit on top of it).
    /// </summary>
    public virtual float GetHeight()
    {
        Collider col = collider;
        return col != null ? col.bounds.size.y : 0f;
    }

    public virtual Vector3 getRealPosition()
    {
        return transform.position;
    }

    /// <summary>
    /// Walks towards targetPos through the NavMeshAgent at the move speed its buffs allow, stopping
    /// stopDistance short of it.
    /// </summary>
    public virtual void RePath(Vector3 targetPos, float stopDistance)
    {
        NavMeshAgent agent = GetComponent<NavMeshAgent>();
        if (agent == null)
            return;

        agent.speed = buffManager.GetMoveSpeed();
        agent.stoppingDistance = stopDistance;
        agent.SetDestination(targetPos);
        if (MyAnimator != null)
            MyAnimator.SetBool("Run", true);
    }

    public virtual void StopMove()
    {
        NavMeshAgent agent = GetComponent<NavMeshAgent>();
        if (agent != null)
            agent.Stop();
        if (MyAnimator != null)
            MyAnimator.SetBool("Run", false);
    }

    /// <summary>
    /// Puts the animation speed back to normal after a buff changed it.
    /// </summary>
    public virtual void ApplyAttackSpeed()
    {
        if (MyAnimator != null)
            MyAnimator.speed = 1f;
    }

    /// <summary>
    /// Turns the character (about the vertical axis) to look at pos.
    /// </summary>
    public void FaceTo(Vector3 pos)
    {
        Vector3 dir = pos - transform.position;
        dir.y = 0f;
        if (dir.sqrMagnitude > 0.0001f)
            transform.rotation = Quaternion.LookRotation(dir);
    }

    public void PlayAnimation(string aniName)
    {
        if (MyAnimator != null && !string.IsNullOrEmpty(aniName))
            MyAnimator.CrossFade(aniName, 0.1f, 0, 0f);
    }

    public bool IsSkillReady(DBC_SKILL_CFG skill)
    {
        float readyTime;
        return !skillReadyTimes.TryGetValue(skill.id, out readyTime) || TimeSystem.Instance.GetTimeNow() >= readyTime;
    }

    public void StartCoolDown(DBC_SKILL_CFG skill)
    {
        skillReadyTimes[skill.id] = TimeSystem.Instance.GetTimeNow() + skill.coolDown;
    }

    /// <summary>
    /// Attack power of one hit, before the skill's damage factor and the target's defence.
    /// </summary>
    public virtual float GetAttackPower()
    {
        return 0f;
    }

    /// <summary>
    /// Defence against a hit of the given kind (magic or physical).
    /// </summary>
    public virtual float GetDefence(bool magic)
    {
        return 0f;
    }

    /// <summary>
    /// Whether this character fights on the heroes' side (heroes, their puppets and betrayers).
    /// </summary>
    public virtual bool IsPlayerSide()
    {
        return true;
    }

    /// <summary>
    /// A hit of a skill: the damage is reduced by the defence (100 defence halves it) and taken.
    /// </summary>
    public virtual void OnHit(float damage, Character attacker, bool magic)
    {
        if (IsDead())
            return;

        float defence = GetDefence(magic);
        ReduceHp(damage * 100f / (100f + Mathf.Max(0f, defence)));
    }
}
