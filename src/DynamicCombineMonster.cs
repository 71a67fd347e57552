using UnityEngine;

/// <summary>
/// Holds the scene's Mesh Baker whose texture bake results the monsters' bodies are baked with.
/// </summary>
public class DynamicCombineMonster : MonoBehaviour
{
    public static DynamicCombineMonster Instance;

    public MB2_MeshBaker meshbakerMonster;

    void Awake()
    {
        Instance = this;
    }
}
