using UnityEngine;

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

    protected virtual void Awake()
    {
        if (MyAnimator == null)
        {
            MyAnimator = GetComponentInChildren<Animator>();
        }
        aiManager = new AIManager(this);
        buffManager = new BuffManager();
        buffManager.Me = this;
    }

    protected virtual void Update()
    {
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

    public virtual float GetHeight()
    {
        return 0f;
    }

    public virtual Vector3 getRealPosition()
    {
        return transform.position;
    }

    public virtual void RePath(Vector3 targetPos, float stopDistance)
    {
    }

    public virtual void StopMove()
    {
    }

    public virtual void ApplyAttackSpeed()
    {
    }
}
