using UnityEngine;

/// <summary>
/// The level's camera: it looks at the current hero from Distance away along its own forward
/// axis. A camera trigger turns it (SetCameraAnimation); a head blow plays the bullet-time
/// close-up on the monster (PlayBulletTimeAnim). Both run in real time and stop while paused.
/// </summary>
public class SceneCamera : MonoBehaviour
{
    const float BulletTimeScale = 0.3f;
    const float CloseUpDistance = 4f;

    public static SceneCamera Instance;

    public float Distance = 10f;

    Quaternion fromRotation;
    Quaternion toRotation;
    float fromDistance;
    float toDistance;
    float animationTime;
    float animationElapsed;

    Monster closeUpTarget;
    float bulletTimeLeft;
    bool slowed = false;

    void Awake()
    {
        Instance = this;
        fromRotation = toRotation = transform.rotation;
        fromDistance = toDistance = Distance;
    }

    /// <summary>
    /// Turns to rotation and moves to distance (a negative one keeps the current distance) over
    /// animationTime seconds.
    /// </summary>
    public void SetCameraAnimation(Quaternion rotation, float distance, float animationTime)
    {
        fromRotation = transform.rotation;
        toRotation = rotation;
        fromDistance = Distance;
        toDistance = distance < 0f ? Distance : distance;
        this.animationTime = animationTime;
        animationElapsed = 0f;
    }

    /// <summary>
    /// Slows the game down and looks at the target from close by for time seconds.
    /// </summary>
    public void PlayBulletTimeAnim(Monster target, int time)
    {
        closeUpTarget = target;
        bulletTimeLeft = time;
        if (!slowed && !BulletTimeSystem.Instance.IsPlaying)
        {
            slowed = true;
            Time.timeScale = BulletTimeScale;
        }
    }

    void LateUpdate()
    {
        if (Utility.SkipTick())
            return;

        float deltaTime = TimeSystem.Instance.GetDeltaTime(true);
        animationElapsed += deltaTime;
        float t = animationTime > 0f ? Mathf.Clamp01(animationElapsed / animationTime) : 1f;
        transform.rotation = Quaternion.Lerp(fromRotation, toRotation, t);
        Distance = Mathf.Lerp(fromDistance, toDistance, t);

        Transform focus = null;
        float distance = Distance;
        if (bulletTimeLeft > 0f)
        {
            bulletTimeLeft -= deltaTime;
            if (closeUpTarget != null)
            {
                focus = closeUpTarget.transform;
                distance = CloseUpDistance;
            }
            if (bulletTimeLeft <= 0f)
            {
                EndBulletTime();
            }
        }
        Player player = PlayerManager.Instance.CurrentPlayer;
        if (focus == null && player != null)
        {
            focus = player.transform;
        }
        if (focus != null)
        {
            transform.position = focus.position - transform.forward * distance;
        }
    }

    void OnDestroy()
    {
        EndBulletTime();
    }

    /// <summary>
    /// Back to normal speed, as BulletTimeSystem.Stop does: a pause in force stays.
    /// </summary>
    void EndBulletTime()
    {
        closeUpTarget = null;
        bulletTimeLeft = 0f;
        if (!slowed)
            return;

        slowed = false;
        if (!BulletTimeSystem.Instance.IsPlaying)
        {
            GameInfoManager.Instance.SetTimeScale(1f);
        }
    }
}
