using UnityEngine;

/// <summary>
/// Pans the current map by drag deltas within fixed bounds.
/// </summary>
public class UI_MapDrag : MonoBehaviour
{
    float widthDelta;
    float heightDelta;
    float minMapLeft = 1300;
    float minMapRight = -600;
    float minMapTop = -800;
    float minMapDown = 500;


    void Start()
    {
    }

    void OnDrag(Vector2 delta)
    {
        if (UI_Map.Inst.currentMap != null)
        {
            Vector3 v = UI_Map.Inst.currentMap.transform.localPosition;
            Vector3 n = new Vector3(v.x + delta.x, v.y + delta.y, v.z);
            // A move that would leave the box is dropped as a whole rather than clamped, so a fast
            // drag can stop short of the edge.
            if (n.x < minMapLeft && n.x > minMapRight && n.y < minMapDown && n.y > minMapTop)
            {
                UI_Map.Inst.currentMap.transform.localPosition = n;
            }
        }
    }
}
