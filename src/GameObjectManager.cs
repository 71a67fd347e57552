using UnityEngine;

/// <summary>
/// Removes game objects for scripts that are done with them.
/// </summary>
public class GameObjectManager
{
    public static readonly GameObjectManager Instance = new GameObjectManager();
    private GameObjectManager()
    {
    }

    public void DestroyObject(GameObject go)
    {
        Object.Destroy(go);
    }
}
