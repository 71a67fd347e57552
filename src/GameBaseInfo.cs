/*
 * Shared progress data for a run: gold, bottles, per-level records, stone counts, tutorial flags,
 * and each of four hero classes' attributes, skill ids and unlock flags. StartNewGame fills every
 * field from hard-coded ids and Localization defaults. It must run before UpdateAttributes, which
 * dereferences the four attribute objects. Gold changes are broadcast through the event system.
 */
using UnityEngine;

public class GameBaseInfo
{
    public bool[] Guides;
    private int _Gold = 0;
    public int Gold
    {
        get
        {
            return _Gold;
        }
        set
        {
            _Gold = value;
            CEventSystem.Instance.PushEvent(GAME_EVENT_ID.GE_UPDATE_GOLD, _Gold);
        }
    }
    public int BloodBottle;
    public int ManaBottle;
    public int[] levelsEnable;
    public int[] recordStar;
    public float[] recordCostTime;
    public int[] recordDoubleHit;
    public int[] recordBehit;
    public string[] recordTime;
    /// <summary>
    /// Stone counts by index; StartNewGame seeds only indices 0 and 5.
    /// </summary>
    public int[] Stones = new int[10];

    #region 战士的相关数值
    public bool buyNewGift = false;
    /// <summary>
    /// This hero has no unlock flag, and HeroNumber always counts it.
    /// </summary>
    public PlayerAttribute W_Attribute;
    public int W_Skill_Crash;
    public int W_Skill_Rotation;
    public int W_Skill_Parry;
    public int W_Skill_Common01;
    public int W_Skill_Common02;
    public int W_Skill_Common03;
    public int W_Skill_Common04;
    public int W_Roll;
    #endregion

    #region 法师的相关数值
    public bool HearoEnableWizard = false;
    public PlayerAttribute Wi_Attribute;
    public int Wi_Skill_Common;
    public int Wi_Skill_Icicle;
    public int Wi_Skill_Laser;
    public int Wi_Skill_FireRain;
    public int Wi_Roll1;
    public int Wi_Roll2;
    #endregion

    #region 召唤师的相关数值
    public bool HearoEnableSummoner = false;
    public PlayerAttribute S_Attribute;
    public int S_Skill_CallPuppet;
    public int S_Skill_Betray;
    public int S_Skill_Trap;
    public int S_Skill_Common01;
    public int S_Skill_Common02;
    public int S_Skill_Common03;
    public int S_Skill_Common04;
    public int S_Roll;
    #endregion

    #region 搏击者相关数值
    public bool HearoEnableBoxer = false;
    public PlayerAttribute B_Attribute;
    public int B_Skill_HengSao;
    public int B_Skill_KuaiQuan;
    public int B_Skill_ZhenDi;
    public int B_Skill_Common01;
    public int B_Skill_Common02;
    public int B_Skill_Common03;
    public int B_Roll;
    #endregion

    public int BuffATNLevel = 0;
    public int BuffDefLevel = 0;
    public int BuffINTLevel = 0;
    public int BuffRESLevel = 0;
    public int BuffBLOODLevel = 0;
    public int BuffMANALevel = 0;

    /// <summary>
    /// 开始一局新游戏时的相关属性
    /// </summary>
    public void StartNewGame()
    {

        // Each class gets a fresh attribute object, replacing the previous one, and its skill and
        // roll fields are set to fixed numeric ids.
        W_Attribute = new PlayerAttribute();
        W_Attribute.AsNewWarrior();
        W_Skill_Crash = 21;
        W_Skill_Rotation = 41;
        W_Skill_Parry = 31;
        W_Skill_Common01 = 11;
        W_Skill_Common02 = 12;
        W_Skill_Common03 = 13;
        W_Skill_Common04 = 14;
        W_Roll = 300;

        Wi_Attribute = new PlayerAttribute();
        Wi_Attribute.AsNewWizard();
        Wi_Skill_Common = 51;
        Wi_Skill_Icicle = 61;
        Wi_Skill_Laser = 71;
        Wi_Skill_FireRain = 81;
        Wi_Roll1 = 303;
        Wi_Roll2 = 304;

        S_Attribute = new PlayerAttribute();
        S_Attribute.AsNewSummoner();
        S_Skill_CallPuppet = 95;
        S_Skill_Betray = 100;
        S_Skill_Trap = 110;
        S_Skill_Common01 = 91;
        S_Skill_Common02 = 92;
        S_Skill_Common03 = 93;
        S_Skill_Common04 = 94;
        S_Roll = 301;

        B_Attribute = new PlayerAttribute();
        B_Attribute.AsNewBoxer();
        B_Skill_HengSao = 130;
        B_Skill_KuaiQuan = 131;
        B_Skill_ZhenDi = 132;
        B_Skill_Common01 = 120;
        B_Skill_Common02 = 121;
        B_Skill_Common03 = 122;
        B_Roll = 304;
        BuffATNLevel = 0;
        BuffDefLevel = 0;
        BuffINTLevel = 0;
        BuffRESLevel = 0;
        BuffBLOODLevel = 0;
        BuffMANALevel = 0;
        // Level arrays hold 100 entries. Only index 1 starts unlocked, unless the IsOpenAllScenes
        // text equals "1", which opens all 100 including index 0.
        levelsEnable = new int[100]; //战役数量

        levelsEnable[1] = 1;
        if (Localization.instance.Get("IsOpenAllScenes") == "1")
        {

            for (int i = 0; i < 100; i++)
            {
                levelsEnable[i] = 1;
            }
        }

        // Assigning through the Gold property also broadcasts the starting amount. Convert.ToInt32
        // throws FormatException if the localized default is not an integer.
        this.Gold = System.Convert.ToInt32(Localization.instance.Get("DefaultValue_Gold"));

        BloodBottle = System.Convert.ToInt32(Localization.instance.Get("DefaultValue_BloodBottle"));
        ManaBottle = System.Convert.ToInt32(Localization.instance.Get("DefaultValue_ManaBottle"));
        // The record arrays are reallocated, so every level's stars, time, combo and hit counts
        // start from zero or null.
        recordStar = new int[100];
        recordCostTime = new float[100];
        recordDoubleHit = new int[100];
        recordBehit = new int[100];
        recordTime = new string[100];
        Stones = new int[10];
        // Only indices 0 and 5 receive the default stone count; the rest start at zero.
        Stones[0] = System.Convert.ToInt32(Localization.instance.Get("DefaultValue_Stone"));
        Stones[5] = System.Convert.ToInt32(Localization.instance.Get("DefaultValue_Stone"));

        // A new bool array already holds false, so the loop only makes the reset explicit.
        Guides = new bool[100];
        for (int i = 0; i < 100; i++)
        {
            Guides[i] = false;
        }
        buyNewGift = false;

        HearoEnableWizard = false;
        HearoEnableBoxer = false;
        HearoEnableSummoner = false;
    }


    /// <summary>
    /// All four attributes must be non-null, so StartNewGame or a load must have assigned them
    /// first.
    /// </summary>
    public void UpdateAttributes()
    {
        W_Attribute.UpdateEquips();
        Wi_Attribute.UpdateEquips();
        S_Attribute.UpdateEquips();
        B_Attribute.UpdateEquips();
    }

    public bool AllHeroUnlock()
    {
        return this.HearoEnableWizard && this.HearoEnableBoxer && this.HearoEnableSummoner;
    }

    /// <summary>
    /// Starts at 1 for the hero without an unlock flag and adds one per unlocked hero. For example,
    /// only the wizard unlocked gives 2, and all three unlocked gives 4.
    /// </summary>
    public int HeroNumber()
    {
        int num = 1;
        if (this.HearoEnableWizard)
        {
            num++;
        }
        if (this.HearoEnableBoxer)
        {
            num++;
        }
        if (this.HearoEnableSummoner)
        {
            num++;
        }
        return num;
    }
}
