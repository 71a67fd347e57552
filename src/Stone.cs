using UnityEngine;
using System.Text.Json.Serialization;

/// <summary>
/// A stone that sits in an equipment slot. Its kind (StoneType, the index 0 to 9 of
/// GameBaseInfo.Stones: 0 to 4 the attack row, 5 to 9 the defence row, each from tier 1 to 5) gives
/// its row of the stone table (src/Resources/Data/DBC_STONE.txt, id = StoneType) with its sprite and
/// the attack or defence it adds.
/// </summary>
public class Stone
{
    public int StoneType;

    [JsonConstructor]
    public Stone(int stoneType)
    {
        StoneType = stoneType;
    }

    [JsonIgnore]
    public DBC_STONE CFG
    {
        get
        {
            return DBSystem.CDataBaseSystem.Instance.GetDataBase((int)DATA_TABLE.DT_STONE).Search_Index_EQU<DBC_STONE>(StoneType);
        }
    }

    [JsonIgnore]
    public int Attack
    {
        get { return CFG != null ? CFG.Attack : 0; }
    }

    [JsonIgnore]
    public int Defence
    {
        get { return CFG != null ? CFG.Defence : 0; }
    }
}

/// <summary>
/// A stone kind: its sprite and the attack or defence it adds to the item it sits in.
/// </summary>
public class DBC_STONE
{
    public int id;
    public string spriteName;
    public int Attack;
    public int Defence;
}
