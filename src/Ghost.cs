using UnityEngine;

/// <summary>
/// An orb picked up by the hero: red restores HP, blue MP.
/// </summary>
public class Ghost : MonoBehaviour
{
    public bool RedGhost;
}
