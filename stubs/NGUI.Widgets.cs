// Stand-in for NGUI (Tasharen): widgets, labels, sprites, panels, buttons, event triggers, toggles, sliders and grids.
using UnityEngine;
using System.Collections.Generic;

public abstract class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
    public enum Pivot { Left, Center }

    Color mColor = Color.white;
    int mDepth = 0;
    int mWidth = 100;
    int mHeight = 100;
    Pivot mPivot = Pivot.Center;

    public Color color { get { return mColor; } set { mColor = value; } }

    public override float alpha
    {
        get { return mColor.a; }
        set { Color c = mColor; c.a = value; mColor = c; }
    }

    public int depth { get { return mDepth; } set { mDepth = value; } }
    public int width { get { return mWidth; } set { mWidth = Mathf.Max(value, 2); } }
    public int height { get { return mHeight; } set { mHeight = Mathf.Max(value, 2); } }
    public Pivot pivot { get { return mPivot; } set { mPivot = value; } }

    public virtual Texture mainTexture { get { return null; } set { } }
}

public class UILabel : UIWidget
{
    public enum Effect { None, Outline }
    public enum Overflow { ShrinkContent }

    string mText = "";
    int mFontSize = 16;
    Effect mEffectStyle = Effect.None;
    Overflow mOverflow = Overflow.ShrinkContent;

    public string text { get { return mText; } set { mText = value ?? ""; } }
    public int fontSize { get { return mFontSize; } set { mFontSize = value; } }
    public Effect effectStyle { get { return mEffectStyle; } set { mEffectStyle = value; } }
    public Overflow overflowMethod { get { return mOverflow; } set { mOverflow = value; } }
}

public abstract class UIBasicSprite : UIWidget
{
    float mFillAmount = 1f;

    public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

public class UISprite : UIBasicSprite
{
    string mSpriteName = "";

    public string spriteName { get { return mSpriteName; } set { mSpriteName = value ?? ""; } }
}

public class UITexture : UIBasicSprite
{
    Texture mTexture;

    public override Texture mainTexture { get { return mTexture; } set { mTexture = value; } }
}

public class UIPanel : UIRect
{
    float mAlpha = 1f;
    Vector2 mClipOffset = Vector2.zero;
    Vector4 mClipRange = Vector4.zero;

    public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
    public Vector2 clipOffset { get { return mClipOffset; } set { mClipOffset = value; } }
    public Vector4 clipRange { get { return mClipRange; } set { mClipRange = value; } }
}

public class UIWidgetContainer : MonoBehaviour
{
}

public class UIButtonColor : UIWidgetContainer
{
    public virtual bool isEnabled { get { return enabled; } set { enabled = value; } }
}

/// <summary>
/// A click (the OnClick message, sent by the host as UICamera would) runs onClick while the button
/// is enabled.
/// </summary>
public class UIButton : UIButtonColor
{
    public static UIButton current;

    public List<EventDelegate> onClick = new List<EventDelegate>();

    bool mIsEnabled = true;

    /// <summary>
    /// isEnabled is only a flag here; NGUI's UIButton reads and sets it through the enabled state
    /// of the button's collider.
    /// </summary>
    public override bool isEnabled { get { return enabled && mIsEnabled; } set { mIsEnabled = value; } }

    void OnClick()
    {
        if (current == null && isEnabled)
        {
            current = this;
            try
            {
                EventDelegate.Execute(onClick);
            }
            finally
            {
                current = null;
            }
        }
    }
}

/// <summary>
/// Runs onPress when a finger goes down on the object and onRelease when it comes up (the OnPress
/// message, sent by the host as UICamera would).
/// </summary>
public class UIEventTrigger : MonoBehaviour
{
    public List<EventDelegate> onPress = new List<EventDelegate>();
    public List<EventDelegate> onRelease = new List<EventDelegate>();

    void OnPress(bool pressed)
    {
        EventDelegate.Execute(pressed ? onPress : onRelease);
    }
}

/// <summary>
/// A checkbox / radio button. Toggles with the same non-zero group are exclusive among the enabled
/// ones; a grouped toggle can only be switched off by another one of its group (unless
/// optionCanBeNone). Before Start, value only sets the starting state.
/// </summary>
public class UIToggle : UIWidgetContainer
{
    public static List<UIToggle> list = new List<UIToggle>();
    public static UIToggle current;

    public int group = 0;
    public UIWidget activeSprite;
    public bool startsActive = false;
    public bool optionCanBeNone = false;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    bool mIsActive = true;
    bool mStarted = false;

    public bool value
    {
        get { return mStarted ? mIsActive : startsActive; }
        set
        {
            if (!mStarted)
            {
                startsActive = value;
            }
            else if (group == 0 || value || optionCanBeNone)
            {
                Set(value);
            }
        }
    }

    void OnEnable()
    {
        list.Add(this);
    }

    void OnDisable()
    {
        list.Remove(this);
    }

    /// <summary>
    /// Start neither runs onChange nor switches off the rest of the group; NGUI's Start applies
    /// startsActive through Set, which can do both.
    /// </summary>
    void Start()
    {
        mIsActive = startsActive;
        mStarted = true;
        if (activeSprite != null)
        {
            activeSprite.alpha = mIsActive ? 1f : 0f;
        }
    }

    void OnClick()
    {
        if (enabled)
        {
            value = !value;
        }
    }

    void Set(bool state)
    {
        if (mIsActive == state)
        {
            return;
        }
        if (group != 0 && state)
        {
            foreach (UIToggle t in list.ToArray())
            {
                if (t != this && t.group == group)
                {
                    t.Set(false);
                }
            }
        }
        mIsActive = state;
        // The checkmark's alpha changes at once; NGUI fades it with a short TweenAlpha unless
        // instantTween is set.
        if (activeSprite != null)
        {
            activeSprite.alpha = state ? 1f : 0f;
        }
        UIToggle old = current;
        current = this;
        try
        {
            EventDelegate.Execute(onChange);
        }
        finally
        {
            current = old;
        }
    }
}

public class UIProgressBar : UIWidgetContainer
{
    float mValue = 1f;

    public float value { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}

public class UISlider : UIProgressBar
{
}

/// <summary>
/// Lays its (active) children out in cells, row by row, sorted by name when sorted is set.
/// </summary>
public class UIGrid : UIWidgetContainer
{
    public float cellWidth = 200f;
    public bool sorted = false;
    public bool repositionNow = false;

    bool mStarted = false;

    public static int SortByName(Transform a, Transform b)
    {
        return string.CompareOrdinal(a.name, b.name);
    }

    void Start()
    {
        mStarted = true;
        Reposition();
    }

    void Update()
    {
        if (repositionNow)
        {
            repositionNow = false;
            Reposition();
        }
    }

    public void Reposition()
    {
        if (!mStarted)
        {
            repositionNow = true;
            return;
        }
        List<Transform> children = new List<Transform>();
        for (int i = 0; i < transform.childCount; ++i)
        {
            Transform t = transform.GetChild(i);
            if (t && NGUITools.GetActive(t.gameObject))
            {
                children.Add(t);
            }
        }
        if (sorted)
        {
            children.Sort(SortByName);
        }
        // Every child goes into one row along x and keeps its z; NGUI's UIGrid also uses
        // cellHeight and maxPerLine to wrap children into further rows.
        int x = 0;
        foreach (Transform t in children)
        {
            t.localPosition = new Vector3(cellWidth * x++, 0f, t.localPosition.z);
        }
    }
}
