using UnityEngine;

/// <summary>
/// Bullet time: TimeEnergy is spent to slow the game down while IsPlaying.
/// </summary>
public class BulletTimeSystem
{
    public bool IsPlaying = false;
    public float TimeEnergy = 0f;

    public static readonly BulletTimeSystem Instance = new BulletTimeSystem();
    private BulletTimeSystem()
    {
    }

    public void Play()
    {
    }

    public void Stop()
    {
    }
}
