// The three table-id enums that callers use. They give each table the same int (one id per table),
// each naming the tables its callers use; CDataBaseSystem.GetDataBase takes any of them cast to int.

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
    DT_MONSTER_CFG = 1,
    DT_SCENE_CONFIG = 3,
    DT_EQUIP = 4,
    DT_DROP_ITEMS = 5,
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
    }
}
