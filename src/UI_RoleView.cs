using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The role view beside the bag: the selected hero (CurrentType), its attributes (pAttr) and worn
/// items, the item the bag compares with them, and equipping from the bag.
/// </summary>
public class UI_RoleView : MonoBehaviour
{
    public static UI_RoleView Instance;

    public PlayerType CurrentType = PlayerType.WARRIOR;
    public PlayerAttribute pAttr;
    public Equipment compareEquip;

    public UILabel heroName;
    public GameObject lockNode;
    public UILabel hp;
    public UILabel mp;
    public UILabel attack;
    public UILabel defence;
    public UILabel criHitRate;
    public UILabel hitRate;
    public UILabel missRate;
    // Worn items by ItemType: Weapon, Clothes, Necklace, Ring.
    public UI_ItemDetailSimple[] equips = new UI_ItemDetailSimple[4];
    public UILabel[] equipNames = new UILabel[4];

    void Awake()
    {
        Instance = this;
        CEventSystem.Instance.RegisterEventHandle(GAME_EVENT_ID.GE_BUY_RESPONSE, HandlerEvents);
    }

    void OnEnable()
    {
        compareEquip = null;
        ShowHero(CurrentType);
    }

    public void HandlerEvents(GAME_EVENT_ID gameEventId, List<string> vParam)
    {
        if (gameEventId != GAME_EVENT_ID.GE_BUY_RESPONSE || vParam.Count == 0 || GameInfoManager.Instance.Infos == null)
        {
            return;
        }
        GameBaseInfo infos = GameInfoManager.Instance.Infos;
        switch (vParam[0])
        {
            case "cn.pritavio.thesaints2.managed_shop_hero_wizard": infos.HearoEnableWizard = true; break;
            case "cn.pritavio.thesaints2.managed_shop_hero_summoner": infos.HearoEnableSummoner = true; break;
            case "cn.pritavio.thesaints2.managed_shop_hero_boxer": infos.HearoEnableBoxer = true; break;
            default: return;
        }
        GameInfoManager.Instance.SaveGameInfo();
        UpdateUI();
    }

    public bool IsEnable()
    {
        return gameObject.activeSelf;
    }

    public void ShowWarrior()
    {
        ShowHero(PlayerType.WARRIOR);
    }

    public void ShowWizard()
    {
        ShowHero(PlayerType.WIZARD);
    }

    public void ShowSummoner()
    {
        ShowHero(PlayerType.SUMMONER);
    }

    public void ShowBoxer()
    {
        ShowHero(PlayerType.BOXER);
    }

    void ShowHero(PlayerType type)
    {
        CurrentType = type;
        pAttr = PlayerManager.Instance.GetPlayerAttr((int)type);
        UpdateUI();
    }

    /// <summary>
    /// Shows the hero who would wear the item, and beside each attribute what wearing it instead of
    /// the item worn in its slot would change.
    /// </summary>
    public void CompareEquipment(Equipment equip)
    {
        compareEquip = equip;
        if (equip != null)
        {
            ShowHero(GetWearer(equip));
        }
        else
        {
            UpdateUI();
        }
    }

    public void DisableCompare()
    {
        compareEquip = null;
        UpdateUI();
    }

    /// <summary>
    /// The hero who would wear the item: its own hero, or the shown hero for an item any hero may wear.
    /// </summary>
    public PlayerType GetWearer(Equipment equip)
    {
        if (equip.EnableRoleType >= PlayerType.WARRIOR && equip.EnableRoleType <= PlayerType.BOXER)
        {
            return equip.EnableRoleType;
        }
        return CurrentType;
    }

    /// <summary>
    /// Puts the bag's item on its hero (the shown hero for an item any hero may wear): the item
    /// worn in that slot goes back to the bag. Saves and pushes GE_UPDATE_BAG.
    /// </summary>
    public void EquipToRole(Item item)
    {
        Equipment equip = item as Equipment;
        if (equip == null)
        {
            return;
        }
        PlayerType target = GetWearer(equip);
        PlayerAttribute attr = PlayerManager.Instance.GetPlayerAttr((int)target);
        if (attr == null)
        {
            return;
        }
        GameBagInfo bags = GameInfoManager.Instance.Bags;
        Equipment old = attr.GetEquip(equip.IType);
        if (old != null)
        {
            bags.ToggleEquipIsSet(old.Guid, false, PlayerType.NONE);
        }
        bags.ToggleEquipIsSet(equip.Guid, true, target);
        attr.ChangeEquip(equip);

        CurrentType = target;
        pAttr = attr;
        compareEquip = null;
        GameInfoManager.Instance.SaveGameInfo();
        CEventSystem.Instance.PushEvent(GAME_EVENT_ID.GE_UPDATE_BAG);
        UpdateAttribute();
    }

    /// <summary>
    /// Asks the store to recruit the shown hero when it is still locked; a paid answer
    /// (GE_BUY_RESPONSE) unlocks it.
    /// </summary>
    public void UnLockCurrentHero()
    {
        if (PlayerManager.Instance.CheckEnableRoleType((int)CurrentType))
        {
            return;
        }
        string code = null;
        switch (CurrentType)
        {
            case PlayerType.WIZARD: code = "cn.pritavio.thesaints2.managed_shop_hero_wizard"; break;
            case PlayerType.SUMMONER: code = "cn.pritavio.thesaints2.managed_shop_hero_summoner"; break;
            case PlayerType.BOXER: code = "cn.pritavio.thesaints2.managed_shop_hero_boxer"; break;
        }
        if (code != null)
        {
            CEventSystem.Instance.PushEvent(GAME_EVENT_ID.GE_BUY_ASK, code);
        }
    }

    /// <summary>
    /// Works the shown hero's totals out again (after a stone went in or out of a worn item).
    /// </summary>
    public void UpdateAttribute()
    {
        if (pAttr != null)
        {
            pAttr.UpdateEquips();
        }
        UpdateUI();
    }

    void UpdateUI()
    {
        heroName.text = Utility.I18NText("RoleName_" + CurrentType);
        lockNode.SetActive(!PlayerManager.Instance.CheckEnableRoleType((int)CurrentType));
        if (pAttr == null)
        {
            return;
        }
        // Compared only on the tab of the hero who would wear the item.
        Equipment compared = compareEquip != null && GetWearer(compareEquip) == CurrentType ? compareEquip : null;
        Equipment worn = compared != null ? pAttr.GetEquip(compared.IType) : null;
        Equipment other = compared != null && worn != compared ? compared : null;

        hp.text = Utility.I18NText("UI_069") + ": " + pAttr.Hp + Diff(other, worn, e => e.Hp);
        mp.text = Utility.I18NText("UI_076") + ": " + pAttr.Mp + Diff(other, worn, e => e.Mp);
        attack.text = Utility.I18NText("UI_109") + ": " + pAttr.AttackMin + "-" + pAttr.AttackMax + Diff(other, worn, e => e.GetPhyAttackMax());
        defence.text = Utility.I18NText("UI_110") + ": " + pAttr.Defence + Diff(other, worn, e => e.GetPhyDefence());
        criHitRate.text = Utility.I18NText("UI_070") + ": " + pAttr.CriHitRate.ToString("0.00") + Diff(other, worn, e => e.CriHitRate);
        hitRate.text = Utility.I18NText("UI_072") + ": " + pAttr.HitRate.ToString("0.00") + Diff(other, worn, e => e.HitRate);
        missRate.text = Utility.I18NText("UI_075") + ": " + pAttr.MissRate.ToString("0.00") + Diff(other, worn, e => e.MissRate);

        for (int i = 0; i < equips.Length; i++)
        {
            Equipment e = pAttr.GetEquip((ItemType)i);
            equips[i].gameObject.SetActive(e != null);
            equipNames[i].text = e != null ? e.ColorName() : string.Empty;
            if (e != null)
            {
                equips[i].UpdateInfo(e);
            }
        }
    }

    /// <summary>
    /// " +n" in green or " -n" in red: what the compared item would change against the worn one;
    /// empty without a compared item or when nothing changes.
    /// </summary>
    static string Diff(Equipment other, Equipment worn, System.Func<Equipment, float> value)
    {
        if (other == null)
        {
            return string.Empty;
        }
        float d = value(other) - (worn != null ? value(worn) : 0f);
        if (System.Math.Abs(d) < 0.005f)
        {
            return string.Empty;
        }
        string num = d == System.Math.Round(d) ? ((int)d).ToString() : d.ToString("0.00");
        return d > 0 ? " [00FF00]+" + num + "[-]" : " [FF0000]" + num + "[-]";
    }
}
