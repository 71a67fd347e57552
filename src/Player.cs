using UnityEngine;

/// <summary>
/// A hero. Each skill method casts that hero's skill, by the id the save (GameBaseInfo) holds for
/// it, as a command of its AIManager. The finger walks the current hero while no command runs.
/// </summary>
public class Player : Character
{
    const float ComboTime = 1f;             // a common attack this soon after the last one goes on with the combo
    const float FaceRange = 15f;            // faceBestMonster turns only to monsters this near
    const int PuppetMonsterId = 3;          // the summoner's puppet in DBC_MONSTER_CFG
    const float PuppetCallTime = 0.5f;

    public PlayerType RoleType = PlayerType.NONE;
    public bool OutOfControl = false;
    public PlayerAttribute Attr;

    int comboIndex = 0;
    float lastCommonTime = -100f;
    Vector3 walkDir = Vector3.zero;
    bool walking = false;
    bool dead = false;

    /// <summary>
    /// Takes the hero's totals (base plus equipment) with full HP and MP.
    /// </summary>
    public void InitAttribute(PlayerAttribute attr)
    {
        Attr = attr;
        Level = attr.Level;
        MaxHp = attr.Hp;
        CurrentHP = MaxHp;
        MaxMp = attr.Mp;
        CurrentMP = MaxMp;
    }

    protected override void Update()
    {
        if (Utility.SkipTick())
            return;

        base.Update();
        // A relive gives HP back to a fallen hero.
        if (dead && CurrentHP > 0f)
        {
            Revive();
        }
        if (this == PlayerManager.Instance.CurrentPlayer)
        {
            BulletTimeSystem.Instance.Tick();
            // While the attack button is held, the common attack goes on each time it ends.
            if (aiManager.IsFree() && UI_InGameUI.Instance != null && UI_InGameUI.Instance.IsContinueCommonSkill)
            {
                UI_InGameUI.Instance.SpellCommonSkill();
            }
            UpdateWalk();
        }
    }

    #region 移动
    /// <summary>
    /// Walks in dir (world, horizontal) from now on; zero stops.
    /// </summary>
    public void Walk(Vector3 dir)
    {
        walkDir = dir;
        walkDir.y = 0f;
        if (walkDir.sqrMagnitude > 0f)
        {
            walkDir.Normalize();
        }
    }

    void UpdateWalk()
    {
        bool canWalk = walkDir.sqrMagnitude > 0f && !OutOfControl && aiManager.IsFree();
        if (canWalk)
        {
            walking = true;
            RePath(transform.position + walkDir, 0f);
        }
        else if (walking)
        {
            walking = false;
            StopMove();
        }
    }
    #endregion

    #region 受击与死亡
    public override float GetAttackPower()
    {
        if (Attr == null)
            return 0f;
        if (!Utility.Probability(Attr.HitRate))
            return 0f;

        float power = Random.Range(Attr.AttackMin, Attr.AttackMax + 1);
        if (Utility.Probability(Attr.CriHitRate))
        {
            power *= 2f;
        }
        return power;
    }

    public override float GetDefence(bool magic)
    {
        return Attr != null ? Attr.Defence : 0f;
    }

    /// <summary>
    /// The parry stance blocks the hit; otherwise the hero may dodge it (MissRate), takes it
    /// (counted as damage taken) and reacts.
    /// </summary>
    public override void OnHit(float damage, Character attacker, bool magic)
    {
        if (dead)
            return;

        CommandParry parry = aiManager.GetCurrentCmd() as CommandParry;
        if (parry != null && !parry.Finish)
        {
            parry.Block(attacker);
            return;
        }
        if (Invincible || (Attr != null && Utility.Probability(Attr.MissRate)))
            return;

        float hpBefore = CurrentHP;
        base.OnHit(damage, attacker, magic);
        RatingSystem.Instance.AddHitDamage(hpBefore - CurrentHP);
        if (!IsDead())
        {
            aiManager.AddNewCmd(new CommandState(this));
        }
    }

    public override void ReduceHp(float hp)
    {
        base.ReduceHp(hp);
        PushBloodWarning();
        if (!dead && IsDead())
        {
            Die();
        }
    }

    public override void AddHp(float hp)
    {
        base.AddHp(hp);
        PushBloodWarning();
    }

    public void PushBloodWarning()
    {
        float ratio = MaxHp > 0f ? CurrentHP / MaxHp : 0f;
        CEventSystem.Instance.PushEvent(GAME_EVENT_ID.GE_SHOW_BLOODWARNING, ratio.ToString());
    }

    void Die()
    {
        dead = true;
        OutOfControl = true;
        walkDir = Vector3.zero;
        aiManager.Clear();
        StopMove();
        PlayAnimation("Die");
        PlayerManager.Instance.OnPlayerDead(this);
    }

    void Revive()
    {
        dead = false;
        OutOfControl = false;
        PlayAnimation("Idle");
        PushBloodWarning();
    }
    #endregion

    #region 技能
    /// <summary>
    /// Turns to the nearest living enemy, if one is near.
    /// </summary>
    public void faceBestMonster()
    {
        Monster monster = MonsterGenerator.Instance.getNearestMonster(transform.position);
        if (monster != null && (monster.transform.position - transform.position).sqrMagnitude < FaceRange * FaceRange)
        {
            FaceTo(monster.transform.position);
        }
    }

    GameBaseInfo Infos
    {
        get { return GameInfoManager.Instance.Infos; }
    }

    bool Cast(CommandBase cmd)
    {
        if (OutOfControl || IsDead())
            return false;
        return aiManager.AddNewCmd(cmd);
    }

    void CastSkill(int skillId)
    {
        faceBestMonster();
        Cast(new CommandSkill(CommandSkill.GetSkillCfg(skillId), this));
    }

    /// <summary>
    /// The common attack goes through the combo steps while each press comes within ComboTime of
    /// the last one, else starts again at the first.
    /// </summary>
    void CastCombo(params int[] skillIds)
    {
        float now = TimeSystem.Instance.GetTimeNow();
        int index = now - lastCommonTime <= ComboTime ? (comboIndex + 1) % skillIds.Length : 0;
        if (Cast(new CommandSkill(CommandSkill.GetSkillCfg(skillIds[index]), this)))
        {
            comboIndex = index;
            lastCommonTime = now;
        }
    }

    public void WarriorAttack()
    {
        CastCombo(Infos.W_Skill_Common01, Infos.W_Skill_Common02, Infos.W_Skill_Common03, Infos.W_Skill_Common04);
    }

    public void WarriorChongZhuang()
    {
        CastSkill(Infos.W_Skill_Crash);
    }

    public void WarriorRotationAttack()
    {
        CastSkill(Infos.W_Skill_Rotation);
    }

    public void WarriorParry()
    {
        Cast(new CommandParry(CommandSkill.GetSkillCfg(Infos.W_Skill_Parry), this));
    }

    public void WizardAttackCommon()
    {
        CastSkill(Infos.Wi_Skill_Common);
    }

    public void WizardAttackIcicle()
    {
        CastSkill(Infos.Wi_Skill_Icicle);
    }

    /// <summary>
    /// Starts the beam, or stops it when it burns.
    /// </summary>
    public void WizardAttackLaser()
    {
        if (aiManager.GetCurrentCmd() is CommandLaser)
        {
            aiManager.Clear();
            return;
        }
        faceBestMonster();
        Cast(new CommandLaser(CommandSkill.GetSkillCfg(Infos.Wi_Skill_Laser), this));
    }

    public void WizardAttackThunder()
    {
        CastSkill(Infos.Wi_Skill_FireRain);
    }

    public void SummonerAttack()
    {
        CastCombo(Infos.S_Skill_Common01, Infos.S_Skill_Common02, Infos.S_Skill_Common03, Infos.S_Skill_Common04);
    }

    public void SummonerPuppet()
    {
        Cast(new CallPuppet(CommandSkill.GetSkillCfg(Infos.S_Skill_CallPuppet), this, PuppetMonsterId, PuppetCallTime, AttackTargetType.MONSTER));
    }

    public void SummonerTrap()
    {
        Cast(new TrapCommand(CommandSkill.GetSkillCfg(Infos.S_Skill_Trap), this));
    }

    public void SummonerBetray()
    {
        DBC_SKILL_CFG cfg = CommandSkill.GetSkillCfg(Infos.S_Skill_Betray);
        Cast(new BetrayCommand(cfg, this, cfg.range));
    }

    public void BoxerAttack()
    {
        CastCombo(Infos.B_Skill_Common01, Infos.B_Skill_Common02, Infos.B_Skill_Common03);
    }

    public void BoxerHengSao()
    {
        CastSkill(Infos.B_Skill_HengSao);
    }

    public void BoxerKuaiQuan()
    {
        CastSkill(Infos.B_Skill_KuaiQuan);
    }

    public void BoxerZhenDi()
    {
        CastSkill(Infos.B_Skill_ZhenDi);
    }

    /// <summary>
    /// A dodge roll in dir: the wizard blinks (CommandWizardRoll), the others roll with their roll
    /// skill.
    /// </summary>
    public void Roll(Vector3 dir)
    {
        if (OutOfControl || IsDead())
            return;

        FaceTo(transform.position + dir);
        switch (RoleType)
        {
            case PlayerType.WIZARD:
                Cast(new CommandWizardRoll(this));
                break;
            case PlayerType.SUMMONER:
                Cast(new WizardRollSkill(CommandSkill.GetSkillCfg(Infos.S_Roll), this));
                break;
            case PlayerType.WARRIOR:
                Cast(new CommandSkill(CommandSkill.GetSkillCfg(Infos.W_Roll), this));
                break;
            case PlayerType.BOXER:
                Cast(new CommandSkill(CommandSkill.GetSkillCfg(Infos.B_Roll), this));
                break;
        }
    }
    #endregion
}
