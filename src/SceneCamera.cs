using UnityEngine;

/// <summary>
/// The level's camera: turns on camera triggers and plays the bullet-time close-up.
/// </summary>
public class SceneCamera : MonoBehaviour
{
    public static SceneCamera Instance;

    void Awake()
    {
        Instance = this;
    }

    public void SetCameraAnimation(Quaternion rotation, float distance, float animationTime)
    {
    }

    public void PlayBulletTimeAnim(Monster target, int time)
    {
    }
}
