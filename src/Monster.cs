using UnityEngine;

/// <summary>
/// A monster, on each monster prefab. BelongType and PuppetOwner mark summoned and turned ones.
/// Each frame a free monster that can move picks the nearest living character of the other side:
/// near enough it attacks with its skill, else it walks a stretch towards it (CommandMoveTo); a
/// puppet with no foe follows its owner.
/// </summary>
public class Monster : Character
{
    public enum M_BelongType
    {
        Normal,
        Puppet,
        Betrayed,
    }

    const float PuppetLifeTime = 20f;       // a hero's puppet falls after this long
    const float FollowDistance = 3f;
    const float MaxMoveStep = 2f;           // the AI looks again after walking this far
    const float DeadBodyTime = 1f;          // the body stays this long before it is removed
    const int CallPuppetSkillId = 2;        // a boss's call at half HP
    const float CallTime = 0.5f;
    const int CallNum = 3;
    const string BetrayEffect = "Betray";

    public int MonsterId;
    public DBC_MONSTER_CFG MonsterConfig;
    public AttackTargetType AttackTarget;
    public M_BelongType BelongType = M_BelongType.Normal;
    public Character PuppetOwner;
    public bool IsCombined = false;

    public Transform root_LeftArm;
    public Transform root_LeftHand;
    public Transform root_RightArm;
    public Transform root_RightHand;
    public Transform root_Neck;

    DBC_SKILL_CFG attackSkill;
    bool dead = false;
    float deadTime;
    bool hasCalled = false;
    float puppetEndTime;

    /// <summary>
    /// Takes a copy of its config row (so a betrayal's defence cut touches only this monster) and
    /// its HP and attack skill; HP grows by a fifth of the row's for each level above 1.
    /// </summary>
    public void Init(int level)
    {
        Level = level;
        MonsterConfig = MonsterGenerator.Instance.getMonsterConfig(MonsterId).Clone();
        MaxHp = MonsterConfig.hp * (1f + 0.2f * (level - 1));
        CurrentHP = MaxHp;
        attackSkill = CommandSkill.GetSkillCfg(MonsterConfig.skill);
    }

    /// <summary>
    /// An enemy of the heroes: it attacks the player side.
    /// </summary>
    public bool IsEnemy()
    {
        return AttackTarget == AttackTargetType.PLAYER;
    }

    public bool IsPuppet()
    {
        return BelongType == M_BelongType.Puppet;
    }

    public override bool IsPlayerSide()
    {
        return AttackTarget == AttackTargetType.MONSTER;
    }

    /// <summary>
    /// A living enemy of its own kind; a boss (one that calls puppets) never turns.
    /// </summary>
    public bool CanBetray()
    {
        return !dead && IsEnemy() && BelongType == M_BelongType.Normal && MonsterConfig.callId < 0;
    }

    /// <summary>
    /// Fights for the heroes from now on, marked by the betrayal effect.
    /// </summary>
    public void Betray()
    {
        BelongType = M_BelongType.Betrayed;
        AttackTarget = AttackTargetType.MONSTER;
        aiManager.Clear();
        GameObject effect = GameGoManager.Instance.GetParticleByName(BetrayEffect);
        if (effect != null)
        {
            effect.transform.parent = transform;
            effect.transform.localPosition = new Vector3(0f, GetHeight(), 0f);
        }
    }

    public void TurnPuppet()
    {
        BelongType = M_BelongType.Puppet;
        AttackTarget = AttackTargetType.MONSTER;
        puppetEndTime = TimeSystem.Instance.GetTimeNow() + PuppetLifeTime;
    }

    /// <summary>
    /// mType of the wave row: 1 an elite (twice the HP, a little bigger), 2 a boss (four times).
    /// </summary>
    public void NewTypeEffect(int mType)
    {
        float hpRate = 1f;
        float scale = 1f;
        if (mType == 1)
        {
            hpRate = 2f;
            scale = 1.2f;
        }
        else if (mType == 2)
        {
            hpRate = 4f;
            scale = 1.5f;
        }
        MaxHp *= hpRate;
        CurrentHP = MaxHp;
        transform.localScale = transform.localScale * scale;
    }

    /// <summary>
    /// Puppets and betrayers of the old hero follow the new one.
    /// </summary>
    public void OnPlayerChange(Character origPlayer, Character newPlayer)
    {
        if (PuppetOwner == origPlayer)
        {
            PuppetOwner = newPlayer;
        }
    }

    /// <summary>
    /// Plays the clip at that Resources path on the monster's own AudioSource, when sound is on.
    /// </summary>
    public void PlayAudioByName(string audioName)
    {
        if (!AudioManager.IsEnableSound())
            return;
        AudioSource source = Utility.addComponent<AudioSource>(gameObject);
        source.clip = Utility.GetAudioClip(audioName);
        source.Play();
    }

    public override float GetAttackPower()
    {
        return MonsterConfig.attack * (1f + 0.1f * (Level - 1));
    }

    public override float GetDefence(bool magic)
    {
        return magic ? MonsterConfig.MagicDefence : MonsterConfig.PhysicsDefence;
    }

    public override void OnHit(float damage, Character attacker, bool magic)
    {
        if (dead)
            return;

        float hpBefore = CurrentHP;
        base.OnHit(damage, attacker, magic);
        if (attacker is Player)
        {
            UIManager.ShowDoubleHit();
            UI_DoubleHit.Instance.ChangeHitNum(RatingSystem.Instance.AddHit());
        }
        CombatEffects.Instance.OnMonsterHit(this, attacker, hpBefore - CurrentHP);
        if (!IsDead())
        {
            aiManager.AddNewCmd(new CommandState(this));
        }
    }

    public override void ReduceHp(float hp)
    {
        base.ReduceHp(hp);
        if (dead)
            return;

        if (IsDead())
        {
            Die();
        }
        else if (!hasCalled && MonsterConfig.callId >= 0 && CurrentHP < MaxHp * 0.5f)
        {
            CallPuppets();
        }
    }

    /// <summary>
    /// A boss at half HP stops and calls its puppets; it then heals, untouchable, while they live
    /// (ZhiZhuWeakness).
    /// </summary>
    void CallPuppets()
    {
        hasCalled = true;
        aiManager.Clear();
        aiManager.AddNewCmd(new WeaknessCallPuppet(CommandSkill.GetSkillCfg(CallPuppetSkillId), this, MonsterConfig.callId, CallTime, AttackTargetType.PLAYER, CallNum));
    }

    /// <summary>
    /// GE_MONSTER_DEAD (not for puppets, which the level does not count) and the drop of a coin,
    /// then the body is removed after a moment.
    /// </summary>
    void Die()
    {
        dead = true;
        deadTime = TimeSystem.Instance.GetTimeNow();
        aiManager.Clear();
        buffManager.Clear();
        StopMove();
        PlayAnimation("Die");
        CombatEffects.Instance.OnMonsterDie(this);
        if (BelongType != M_BelongType.Puppet)
        {
            CEventSystem.Instance.PushEvent(GAME_EVENT_ID.GE_MONSTER_DEAD, MonsterId);
            DropGold();
        }
    }

    void DropGold()
    {
        GameObject money = Utility.createGameObject("Model/Jinbi001");
        money.transform.position = transform.position;
        Utility.addComponent<Gold>(money).goldNum = Random.Range(5, 10) * Level;
        Utility.addComponent<LifeTime>(money).MaxLifeTime = 30f;
    }

    protected override void Update()
    {
        if (Utility.SkipTick())
            return;

        float now = TimeSystem.Instance.GetTimeNow();
        if (dead)
        {
            if (now - deadTime >= DeadBodyTime)
            {
                MonsterGenerator.Instance.DestroyNPC(this);
                Destroy();
            }
            return;
        }
        if (BelongType == M_BelongType.Puppet && IsPlayerSide() && now >= puppetEndTime)
        {
            CurrentHP = 0f;
            Die();
            return;
        }

        base.Update();
        Think();
    }

    void Think()
    {
        // Frozen or stunned (a buff took all its speed), or a boss under its puppets' guard
        // (ZhiZhuWeakness, whose Weakness command starts a frame after the call ends): it does nothing.
        if (!aiManager.IsFree() || buffManager.GetMoveSpeed() <= 0f || GetComponent<ZhiZhuWeakness>() != null)
            return;

        Character target = FindTarget();
        if (target == null)
        {
            if (PuppetOwner != null && !PuppetOwner.IsDead())
            {
                MoveTowards(PuppetOwner.transform.position, FollowDistance);
            }
            return;
        }

        float range = attackSkill != null ? attackSkill.range : 1f;
        if (MoveTowards(target.transform.position, range * 0.8f))
            return;

        FaceTo(target.transform.position);
        if (attackSkill != null && IsSkillReady(attackSkill))
        {
            aiManager.AddNewCmd(new CommandSkill(attackSkill, this));
        }
    }

    /// <summary>
    /// Starts a walk of at most MaxMoveStep towards pos when farther than stopDistance; false when
    /// already near enough.
    /// </summary>
    bool MoveTowards(Vector3 pos, float stopDistance)
    {
        Vector3 dir = pos - transform.position;
        dir.y = 0f;
        float dist = dir.magnitude;
        if (dist <= stopDistance)
            return false;

        float step = Mathf.Min(dist - stopDistance * 0.5f, MaxMoveStep);
        aiManager.AddNewCmd(new CommandMoveTo(this, transform.position + dir / dist * step));
        return true;
    }

    /// <summary>
    /// The nearest living character of the other side: for an enemy the current hero or a puppet
    /// or betrayer, for those the enemies.
    /// </summary>
    Character FindTarget()
    {
        Character best = null;
        float bestDis = float.MaxValue;
        if (IsEnemy())
        {
            Player player = PlayerManager.Instance.CurrentPlayer;
            if (player != null && !player.IsDead())
            {
                best = player;
                bestDis = (player.transform.position - transform.position).sqrMagnitude;
            }
        }
        foreach (Monster monster in MonsterGenerator.Instance.getAllNpc())
        {
            if (monster == this || monster.IsPlayerSide() == IsPlayerSide() || monster.IsDead())
                continue;

            float dis = (monster.transform.position - transform.position).sqrMagnitude;
            if (dis < bestDis)
            {
                best = monster;
                bestDis = dis;
            }
        }
        return best;
    }

    /// <summary>
    /// Removes the monster's object (end of frame). The caller drops it from MonsterGenerator.
    /// </summary>
    public void Destroy()
    {
        CombatEffects.Instance.OnMonsterRemoved(this);
        Object.Destroy(gameObject);
    }
}
