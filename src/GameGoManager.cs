using UnityEngine;

/// <summary>
/// Makes effect, particle and model objects and finds audio clips by name.
/// </summary>
public class GameGoManager
{
    public static readonly GameGoManager Instance = new GameGoManager();
    private GameGoManager()
    {
    }

    public GameObject InstantGo(string path)
    {
        return null;
    }

    /// <summary>
    /// An instance of the particle at Resources/Particles/name.
    /// </summary>
    public GameObject GetParticleByName(string name)
    {
        return Utility.createGameObject("Particles/" + name);
    }

    public GameObject GetParticleByName(string name, Vector3 pos)
    {
        return null;
    }

    public GameObject GenerateEffect(string name, Transform parent, Vector3 localPos, float lifeTime)
    {
        return null;
    }

    public AudioClip GetAudioByName(string name)
    {
        return null;
    }
}
