// Replaces NGUI: UITweener and the Tween* components (position, alpha, scale, rotation, colour, width, height) and the AnimationOrTween enums.
using System.Collections.Generic;
using UnityEngine;

namespace AnimationOrTween
{
    public enum Trigger { OnClick, OnHover, OnPress, OnHoverTrue, OnHoverFalse, OnPressTrue, OnPressFalse, OnActivate, OnActivateTrue, OnActivateFalse }
    public enum Direction { Reverse = -1, Toggle = 0, Forward = 1 }
}

// Moves tweenFactor from 0 to 1 (or back) over duration as frames pass, after delay, and samples the value.
public class UITweener : MonoBehaviour
{
    public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceIn, BounceOut }
    public enum Style { Once, Loop, PingPong }

    public static UITweener current;

    public Method method = Method.Linear;
    public Style style = Style.Once;
    public AnimationCurve animationCurve;
    public bool ignoreTimeScale = true;
    public float delay;
    public float duration = 1f;
    public bool steeperCurves;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    public string callWhenFinished;
    GameObject mReceiver;
    bool mStarted;
    float mWait;
    float mAmountPerDelta = 1000f;
    float mFactor;

    public GameObject eventReceiver { get { return mReceiver; } set { mReceiver = value; } }

    public float amountPerDelta
    {
        get
        {
            float amount = duration > 0f ? 1f / duration : 1000f;
            return mAmountPerDelta < 0f ? -amount : amount;
        }
    }

    public float tweenFactor { get { return mFactor; } set { mFactor = Mathf.Clamp01(value); } }

    public AnimationOrTween.Direction direction
    {
        get { return mAmountPerDelta < 0f ? AnimationOrTween.Direction.Reverse : AnimationOrTween.Direction.Forward; }
    }

    protected virtual void Start() { Update(); }

    protected virtual void Update()
    {
        // This always uses scaled game time, because ignoreTimeScale is never read; NGUI uses
        // unscaled real time while that field is true.
        float delta = Time.deltaTime;
        if (!mStarted)
        {
            mStarted = true;
            mWait = delay;
            delta = 0f;
        }
        if (mWait > 0f)
        {
            mWait -= delta;
            if (mWait > 0f) return;
            delta = -mWait;
            mWait = 0f;
        }
        mAmountPerDelta = amountPerDelta;
        mFactor += mAmountPerDelta * delta;

        if (style == Style.Loop)
        {
            if (mFactor > 1f || mFactor < 0f) mFactor -= Mathf.Floor(mFactor);
        }
        else if (style == Style.PingPong)
        {
            if (mFactor > 1f)
            {
                mFactor = 1f - (mFactor - Mathf.Floor(mFactor));
                mAmountPerDelta = -mAmountPerDelta;
            }
            else if (mFactor < 0f)
            {
                mFactor = -mFactor;
                mFactor -= Mathf.Floor(mFactor);
                mAmountPerDelta = -mAmountPerDelta;
            }
        }

        if (style == Style.Once && (duration == 0f || mFactor > 1f || mFactor < 0f))
        {
            mFactor = Mathf.Clamp01(mFactor);
            Sample(mFactor, true);
            enabled = false;
            UITweener before = current;
            current = this;
            EventDelegate.Execute(onFinished);
            if (mReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
            {
                mReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
            }
            current = before;
        }
        else
        {
            Sample(mFactor, false);
        }
    }

    public void Sample(float factor, bool isFinished)
    {
        float val = Mathf.Clamp01(factor);
        if (method == Method.EaseIn)
        {
            val = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - val));
            if (steeperCurves) val *= val;
        }
        else if (method == Method.EaseOut)
        {
            val = Mathf.Sin(0.5f * Mathf.PI * val);
            if (steeperCurves) { val = 1f - val; val = 1f - val * val; }
        }
        else if (method == Method.EaseInOut)
        {
            // steeperCurves is ignored for EaseInOut here, whereas NGUI steepens this curve as
            // well when that flag is set.
            val = val - Mathf.Sin(val * 2f * Mathf.PI) / (2f * Mathf.PI);
        }
        else if (method == Method.BounceIn)
        {
            val = 1f - Bounce(1f - val);
        }
        else if (method == Method.BounceOut)
        {
            val = Bounce(val);
        }
        OnUpdate(animationCurve != null ? animationCurve.Evaluate(val) : val, isFinished);
    }

    static float Bounce(float t)
    {
        if (t < 1f / 2.75f) return 7.5625f * t * t;
        if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
        if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
        t -= 2.625f / 2.75f;
        return 7.5625f * t * t + 0.984375f;
    }

    protected virtual void OnUpdate(float factor, bool isFinished) { }

    public void SetOnFinished(EventDelegate.Callback del) { EventDelegate.Set(onFinished, del); }
    public void SetOnFinished(EventDelegate del) { EventDelegate.Set(onFinished, del); }
    public void AddOnFinished(EventDelegate.Callback del) { EventDelegate.Add(onFinished, del); }
    public void AddOnFinished(EventDelegate del) { EventDelegate.Add(onFinished, del); }
    public void RemoveOnFinished(EventDelegate del) { EventDelegate.Remove(onFinished, del); }

    public void Play() { Play(true); }
    public void PlayForward() { Play(true); }
    public void PlayReverse() { Play(false); }

    public void Play(bool forward)
    {
        mAmountPerDelta = Mathf.Abs(amountPerDelta);
        if (!forward) mAmountPerDelta = -mAmountPerDelta;
        if (!enabled)
        {
            enabled = true;
            mStarted = false;
        }
    }

    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = amountPerDelta < 0f ? 1f : 0f;
        Sample(mFactor, false);
    }

    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null) comp = go.AddComponent<T>();
        comp.mStarted = false;
        comp.duration = duration;
        comp.mFactor = 0f;
        comp.mAmountPerDelta = Mathf.Abs(comp.amountPerDelta);
        comp.style = Style.Once;
        comp.animationCurve = null;
        comp.mReceiver = null;
        comp.callWhenFinished = null;
        comp.onFinished.Clear();
        comp.enabled = true;
        return comp;
    }

    protected static void Finish(UITweener comp, float duration)
    {
        if (duration > 0f) return;
        comp.Sample(1f, true);
        comp.enabled = false;
    }

    protected static float Lerp(float a, float b, float t) { return a + (b - a) * t; }
    protected static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return new Vector3(Lerp(a.x, b.x, t), Lerp(a.y, b.y, t), Lerp(a.z, b.z, t)); }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;
    public bool worldSpace;

    public Vector3 value
    {
        get { return worldSpace ? transform.position : transform.localPosition; }
        set { if (worldSpace) transform.position = value; else transform.localPosition = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished) { value = Lerp(from, to, factor); }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos) { return Begin(go, duration, pos, false); }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos, bool worldSpace)
    {
        TweenPosition comp = Begin<TweenPosition>(go, duration);
        comp.worldSpace = worldSpace;
        comp.from = comp.value;
        comp.to = pos;
        Finish(comp, duration);
        return comp;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    public Vector3 value { get { return transform.localScale; } set { transform.localScale = value; } }

    protected override void OnUpdate(float factor, bool isFinished) { value = Lerp(from, to, factor); }


    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale comp = Begin<TweenScale>(go, duration);
        comp.from = comp.value;
        comp.to = scale;
        Finish(comp, duration);
        return comp;
    }
}

public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    public Quaternion value { get { return transform.localRotation; } set { transform.localRotation = value; } }

    protected override void OnUpdate(float factor, bool isFinished) { value = Quaternion.Euler(Lerp(from, to, factor)); }

    public static TweenRotation Begin(GameObject go, float duration, Quaternion rot)
    {
        TweenRotation comp = Begin<TweenRotation>(go, duration);
        comp.from = comp.value.eulerAngles;
        comp.to = rot.eulerAngles;
        Finish(comp, duration);
        return comp;
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    // The alpha of the object's widget or panel.
    public float value
    {
        get
        {
            UIRect rect = GetComponent<UIRect>();
            // With no UIRect on the object, this reads 1 and the setter does nothing; NGUI's
            // TweenAlpha can also drive a SpriteRenderer or the renderer's material.
            return rect != null ? rect.alpha : 1f;
        }
        set
        {
            UIRect rect = GetComponent<UIRect>();
            if (rect != null) rect.alpha = value;
        }
    }

    protected override void OnUpdate(float factor, bool isFinished) { value = Lerp(from, to, factor); }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha comp = Begin<TweenAlpha>(go, duration);
        comp.from = comp.value;
        comp.to = alpha;
        Finish(comp, duration);
        return comp;
    }
}

public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    public Color value
    {
        get
        {
            UIWidget w = GetComponent<UIWidget>();
            // Only a UIWidget is tinted here; without one, this reads white and ignores writes,
            // while NGUI's TweenColor can also drive a Light, a SpriteRenderer or a material
            // colour.
            return w != null ? w.color : Color.white;
        }
        set
        {
            UIWidget w = GetComponent<UIWidget>();
            if (w != null) w.color = value;
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = new Color(Lerp(from.r, to.r, factor), Lerp(from.g, to.g, factor), Lerp(from.b, to.b, factor), Lerp(from.a, to.a, factor));
    }


    public static TweenColor Begin(GameObject go, float duration, Color color)
    {
        TweenColor comp = Begin<TweenColor>(go, duration);
        comp.from = comp.value;
        comp.to = color;
        Finish(comp, duration);
        return comp;
    }
}

public class TweenWidth : UITweener
{
    public int from = 100;
    public int to = 100;

    public int value
    {
        get { UIWidget w = GetComponent<UIWidget>(); return w != null ? w.width : 0; }
        set { UIWidget w = GetComponent<UIWidget>(); if (w != null) w.width = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished) { value = Mathf.RoundToInt(Lerp(from, to, factor)); }

    public static TweenWidth Begin(UIWidget widget, float duration, int width)
    {
        TweenWidth comp = Begin<TweenWidth>(widget.gameObject, duration);
        comp.from = widget.width;
        comp.to = width;
        Finish(comp, duration);
        return comp;
    }
}

public class TweenHeight : UITweener
{
    public int from = 100;
    public int to = 100;

    public int value
    {
        get { UIWidget w = GetComponent<UIWidget>(); return w != null ? w.height : 0; }
        set { UIWidget w = GetComponent<UIWidget>(); if (w != null) w.height = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished) { value = Mathf.RoundToInt(Lerp(from, to, factor)); }

    public static TweenHeight Begin(UIWidget widget, float duration, int height)
    {
        TweenHeight comp = Begin<TweenHeight>(widget.gameObject, duration);
        comp.from = widget.height;
        comp.to = height;
        Finish(comp, duration);
        return comp;
    }
}
