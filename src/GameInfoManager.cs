using UnityEngine;
using System.Collections.Generic;
using System.Text.Json;
using Pathfinding.Serialization.JsonFx;

/// <summary>
/// Holds the save (Infos: GameBaseInfo, Bags: GameBagInfo), keeps it in PlayerPrefs, and runs the
/// game's pause state. Save format: the key "GameBaseInfo" holds Infos as JSON (JsonWriter: public fields and
/// properties); the bag is kept by GameBagInfo.Save under "GameItems_Num_" and "GameItems_<i>".
/// </summary>
public class GameInfoManager
{
    public GameBaseInfo Infos;
    public GameBagInfo Bags = new GameBagInfo();

    private const string InfoSaveKey = "GameBaseInfo";

    private bool inLevel = false;
    private bool paused = false;
    private float timeScaleBeforePause = 1f;

    public static readonly GameInfoManager Instance = new GameInfoManager();
    private GameInfoManager()
    {
        CEventSystem.Instance.RegisterEventHandle(GAME_EVENT_ID.GE_START_GAME, HandlerEvents);
    }

    public void HandlerEvents(GAME_EVENT_ID gameEventId, List<string> vParam)
    {
        if (gameEventId == GAME_EVENT_ID.GE_START_GAME)
        {
            inLevel = true;
        }
    }

    #region 存档
    public static string Serialize<T>(T obj)
    {
        if (obj == null)
        {
            return string.Empty;
        }
        return JsonWriter.Serialize(obj);
    }

    /// <summary>
    /// Returns the object read from the text, or obj unchanged when the text is empty or not valid.
    /// </summary>
    public static T Deserialize<T>(T obj, string str)
    {
        if (string.IsNullOrEmpty(str))
        {
            return obj;
        }
        try
        {
            return JsonReader.Deserialize<T>(str);
        }
        catch (JsonException e)
        {
            LogManager.LogError("Deserialize " + typeof(T).Name + ": " + e.Message);
            return obj;
        }
    }

    public bool CheckSaveExist()
    {
        return PlayerPrefs.HasKey(InfoSaveKey);
    }

    public void StartNewGame()
    {
        Infos = new GameBaseInfo();
        Infos.StartNewGame();
        Bags.Clear();
        RubbishBoxSystem.Instance.Clear();
        SaveGameInfo();
    }

    public void SaveGameInfo()
    {
        if (Infos == null)
        {
            return;
        }
        PlayerPrefs.SetString(InfoSaveKey, Serialize(Infos));
        Bags.Save();
        RubbishBoxSystem.Instance.Save();
        PlayerPrefs.Save();
    }

    public void LoadGameInfo()
    {
        if (!CheckSaveExist())
        {
            return;
        }
        Infos = Deserialize<GameBaseInfo>(Infos, PlayerPrefs.GetString(InfoSaveKey));
        if (Infos == null)
        {
            return;
        }
        // The bag puts its worn items back on the heroes, so the heroes wear the bag's own objects.
        Bags.Load();
        RelinkEquips(Infos.W_Attribute);
        RelinkEquips(Infos.Wi_Attribute);
        RelinkEquips(Infos.S_Attribute);
        RelinkEquips(Infos.B_Attribute);
        Infos.UpdateAttributes();
        RubbishBoxSystem.Instance.Load();
    }

    /// <summary>
    /// Swaps each worn item read with the hero for the bag's item of the same Guid.
    /// </summary>
    void RelinkEquips(PlayerAttribute attr)
    {
        if (attr == null)
        {
            return;
        }
        attr.Weapon = BagEquip(attr.Weapon);
        attr.Clothes = BagEquip(attr.Clothes);
        attr.Necklace = BagEquip(attr.Necklace);
        attr.Ring = BagEquip(attr.Ring);
    }

    Equipment BagEquip(Equipment worn)
    {
        if (worn == null)
        {
            return null;
        }
        Equipment inBag = Bags.GetEquip(worn.Guid);
        return inBag != null ? inBag : worn;
    }

    public void ResetGuide()
    {
        SetAllGuides(false);
    }

    /// <summary>
    /// Every step finished and hidden, including one that a step just skipped has raised in turn.
    /// </summary>
    public void FinishAllGuide()
    {
        SetAllGuides(true);
        foreach (GuideType type in System.Enum.GetValues(typeof(GuideType)))
        {
            Utility.FinishGuide(type);
        }
    }

    void SetAllGuides(bool finished)
    {
        if (Infos == null || Infos.Guides == null)
        {
            return;
        }
        for (int i = 0; i < Infos.Guides.Length; i++)
        {
            Infos.Guides[i] = finished;
        }
        SaveGameInfo();
    }
    #endregion

    #region 游戏状态
    public void PauseGame()
    {
        if (paused)
        {
            return;
        }
        paused = true;
        timeScaleBeforePause = Time.timeScale;
        Time.timeScale = 0f;
    }

    public void ResumeGame()
    {
        if (!paused)
        {
            return;
        }
        paused = false;
        Time.timeScale = timeScaleBeforePause;
    }

    public bool IsPause()
    {
        return paused;
    }

    /// <summary>
    /// Sets the game's speed; while paused it is the speed the game resumes at.
    /// </summary>
    public void SetTimeScale(float scale)
    {
        timeScaleBeforePause = scale;
        Time.timeScale = paused ? 0f : scale;
    }

    /// <summary>
    /// True while a level is being played (from GE_START_GAME until EnterMenu) and not paused.
    /// </summary>
    public bool IsGameRunning()
    {
        return inLevel && !paused;
    }

    public void EnterMenu()
    {
        inLevel = false;
        ResumeGame();
    }
    #endregion

    #region 金币与宝石
    public void AddGold(int gold)
    {
        Infos.Gold += gold;
    }

    /// <summary>
    /// Takes the gold if there is enough; false (and nothing taken) otherwise.
    /// </summary>
    public bool ReduceGold(int gold)
    {
        if (Infos.Gold < gold)
        {
            return false;
        }
        Infos.Gold -= gold;
        return true;
    }

    public void AddStone(int stoneIndex, int num)
    {
        Infos.Stones[stoneIndex] += num;
        CEventSystem.Instance.PushEvent(GAME_EVENT_ID.GE_UPDATE_STONE);
    }

    public int GetStoneNum(int stoneIndex)
    {
        if (Infos == null || stoneIndex < 0 || stoneIndex >= Infos.Stones.Length)
        {
            return 0;
        }
        return Infos.Stones[stoneIndex];
    }

    /// <summary>
    /// Gold to socket a stone of this kind, or to combine stones of this kind into the next tier.
    /// </summary>
    public int GetAddStoneGold(int stoneIndex)
    {
        return System.Convert.ToInt32(Utility.I18NText("Gold_AddStone" + (stoneIndex % 5 + 1)));
    }

    /// <summary>
    /// Gold to take a stone of this kind out of its slot.
    /// </summary>
    public int GetReduceStoneGold(int stoneIndex)
    {
        return System.Convert.ToInt32(Utility.I18NText("Gold_ReduceStone" + (stoneIndex % 5 + 1)));
    }

    /// <summary>
    /// Define.CombineStoneMinNum stones of a kind become one of the next tier, for GetAddStoneGold.
    /// The last tier of each row (4 and 9) has no next tier.
    /// </summary>
    public bool CombineStone(int stoneIndex)
    {
        if (stoneIndex < 0 || stoneIndex >= 9 || stoneIndex == 4)
        {
            return false;
        }
        if (GetStoneNum(stoneIndex) < Define.CombineStoneMinNum)
        {
            return false;
        }
        if (!ReduceGold(GetAddStoneGold(stoneIndex)))
        {
            return false;
        }
        Infos.Stones[stoneIndex] -= Define.CombineStoneMinNum;
        Infos.Stones[stoneIndex + 1] += 1;
        SaveGameInfo();
        return true;
    }

    /// <summary>
    /// Puts one stone of the kind into the item's empty slot, for its gold.
    /// </summary>
    public void SetEquipStone(string guid, int slotIndex, int stoneIndex)
    {
        if (GetStoneNum(stoneIndex) <= 0)
        {
            return;
        }
        int gold = GetAddStoneGold(stoneIndex);
        if (Infos.Gold < gold)
        {
            return;
        }
        if (Bags.AddStone(guid, slotIndex, stoneIndex))
        {
            ReduceGold(gold);
            Infos.Stones[stoneIndex]--;
            Infos.UpdateAttributes();
            SaveGameInfo();
        }
    }

    /// <summary>
    /// Takes the stone out of the item's slot back to the stones, for its gold.
    /// </summary>
    public void UnSetEquipStone(string guid, int slotIndex, int stoneIndex)
    {
        int gold = GetReduceStoneGold(stoneIndex);
        if (Infos.Gold < gold)
        {
            return;
        }
        if (Bags.ReduceStone(guid, slotIndex))
        {
            ReduceGold(gold);
            Infos.Stones[stoneIndex]++;
            Infos.UpdateAttributes();
            SaveGameInfo();
        }
    }
    #endregion

    #region 药瓶
    /// <summary>
    /// 0 before a game is started or loaded (the bag is preloaded at start-up).
    /// </summary>
    public int GetBloodBottleNum()
    {
        return Infos != null ? Infos.BloodBottle : 0;
    }

    public int GetManaBottleNum()
    {
        return Infos != null ? Infos.ManaBottle : 0;
    }

    /// <summary>
    /// Fills the bottle up to Max_BottleNum for DynamicDefine.Gold_Once4Bottle; a full one is refused.
    /// </summary>
    public void BuyBloodBottle()
    {
        if (Infos.BloodBottle < DynamicDefine.Max_BottleNum && ReduceGold(DynamicDefine.Gold_Once4Bottle))
        {
            Infos.BloodBottle = DynamicDefine.Max_BottleNum;
            SaveGameInfo();
        }
    }

    public void BuyManaBottle()
    {
        if (Infos.ManaBottle < DynamicDefine.Max_BottleNum && ReduceGold(DynamicDefine.Gold_Once4Bottle))
        {
            Infos.ManaBottle = DynamicDefine.Max_BottleNum;
            SaveGameInfo();
        }
    }

    public void ReduceBloodBottle(float value)
    {
        Infos.BloodBottle = System.Math.Max(0, Infos.BloodBottle - (int)value);
    }

    public void ReduceManaBottle(float value)
    {
        Infos.ManaBottle = System.Math.Max(0, Infos.ManaBottle - (int)value);
    }
    #endregion

    #region 物品
    /// <summary>
    /// Sells the item from the bag for its price. Not saved here: the caller saves.
    /// </summary>
    public void SellItem(Item item)
    {
        if (item == null)
        {
            return;
        }
        if (Bags.DelItem(item))
        {
            AddGold(item.Gold);
        }
    }
    #endregion

    #region 关卡记录
    public bool GetLevelEnable(int levelIndex)
    {
        if (Infos == null || Infos.levelsEnable == null || levelIndex < 0 || levelIndex >= Infos.levelsEnable.Length)
        {
            return false;
        }
        return Infos.levelsEnable[levelIndex] == 1;
    }

    public bool IsLevelHaveRecord(int levelIndex)
    {
        if (Infos == null || Infos.recordTime == null || levelIndex < 0 || levelIndex >= Infos.recordTime.Length)
        {
            return false;
        }
        return !string.IsNullOrEmpty(Infos.recordTime[levelIndex]);
    }

    public int GetLevelStar(int levelIndex)
    {
        if (!IsLevelHaveRecord(levelIndex))
        {
            return 0;
        }
        return Infos.recordStar[levelIndex];
    }

    /// <summary>
    /// The level's best record: time, double hits, damage taken, the date it was made.
    /// </summary>
    public string GetLevelRecordDesc(int levelIndex)
    {
        if (!IsLevelHaveRecord(levelIndex))
        {
            return string.Empty;
        }
        return Utility.I18NText("UI_002") + RatingSystem.FormatCostTime(Infos.recordCostTime[levelIndex])
            + "\n" + Utility.I18NText("UI_003") + Infos.recordDoubleHit[levelIndex]
            + "\n" + Utility.I18NText("UI_004") + Infos.recordBehit[levelIndex]
            + "\n" + Infos.recordTime[levelIndex];
    }

    /// <summary>
    /// Keeps the finished level's rating when it has at least the stars of the old record, and
    /// opens the next level.
    /// </summary>
    public void RecordLevelInfo(int levelIndex)
    {
        if (Infos == null || levelIndex < 0 || levelIndex >= Infos.recordStar.Length)
        {
            return;
        }
        RatingSystem rating = RatingSystem.Instance;
        if (!IsLevelHaveRecord(levelIndex) || rating.LevelStar >= Infos.recordStar[levelIndex])
        {
            Infos.recordStar[levelIndex] = rating.LevelStar;
            Infos.recordCostTime[levelIndex] = rating.CostTime;
            Infos.recordDoubleHit[levelIndex] = rating.GetDoubleHitNum();
            Infos.recordBehit[levelIndex] = rating.GetHitDamage();
            Infos.recordTime[levelIndex] = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm");
        }
        if (levelIndex + 1 < Infos.levelsEnable.Length)
        {
            Infos.levelsEnable[levelIndex + 1] = 1;
        }
    }
    #endregion
}
