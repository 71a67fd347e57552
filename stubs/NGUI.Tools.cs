// Stand-in for NGUI (Tasharen): NGUITools, UICamera, UIFollowTarget and the HUD Text add-on (HUDText).
using UnityEngine;
using System.Collections.Generic;

public static class NGUITools
{
    public static bool GetActive(GameObject go)
    {
        return go != null && go.activeInHierarchy;
    }

    /// <summary>The camera of the first enabled UICamera, else the main camera (no layer masks here).</summary>
    public static Camera FindCameraForLayer(int layer)
    {
        Camera cam = UICamera.mainCamera;
        return cam != null ? cam : Camera.main;
    }

    public static GameObject AddChild(GameObject parent)
    {
        GameObject go = new GameObject("GameObject");
        if (parent != null)
        {
            go.transform.parent = parent.transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.identity;
            go.transform.localScale = Vector3.one;
        }
        return go;
    }
}

/// <summary>
/// Keeps the static fields the game reads. Events themselves (OnClick, ...) are sent by the host;
/// each frame the first enabled UICamera records the pointer position and its camera.
/// </summary>
public class UICamera : MonoBehaviour
{
    public static List<UICamera> list = new List<UICamera>();
    public static Camera currentCamera;
    public static GameObject hoveredObject;
    public static Vector2 lastTouchPosition = Vector2.zero;

    public static Camera mainCamera
    {
        get { return list.Count > 0 ? list[0].GetComponent<Camera>() : null; }
    }

    void OnEnable()
    {
        list.Add(this);
    }

    void OnDisable()
    {
        list.Remove(this);
    }

    void Update()
    {
        if (list.Count == 0 || list[0] != this)
        {
            return;
        }
        Vector3 pos = Input.mousePosition;
        lastTouchPosition = new Vector2(pos.x, pos.y);
        currentCamera = GetComponent<Camera>();
    }
}

/// <summary>Keeps its object on its target's position each frame.</summary>
public class UIFollowTarget : MonoBehaviour
{
    public Transform target;

    void Update()
    {
        if (target != null)
        {
            transform.position = target.position;
        }
    }
}

/// <summary>
/// Floating messages: each Add makes a child UILabel that stays stayDuration seconds (real time),
/// then rises and fades over fadeDuration, and is removed.
/// </summary>
public class HUDText : MonoBehaviour
{
    public class Entry
    {
        public float time;
        public float stay;
        public UILabel label;
    }

    public float fadeDuration = 1f;
    public float riseDistance = 40f;
    public List<Entry> entries = new List<Entry>();

    public void Add(object obj, Color c, float stayDuration)
    {
        GameObject go = NGUITools.AddChild(gameObject);
        go.name = "HUDText entry";
        Entry e = new Entry();
        e.time = Time.realtimeSinceStartup;
        e.stay = stayDuration;
        e.label = go.AddComponent<UILabel>();
        e.label.text = obj != null ? obj.ToString() : "";
        e.label.color = c;
        entries.Add(e);
    }

    void Update()
    {
        float now = Time.realtimeSinceStartup;
        for (int i = entries.Count - 1; i >= 0; --i)
        {
            Entry e = entries[i];
            if (e.label == null)
            {
                entries.RemoveAt(i);
                continue;
            }
            float t = now - e.time - e.stay;
            if (t >= fadeDuration)
            {
                Destroy(e.label.gameObject);
                entries.RemoveAt(i);
            }
            else if (t > 0f)
            {
                float f = t / fadeDuration;
                e.label.alpha = 1f - f;
                e.label.transform.localPosition = new Vector3(0f, riseDistance * f, 0f);
            }
        }
    }
}
