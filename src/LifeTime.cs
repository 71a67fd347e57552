using UnityEngine;

/// <summary>
/// Destroys its object MaxLifeTime seconds of TimeSystem time after Start.
/// </summary>
public class LifeTime : MonoBehaviour
{
    public float MaxLifeTime = 5f;

    float startTime;

    void Start()
    {
        startTime = TimeSystem.Instance.GetTimeNow();
    }

    void Update()
    {
        if (TimeSystem.Instance.GetTimeNow() - startTime >= MaxLifeTime)
        {
            Destroy(gameObject);
        }
    }
}
