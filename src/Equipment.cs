using UnityEngine;
using System.Text.Json.Serialization;

/// <summary>
/// A piece of equipment: its hero type, slot type, quality, attributes and stone slots.
/// Saved as JSON (GameInfoManager.Serialize); the table row EquipCfg is found again from EquipId.
/// </summary>
public class Equipment : Item
{
    public int EquipId;                          // DBC_EQUIP row id
    public ItemType IType;
    public EquipQuality Quality;
    public PlayerType EnableRoleType;            // hero that may wear it (ANY_ONE: any)
    public bool IsEquiped;
    public PlayerType EquipedRoleType;
    public int Score;

    // Base attributes
    public int Hp;
    public int Mp;
    public int AttackMin;
    public int AttackMax;
    public int Defence;
    public float CriHitRate;
    public float HitRate;
    public float MissRate;

    // Extra attributes
    public int Stun;
    public int Fear;
    public int Slow;
    public int Burning;
    public int BrokenBody;                       // chance in percent

    public Stone[] Stones = new Stone[0];

    private DBC_EQUIP equipCfg;

    [JsonIgnore]
    public DBC_EQUIP EquipCfg
    {
        get
        {
            if (equipCfg == null)
            {
                equipCfg = DBSystem.CDataBaseSystem.Instance.GetDataBase((int)DATA_TABLE.DT_EQUIP).Search_Index_EQU<DBC_EQUIP>(EquipId);
            }
            return equipCfg;
        }
        set
        {
            equipCfg = value;
        }
    }

    public override string ColorName()
    {
        return GetQualityColor() + Name + "[-]";
    }

    /// <summary>
    /// NGUI colour tag of the quality, as the level screen colours its drops.
    /// </summary>
    public string GetQualityColor()
    {
        switch (Quality)
        {
            case EquipQuality.White: return "[FFFFFF]";
            case EquipQuality.Blue: return "[00FF7F]";
            case EquipQuality.Yellow: return "[FFFF00]";
            case EquipQuality.DarkGold: return "[FF9900]";
            case EquipQuality.Purple: return "[FF3399]";
        }
        return string.Empty;
    }

    public string GetQualityName()
    {
        return Utility.I18NText(Quality.ToString());
    }

    public int GetSlotNum()
    {
        return Stones == null ? 0 : Stones.Length;
    }

    public int GetAddStoneCount()
    {
        int count = 0;
        if (Stones != null)
        {
            foreach (Stone s in Stones)
            {
                if (s != null)
                {
                    count++;
                }
            }
        }
        return count;
    }

    public void AddStone(int slotIndex, Stone stone)
    {
        Stones[slotIndex] = stone;
    }

    public void RemoveStone(int slotIndex)
    {
        Stones[slotIndex] = null;
    }

    int StoneSum(bool attack)
    {
        int sum = 0;
        if (Stones != null)
        {
            foreach (Stone s in Stones)
            {
                if (s != null)
                {
                    sum += attack ? s.Attack : s.Defence;
                }
            }
        }
        return sum;
    }

    // One attack and one defence value serve both the physical and the magic side; the socketed
    // stones add to them.
    public int GetPhyAttackMin()
    {
        return AttackMin + StoneSum(true);
    }

    public int GetPhyAttackMax()
    {
        return AttackMax + StoneSum(true);
    }

    public int GetMagAttackMax()
    {
        return GetPhyAttackMax();
    }

    public int GetPhyDefence()
    {
        return Defence + StoneSum(false);
    }

    public int GetMagDefence()
    {
        return GetPhyDefence();
    }
}
