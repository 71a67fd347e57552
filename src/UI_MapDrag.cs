/*
 * Pans UI_Map's current map by each drag delta, but only while the new position stays strictly
 * inside fixed x and y bounds.
 */
using UnityEngine;

public class UI_MapDrag : MonoBehaviour
{
    float widthDelta;
    float heightDelta;
    float maxMapX = 1300;
    float minMapX = -600;
    float minMapY = -800;
    float maxMapY = 500;


    void Start()
    {
    }

    void OnDrag(Vector2 delta)
    {
        if (UI_Map.Inst.currentMap != null)
        {
            Vector3 pos = UI_Map.Inst.currentMap.transform.localPosition;
            Vector3 newPos = new Vector3(pos.x + delta.x, pos.y + delta.y, pos.z);
            // The whole move is rejected if either axis would leave its range. For example, x =
            // 1299 with a delta of +5 gives 1304, so the map does not move at all, even
            // vertically.
            if (newPos.x < maxMapX && newPos.x > minMapX && newPos.y < maxMapY && newPos.y > minMapY)
            {
                UI_Map.Inst.currentMap.transform.localPosition = newPos;
            }
        }
    }
}
