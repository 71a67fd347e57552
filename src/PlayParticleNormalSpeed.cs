using UnityEngine;

/// <summary>
/// Keeps its particle effect at normal speed while the game runs slowed down.
/// </summary>
public class PlayParticleNormalSpeed : MonoBehaviour
{
    void Update()
    {
        float speed = Time.timeScale > 0 ? 1f / Time.timeScale : 1f;
        foreach (ParticleSystem particle in GetComponentsInChildren<ParticleSystem>())
        {
            particle.playbackSpeed = speed;
        }
    }
}
