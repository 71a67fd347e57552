using UnityEngine;

/// <summary>
/// A command that casts one skill from the skill table.
/// </summary>
public class CommandSkill : CommandBase
{
    public DBC_SKILL_CFG SkillCfg;

    public CommandSkill(DBC_SKILL_CFG skill, Character me)
        : base(me)
    {
        SkillCfg = skill;
    }

    public override void Init()
    {
        startTime = TimeSystem.Instance.GetTimeNow();
    }

    public override void Tick()
    {
    }

    public override void Release()
    {
    }
}
