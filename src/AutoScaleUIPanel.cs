/*
 * Once, in Awake, scales both the center and the size of the sibling UIPanel's clip range by the
 * UI camera's pixel dimensions times relativeSize. This turns fractional clip values into pixel
 * values.
 */
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class AutoScaleUIPanel : MonoBehaviour
{
    public Camera uiCamera;

    UIPanel scalePanel;
    public Vector2 relativeSize = Vector2.one;
    Vector4 oldClip = Vector4.zero;

    void Awake()
    {
        if (uiCamera == null)
            uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);

        if (scalePanel == null)
            scalePanel = gameObject.GetComponent<UIPanel>();

        if (scalePanel != null)
        {
            Rect rect = uiCamera.pixelRect;

            float width = rect.width;
            float height = rect.height;

            Vector3 v = transform.localScale;
            v.x = relativeSize.x * width;
            v.y = relativeSize.y * height;

            Vector4 clipV = scalePanel.clipRange;

            // Center (x,y) and size (z,w) are both scaled, so a clip of (0.5,0.5,1,1) on an
            // 800x600 camera with relativeSize (1,1) becomes (400,300,800,600).
            clipV.x *= v.x;
            clipV.z *= v.x;
            clipV.y *= v.y;
            clipV.w *= v.y;

            scalePanel.clipRange = clipV;
        }
    }
}
