using UnityEngine;

/// <summary>
/// A coin worth goldNum, picked up by the hero.
/// </summary>
public class Gold : MonoBehaviour
{
    public int goldNum;
}
