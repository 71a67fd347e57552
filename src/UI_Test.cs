/*
 * Test panel for JsonFx: WriteJsonEquipment serializes a freshly made white boxer clothes item and
 * shows the JSON in resultLabel, while ReadJsonEquipment round-trips one through JsonReader and
 * reports the result.
 */
using UnityEngine;
using Pathfinding.Serialization.JsonFx;

public class UI_Test : MonoBehaviour 
{
    public UILabel resultLabel;

	void Start ()
    {
	
	}

    void Print(string msg)
    {
        resultLabel.text = msg;
    }

    public void WriteJsonEquipment()
    {
        Equipment e = EquipManager.Instance.NewEquip(PlayerType.BOXER, ItemType.Clothes, EquipQuality.White);
        string json = JsonWriter.Serialize(e);

        Print(json);
    }

    public void ReadJsonEquipment()
    {
        Equipment ef = EquipManager.Instance.NewEquip(PlayerType.BOXER, ItemType.Clothes, EquipQuality.White);
        string json = JsonWriter.Serialize(ef);

        Equipment e = JsonReader.Deserialize<Equipment>(json);

        // Only a non-null result is checked; no fields are compared.
        Print(e == null ? "失败！" : "成功，GUID:" + e.Guid);

    }
}
