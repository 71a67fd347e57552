using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A scene's monster spawn trigger. AllColliders holds those still in the scene.
/// </summary>
public class ColliderGenMonster : MonoBehaviour
{
    public static List<ColliderGenMonster> AllColliders = new List<ColliderGenMonster>();

    void Awake()
    {
        AllColliders.Add(this);
    }

    void OnDestroy()
    {
        AllColliders.Remove(this);
    }
}
