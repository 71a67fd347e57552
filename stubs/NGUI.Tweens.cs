// Stand-in for NGUI (Tasharen): EventDelegate, the tweens (UITweener and its kinds) and TypewriterEffect.
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// A call to a method by name on a MonoBehaviour (public or private, no parameters), or to a plain
/// callback. One-shot delegates are removed from their list after they run.
/// </summary>
public class EventDelegate
{
    public delegate void Callback();

    MonoBehaviour mTarget;
    string mMethodName;
    Callback mCachedCallback;

    public bool oneShot = false;

    public EventDelegate(Callback call)
    {
        mCachedCallback = call;
        if (call != null)
        {
            mTarget = call.Target as MonoBehaviour;
            mMethodName = call.Method.Name;
        }
    }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        mTarget = target;
        mMethodName = methodName;
    }

    public bool Execute()
    {
        if ((object)mTarget != null)
        {
            if (mTarget == null)
            {
                return false;
            }
            if (mCachedCallback != null && mCachedCallback.Target == (object)mTarget)
            {
                mCachedCallback();
                return true;
            }
            // Only instance methods with no parameters are found by name here; NGUI's
            // EventDelegate can also call methods that take parameters.
            for (System.Type t = mTarget.GetType(); t != null; t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public |
                    BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
                if (m != null)
                {
                    m.Invoke(mTarget, BindingFlags.DoNotWrapExceptions, null, null, null);
                    return true;
                }
            }
            Debug.LogError("EventDelegate: no method " + mMethodName + " on " + mTarget.GetType().Name);
            return false;
        }
        if (mCachedCallback != null)
        {
            mCachedCallback();
            return true;
        }
        return false;
    }

    public override bool Equals(object obj)
    {
        Callback call = obj as Callback;
        if (call != null)
        {
            if (mCachedCallback != null && mCachedCallback.Equals(call))
            {
                return true;
            }
            return (object)mTarget != null && call.Target == (object)mTarget && call.Method.Name == mMethodName;
        }
        EventDelegate other = obj as EventDelegate;
        if (other != null)
        {
            if ((object)mTarget != null)
            {
                return (object)other.mTarget == (object)mTarget && other.mMethodName == mMethodName;
            }
            return mCachedCallback != null && mCachedCallback.Equals(other.mCachedCallback);
        }
        return false;
    }

    public override int GetHashCode()
    {
        return mMethodName == null ? 0 : mMethodName.GetHashCode();
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
        {
            return;
        }
        for (int i = 0; i < list.Count;)
        {
            EventDelegate del = list[i];
            if (del != null)
            {
                del.Execute();
                if (i >= list.Count)
                {
                    break;
                }
                if (list[i] != del)
                {
                    continue;
                }
                if (del.oneShot)
                {
                    list.RemoveAt(i);
                    continue;
                }
            }
            ++i;
        }
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        return Add(list, callback, false);
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
    {
        if (list == null)
        {
            return null;
        }
        foreach (EventDelegate del in list)
        {
            if (del != null && del.Equals(callback))
            {
                return del;
            }
        }
        EventDelegate ed = new EventDelegate(callback);
        ed.oneShot = oneShot;
        list.Add(ed);
        return ed;
    }
}

/// <summary>
/// Base of the tweens: moves a factor 0..1 over duration seconds (real time when ignoreTimeScale),
/// forwards or in reverse, samples it into the object, and when a one-way play ends it runs
/// onFinished (one-shot delegates once) and disables itself.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    public enum Style { Once, Loop, PingPong }

    public static UITweener current;

    public Style style = Style.Once;
    public bool ignoreTimeScale = true;
    public float delay = 0f;
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    bool mStarted = false;
    float mStartTime = 0f;
    float mFactor = 0f;
    bool mForward = true;

    float amountPerDelta
    {
        get { return (duration > 0f ? 1f / duration : 1000f) * (mForward ? 1f : -1f); }
    }

    protected abstract void OnUpdate(float factor, bool isFinished);

    protected void Update()
    {
        float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        float time = ignoreTimeScale ? Time.realtimeSinceStartup : Time.time;
        if (!mStarted)
        {
            mStarted = true;
            mStartTime = time + delay;
        }
        if (time < mStartTime)
        {
            return;
        }
        mFactor += amountPerDelta * delta;
        if (style == Style.Loop)
        {
            if (mFactor > 1f)
            {
                mFactor -= Mathf.Floor(mFactor);
            }
        }
        else if (style == Style.PingPong)
        {
            if (mFactor > 1f)
            {
                mFactor = 1f - (mFactor - Mathf.Floor(mFactor));
                mForward = !mForward;
            }
            else if (mFactor < 0f)
            {
                mFactor = -mFactor;
                mFactor -= Mathf.Floor(mFactor);
                mForward = !mForward;
            }
        }
        if (style == Style.Once && (duration == 0f || mFactor > 1f || mFactor < 0f))
        {
            mFactor = Mathf.Clamp01(mFactor);
            Sample(mFactor, true);
            enabled = false;
            // Delegates added to onFinished while it runs are merged back into the old list, which
            // Execute has already cleared of one-shot entries; unlike NGUI, there is no check that
            // this tweener is not already current.
            UITweener old = current;
            current = this;
            List<EventDelegate> list = onFinished;
            onFinished = new List<EventDelegate>();
            try
            {
                EventDelegate.Execute(list);
            }
            finally
            {
                foreach (EventDelegate added in onFinished)
                {
                    if (!list.Contains(added))
                    {
                        list.Add(added);
                    }
                }
                onFinished = list;
                current = old;
            }
        }
        else
        {
            Sample(mFactor, false);
        }
    }

    public void Sample(float factor, bool isFinished)
    {
        // The clamped factor goes straight to OnUpdate. NGUI's UITweener first shapes it by its
        // easing method and animationCurve, which this stub does not have.
        OnUpdate(Mathf.Clamp01(factor), isFinished);
    }

    public void PlayForward()
    {
        Play(true);
    }

    public void PlayReverse()
    {
        Play(false);
    }

    public void Play(bool forward)
    {
        mForward = forward;
        enabled = true;
        Update();
    }

    /// <summary>
    /// Back to the start of the current direction (0 forwards, 1 in reverse), restarting the delay.
    /// </summary>
    public void Reset()
    {
        mStarted = false;
        mFactor = mForward ? 0f : 1f;
        Sample(mFactor, false);
    }

    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null)
        {
            comp = go.AddComponent<T>();
        }
        comp.mStarted = false;
        comp.duration = duration;
        comp.mFactor = 0f;
        comp.mForward = true;
        comp.style = Style.Once;
        comp.enabled = true;
        return comp;
    }

    protected static T Finish<T>(T comp) where T : UITweener
    {
        if (comp.duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        transform.localPosition = from * (1f - factor) + to * factor;
    }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition comp = Begin<TweenPosition>(go, duration);
        comp.from = go.transform.localPosition;
        comp.to = pos;
        return Finish(comp);
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        transform.localScale = from * (1f - factor) + to * factor;
    }

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale comp = Begin<TweenScale>(go, duration);
        comp.from = go.transform.localScale;
        comp.to = scale;
        return Finish(comp);
    }
}

public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        transform.localRotation = Quaternion.Euler(from * (1f - factor) + to * factor);
    }
}

/// <summary>
/// Fades the UIRect (widget or panel) of its object, or else the first widget below it.
/// </summary>
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    UIRect mRect;

    UIRect rect
    {
        get
        {
            if (mRect == null)
            {
                mRect = GetComponent<UIRect>();
                if (mRect == null)
                {
                    mRect = GetComponentInChildren<UIWidget>();
                }
            }
            return mRect;
        }
    }

    public float value
    {
        get { return rect != null ? rect.alpha : to; }
        set { if (rect != null) rect.alpha = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Mathf.Lerp(from, to, factor);
    }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha comp = Begin<TweenAlpha>(go, duration);
        comp.from = comp.value;
        comp.to = alpha;
        return Finish(comp);
    }
}

/// <summary>
/// Types its UILabel's text out at charsPerSecond (real time), starting when added or on Play,
/// then sends the registered callback method to its object. Stop halts it, leaving the label as it is.
/// </summary>
public class TypewriterEffect : MonoBehaviour
{
    public int charsPerSecond = 40;

    UILabel mLabel;
    string mText = "";
    int mOffset = 0;
    float mNextChar = 0f;
    bool mReset = true;
    bool mPlaying = true;
    GameObject mCallbackTarget;
    string mCallbackName;

    public void RegCallBack(GameObject go, string funcName)
    {
        mCallbackTarget = go;
        mCallbackName = funcName;
    }

    public void Play()
    {
        mReset = true;
        mPlaying = true;
        enabled = true;
    }

    public void Stop()
    {
        mPlaying = false;
    }

    void Update()
    {
        if (!mPlaying)
        {
            return;
        }
        float now = Time.realtimeSinceStartup;
        if (mReset)
        {
            mReset = false;
            mLabel = GetComponent<UILabel>();
            mText = mLabel != null ? mLabel.text : "";
            mOffset = 0;
            mNextChar = now;
            if (mLabel != null)
            {
                mLabel.text = "";
            }
        }
        int offset = mOffset;
        while (mOffset < mText.Length && mNextChar <= now)
        {
            float delay = 1f / Mathf.Max(1, charsPerSecond);
            char c = mText[mOffset];
            // Periods, line breaks, exclamation marks and question marks always take four times as
            // long here; NGUI's TypewriterEffect sets these extra waits with delayOnPeriod and
            // delayOnNewLine instead.
            if (c == '.' || c == '\n' || c == '!' || c == '?')
            {
                delay *= 4f;
            }
            mNextChar += delay;
            ++mOffset;
        }
        if (mLabel != null && mOffset != offset)
        {
            mLabel.text = mText.Substring(0, mOffset);
        }
        if (mOffset >= mText.Length)
        {
            mPlaying = false;
            if (mCallbackTarget != null && !string.IsNullOrEmpty(mCallbackName))
            {
                mCallbackTarget.SendMessage(mCallbackName);
            }
        }
    }
}
