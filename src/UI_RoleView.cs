using UnityEngine;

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

    void Awake()
    {
        Instance = this;
    }

    void OnEnable()
    {
        pAttr = PlayerManager.Instance.GetPlayerAttr((int)CurrentType);
    }

    public bool IsEnable()
    {
        return gameObject.activeSelf;
    }

    public void CompareEquipment(Equipment equip)
    {
        compareEquip = equip;
    }

    public void DisableCompare()
    {
        compareEquip = null;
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
        PlayerType target = CurrentType;
        switch (equip.EnableRoleType)
        {
            case PlayerType.WARRIOR:
            case PlayerType.WIZARD:
            case PlayerType.SUMMONER:
            case PlayerType.BOXER:
                target = equip.EnableRoleType;
                break;
        }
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

    public void UnLockCurrentHero()
    {
        // Filled by the role-view job.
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
    }
}
