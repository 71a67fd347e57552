// The data tables' row classes. Each row is read from src/Resources/Data/<class name>.txt by
// COMMON_DBC: the header names these public fields, one row per id.

/// <summary>
/// A buff (pickups 200 to 202 and skill effects).
/// </summary>
public class DBC_BUFF_CFG
{
    public int id;
    public string buffName;         // localization key shown when the buff is picked up
    public string aniName;          // animator bool set while the buff lasts
    public float animationSpeed;
    public string changeColor;
    public float changeHpPerMin;    // share of MaxHp changed each time step
    public int Invincible;          // > 0: no damage while the buff lasts
    public float keepTime;
    public string particleName;
    public float speedPer;          // move speed factor
}

/// <summary>
/// A skill: its animation, the damage it deals to the enemies within range and angle after its hit
/// time, how long it lasts and its cooldown.
/// </summary>
public class DBC_SKILL_CFG
{
    public int id;
    public string aniName;
    public float damage;
    public float range;
    public float angle;
    public float hitTime;
    public float duration;
    public float coolDown;
    public float mp;                // MP the caster spends
    public int magic;               // 1: against MagicDefence, else PhysicsDefence
    public float moveDistance;      // the caster moves this far forward during the skill
    public int buffId;              // buff put on each target hit, 0 for none
}

/// <summary>
/// A monster kind.
/// </summary>
public class DBC_MONSTER_CFG
{
    public int id;
    public string prefabPath;
    public int PhysicsDefence;
    public int MagicDefence;
    public float hp;
    public float attack;
    public int skill;               // DBC_SKILL_CFG id of its attack
    public int callId;              // monster id it calls as puppets at half HP (a boss), -1 for none

    public DBC_MONSTER_CFG Clone()
    {
        return (DBC_MONSTER_CFG)MemberwiseClone();
    }
}

/// <summary>
/// A level (scene) as the maps show it.
/// </summary>
public class DBC_SCENE_CONFIG
{
    public int id;
    public string name;             // localization key
    public string bgm;              // music path, empty for none
}

/// <summary>
/// An equipment kind.
/// </summary>
public class DBC_EQUIP
{
    public int id;
    public int itemType;            // ItemType
    public string iconName;
}

/// <summary>
/// A possible drop of a level.
/// </summary>
public class DBC_DROP_ITEMS
{
    public int id;
    public int sceneId;             // DBC_SCENE_CONFIG id of the level that drops it
    public int itemIndex;           // DBC_EQUIP id
    public int itemQuality;         // EquipQuality
}

namespace DataCenter
{
    /// <summary>
    /// A group of monsters spawned together in a wave: num monsters around monsterPos ("x,y,z"),
    /// each of a kind drawn from enemyIds, at the given level.
    /// </summary>
    public class DBC_SCENE_MONSTERS_CFG
    {
        public int id;
        public int sceneId;         // the level (scene id) the group belongs to
        public int wave;            // waves come in ascending order
        public int num;
        public string monsterPos;
        public int level;
        public int mType;
        public int[] enemyIds;

        /// <summary>
        /// One of enemyIds at random, or -1 when the row names none.
        /// </summary>
        public int GetRandomEnemyId()
        {
            if (enemyIds == null || enemyIds.Length == 0)
                return -1;
            return enemyIds[UnityEngine.Random.Range(0, enemyIds.Length)];
        }
    }
}
