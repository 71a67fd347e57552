using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace DBC
{
    /// <summary>
    /// One data table: the rows of src/Resources/Data/&lt;TableName&gt;.txt by id. The text is
    /// tab-separated, its first row the field names of the row class, one row per id in the first
    /// column. int, float, string and bool fields are read as they stand; int[], float[] and
    /// string[] fields as '|'-separated lists.
    /// </summary>
    public class COMMON_DBC
    {
        public readonly string TableName;
        public readonly Type RowType;
        public Dictionary<int, object> Dicts = new Dictionary<int, object>();

        public COMMON_DBC(string tableName, Type rowType)
        {
            TableName = tableName;
            RowType = rowType;
        }

        /// <summary>
        /// The row with this id, or null when there is none.
        /// </summary>
        public T Search_Index_EQU<T>(int id) where T : class
        {
            object row;
            if (Dicts.TryGetValue(id, out row))
                return row as T;
            return null;
        }

        /// <summary>
        /// Reads the table through Resources.Load. A missing file leaves the table empty.
        /// </summary>
        public void Load()
        {
            UnityEngine.TextAsset asset = UnityEngine.Resources.Load("Data/" + TableName) as UnityEngine.TextAsset;
            if (asset == null)
            {
                LogManager.LogError("Data table not found: Data/" + TableName);
                return;
            }
            Parse(asset.text);
        }

        /// <summary>
        /// Reads the rows from the table's text.
        /// </summary>
        public void Parse(string text)
        {
            string[] lines = text.Replace("\r\n", "\n").Replace('\r', '\n').Split('\n');
            FieldInfo[] columns = null;
            foreach (string line in lines)
            {
                if (line.Trim().Length == 0)
                    continue;
                string[] cells = line.Split('\t');
                if (columns == null)
                {
                    columns = new FieldInfo[cells.Length];
                    for (int i = 0; i < cells.Length; i++)
                    {
                        string name = cells[i].Trim();
                        columns[i] = RowType.GetField(name, BindingFlags.Public | BindingFlags.Instance);
                        if (columns[i] == null)
                            LogManager.LogWarning(TableName + ": no field named " + name);
                    }
                    continue;
                }

                int id;
                if (!int.TryParse(cells[0].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out id))
                {
                    LogManager.LogWarning(TableName + ": row without an id: " + line);
                    continue;
                }
                object row = Activator.CreateInstance(RowType);
                for (int i = 0; i < columns.Length; i++)
                {
                    if (columns[i] == null)
                        continue;
                    string cell = i < cells.Length ? cells[i].Trim() : string.Empty;
                    columns[i].SetValue(row, ParseValue(columns[i].FieldType, cell));
                }
                Dicts[id] = row;
            }
        }

        static object ParseValue(Type type, string cell)
        {
            if (type.IsArray)
            {
                Type elementType = type.GetElementType();
                string[] parts = cell.Length == 0 ? new string[0] : cell.Split('|');
                Array array = Array.CreateInstance(elementType, parts.Length);
                for (int i = 0; i < parts.Length; i++)
                    array.SetValue(ParseValue(elementType, parts[i].Trim()), i);
                return array;
            }
            if (type == typeof(string))
                return cell;
            if (type == typeof(int))
                return cell.Length == 0 ? 0 : int.Parse(cell, NumberStyles.Integer, CultureInfo.InvariantCulture);
            if (type == typeof(float))
                return cell.Length == 0 ? 0f : float.Parse(cell, NumberStyles.Float, CultureInfo.InvariantCulture);
            if (type == typeof(bool))
                return cell == "1" || string.Equals(cell, "true", StringComparison.OrdinalIgnoreCase);
            throw new NotSupportedException("Data field type " + type.Name);
        }
    }
}
