using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A command that casts one skill from the skill table: the caster spends the skill's MP, plays its
/// animation and moves its moveDistance forward over the duration; at hitTime every target within
/// range and inside the angle (degrees, centred on the caster's forward) takes damage (the skill's
/// factor times the caster's attack power) and the skill's buff; it ends after its duration. Range
/// and angle are taken from where the caster began, the range growing by the way moved since, so a
/// charge hits what lies in front of it along its path.
/// </summary>
public class CommandSkill : CommandBase
{
    public DBC_SKILL_CFG SkillCfg;
    protected bool hasHit = false;
    Vector3 startPos;

    public CommandSkill(DBC_SKILL_CFG skill, Character me)
        : base(me)
    {
        SkillCfg = skill;
    }

    public static DBC_SKILL_CFG GetSkillCfg(int skillId)
    {
        return DBSystem.CDataBaseSystem.Instance.GetDataBase((int)DataBaseType.DBC_SKILL).Search_Index_EQU<DBC_SKILL_CFG>(skillId);
    }

    /// <summary>
    /// A skill that is missing, still cooling down, or costs more MP than the caster has ends at once.
    /// </summary>
    public override void Init()
    {
        startTime = TimeSystem.Instance.GetTimeNow();
        startPos = Me.transform.position;
        if (SkillCfg == null || !Me.IsSkillReady(SkillCfg) || Me.CurrentMP < SkillCfg.mp)
        {
            Finish = true;
            return;
        }
        Me.CurrentMP -= SkillCfg.mp;
        Me.StartCoolDown(SkillCfg);
        Me.StopMove();
        Me.PlayAnimation(SkillCfg.aniName);
    }

    public override void Tick()
    {
        costTime = TimeSystem.Instance.GetTimeNow() - startTime;
        if (SkillCfg.moveDistance > 0f && SkillCfg.duration > 0f)
        {
            float step = SkillCfg.moveDistance * TimeSystem.Instance.GetDeltaTime() / SkillCfg.duration;
            Me.transform.position += Me.transform.forward * step;
        }
        if (!hasHit && costTime >= SkillCfg.hitTime)
        {
            hasHit = true;
            HitTargets();
        }
        if (costTime >= SkillCfg.duration)
        {
            Finish = true;
        }
    }

    /// <summary>
    /// Once its hit is dealt, the rest of the skill may be cut short (the next combo step, a hit
    /// reaction).
    /// </summary>
    public override bool EnableBreak()
    {
        return hasHit;
    }

    protected void HitTargets()
    {
        if (SkillCfg.damage <= 0f && SkillCfg.buffId <= 0)
            return;

        foreach (Character target in FindTargets())
        {
            Hit(target);
        }
    }

    /// <summary>
    /// The living characters of the other side within the skill's range and angle.
    /// </summary>
    public List<Character> FindTargets()
    {
        List<Character> result = new List<Character>();
        bool playerSide = Me.IsPlayerSide();
        if (!playerSide)
        {
            Player player = PlayerManager.Instance.CurrentPlayer;
            if (player != null && !player.IsDead() && InRange(player))
            {
                result.Add(player);
            }
        }
        foreach (Monster monster in MonsterGenerator.Instance.getAllNpc())
        {
            if (monster != Me && monster.IsPlayerSide() != playerSide && !monster.IsDead() && InRange(monster))
            {
                result.Add(monster);
            }
        }
        return result;
    }

    bool InRange(Character target)
    {
        Vector3 dir = target.transform.position - startPos;
        dir.y = 0f;
        Vector3 moved = Me.transform.position - startPos;
        moved.y = 0f;
        float dist = dir.magnitude;
        if (dist > SkillCfg.range + moved.magnitude)
            return false;
        if (SkillCfg.angle >= 360f || dist < 0.01f)
            return true;

        Vector3 forward = Me.transform.forward;
        forward.y = 0f;
        forward.Normalize();
        return Vector3.Dot(dir / dist, forward) >= Mathf.Cos(SkillCfg.angle * 0.5f * Mathf.Deg2Rad);
    }

    void Hit(Character target)
    {
        if (SkillCfg.damage > 0f)
        {
            // An attack power of 0 is a miss.
            float power = Me.GetAttackPower();
            if (power <= 0f)
                return;

            target.OnHit(power * SkillCfg.damage, Me, SkillCfg.magic > 0);
            if (Me is Player)
            {
                BulletTimeSystem.Instance.AddEnergy(1f);
            }
        }
        if (SkillCfg.buffId > 0 && !target.IsDead())
        {
            target.buffManager.AddBuff(SkillCfg.buffId);
        }
    }
}

/// <summary>
/// The warrior's parry stance: while it lasts a hit is blocked, and the block turns into the
/// counter strike (CommandParryFight).
/// </summary>
public class CommandParry : CommandSkill
{
    const int ParryFightSkillId = 32;

    public CommandParry(DBC_SKILL_CFG skill, Character me)
        : base(skill, me)
    {
    }

    public override bool EnableBreak()
    {
        return true;
    }

    public void Block(Character attacker)
    {
        if (Finish)
            return;

        Finish = true;
        Me.FaceTo(attacker.transform.position);
        DBC_SKILL_CFG fight = GetSkillCfg(ParryFightSkillId);
        if (fight != null)
        {
            Me.aiManager.AddNewCmd(new CommandParryFight(fight, Me));
        }
    }
}

/// <summary>
/// The wizard's laser: a beam that hits every hitTime, spending the skill's MP on each hit, until
/// its duration ends, the MP runs out or it is cast again. The laser icon is red while it burns.
/// </summary>
public class CommandLaser : CommandSkill
{
    float nextHitTime;

    public CommandLaser(DBC_SKILL_CFG skill, Character me)
        : base(skill, me)
    {
    }

    public override void Init()
    {
        base.Init();
        if (!Finish)
        {
            nextHitTime = startTime + SkillCfg.hitTime;
            ReColorIcon(Color.red);
        }
    }

    public override void Tick()
    {
        float now = TimeSystem.Instance.GetTimeNow();
        costTime = now - startTime;
        if (now >= nextHitTime)
        {
            if (Me.CurrentMP < SkillCfg.mp)
            {
                Finish = true;
                return;
            }
            Me.CurrentMP -= SkillCfg.mp;
            HitTargets();
            nextHitTime += SkillCfg.hitTime;
        }
        if (costTime >= SkillCfg.duration)
        {
            Finish = true;
        }
    }

    public override void Release()
    {
        ReColorIcon(Color.white);
    }

    public override bool EnableBreak()
    {
        return true;
    }

    void ReColorIcon(Color c)
    {
        if (UI_InGameUI.Instance != null)
        {
            UI_InGameUI.Instance.ReColorLaserIcon(c);
        }
    }
}
