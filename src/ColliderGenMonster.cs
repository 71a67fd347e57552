using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A scene's monster spawn trigger. AllColliders holds those still in the scene. When the current
/// hero walks in, its scene-monster rows come (GE_NEW_MONSTER) and the trigger goes away.
/// </summary>
public class ColliderGenMonster : MonoBehaviour
{
    public static List<ColliderGenMonster> AllColliders = new List<ColliderGenMonster>();

    public int[] sceneMonsterIds = new int[0];

    void Awake()
    {
        AllColliders.Add(this);
    }

    void OnTriggerEnter(Collider other)
    {
        Player player = PlayerManager.Instance.CurrentPlayer;
        if (player == null || other.gameObject != player.gameObject)
            return;

        foreach (int id in sceneMonsterIds)
        {
            CEventSystem.Instance.PushEvent(GAME_EVENT_ID.GE_NEW_MONSTER, id);
        }
        AllColliders.Remove(this);
        Destroy(gameObject);
    }

    void OnDestroy()
    {
        AllColliders.Remove(this);
    }
}
