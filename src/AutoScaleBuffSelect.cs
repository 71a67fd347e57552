/*
 * Once, in Awake, multiplies the sibling UIPanel's clip size by the UI camera's pixel size times
 * relativeSize. The clip center is left unchanged, and later resolution changes are not followed.
 */
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class AutoScaleBuffSelect : MonoBehaviour
{
	public Camera uiCamera;

	UIPanel scalePanel;
	public Vector2 relativeSize = Vector2.one;
	Vector4 oldClip = Vector4.zero;

	void Awake ()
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
			// clipRange keeps its size in z and w. For example, a 960x640 camera with relativeSize
			// (1,1) and a clip size of (0.5,0.5) gives 480x320.
			clipV.z *= v.x;
			clipV.w *= v.y;

			scalePanel.clipRange = clipV;
		}
	}
}
