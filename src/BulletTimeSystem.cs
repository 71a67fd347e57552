using UnityEngine;

/// <summary>
/// Bullet time: the heroes' hits fill TimeEnergy (up to MaxEnergy, a full bar); Play slows the
/// game down while the energy lasts, spending it in real time.
/// </summary>
public class BulletTimeSystem
{
    public const float MaxEnergy = 15f;
    const float SlowTimeScale = 0.3f;
    const float EnergyPerSecond = 3f;       // a full bar lasts 5 real seconds

    public bool IsPlaying = false;
    public float TimeEnergy = 0f;

    public static readonly BulletTimeSystem Instance = new BulletTimeSystem();
    private BulletTimeSystem()
    {
    }

    /// <summary>
    /// Fills the bar while bullet time is not playing.
    /// </summary>
    public void AddEnergy(float energy)
    {
        if (!IsPlaying)
        {
            TimeEnergy = Mathf.Min(MaxEnergy, TimeEnergy + energy);
        }
    }

    /// <summary>
    /// Only while the level runs and there is energy.
    /// </summary>
    public void Play()
    {
        if (IsPlaying || TimeEnergy <= 0f || !GameInfoManager.Instance.IsGameRunning())
            return;

        IsPlaying = true;
        Time.timeScale = SlowTimeScale;
    }

    /// <summary>
    /// Spends the energy each frame of the running game; stops when it is gone.
    /// </summary>
    public void Tick()
    {
        if (!IsPlaying || Utility.SkipTick())
            return;

        TimeEnergy -= EnergyPerSecond * TimeSystem.Instance.GetDeltaTime(true);
        if (TimeEnergy <= 0f)
        {
            TimeEnergy = 0f;
            Stop();
        }
    }

    /// <summary>
    /// Back to normal speed; a pause in force stays, and ends at normal speed.
    /// </summary>
    public void Stop()
    {
        if (!IsPlaying)
            return;

        IsPlaying = false;
        GameInfoManager.Instance.SetTimeScale(1f);
    }
}
