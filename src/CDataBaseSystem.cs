using System;
using System.Collections.Generic;
using DBC;

namespace DBSystem
{
    /// <summary>
    /// The data base: every table by its id (DataBaseType, DATA_TABLE and DBDefine.TabIndex name the
    /// same ids). A table is read from src/Resources/Data on its first use.
    /// </summary>
    public class CDataBaseSystem
    {
        public static readonly CDataBaseSystem Instance = new CDataBaseSystem();
        private CDataBaseSystem()
        {
            Register(DataBaseType.DBC_BUFF, typeof(DBC_BUFF_CFG));
            Register(DataBaseType.DBC_MONSTER, typeof(DBC_MONSTER_CFG));
            Register(DataBaseType.DBC_SCENE_MONSTERS, typeof(DataCenter.DBC_SCENE_MONSTERS_CFG));
            Register(DataBaseType.DB_SCENE_CONFIG, typeof(DBC_SCENE_CONFIG));
            Register(DataBaseType.DBC_EQUIP, typeof(DBC_EQUIP));
            Register(DataBaseType.DBC_DROP_ITEMS, typeof(DBC_DROP_ITEMS));
            Register(DataBaseType.DBC_SKILL, typeof(DBC_SKILL_CFG));
            Register(DataBaseType.DBC_STONE, typeof(DBC_STONE));
        }

        // Each table is kept in the file named after its row class.
        private Dictionary<int, COMMON_DBC> tables = new Dictionary<int, COMMON_DBC>();
        private HashSet<int> loaded = new HashSet<int>();

        void Register(DataBaseType id, Type rowType)
        {
            tables.Add((int)id, new COMMON_DBC(rowType.Name, rowType));
        }

        /// <summary>
        /// The table with this id, read on first use; null for an unknown id.
        /// </summary>
        public COMMON_DBC GetDataBase(int id)
        {
            COMMON_DBC table;
            if (!tables.TryGetValue(id, out table))
            {
                LogManager.LogError("Unknown data table id: " + id);
                return null;
            }
            if (!loaded.Contains(id))
            {
                table.Load();
                loaded.Add(id);
            }
            return table;
        }
    }
}
