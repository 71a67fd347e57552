// The three table-id enums that callers use. Each names the same tables with the same ints (one
// id per table); CDataBaseSystem.GetDataBase takes any of them cast to int.

/// <summary>
/// Table ids, DataBaseType naming.
/// </summary>
public enum DataBaseType
{
    DBC_BUFF = 0,
    DBC_MONSTER = 1,
    DBC_SCENE_MONSTERS = 2,
    DB_SCENE_CONFIG = 3,
    DBC_EQUIP = 4,
    DBC_DROP_ITEMS = 5,
    DBC_SKILL = 6,
    DBC_STONE = 7,
}

/// <summary>
/// Table ids, DATA_TABLE naming.
/// </summary>
public enum DATA_TABLE
{
    DT_BUFF_CFG = 0,
    DT_MONSTER_CFG = 1,
    DT_SCENE_MONSTERS = 2,
    DT_SCENE_CONFIG = 3,
    DT_EQUIP = 4,
    DT_DROP_ITEMS = 5,
    DT_SKILL_CFG = 6,
    DT_STONE = 7,
}

namespace DBDefine
{
    /// <summary>
    /// Table ids, TabIndex naming.
    /// </summary>
    public enum TabIndex
    {
        TabIndex_Cfg_Skilltable_Buff_Tb = 0,
        TabIndex_Cfg_Monster_Tb = 1,
        TabIndex_Cfg_Scene_Monsters_Tb = 2,
        TabIndex_Cfg_Scene_Tb = 3,
        TabIndex_Cfg_Equip_Tb = 4,
        TabIndex_Cfg_Drop_Items_Tb = 5,
        TabIndex_Cfg_Skilltable_Skill_Tb = 6,
        TabIndex_Cfg_Stone_Tb = 7,
    }
}
