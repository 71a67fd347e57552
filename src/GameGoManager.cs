using UnityEngine;

/// <summary>
/// Makes effect, particle and model objects and finds audio clips by name.
/// </summary>
public class GameGoManager
{
    const string ParticlePath = "Particles/";
    const string SoundPath = "Sound/";

    public static readonly GameGoManager Instance = new GameGoManager();
    private GameGoManager()
    {
    }

    /// <summary>
    /// An instance of the object at this Resources path, or null when there is none.
    /// </summary>
    public GameObject InstantGo(string path)
    {
        Object prefab = Resources.Load(path);
        if (prefab == null)
            return null;
        return Object.Instantiate(prefab) as GameObject;
    }

    /// <summary>
    /// An instance of the particle at Resources/Particles/name.
    /// </summary>
    public GameObject GetParticleByName(string name)
    {
        return Utility.createGameObject(ParticlePath + name);
    }

    /// <summary>
    /// An instance of the particle placed at pos (world).
    /// </summary>
    public GameObject GetParticleByName(string name, Vector3 pos)
    {
        GameObject go = GetParticleByName(name);
        go.transform.position = pos;
        return go;
    }

    /// <summary>
    /// The particle as a child of parent at localPos, removed after lifeTime seconds of game time.
    /// </summary>
    public GameObject GenerateEffect(string name, Transform parent, Vector3 localPos, float lifeTime)
    {
        GameObject go = GetParticleByName(name);
        go.transform.parent = parent;
        go.transform.localPosition = localPos;
        Utility.addComponent<LifeTime>(go).MaxLifeTime = lifeTime;
        return go;
    }

    /// <summary>
    /// The clip at Resources/Sound/name, or null.
    /// </summary>
    public AudioClip GetAudioByName(string name)
    {
        return Utility.GetAudioClip(SoundPath + name);
    }
}
