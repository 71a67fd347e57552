/*
 * Wizard skills built on CommandSkill. CallPuppet waits until its accumulated delta time passes
 * callTime, or until Release if that never happens. It then destroys the caster's existing puppets
 * and spawns numPuppet new ones one unit away in random horizontal directions. WeaknessCallPuppet
 * adds a ZhiZhuWeakness component on release. Weakness holds an invincible "Huixue" animation
 * until the caster has no puppets left. BetrayCommand converts the nearest eligible monster in
 * range into one owned by the caster, and MonsterCompare orders monsters by distance to the
 * current player.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/*
 * 召唤
 */
public class CallPuppet : CommandSkill
{
    int npcID;
    AttackTargetType attackType;
    float callTime;
    float timeElapsed = 0;
    bool hasCallPuppet=false;
    string callParticle;
    int numPuppet;

    public CallPuppet(DBC_SKILL_CFG skill, Character me, int npcID, float callTime, AttackTargetType attackTargetType)
        : this(skill, me, npcID, callTime, attackTargetType, "zhs_zhao_huan_KuiLei", 1)
    { }
    public CallPuppet(DBC_SKILL_CFG skill, Character me, int npcID, float callTime, AttackTargetType attackTargetType, string particle,int num)
        : base(skill, me)
    {
        this.numPuppet = num;
        this.npcID = npcID;
        this.attackType = attackTargetType;
        this.callTime = callTime;
        callParticle = particle;
    }

    bool enablePuppet = true;
    public override void Init()
    {
        base.Init();
        // If base Init already finished the skill, neither Tick nor Release spawns puppets.
        if (Finish)
        {
            enablePuppet = false;
        }
    }

    public override void Tick()
    {
        base.Tick();
        // timeElapsed is added after the check. E.g. with callTime 0.5 and 0.2-second frames, the
        // checks see 0, 0.2, 0.4 and 0.6, so the puppets spawn on the fourth tick.
        if (timeElapsed > callTime && !hasCallPuppet)
        {
            hasCallPuppet = true;
            if (enablePuppet)
            {
                generatePuppet();
            }
        }
        timeElapsed += TimeSystem.Instance.GetDeltaTime();
    }

    public override void Release()
    {
        // A skill that ends before callTime is reached still summons once here.
        if (enablePuppet && !hasCallPuppet)
        {
            generatePuppet();
        }
        base.Release();
    }
    public bool NeedRandomColor { get; set; }
    void generatePuppet()
    {
        // The caster's old puppets are removed first, so after each call only the new numPuppet
        // remain.
        List<Monster> puppets=MonsterGenerator.Instance.getPuppets(Me);
        foreach (Monster m in puppets)
        {
            m.Destroy();
            MonsterGenerator.Instance.DestroyNPC(m);
        }
        
        Color[] puppetColors = new Color[]{
            Color.blue,
            Color.cyan,
            Color.green,
            Color.red,
            Color.white,
            Color.yellow
        };
        float range=1f;
        for (int i = 0; i < numPuppet; i++)
        {
            Vector3 randomdir = Utility.getRandomHorizonDir();
            Vector3 pos = Me.transform.position + randomdir * range;

            // Puppets that target monsters go through TurnPuppet; others only get BelongType
            // Puppet. Both record the caster as owner.
            Monster monster = MonsterGenerator.Instance.newNPC(npcID, pos, attackType, Me.Level);
            if (attackType == AttackTargetType.MONSTER)
            {
                monster.TurnPuppet();
            }
            else
            {
                monster.BelongType = Monster.M_BelongType.Puppet;
            }
            monster.PuppetOwner = Me;

            if (NeedRandomColor)
            {
                SkinnedMeshRenderer[] renderers = monster.gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
                // Only the first SkinnedMeshRenderer found is tinted, with one of the six colours.
                renderers[0].material.SetColor("_OrginalColor", puppetColors[UnityEngine.Random.Range(0, puppetColors.Length)]);
            }

            if (!string.IsNullOrEmpty(callParticle))
            {
                GameObject effectGo = GameGoManager.Instance.GetParticleByName(callParticle);
                effectGo.transform.position = pos;
                effectGo.AddComponent<LifeTime>();
            }
            
        }
    }
    public override bool EnableBreak()
    {
        return false;
    }
}

public class WeaknessCallPuppet : CallPuppet
{
    public WeaknessCallPuppet(DBC_SKILL_CFG skill, Character me, int npcID, float callTime, AttackTargetType attackTargetType,int num)
        : base(skill, me, npcID, callTime, attackTargetType, string.Empty, num)
    { }

    public override void Release()
    {
        base.Release();
        // Added after base.Release, which includes the fallback spawn.
        Me.gameObject.AddComponent<ZhiZhuWeakness>();
    }
}

public class Weakness : CommandBase
{
    public Weakness(Character me)
        : base(me)
    { }

    public override void Init()
    {
        Me.MyAnimator.SetBool("Huixue", true);
        Me.Invincible = true;
    }
    public override void Release()
    {
        Me.MyAnimator.SetBool("Huixue", false);
        Me.Invincible = false;
    }

    public override void Tick()
    {
        // Ends once the caster has no puppets, so killing them all ends the invincible state.
        if (MonsterGenerator.Instance.getPuppets(Me).Count == 0)
        {
            Finish = true;
        }
    }
    
}

public class MonsterCompare : IComparer<Monster>
{

    /// <summary>
    /// Squared distances give the same order as distances; returning -1, 1 or 0 makes Sort put the
    /// monster nearest the player first.
    /// </summary>
    public int Compare(Monster a, Monster b)
    {
        float d1 = (a.getRealPosition() - PlayerManager.Instance.CurrentPlayer.getRealPosition()).sqrMagnitude;
        float d2 = (b.getRealPosition() - PlayerManager.Instance.CurrentPlayer.getRealPosition()).sqrMagnitude;
        if (d1 < d2)
        {
            return -1;
        }
        else if (d1 > d2)
        {
            return 1;
        }
        return 0;
    }
}

/*
 * 敌人叛变技能
 */
public class BetrayCommand : CommandSkill
{
    float betrayRange;
    public BetrayCommand(DBC_SKILL_CFG skill, Character me,float range)
        : base(skill, me)
    {
        this.betrayRange = range;
    }
    public override void Init()
    {
        base.Init();
        if (!Finish)
        {
            betray();
        }
    }

    void betray()
    {
        List<Monster> monsters = MonsterGenerator.Instance.getRangeMonster(Me.transform.position, betrayRange);
        monsters.Sort(new MonsterCompare());

        // num counts conversions still needed, here one. If the caster already owns a betrayed
        // monster, none is converted, Msg_051 shows and, with num still 1, Msg_052 also shows.
        int num = 1;
        List<Monster> betrayedMonsters = MonsterGenerator.Instance.getBetrayed(Me);
        if (betrayedMonsters.Count < num)
        {
            foreach (Monster m in monsters)
            {
                if (m.CanBetray())
                {
                    m.Betray();
                    m.PuppetOwner = Me;
                    // The converted monster's config has its magic and physical defence halved.
                    m.MonsterConfig.MagicDefence /= 2; m.MonsterConfig.PhysicsDefence /= 2;
                    num--;
                    if (num <= 0)
                    {
                        break;
                    }
                }
            }
        }
        else
        {
            UI_MsgBox.Instance.ShowType2(Utility.I18NText("Msg_051"));
        }

        if (num == 1)
        {
            UI_MsgBox.Instance.ShowType2(Utility.I18NText("Msg_052"));
        }
    }
}

/*
 * 陷阱技能
 */
public class TrapCommand : CommandSkill
{
    public TrapCommand(DBC_SKILL_CFG skill, Character me)
        : base(skill, me)
    { }

    public override void Init()
    {
        // Runs only the base skill's start-up.
        base.Init();
    }
}
