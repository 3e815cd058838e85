// Replaces NGUI: UIWidgetContainer, UIButtonColor, UIButton, UIButtonScale, UIEventListener and UIEventTrigger, which answer the touch messages.
using System.Collections.Generic;
using UnityEngine;

public abstract class UIWidgetContainer : MonoBehaviour
{
}

public class UIButtonColor : UIWidgetContainer
{
    public enum State { Normal, Hover, Pressed, Disabled }

    public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
    public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
    public Color disabledColor = Color.grey;
    GameObject mTarget;
    Color mDefault = Color.white;
    bool mDefaultKept;
    protected State mState = State.Normal;

    public GameObject tweenTarget
    {
        get { return mTarget != null ? mTarget : gameObject; }
        set { mTarget = value; mDefaultKept = false; }
    }

    public Color defaultColor
    {
        get { KeepDefault(); return mDefault; }
        set { mDefaultKept = true; mDefault = value; if (mState == State.Normal) ApplyColor(value); }
    }

    public virtual bool isEnabled
    {
        get { return enabled; }
        set { enabled = value; }
    }

    void KeepDefault()
    {
        if (mDefaultKept) return;
        mDefaultKept = true;
        UIWidget w = tweenTarget.GetComponent<UIWidget>();
        if (w != null) mDefault = w.color;
    }

    void ApplyColor(Color c)
    {
        UIWidget w = tweenTarget.GetComponent<UIWidget>();
        if (w != null) w.color = c;
    }

    public virtual void SetState(State s, bool instant)
    {
        KeepDefault();
        mState = s;
        ApplyColor(s == State.Hover ? hover : s == State.Pressed ? pressed : s == State.Disabled ? disabledColor : mDefault);
    }

    protected virtual void OnPress(bool isPressed)
    {
        if (!isEnabled) return;
        SetState(isPressed ? State.Pressed : State.Normal, false);
    }

    protected virtual void OnHover(bool isOver)
    {
        if (!isEnabled) return;
        SetState(isOver ? State.Hover : State.Normal, false);
    }
}

public class UIButton : UIButtonColor
{
    public static UIButton current;

    public List<EventDelegate> onClick = new List<EventDelegate>();
    public string hoverSprite;
    public string pressedSprite;
    public string disabledSprite;
    // This game's buttons also stop answering while clickState is false (a popup is open).
    public bool clickState = true;
    string mNormalSprite;
    bool mEnabled = true;

    public override bool isEnabled
    {
        get { return enabled && mEnabled; }
        set
        {
            mEnabled = value;
            SetState(value ? State.Normal : State.Disabled, true);
        }
    }

    public string normalSprite
    {
        get
        {
            if (mNormalSprite == null)
            {
                UISprite sp = tweenTarget.GetComponent<UISprite>();
                if (sp != null) mNormalSprite = sp.spriteName;
            }
            return mNormalSprite;
        }
        set
        {
            mNormalSprite = value;
            if (mState == State.Normal) SetSprite(value);
        }
    }

    void SetSprite(string name)
    {
        UISprite sp = tweenTarget.GetComponent<UISprite>();
        if (sp != null && !string.IsNullOrEmpty(name)) sp.spriteName = name;
    }

    public override void SetState(State s, bool instant)
    {
        string normal = normalSprite;
        base.SetState(s, instant);
        string name = s == State.Hover ? hoverSprite : s == State.Pressed ? pressedSprite : s == State.Disabled ? disabledSprite : null;
        SetSprite(string.IsNullOrEmpty(name) ? normal : name);
    }

    protected virtual void OnClick()
    {
        if (current != null || !isEnabled || !clickState) return;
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

public class UIButtonScale : MonoBehaviour
{
    Transform mTarget;
    public Vector3 hover = new Vector3(1.1f, 1.1f, 1.1f);
    public Vector3 pressed = new Vector3(1.05f, 1.05f, 1.05f);
    Vector3 mScale;
    bool mStarted;

    public Transform tweenTarget { get { return mTarget; } set { mTarget = value; mStarted = false; } }
    Transform Target { get { return mTarget != null ? mTarget : transform; } }

    void Scale(Vector3 factor)
    {
        if (!mStarted)
        {
            mStarted = true;
            mScale = Target.localScale;
        }
        Target.localScale = new Vector3(mScale.x * factor.x, mScale.y * factor.y, mScale.z * factor.z);
    }

    void OnPress(bool isPressed)
    {
        if (enabled) Scale(isPressed ? pressed : Vector3.one);
    }

    void OnHover(bool isOver)
    {
        if (enabled) Scale(isOver ? hover : Vector3.one);
    }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);

    public object parameter;
    public VoidDelegate onClick;
    public VoidDelegate onDoubleClick;
    public BoolDelegate onHover;
    public BoolDelegate onPress;
    public BoolDelegate onSelect;
    public VectorDelegate onDrag;

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        return listener != null ? listener : go.AddComponent<UIEventListener>();
    }

    void OnClick() { if (onClick != null) onClick(gameObject); }
    void OnDoubleClick() { if (onDoubleClick != null) onDoubleClick(gameObject); }
    void OnHover(bool isOver) { if (onHover != null) onHover(gameObject, isOver); }
    void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }
    void OnSelect(bool selected) { if (onSelect != null) onSelect(gameObject, selected); }
    void OnDrag(Vector2 delta) { if (onDrag != null) onDrag(gameObject, delta); }
}

public class UIEventTrigger : MonoBehaviour
{
    public static UIEventTrigger current;

    public List<EventDelegate> onPress = new List<EventDelegate>();
    public List<EventDelegate> onRelease = new List<EventDelegate>();
    public List<EventDelegate> onClick = new List<EventDelegate>();

    void Run(List<EventDelegate> list)
    {
        current = this;
        EventDelegate.Execute(list);
        current = null;
    }

    void OnPress(bool pressed) { Run(pressed ? onPress : onRelease); }
    void OnClick() { Run(onClick); }
}
