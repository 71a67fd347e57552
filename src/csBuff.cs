/*
 * Timed status effects on a character. A Buff reads its DBC_BUFF_CFG: Init records the start time
 * and applies an animator flag and speed, a particle, invincibility and a tint. Tick ends the buff
 * once keepTime has elapsed; otherwise it changes HP by a share of max HP once per whole unit of
 * elapsed TimeSystem time. Release undoes those effects. BuffManager holds one character's active
 * buffs. It replaces a buff that has the same config id, ticks and removes finished buffs, and
 * scales move speed by each buff's speedPer. BuffCfg must be set before Init.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DBDefine;

public class Buff
{
    public float startTime;
    public float keepTime;
    public Character Me { get; set; }
    public DBC_BUFF_CFG BuffCfg { get; set; }
    public bool Finish { get; set; }

    GameObject particleGo;
    /// <summary>
    /// Refreshed only in CheckFinish.
    /// </summary>
    float costTime; //当前buff持续的时间
    /// <summary>
    /// Whole-number elapsed time at which the last HP step was queued.
    /// </summary>
    int lastMin = 0; //上一分钟标记以分钟计数每次减的hp
    /// <summary>
    /// HP steps queued but not yet applied.
    /// </summary>
    int minCount = 0; //以分钟计数每次减hp的次数

    SkinnedMeshRenderer[] allRenders;
    Material[] oldMaterials;
    Color normalColor = Color.white;

    public void Init()
    {
        startTime = TimeSystem.Instance.GetTimeNow();
        // A duration, compared with the time elapsed since startTime.
        keepTime = BuffCfg.keepTime;
        if (Me != null)
        {
            if (Me.MyAnimator != null)
            {
                if (!string.IsNullOrEmpty(BuffCfg.aniName))
                {
                    // The same animator bool is set back to false in Release.
                    Me.MyAnimator.SetBool(BuffCfg.aniName, true);
                }
                Me.MyAnimator.speed = BuffCfg.animationSpeed;
            }
            GenerateParticle();

            if (BuffCfg.Invincible > 0)
            {
                Me.Invincible = true;
            }

            // 改变颜色
            if (NeedChangeColor())
            {
                SaveOldMaterials();
                ChangeColor(BuffCfg.changeColor);
            }
        }
        
    }

    private void GenerateParticle()
    {
        if (!string.IsNullOrEmpty(BuffCfg.particleName))
        {
            GameObject go = GameGoManager.Instance.GetParticleByName(BuffCfg.particleName);
            if (go != null)
            {
                particleGo = go;
                particleGo.SetActive(true);
                particleGo.transform.parent = this.Me.gameObject.transform;
                // The particle follows the character, placed Me.GetHeight() above its origin.
                particleGo.transform.localPosition = new Vector3(0, Me.GetHeight(), 0f);
            }
        }
    }

    public void Tick()
    {
        //时间结束了直接跳出去
        if (CheckFinish()) return;

        // E.g. costTime 2.3 with lastMin 1 gives 1.3 ≥ 1, so lastMin becomes 2 and one step is
        // queued. A frame gap spanning several units still queues only one step.
        if (costTime - lastMin >= 1)
        {
            lastMin = (int)costTime;
            minCount++;
        }
        // At most one queued step is applied per tick.
        if (minCount > 0)
        {
            CallFuncPerMin();
            minCount--;
        }
    }

    private void CallFuncPerMin()
    {
        // changeHpPerMin is a fraction of MaxHp: MaxHp 200 with -0.05 removes 10 HP per step, and
        // 0.1 adds 20. Zero changes nothing.
        float hpChange = Me.MaxHp * BuffCfg.changeHpPerMin;

        if (hpChange < 0)
        {
            // 每min减掉一定百分比的血量 
            Me.ReduceHp(-hpChange);
        }
        else if (hpChange > 0)
        {
            Me.AddHp(hpChange);
        }
    }

    //检查buff持续时间是否结束
    bool CheckFinish()
    {
        // Elapsed time is recomputed every tick here, so Tick's step logic uses this tick's value.
        costTime = TimeSystem.Instance.GetTimeNow() - startTime;
        if (costTime >= keepTime)
        {
            Finish = true;
        }
        return Finish;
    }

    public void Release()
    {
        Me.ApplyAttackSpeed();
        if (BuffCfg.Invincible > 0)
        {
            Me.Invincible = false;
        }
        if (!string.IsNullOrEmpty(BuffCfg.aniName) && Me.MyAnimator != null)
        {
            Me.MyAnimator.SetBool(BuffCfg.aniName, false);
        }
		if(particleGo != null)
        {
			UnityEngine.Object.Destroy(particleGo);
        }

        if (NeedChangeColor())
        {
            ResetMaterials();
        }
    }

    #region 变色
    bool NeedChangeColor()
    {
        // A buff is tinted only when changeColor is non-empty, and the same check in Release
        // decides whether to restore.
        return !string.IsNullOrEmpty(BuffCfg.changeColor);
    }

    void ResetMaterials()
    {
        for (int i = 0; i < allRenders.Length; i++)
        {
            // Puts back the materials saved by SaveOldMaterials, then sets _OrginalColor on them
            // to white.
            allRenders[i].material = oldMaterials[i];
        }
        ChangeColor(normalColor);
    }

    void SaveOldMaterials()
    {
        allRenders = Me
            .GetComponentsInChildren<SkinnedMeshRenderer>();
        if (allRenders != null && allRenders.Length > 0)
        {
            oldMaterials = new Material[allRenders.Length];
            for (int i = 0; i < allRenders.Length; i++)
            {
                oldMaterials[i] = allRenders[i].material;
            }
        }
    }

    void ChangeColor(Color newColor)
    {
        for (int i = 0; i < allRenders.Length; i++)
        {
            allRenders[i].material.SetColor("_OrginalColor", newColor);
        }
    }

    void ChangeColor(string sColor)
    {
        // changeColor is "r,g,b" with 0–255 parts; e.g. "255,128,0" becomes (1, about 0.502, 0).
        string[] rgb = sColor.Split(new char[] { ',' });
        Color c = new Color(Convert.ToSingle(rgb[0]) / 255, Convert.ToSingle(rgb[1]) / 255,
            Convert.ToSingle(rgb[2]) / 255);
        ChangeColor(c);
    }
    #endregion

}

public class BuffManager
{
    public List<Buff> allBuff = new List<Buff>();
    Character _me;

    /// <summary>
    /// Setting Me reassigns the owner of every buff already held; AddBuff fills Me only for new
    /// buffs that have none.
    /// </summary>
    public Character Me
    {
        get { return _me; }
        set
        {
            _me = value;
            foreach (Buff b in allBuff)
            {
                b.Me = _me;
            }
        }
    }

    public void AddBuff(Buff buff)
    {
        // A buff with the same config id is released and removed first, so re-adding restarts it
        // with a fresh start time instead of stacking.
        Buff oldBuff = BuffExist(buff);
        if (oldBuff != null)
        {
            oldBuff.Release();
            allBuff.Remove(oldBuff);
        }
        if (buff.Me == null)
        {
            buff.Me = Me;
        }
        buff.Init();
        allBuff.Add(buff);
    }

    public void AddBuff(DBC_BUFF_CFG buffCfg)
    {
        Buff b = new Buff();
        b.BuffCfg = buffCfg;
        AddBuff(b);
    }

    public void AddBuff(int buffId)
    {
        // Looks up the config by id in the skill buff table, then builds the buff from it.
        DBC.COMMON_DBC dbc = DBSystem.CDataBaseSystem.Instance.GetDataBase((int)TabIndex.TabIndex_Cfg_Skilltable_Buff_Tb);
        DBC_BUFF_CFG buffCfg = dbc.Search_Index_EQU<DBC_BUFF_CFG>(buffId);
        AddBuff(buffCfg);
    }

    Buff BuffExist(Buff newBuff)
    {
        foreach (Buff b in allBuff)
        {
            if (b.BuffCfg.id == newBuff.BuffCfg.id)
            {
                return b;
            }
        }
        return null;
    }

    public bool BuffExist(int buffId)
    {
        foreach (Buff b in allBuff)
        {
            if (b.BuffCfg.id == buffId)
            {
                return true;
            }
        }
        return false;
    }

    public void Init()
    {

    }

    public void Tick()
    {
        for (int i = 0; i < allBuff.Count; i++)
        {
            Buff buff = allBuff[i];
            buff.Tick();
            if (buff.Finish)
            {
                buff.Release();
                allBuff.Remove(buff);
                // Decrementing i keeps the element that shifted into slot i from being skipped.
                i--;
            }
        }
    }

    public void Release()
    {
        Clear();
    }

    public float GetMoveSpeed()
    {
        float speed = Me.GetMoveSpeed();
        foreach (Buff b in allBuff)
        {
            // Multiplicative: base speed 5 with speedPer values 0.5 and 1.2 gives 5 × 0.5 × 1.2 =
            // 3.
            speed *= b.BuffCfg.speedPer;
        }
        return speed;
    }

    public void Clear()
    {
        // Each buff is released before the list is emptied; Release delegates here.
        foreach (Buff b in allBuff)
        {
            b.Release();
        }
        allBuff.Clear();
    }
}
