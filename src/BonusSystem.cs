using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The drops of each level: dic maps a scene id (with the +20 / +40 difficulty scheme) to the rows
/// of DBC_DROP_ITEMS that it may drop; GenDropList puts the finished level's drops into the
/// temporary bag.
/// </summary>
public class BonusSystem
{
    public Dictionary<int, List<DBC_DROP_ITEMS>> dic = new Dictionary<int, List<DBC_DROP_ITEMS>>();
    private List<GameObject> bonusGos = new List<GameObject>();

    public static readonly BonusSystem Instance = new BonusSystem();
    private BonusSystem()
    {
        DBC.COMMON_DBC table = DBSystem.CDataBaseSystem.Instance.GetDataBase((int)DATA_TABLE.DT_DROP_ITEMS);
        foreach (object row in table.Dicts.Values)
        {
            DBC_DROP_ITEMS drop = (DBC_DROP_ITEMS)row;
            if (!dic.ContainsKey(drop.sceneId))
            {
                dic.Add(drop.sceneId, new List<DBC_DROP_ITEMS>());
            }
            dic[drop.sceneId].Add(drop);
        }
        CEventSystem.Instance.RegisterEventHandle(GAME_EVENT_ID.GE_DESTROY_BONUS, HandlerEvents);
    }

    /// <summary>
    /// Every drop of the level being played becomes a new item (its equipment row, its quality,
    /// for a random hero), locked for Define.DropLockHours, in the temporary bag, and yields one
    /// attack stone and one health stone of its quality's tier.
    /// </summary>
    public void GenDropList()
    {
        List<DBC_DROP_ITEMS> drops;
        if (!dic.TryGetValue(LoadScene.Instance.levelIndex, out drops))
        {
            return;
        }
        DBC.COMMON_DBC equipTable = DBSystem.CDataBaseSystem.Instance.GetDataBase((int)DATA_TABLE.DT_EQUIP);
        foreach (DBC_DROP_ITEMS drop in drops)
        {
            TempBagSystem.Instance.Stones[drop.itemQuality]++;
            TempBagSystem.Instance.Stones[5 + drop.itemQuality]++;
            DBC_EQUIP cfg = equipTable.Search_Index_EQU<DBC_EQUIP>(drop.itemIndex);
            if (cfg == null)
            {
                continue;
            }
            Equipment equip = EquipManager.Instance.NewEquip((PlayerType)Random.Range(0, 4), (ItemType)cfg.itemType, (EquipQuality)drop.itemQuality);
            equip.EquipId = cfg.id;
            equip.EquipCfg = cfg;
            equip.IsLocked = true;
            equip.UnlockTicks = System.DateTime.UtcNow.AddHours(Define.DropLockHours).Ticks;
            TempBagSystem.Instance.tempEquips.Add(equip);
        }
    }

    /// <summary>
    /// A bonus lying in the level (a coin) until it is picked up, expires or the level ends.
    /// </summary>
    public void AddBonus(GameObject go)
    {
        bonusGos.RemoveAll(bonus => bonus == null);
        bonusGos.Add(go);
    }

    /// <summary>
    /// GE_DESTROY_BONUS: the level is over, so the bonuses still lying in it go.
    /// </summary>
    public void HandlerEvents(GAME_EVENT_ID gameEventId, List<string> vParam)
    {
        foreach (GameObject go in bonusGos)
        {
            if (go != null)
            {
                Object.Destroy(go);
            }
        }
        bonusGos.Clear();
    }
}
