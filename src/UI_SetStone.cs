/*
 * Runs the gem-socketing panel for one Equipment. SetEquip fills the icon, name, stat labels, up
 * to five socket sprites and ten gem counts. The selected socket and gem are read fresh from the
 * toggle arrays each time. AddStone and ReduceStone check those choices and the gold cost, then
 * ask UI_MsgBox to confirm by sending "StartProgress" or "ReduceStoneConfirm" back to this
 * GameObject. Socketing then spins SetRoot for MaxTime real seconds in FixedUpdate before the
 * cache, role view, bag and this panel are refreshed.
 */
using UnityEngine;

public class UI_SetStone : MonoBehaviour
{
    #region 对外变量
    /// <summary>
    /// Length of the spin in real-time seconds before a socketing commits; StartProgress also
    /// derives the rotation speed from it.
    /// </summary>
    const float MaxTime = 2.0f; // 进度条走完时间
    /// <summary>
    /// Assigned in Awake, so it refers to whichever panel ran Awake last.
    /// </summary>
    public static UI_SetStone Instance;
    #endregion

    // 装备
    private Equipment equip;

    // 装备图标
    public UISprite icon;
    // 装备名称
    public UILabel name;

    // 装备属性
    public UILabel hp;
    public UILabel mp;

    public UILabel phyAttack;
    public UILabel phyDefence;

    public UILabel magicAttack;
    public UILabel magicDefence;

    public UILabel attackSpeed;
    public UILabel missRate;

    public UILabel criticalRate;

    // 孔slot & 宝石
    public UISprite[] slots = new UISprite[5];
    /// <summary>
    /// Sprite i mirrors equip.Stones[i]; its parent object is hidden when the equipment has fewer
    /// than i+1 sockets.
    /// </summary>
    public UISprite[] stones = new UISprite[5];

    // 宝石数量
    public UILabel[] StoneNums = new UILabel[10];

    /// <summary>
    /// A toggleSlots index is a socket position, and a toggleStones index is the gem type passed to
    /// GameInfoManager and to the Stone constructor.
    /// </summary>
    public UIToggle[] toggleSlots = new UIToggle[5];
    public UIToggle[] toggleStones = new UIToggle[10];

    public Transform SetRoot; // 宝石底盘

    // 记录选择的宝石索引
    private int stoneIndex = -1;
    /// <summary>
    /// -1 means nothing is selected. The values captured by AddStone or ReduceStone are what the
    /// later confirm callback and the success particle use; GetStoneIndex, also called from
    /// UpdateStoneAttr, overwrites stoneIndex as a side effect.
    /// </summary>
    private int slotIndex = -1;

    /// <summary>
    /// True from StartProgress until finishTime passes; while true, FixedUpdate advances the spin.
    /// </summary>
    private bool inProgress = false;

    // 进度条结束时间
    private float finishTime = 0.0f;

    /// <summary>
    /// Degrees of z rotation applied to SetRoot on each fixed step.
    /// </summary>
    private float rSpeed = 0.0f;

    #region MonoBehaviour方法
    void Awake()
    {
        Instance = this;
    }
    void Start()
    {
        InitToggles();
    }

    void FixedUpdate()
    {
        if (inProgress)
        {
            UpdateProgress();
        }
    }
    #endregion

    #region 额外方法
    public void SetEquip(Equipment orgEquip)
    {
        // A null argument is ignored and the previously shown equipment stays.
        if (orgEquip == null) return;

        this.equip = orgEquip;

        UpdateEquipInfo();
    }
    #endregion
    /// <summary>
    /// 点击X按钮，壳UI消失
    /// </summary>
    public void HideUI()
    {
        // All 5 socket and 10 gem toggles are cleared before hiding, so the panel reopens with
        // nothing selected.
        for (int i = 0; i < 5; ++i)
        {
            toggleSlots[i].value = false;
        }
        for (int i = 0; i < 10; ++i)
        {
            toggleStones[i].value = false;
        }
        UIManager.HideSetStone();

        // 重新检测道具有效性
        if (UI_Bag.Instance != null) UI_Bag.Instance.ReCheckLastItem();
    }

    #region 宝石镶嵌卸除
    /// <summary>
    /// 镶嵌宝石调用
    /// </summary>
    public void AddStone()
    {
        // 查找孔的下标
        slotIndex = GetSlotIndex();
        // 查找宝石
        stoneIndex = GetStoneIndex();
        // 如果没有选择宝石，返回
        if (stoneIndex == -1 || slotIndex == -1)
        {
            // 没有选择宝石的提示
            UI_MsgBox.Instance.ShowType2(Utility.I18NText("Msg_006"));
            return;
        }
        // 如果孔已经被占用
        if (equip.Stones[slotIndex] != null)
        {
            // 必须先卸除旧宝石，才可镶嵌
            UI_MsgBox.Instance.ShowType2(Utility.I18NText("Msg_007"));
            return;
        }

        // The owned count is looked up by the toggle index, so toggleStones[i] must match gem type
        // i.
        int ownedStoneNum = GameInfoManager.Instance.GetStoneNum(stoneIndex);
        // 如果没有足够的宝石镶嵌
        if (ownedStoneNum <= 0)
        {
            UI_MsgBox.Instance.ShowType2(Utility.I18NText("Msg_016"));
            return;
        }

        // 计算镶嵌费用
        int gold = GameInfoManager.Instance.GetAddStoneGold(stoneIndex);
        // Only when CheckGoldEnough passes does the confirm box open; its confirm button sends
        // StartProgress here, so the socket is not filled yet. The guide step is marked finished
        // as soon as the box opens.
        if (Utility.CheckGoldEnough(gold))
        {
            // 确认镶嵌宝石
            UI_MsgBox.Instance.ShowType1(Utility.I18NText("Msg_003"), string.Format(Utility.I18NText("Msg_004"), gold), gameObject, "StartProgress");

            // 完成镶嵌引导
            Utility.FinishGuide(GuideType.SetStoneGen);
        }
    }

    /// <summary>
    /// 开始进度条动画
    /// </summary>
    public void StartProgress()
    {
        inProgress = true;

        // Measured with realtimeSinceStartup, so the end time does not depend on Time.timeScale.
        finishTime = Time.realtimeSinceStartup + MaxTime;
        // With fixedDeltaTime 0.02: 1/0.02*2 = 100 steps, and 360/100*6 = 21.6 degrees per step,
        // six full turns over those 100 steps.
        rSpeed = 360f / (1f / Time.fixedDeltaTime * MaxTime) * 6f;

        // 播放音效
        AudioManager.PlaySoundUI(Define.Sound_UI_XuanZhuan);
    }

    /// <summary>
    /// 更新进度条动画
    /// </summary>
    void UpdateProgress()
    {
        if (Time.realtimeSinceStartup >= finishTime)
        {
            // The rotation snaps back to rest for the next spin, and inProgress is cleared first
            // so FixedUpdate does not run this branch again. The particle uses slotIndex before
            // AddStoneConfirm moves the toggle selection.
            SetRoot.localRotation = Quaternion.identity;
            inProgress = false;
            // 播放粒子
            ShowSuccessParticle();
            AddStoneConfirm();
        }
        else
        {
            SetRoot.Rotate(0f, 0f, rSpeed);
        }
    }

    // 确认镶嵌宝石
    private void AddStoneConfirm()
    {
        // 更新缓存
        GameInfoManager.Instance.SetEquipStone(equip.Guid, slotIndex, stoneIndex);

        // 刷新角色视图中的数值
        UI_RoleView.Instance.UpdateAttribute();

        // 更新装备信息
        UpdateEquipInfo();
        // 道具里的宝石数量发生变化
        UI_Bag.Instance.UpdateStones();
        // 重新选择道具，如果没有宝石了，显示背景情况下滚动条强制回到顶部
        UI_Bag.Instance.UpdateSelectedItem();

        // 自动选取下一个孔
        int newIndex = slotIndex + 1;
        // After the last socket (index 4) no socket is selected automatically.
        if (newIndex < toggleSlots.Length)
        {
            toggleSlots[newIndex].value = true;
        }

        // 镶嵌宝石音效
        AudioManager.PlaySoundUI(Define.Sound_UI_AddStone);
    }

    /// <summary>
    /// 卸除宝石回调
    /// </summary>
    public void ReduceStone()
    {
        slotIndex = GetSlotIndex();
        stoneIndex = GetStoneIndex(); // stoneIndex 每次都要更新，虽然暂时没用

        // Unlike AddStone, only a socket is required here; the gem selection plays no part.
        if (slotIndex == -1)
        {
            UI_MsgBox.Instance.ShowType2(Utility.I18NText("Msg_006"));
            return;
        }
        // 如果孔是空的
        if (equip.Stones[slotIndex] == null)
        {
            // 提示先去选择卸除孔
            UI_MsgBox.Instance.ShowType2(Utility.I18NText("Msg_009"));
            return;
        }

        // The removal cost depends on the gem type already in the socket, not on the toggled gem.
        int stype = equip.Stones[slotIndex].StoneType;

        // 计算卸除需要损耗的金钱
        int gold = GameInfoManager.Instance.GetReduceStoneGold(stype);

        if (Utility.CheckGoldEnough(gold))
        {
            // 确认卸除宝石
            UI_MsgBox.Instance.ShowType1(Utility.I18NText("Msg_003"), string.Format(Utility.I18NText("Msg_008"), gold), gameObject, "ReduceStoneConfirm");
        }
    }

    private void ReduceStoneConfirm()
    {
        // Reads the socket that ReduceStone stored in slotIndex; that socket must still hold a gem
        // when the confirm arrives.
        int stype = equip.Stones[slotIndex].StoneType;
        // 更新缓存
        GameInfoManager.Instance.UnSetEquipStone(equip.Guid, slotIndex, stype);

        // 刷新角色视图中的数值
        UI_RoleView.Instance.UpdateAttribute();

        // 更新装备信息
        UpdateEquipInfo();

        // 道具里的宝石数量发生变化
        UI_Bag.Instance.UpdateStones();
        // 点击Scrollview中的道具，显示说明不显示主角装备情况，强制回顶部
        UI_Bag.Instance.UpdateSelectedItem();
    }
    #endregion

    #region 信息显示
    // 更新装备信息
    private void UpdateEquipInfo()
    {
        icon.spriteName = equip.EquipCfg.iconName;
        name.text = equip.ColorName();
        UpdateAttributes();
        // UpdateAttributes runs before UpdateStoneAttr, which overwrites the attack and defence
        // labels with the gem preview.
        UpdateStones();
        UpdateStoneNums();
        UpdateStoneAttr();
        // 需要选择孔引导
        Utility.NeedGuide(GuideType.SetStoneSelectSlot);
    }

    /// <summary>
    /// 默认属性数值，选择宝石后刷新属性值
    /// </summary>
    private void UpdateAttributes()
    {
        hp.text = equip.Hp.ToString();
        mp.text = equip.Mp.ToString();

        phyAttack.text = equip.GetPhyAttackMax().ToString();
        phyDefence.text = equip.GetPhyDefence().ToString();
        magicAttack.text = equip.GetMagAttackMax().ToString();
        magicDefence.text = equip.GetMagDefence().ToString();
        // The hit rate is shown in the attackSpeed label with two decimals, so 0.5 becomes "0.50".
        attackSpeed.text = equip.HitRate.ToString("0.00");
        missRate.text = equip.MissRate.ToString("0.00");

        criticalRate.text = equip.CriHitRate.ToString("0.00");
    }

    /// <summary>
    /// 如果选中了宝石，可以预览下数值增加情况
    /// </summary>
    private void UpdateStoneAttr()
    {
        int sIndex = GetStoneIndex();
        // With no gem toggled, the labels keep the plain values set by UpdateAttributes.
        if (sIndex == -1) return;
        Stone stone = new Stone(sIndex);

        if (stone != null)
        {
            if (stone.Attack != 0)
            {
                // [00FF00] is NGUI colour markup; attack 120 with a gem worth 15 shows "120"
                // followed by a green " + 15".
                this.phyAttack.text = equip.GetPhyAttackMax().ToString() + "[00FF00] + " + stone.Attack;
            }
            else
            {
                this.phyAttack.text = equip.GetPhyAttackMax().ToString();
            }
            if (stone.Defence != 0)
            {
                this.phyDefence.text = equip.GetPhyDefence().ToString() + "[00FF00] + " + stone.Defence;
            }
            else
            {
                this.phyDefence.text = equip.GetPhyDefence().ToString();
            }
        }
    }


    /// <summary>
    /// 更新装备孔显示
    /// </summary>
    private void UpdateStones()
    {
        for (int i = 0; i < 5; ++i)
        {
            string stoneTexName = string.Empty;
            // Always walks five UI sockets. On a 3-socket item, sockets 0–2 stay visible and 3–4
            // are hidden; an empty socket gets an empty sprite name.
            bool hasSlot = i < equip.Stones.Length;
            if (hasSlot)
            {
                Stone stone = equip.Stones[i];
                if (stone != null)
                {
                    stoneTexName = stone.CFG.spriteName;
                }
            }

            stones[i].transform.parent.gameObject.SetActive(hasSlot);
            stones[i].spriteName = stoneTexName;
        }
    }

    /// <summary>
    /// 更新宝石数量文本
    /// </summary>
    private void UpdateStoneNums()
    {
        // gbi.Stones holds one count per gem type, 0 to 9, shown in the matching label.
        GameBaseInfo gbi = GameInfoManager.Instance.Infos;
        StoneNums[0].text = gbi.Stones[0].ToString();
        StoneNums[1].text = gbi.Stones[1].ToString();
        StoneNums[2].text = gbi.Stones[2].ToString();
        StoneNums[3].text = gbi.Stones[3].ToString();
        StoneNums[4].text = gbi.Stones[4].ToString();
        StoneNums[5].text = gbi.Stones[5].ToString();
        StoneNums[6].text = gbi.Stones[6].ToString();
        StoneNums[7].text = gbi.Stones[7].ToString();
        StoneNums[8].text = gbi.Stones[8].ToString();
        StoneNums[9].text = gbi.Stones[9].ToString();
    }
    #endregion

    #region 动作菜单动作设置
    public void ToggleSlot()
    {
        // The guide advances only when the first socket is the one switched on.
        if (toggleSlots[0].value)
        {
            Utility.FinishGuide(GuideType.SetStoneSelectSlot);
            Utility.NeedGuide(GuideType.SetStoneSelectSelectStone);
        }
    }

    public void ToggleStone()
    {
        // The guide advances only when the first gem is switched on, but the preview refresh runs
        // on every gem toggle.
        if (toggleStones[0].value)
        {
            Utility.FinishGuide(GuideType.SetStoneSelectSelectStone);
            Utility.NeedGuide(GuideType.SetStoneGen);
        }
        UpdateStoneAttr();
        // If a gem is picked and no socket is toggled, the first empty socket is selected; when
        // every socket is filled, none is.
        if (!CheckHasSelect())
        {
            for (int i = 0; i < equip.Stones.Length; ++i)
            {
                if (equip.Stones[i] == null)
                {
                    toggleSlots[i].value = true;
                    break;
                }
            }
        }
    }

    private bool CheckHasSelect()
    {
        bool hasSelect = false;
        // Checks only as many toggles as the equipment has sockets, and ignores whether they are
        // active.
        for (int i = 0; i < equip.Stones.Length; ++i)
        {
            if (toggleSlots[i].value)
            {
                hasSelect = true;
            }
        }
        return hasSelect;
    }
    #endregion

    #region Toggle管理
    private void InitToggles()
    {
    }

    private void ResetToggle()
    {
        for (int i = 0; i < 5; ++i)
        {
            toggleSlots[i].value = false;
        }
        for (int i = 0; i < 10; ++i)
        {
            toggleStones[i].value = false;
        }

        // Leaves the first socket and the first gem selected.
        toggleSlots[0].value = true;
        toggleStones[0].value = true;
    }
    
    /// <summary>
    /// 返回宝石序号
    /// </summary>
    /// <returns>The stone index.</returns>
    private int GetStoneIndex()
    {
        // Returns the highest toggled index, or -1 if none is on, and stores it in the field as
        // well.
        stoneIndex = -1;
        for (int i = 0; i < toggleStones.Length; ++i)
        {
            if (toggleStones[i].value)
            {
                stoneIndex = i;
            }
        }
        return stoneIndex;
    }

    // 返回孔序号
    private int GetSlotIndex()
    {
        slotIndex = -1;
        for (int i = 0; i < toggleSlots.Length; ++i)
        {
            // A socket counts only while its toggle's own GameObject is active; the highest such
            // index wins.
            if (toggleSlots[i].value && toggleSlots[i].gameObject.activeSelf)
            {
                slotIndex = i;
            }
        }
        return slotIndex;
    }
    #endregion

    #region 粒子特效
    // 宝石镶嵌成功的粒子
    private void ShowSuccessParticle()
    {
        // The particle is placed under the selected socket's toggle at local origin, so slotIndex
        // must still be valid here.
        GameObject go = GameGoManager.Instance.GetParticleByName("UI/CombinedStoneSuccess");
        Utility.ChangeRQFront(go);
        // 挂在宝石镶嵌孔的下面
        go.transform.parent = toggleSlots[slotIndex].transform;
        go.transform.localPosition = Vector3.zero;
    }
    #endregion
}
