using UnityEngine;
using System.Collections.Generic;
using DataCenter;

/// <summary>
/// The level being played and its waves: the rows of DBC_SCENE_MONSTERS_CFG whose sceneId is the
/// level, grouped by their wave number in ascending order.
/// </summary>
public class LevelManager
{
    public int CurrentLevelIndex;
    public int LevelMonsterNum;

    private List<List<int>> waves = new List<List<int>>();
    private int nextWave = 0;

    public static readonly LevelManager Instance = new LevelManager();
    private LevelManager()
    {
    }

    /// <summary>
    /// Reads the level's waves; LevelMonsterNum counts the monsters of all of them.
    /// </summary>
    public void LoadLevelCfg(int levelIndex)
    {
        ClearLevelCfg();
        CurrentLevelIndex = levelIndex;

        SortedDictionary<int, List<int>> byWave = new SortedDictionary<int, List<int>>();
        DBC.COMMON_DBC dbc = DBSystem.CDataBaseSystem.Instance.GetDataBase((int)DataBaseType.DBC_SCENE_MONSTERS);
        List<int> ids = new List<int>(dbc.Dicts.Keys);
        ids.Sort();
        foreach (int id in ids)
        {
            DBC_SCENE_MONSTERS_CFG cfg = dbc.Search_Index_EQU<DBC_SCENE_MONSTERS_CFG>(id);
            if (cfg.sceneId != levelIndex)
                continue;

            List<int> wave;
            if (!byWave.TryGetValue(cfg.wave, out wave))
            {
                wave = new List<int>();
                byWave.Add(cfg.wave, wave);
            }
            wave.Add(id);
            LevelMonsterNum += cfg.num;
        }
        waves.AddRange(byWave.Values);
    }

    /// <summary>
    /// Starts the next wave (GE_NEW_MONSTER for each of its rows); false when none is left.
    /// </summary>
    public bool FlashNextWave()
    {
        if (nextWave >= waves.Count)
            return false;

        List<int> wave = waves[nextWave];
        nextWave++;
        foreach (int id in wave)
        {
            CEventSystem.Instance.PushEvent(GAME_EVENT_ID.GE_NEW_MONSTER, id);
        }
        return true;
    }

    /// <summary>
    /// Forgets the level's waves and takes its monsters away.
    /// </summary>
    public void ClearLevelCfg()
    {
        waves.Clear();
        nextWave = 0;
        LevelMonsterNum = 0;
        MonsterGenerator.Instance.DestroyAllNPC();
    }
}
