/*
 * Removes its own object through GameObjectManager once MaxLifeTime seconds of TimeSystem time
 * have passed since Start, checked every frame.
 */
using UnityEngine;

public class Blood : MonoBehaviour
{
    float startTime;
    public float MaxLifeTime = 10f;
    public float FadeTime = 9f;

    void Start()
    {
        startTime = TimeSystem.Instance.GetTimeNow();
    }

    void Update()
    {
        float costTime = TimeSystem.Instance.GetTimeNow() - startTime;
        if (costTime >= MaxLifeTime)
        {
            GameObjectManager.Instance.DestroyObject(this.gameObject);
        }
    }
}
