using UnityEngine;

/// <summary>
/// The level being played and its waves.
/// </summary>
public class LevelManager
{
    public int CurrentLevelIndex;
    public int LevelMonsterNum;

    public static readonly LevelManager Instance = new LevelManager();
    private LevelManager()
    {
    }

    /// <summary>
    /// Starts the next wave; false when none is left.
    /// </summary>
    public bool FlashNextWave()
    {
        return false;
    }

    public void ClearLevelCfg()
    {
    }
}
