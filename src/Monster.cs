using UnityEngine;

/// <summary>
/// A monster, on each monster prefab. BelongType and PuppetOwner mark summoned and turned ones.
/// </summary>
public class Monster : Character
{
    public enum M_BelongType
    {
        Normal,
        Puppet,
        Betrayed,
    }

    public int MonsterId;
    public DBC_MONSTER_CFG MonsterConfig;
    public AttackTargetType AttackTarget;
    public M_BelongType BelongType = M_BelongType.Normal;
    public Character PuppetOwner;
    public bool IsCombined = false;

    public Transform root_LeftArm;
    public Transform root_LeftHand;
    public Transform root_RightArm;
    public Transform root_RightHand;
    public Transform root_Neck;

    public void Init(int level)
    {
        Level = level;
    }

    /// <summary>
    /// An enemy of the heroes: it attacks the player side.
    /// </summary>
    public bool IsEnemy()
    {
        return AttackTarget == AttackTargetType.PLAYER;
    }

    public bool IsPuppet()
    {
        return BelongType == M_BelongType.Puppet;
    }

    public bool CanBetray()
    {
        return false;
    }

    public void Betray()
    {
    }

    public void TurnPuppet()
    {
    }

    public void NewTypeEffect(int mType)
    {
    }

    public void OnPlayerChange(Character origPlayer, Character newPlayer)
    {
    }

    public void PlayAudioByName(string audioName)
    {
    }

    /// <summary>
    /// Removes the monster's object (end of frame). The caller drops it from MonsterGenerator.
    /// </summary>
    public void Destroy()
    {
        Object.Destroy(gameObject);
    }
}
