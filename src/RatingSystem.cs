using UnityEngine;

/// <summary>
/// The rating of a finished level: its time, double hits and damage taken, and the stars they earn.
/// The level's play fills CostTime, DoubleHitNum and HitDamage; CalcStarNum turns them into LevelStar.
/// </summary>
public class RatingSystem
{
    public int LevelStar;
    public float CostTime;       // seconds
    public int DoubleHitNum;     // best double-hit chain
    public int HitDamage;        // damage taken

    public static readonly RatingSystem Instance = new RatingSystem();
    private RatingSystem()
    {
    }

    public void CalcStarNum()
    {
        // Filled by the end-of-level job.
    }

    public string GetCostTimeDesc()
    {
        return FormatCostTime(CostTime);
    }

    public int GetDoubleHitNum()
    {
        return DoubleHitNum;
    }

    public int GetHitDamage()
    {
        return HitDamage;
    }

    /// <summary>
    /// Seconds as "mm:ss".
    /// </summary>
    public static string FormatCostTime(float seconds)
    {
        int total = (int)seconds;
        return string.Format("{0:00}:{1:00}", total / 60, total % 60);
    }
}
