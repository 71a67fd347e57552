using UnityEngine;

/// <summary>
/// Game time. It is read from the engine's scaled clock, so it stops while the game is paused
/// (pausing sets Time.timeScale to 0) and slows in bullet time; GetDeltaTime(true) is the real
/// time of the frame.
/// </summary>
public class TimeSystem
{
    public static readonly TimeSystem Instance = new TimeSystem();
    private TimeSystem()
    {
    }

    /// <summary>
    /// Game time in seconds since start-up.
    /// </summary>
    public float GetTimeNow()
    {
        return Time.time;
    }

    /// <summary>
    /// Game time of the current frame (0 while paused).
    /// </summary>
    public float GetDeltaTime()
    {
        return Time.deltaTime;
    }

    /// <summary>
    /// Real time of the current frame when realTime is set, else game time.
    /// </summary>
    public float GetDeltaTime(bool realTime)
    {
        return realTime ? Time.unscaledDeltaTime : Time.deltaTime;
    }
}
