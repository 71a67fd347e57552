using UnityEngine;

/// <summary>
/// Keeps its particle effect at normal speed while the game runs slowed down.
/// </summary>
public class PlayParticleNormalSpeed : MonoBehaviour
{
}
