/*
 * Player inventory of equipment keyed by Guid, persisted to PlayerPrefs as a count plus one
 * serialized string per item. Load rebuilds the dictionary and reapplies equipped items to the
 * matching role's attributes in GameInfoManager's shared GameBaseInfo, so those attributes must
 * exist before Load. Socketing or removing a stone saves the whole bag immediately.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameBagInfo
{
    public Dictionary<string, Equipment> Items;

    /// <summary>
    /// Items are stored under this prefix plus a zero-based index, and the count under the Num key.
    /// </summary>
    private static string ItemSaveKey = "GameItems_";
    private static string ItemNumSaveKey = "GameItems_Num_";

    public GameBagInfo()
    {
        LogManager.Log("Initial Bag.");
        this.Items = new Dictionary<string, Equipment>();
    }

    public void Clear()
    {
        Items.Clear();
    }

    public void Save()
    {
        // Items are written in dictionary enumeration order. Keys beyond the new count from a
        // larger earlier save remain in PlayerPrefs, but Load never reads past the count.
        PlayerPrefs.SetString(ItemNumSaveKey, Items.Count.ToString());
        int i = 0;
        foreach (var item in Items.Values)
        {
            string itemStr = GameInfoManager.Serialize(item);
            PlayerPrefs.SetString(ItemSaveKey + i, itemStr);
            i++;
        }
    }

    public void Load()
    {
        // Clearing first makes Load a full replacement rather than a merge.
        Clear();

        string numStr = PlayerPrefs.GetString(ItemNumSaveKey);
        // A missing or empty saved count leaves the bag empty.
        if (!string.IsNullOrEmpty(numStr))
        {
            int num = System.Convert.ToInt32(numStr);
            for (int i = 0; i < num; i++)
            {
                Equipment item = null;
                string savedStr = PlayerPrefs.GetString(ItemSaveKey + i);
                // Each entry is deserialized on its own, and a null result is skipped.
                item = GameInfoManager.Deserialize<Equipment>(item, savedStr);
                if (item != null)
                {
                    // Dictionary.Add throws if this Guid is already present.
                    Items.Add(item.Guid, item);
                    if (item.IsEquiped)
                    {
                        RefreshEquipInfo(item);
                    }
                }
            }
        }
    }

    void RefreshEquipInfo(Equipment item)
    {
        GameBaseInfo info = GameInfoManager.Instance.Infos;
        // The role is chosen by EnableRoleType; any value outside these four cases applies
        // nothing.
        switch (item.EnableRoleType)
        {
            case PlayerType.WARRIOR:
                {
                    info.W_Attribute.ChangeEquip(item);
                    break;
                }
            case PlayerType.WIZARD:
                {
                    info.Wi_Attribute.ChangeEquip(item);
                    break;
                }
            case PlayerType.SUMMONER:
                {
                    info.S_Attribute.ChangeEquip(item);
                    break;
                }
            case PlayerType.BOXER:
                {
                    info.B_Attribute.ChangeEquip(item);
                    break;
                }
        }
        
    }

    public void AddItem(Item item)
    {
        // Items that are not Equipment are silently ignored. Unlike DelItem, this pushes no bag
        // update event, and neither method saves.
        if (item == null || !(item is Equipment))
        {
            return;
        }

        Items.Add(item.Guid, item as Equipment);
    }

    public bool DelItem(Item item)
    {
        if (item != null && Items.ContainsKey(item.Guid))
        {
            Items.Remove(item.Guid);
            CEventSystem.Instance.PushEvent(GAME_EVENT_ID.GE_UPDATE_BAG);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Only the equipped flag and role on the stored item change here; attributes are not refreshed
    /// and nothing is saved.
    /// </summary>
    internal void ToggleEquipIsSet(string guid, bool isSet, PlayerType rType)
    {
        Equipment equip;
        if (Items.TryGetValue(guid, out equip))
        {
            equip.IsEquiped = isSet;
            equip.EquipedRoleType = rType;
        }
    }
    /// <summary>
    /// 获取装备。
    /// </summary>
    /// <param name="guid"></param>
    /// <returns></returns>
    public Equipment GetEquip(string guid)
    {
        Equipment equip;
        if (Items.TryGetValue(guid, out equip))
        {
            return equip;
        }
        return null;
    }

    /// <summary>
    /// 镶嵌宝石
    /// </summary>
    /// <param name="guid">装备id</param>
    /// <param name="slotIndex">插槽索引</param>
    /// <param name="stoneIndex">宝石索引</param>
    internal bool AddStone(string guid, int slotIndex, int stoneIndex)
    {
        Equipment equip;
        // Socketing requires the slot index to exist and the slot to be empty. A filled slot
        // returns false without replacing its stone.
        if (Items.TryGetValue(guid, out equip) && equip.Stones.Length > slotIndex && equip.Stones[slotIndex] == null)
        {
            Stone s = new Stone(stoneIndex);
            equip.AddStone(slotIndex, s);
            Save();
            return true;
        }
        return false;
    }

    internal bool ReduceStone(string guid, int slotIndex)
    {
        Equipment equip;
        // Removal requires the slot to hold a stone; on success the bag is saved at once.
        if (Items.TryGetValue(guid, out equip) && equip.Stones.Length > slotIndex && equip.Stones[slotIndex]!=null)
        {
            equip.RemoveStone(slotIndex);
            Save();
            return true;
        }
        return false;
    }
}
