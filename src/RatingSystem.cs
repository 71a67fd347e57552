using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The rating of a level: its time (game time from GE_START_GAME until the last monster falls,
/// GE_FINISH_MONSTER, or the hero falls, GE_GAME_OVER), the best double-hit chain (AddHit) and
/// the damage taken (AddHitDamage). CalcStarNum turns them into LevelStar: one star for each
/// of the three that is good enough.
/// </summary>
public class RatingSystem
{
    public const float DoubleHitTime = 5f;      // seconds, as long as the double-hit counter shows
    public const float StarMaxTime = 180f;      // seconds
    public const int StarMinDoubleHit = 30;
    public const int StarMaxHitDamage = 200;

    public int LevelStar;
    public float CostTime;       // seconds
    public int DoubleHitNum;     // best double-hit chain

    private float startTime;
    private bool timing = false;
    private int currentChain;
    private float damageTaken;
    private float lastHitTime;

    public static readonly RatingSystem Instance = new RatingSystem();
    private RatingSystem()
    {
    }

    public void Initial()
    {
        CEventSystem.Instance.RegisterEventHandle(GAME_EVENT_ID.GE_START_GAME, HandlerEvents);
        CEventSystem.Instance.RegisterEventHandle(GAME_EVENT_ID.GE_FINISH_MONSTER, HandlerEvents);
        CEventSystem.Instance.RegisterEventHandle(GAME_EVENT_ID.GE_GAME_OVER, HandlerEvents);
    }

    public void HandlerEvents(GAME_EVENT_ID gameEventId, List<string> vParam)
    {
        if (gameEventId == GAME_EVENT_ID.GE_START_GAME)
        {
            LevelStar = 0;
            CostTime = 0f;
            DoubleHitNum = 0;
            damageTaken = 0f;
            currentChain = 0;
            startTime = TimeSystem.Instance.GetTimeNow();
            timing = true;
        }
        else
        {
            StopTime();
        }
    }

    /// <summary>
    /// After a relive the clock goes on from the time it stopped at.
    /// </summary>
    public void ContinueTime()
    {
        if (!timing)
        {
            startTime = TimeSystem.Instance.GetTimeNow() - CostTime;
            timing = true;
        }
    }

    void StopTime()
    {
        if (timing)
        {
            CostTime = TimeSystem.Instance.GetTimeNow() - startTime;
            timing = false;
        }
    }

    /// <summary>
    /// A hero's hit landed on a monster: within DoubleHitTime of the last one it goes on with the
    /// chain, else starts a new one. Returns the chain's hits, for the double-hit counter.
    /// </summary>
    public int AddHit()
    {
        float now = TimeSystem.Instance.GetTimeNow();
        currentChain = currentChain > 0 && now - lastHitTime <= DoubleHitTime ? currentChain + 1 : 1;
        lastHitTime = now;
        DoubleHitNum = Mathf.Max(DoubleHitNum, currentChain);
        return currentChain;
    }

    /// <summary>
    /// The hero lost hp.
    /// </summary>
    public void AddHitDamage(float hp)
    {
        damageTaken += hp;
    }

    public void CalcStarNum()
    {
        StopTime();
        int star = 0;
        if (CostTime <= StarMaxTime)
        {
            star++;
        }
        if (DoubleHitNum >= StarMinDoubleHit)
        {
            star++;
        }
        if (GetHitDamage() <= StarMaxHitDamage)
        {
            star++;
        }
        LevelStar = star;
    }

    public string GetCostTimeDesc()
    {
        return FormatCostTime(CostTime);
    }

    public int GetDoubleHitNum()
    {
        return DoubleHitNum;
    }

    /// <summary>
    /// The damage taken, rounded.
    /// </summary>
    public int GetHitDamage()
    {
        return Mathf.RoundToInt(damageTaken);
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
