using UnityEngine;

/// <summary>
/// The game's own object in the start scene: loads the localization table,
/// starts the systems, runs their per-frame work and turns the Escape key into GE_ESCAPE_KEY.
/// </summary>
public class GameRoot : MonoBehaviour
{
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        Localization.instance.Get(string.Empty);
        MonsterGenerator.Instance.Initial();
        RatingSystem.Instance.Initial();
        StoreBridge.Instance.Initial();
    }

    void Update()
    {
        MonsterGenerator.Instance.Update();
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            CEventSystem.Instance.PushEvent(GAME_EVENT_ID.GE_ESCAPE_KEY);
        }
    }
}
