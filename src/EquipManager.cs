using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Makes new equipment: a new Guid, its hero type, slot type and quality, its table row, its rolled
/// attributes, score, price and stone slots. The attribute ranges per slot type and quality are the
/// ones the level screen shows for its drops. A weapon also takes limbs off: BrokenBody is 5% per
/// quality step (White 5% .. Purple 25%).
/// </summary>
public class EquipManager
{
    /// <summary>
    /// How attributes are rolled: Normal over the whole range, HalfBase over its upper half.
    /// </summary>
    public enum EquipAttrType
    {
        Normal,
        HalfBase,
    }

    // [quality] = {min, max}
    private static readonly int[,] WeaponAttack = { { 1, 10 }, { 10, 50 }, { 20, 88 }, { 30, 122 }, { 60, 160 } };
    private static readonly int[,] ClothesDefence = { { 5, 25 }, { 10, 75 }, { 20, 125 }, { 30, 175 }, { 80, 225 } };
    private static readonly float[,] NecklaceCriHit = { { 0.01f, 0.05f }, { 0.01f, 0.07f }, { 0.01f, 0.1f }, { 0.01f, 0.12f }, { 0.06f, 0.15f } };
    private static readonly float[,] RingCriHit = { { 0.01f, 0.1f }, { 0.01f, 0.13f }, { 0.01f, 0.16f }, { 0.01f, 0.22f }, { 0.1f, 0.25f } };

    public static readonly EquipManager Instance = new EquipManager();
    private EquipManager()
    {
    }

    public Equipment NewEquip(PlayerType pType, ItemType iType, EquipQuality quality)
    {
        return NewEquip(pType, iType, quality, EquipAttrType.Normal);
    }

    public Equipment NewEquip(PlayerType pType, ItemType iType, EquipQuality quality, EquipAttrType attrType)
    {
        Equipment e = new Equipment();
        e.Guid = System.Guid.NewGuid().ToString();
        e.EnableRoleType = pType;
        e.IType = iType;
        e.Quality = quality;
        e.EquipedRoleType = PlayerType.NONE;
        DBC_EQUIP cfg = FindEquipCfg(iType, quality);
        if (cfg != null)
        {
            e.EquipId = cfg.id;
            e.EquipCfg = cfg;
        }
        e.Name = PrefixByQuality(quality) + (Localization.language == "English" ? " " : string.Empty) + TypeName(iType);

        int q = Mathf.Clamp((int)quality, (int)EquipQuality.White, (int)EquipQuality.Purple);
        bool half = attrType == EquipAttrType.HalfBase;
        switch (iType)
        {
            case ItemType.Weapon:
                e.AttackMin = RollInt(WeaponAttack[q, 0], WeaponAttack[q, 1], half);
                e.AttackMax = RollInt(e.AttackMin, WeaponAttack[q, 1], false);
                e.BrokenBody = 5 * (q + 1);
                break;
            case ItemType.Clothes:
                e.Defence = RollInt(ClothesDefence[q, 0], ClothesDefence[q, 1], half);
                break;
            case ItemType.Necklace:
                e.CriHitRate = RollFloat(NecklaceCriHit[q, 0], NecklaceCriHit[q, 1], half);
                break;
            case ItemType.Ring:
                e.CriHitRate = RollFloat(RingCriHit[q, 0], RingCriHit[q, 1], half);
                break;
        }
        e.Stones = new Stone[q + 1];
        e.Score = e.AttackMax + e.Defence + Mathf.RoundToInt(e.CriHitRate * 1000f);
        e.Gold = e.Score + 10 * (q + 1);
        return e;
    }

    /// <summary>
    /// The localized name of the quality, put before an item's name.
    /// </summary>
    public string PrefixByQuality(EquipQuality quality)
    {
        return Utility.I18NText(quality.ToString());
    }

    static string TypeName(ItemType iType)
    {
        switch (iType)
        {
            case ItemType.Weapon: return Utility.I18NText("UI_135");
            case ItemType.Clothes: return Utility.I18NText("UI_134");
            case ItemType.Necklace: return Utility.I18NText("UI_136");
            case ItemType.Ring: return Utility.I18NText("UI_137");
        }
        return string.Empty;
    }

    /// <summary>
    /// The table's rows of that slot type in id order stand for the qualities from White up; the
    /// last one serves the better qualities when there are fewer rows.
    /// </summary>
    static DBC_EQUIP FindEquipCfg(ItemType iType, EquipQuality quality)
    {
        DBC.COMMON_DBC table = DBSystem.CDataBaseSystem.Instance.GetDataBase((int)DATA_TABLE.DT_EQUIP);
        List<DBC_EQUIP> rows = new List<DBC_EQUIP>();
        foreach (object row in table.Dicts.Values)
        {
            DBC_EQUIP cfg = row as DBC_EQUIP;
            if (cfg != null && cfg.itemType == (int)iType)
            {
                rows.Add(cfg);
            }
        }
        if (rows.Count == 0)
        {
            return null;
        }
        rows.Sort((a, b) => a.id.CompareTo(b.id));
        return rows[Mathf.Min((int)quality, rows.Count - 1)];
    }

    static int RollInt(int min, int max, bool upperHalf)
    {
        if (upperHalf)
        {
            min = (min + max) / 2;
        }
        return Random.Range(min, max + 1);
    }

    static float RollFloat(float min, float max, bool upperHalf)
    {
        if (upperHalf)
        {
            min = (min + max) / 2f;
        }
        return Random.Range(min, max);
    }
}
