/*
 * Lets the player pan the main camera over the level map by dragging, and pick a level by clicking
 * it.
 */
using UnityEngine;
using DBSystem;

public class UI_LevelDragCamera : MonoBehaviour {
    private UI_LevelHudInfo lastLevel;

	// Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// Drag y moves the camera along x and drag x along negative z, each scaled by 1/5. A step that
    /// would leave the open box x (-200, 400), z (-300, 200) is dropped whole, not clamped.
    /// Example: delta (10, 0) lowers z by 2.
    /// </summary>
    void OnDrag(Vector2 delta)
    {
        if (Camera.main != null)
        {
			Vector3 cpos = Camera.main.transform.localPosition;
			Vector3 newPosition = new Vector3(cpos.x + delta.y/5, cpos.y, cpos.z - delta.x/5);
            if (newPosition.x > -200 && newPosition.x < 400 && newPosition.z > -300 && newPosition.z < 200)
            {
                Camera.main.transform.localPosition = newPosition;
            }
        }
    }

    void OnClick()
    {
        
        // Casts up to 1000 units from the last touch. An open level first deselects the previous
        // one, even when it is the same level, and is then selected.
        Ray ray = Camera.main.ScreenPointToRay(UICamera.lastTouchPosition);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, 1000))
        {
            UI_LevelHudInfo level = hit.transform.GetComponent<UI_LevelHudInfo>();
            if (level != null && level.isOpen)
            {
                if (lastLevel != null)
                {
                    this.lastLevel.UnSelected();
                }

                this.lastLevel = level;
                this.lastLevel.Selected();
            } 
        }

    }


}
