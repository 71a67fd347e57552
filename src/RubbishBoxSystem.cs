using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The rubbish box (melting): items thrown in leave the bag and are counted by quality; as stones
/// combine, Define.CombineRubbishMinNum of one quality combine into one new item of the next.
/// The counts are kept in PlayerPrefs under "RubbishBox" as comma-separated numbers, one per quality.
/// </summary>
public class RubbishBoxSystem
{
    private const string SaveKey = "RubbishBox";
    private const int QualityNum = 5;

    /// <summary>Items melted, by quality (index = (int)EquipQuality).</summary>
    public int[] Counts = new int[QualityNum];

    public static readonly RubbishBoxSystem Instance = new RubbishBoxSystem();
    private RubbishBoxSystem()
    {
    }

    /// <summary>
    /// Takes the item out of the bag into the box. Not saved here: the caller saves.
    /// </summary>
    public void RecvRubbish(Equipment equip)
    {
        if (equip == null || equip.IsEquiped)
        {
            return;
        }
        if (!GameInfoManager.Instance.Bags.DelItem(equip))
        {
            return;
        }
        int q = (int)equip.Quality;
        if (q >= 0 && q < QualityNum)
        {
            Counts[q]++;
        }
        CEventSystem.Instance.PushEvent(GAME_EVENT_ID.GE_RUBBISH_BOX_UPDATE);
    }

    /// <summary>
    /// Each Define.CombineRubbishMinNum items of a quality in the box become one new item of the next
    /// quality (a random slot type, for a random hero) in the bag; Purple has no next quality.
    /// Not saved here: the caller saves.
    /// </summary>
    public void Combine()
    {
        for (int q = 0; q < QualityNum - 1; q++)
        {
            while (Counts[q] >= Define.CombineRubbishMinNum)
            {
                Counts[q] -= Define.CombineRubbishMinNum;
                GameInfoManager.Instance.Bags.AddItem(EquipManager.Instance.NewEquip((PlayerType)Random.Range(0, 4), (ItemType)Random.Range(0, 4), (EquipQuality)(q + 1)));
            }
        }
        CEventSystem.Instance.PushEvent(GAME_EVENT_ID.GE_RUBBISH_BOX_UPDATE);
    }

    public int GetWhiteNum()
    {
        return Counts[(int)EquipQuality.White];
    }

    /// <summary>
    /// The count of the fullest quality in the box (the bag's gauge shows it in fifths).
    /// </summary>
    public int GetMaxBoxNum()
    {
        int max = 0;
        foreach (int n in Counts)
        {
            if (n > max)
            {
                max = n;
            }
        }
        return max;
    }

    public void Clear()
    {
        Counts = new int[QualityNum];
        CEventSystem.Instance.PushEvent(GAME_EVENT_ID.GE_RUBBISH_BOX_UPDATE);
    }

    public void Save()
    {
        string[] parts = new string[QualityNum];
        for (int i = 0; i < QualityNum; i++)
        {
            parts[i] = Counts[i].ToString();
        }
        PlayerPrefs.SetString(SaveKey, string.Join(",", parts));
    }

    public void Load()
    {
        Counts = new int[QualityNum];
        string saved = PlayerPrefs.GetString(SaveKey);
        if (!string.IsNullOrEmpty(saved))
        {
            string[] parts = saved.Split(',');
            for (int i = 0; i < QualityNum && i < parts.Length; i++)
            {
                int.TryParse(parts[i], out Counts[i]);
            }
        }
        CEventSystem.Instance.PushEvent(GAME_EVENT_ID.GE_RUBBISH_BOX_UPDATE);
    }
}
