// Replaces NGUI: UIInput, UIPopupList, UIToggle, UIProgressBar, UISlider and UIScrollBar, controls that keep a value and fire onChange.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public enum InputType { Standard, AutoCorrect, Password }

    public static UIInput current;

    public InputType inputType = InputType.Standard;
    public int characterLimit;
    public List<EventDelegate> onSubmit = new List<EventDelegate>();
    public List<EventDelegate> onChange = new List<EventDelegate>();
    string mValue = "";
    string mDefaultText = "";
    UILabel mLabel;

    public UILabel label
    {
        get
        {
            if (mLabel == null) mLabel = GetComponentInChildren<UILabel>();
            return mLabel;
        }
        set { mLabel = value; }
    }

    public string defaultText
    {
        get { return mDefaultText; }
        set { mDefaultText = value ?? ""; UpdateLabel(); }
    }

    public string value
    {
        get { return mValue; }
        set
        {
            string v = value ?? "";
            if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
            if (v == mValue) return;
            mValue = v;
            UpdateLabel();
            Run(onChange);
        }
    }

    void UpdateLabel()
    {
        UILabel l = label;
        if (l == null) return;
        l.text = mValue.Length == 0 ? mDefaultText : (inputType == InputType.Password ? new string('*', mValue.Length) : mValue);
    }

    // What pressing the keyboard's return does: fire onSubmit with this input as current.
    public void Submit() { Run(onSubmit); }

    void Run(List<EventDelegate> list)
    {
        UIInput before = current;
        current = this;
        EventDelegate.Execute(list);
        current = before;
    }
}

public class UIPopupList : UIWidgetContainer
{
    public static UIPopupList current;

    public List<string> items = new List<string>();
    public List<object> itemData = new List<object>();
    public List<EventDelegate> onChange = new List<EventDelegate>();
    string mSelected;

    public string value
    {
        get { return mSelected; }
        set
        {
            if (mSelected == value) return;
            mSelected = value;
            current = this;
            EventDelegate.Execute(onChange);
            current = null;
        }
    }

    // As NGUI does, a list with no selection chooses its first item when it starts.
    void Start() { if (string.IsNullOrEmpty(mSelected) && items.Count > 0) value = items[0]; }

    public void AddItem(string text) { AddItem(text, null); }

    public void AddItem(string text, object data)
    {
        items.Add(text);
        itemData.Add(data);
    }

    public void RemoveItem(string text)
    {
        int index = items.IndexOf(text);
        if (index < 0) return;
        items.RemoveAt(index);
        if (index < itemData.Count) itemData.RemoveAt(index);
    }

    public void Clear()
    {
        items.Clear();
        itemData.Clear();
    }
}

public class UIToggle : UIWidgetContainer
{
    public static List<UIToggle> list = new List<UIToggle>();
    public static UIToggle current;

    public int group;
    public bool startsActive;
    public bool optionCanBeNone;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    UIWidget mActiveSprite;
    bool mValue;
    bool mStarted;

    public UIWidget activeSprite { get { return mActiveSprite; } set { mActiveSprite = value; } }

    public bool value
    {
        get { return mStarted ? mValue : startsActive; }
        set
        {
            if (!mStarted) { mStarted = true; mValue = startsActive; }
            Set(value, false);
        }
    }

    void Awake() { if (!list.Contains(this)) list.Add(this); }
    void OnDestroy() { list.Remove(this); }

    void Start()
    {
        if (mStarted) return;
        mStarted = true;
        mValue = startsActive;
        if (mActiveSprite != null) mActiveSprite.alpha = mValue ? 1f : 0f;
    }

    void OnClick()
    {
        if (enabled) value = !value;
    }

    void Set(bool state, bool byGroup)
    {
        if (!byGroup && !state && !optionCanBeNone && group != 0 && mValue) return;
        if (mValue == state) return;
        if (state && group != 0)
        {
            foreach (UIToggle t in list.ToArray())
            {
                if (t != this && t != null && t.group == group && t.value) t.Set(false, true);
            }
        }
        mStarted = true;
        mValue = state;
        // The active sprite's alpha is set at once here. NGUI's UIToggle fades it with a short
        // TweenAlpha unless instantTween is on or the toggle is inactive.
        if (mActiveSprite != null) mActiveSprite.alpha = state ? 1f : 0f;
        UIToggle before = current;
        current = this;
        EventDelegate.Execute(onChange);
        current = before;
    }
}

public class UIProgressBar : UIWidgetContainer
{
    public delegate void OnDragFinished();

    public static UIProgressBar current;

    public List<EventDelegate> onChange = new List<EventDelegate>();
    public OnDragFinished onDragFinished;
    public int numberOfSteps;
    UIWidget mForeground;
    float mValue = 1f;

    public UIWidget foregroundWidget { get { return mForeground; } set { mForeground = value; ForceUpdate(); } }

    public float value
    {
        get
        {
            if (numberOfSteps > 1) return Mathf.Round(mValue * (numberOfSteps - 1)) / (numberOfSteps - 1);
            return mValue;
        }
        set
        {
            float v = Mathf.Clamp01(value);
            if (mValue == v) return;
            float before = this.value;
            mValue = v;
            ForceUpdate();
            if (before != this.value)
            {
                UIProgressBar prev = current;
                current = this;
                EventDelegate.Execute(onChange);
                current = prev;
            }
        }
    }

    // A filled foreground sprite shows the value as its fill amount.
    public virtual void ForceUpdate()
    {
        // Only a UIBasicSprite foreground changes, through fillAmount. NGUI also resizes or crops
        // other foreground widgets to the value.
        UIBasicSprite sprite = mForeground as UIBasicSprite;
        if (sprite != null) sprite.fillAmount = value;
    }
}

public class UISlider : UIProgressBar
{
}

public class UIScrollBar : UIProgressBar
{
    float mSize = 1f;

    public float barSize
    {
        get { return mSize; }
        // barSize changes nothing on screen here, since ForceUpdate is not overridden. NGUI's
        // scroll bar sizes its foreground by barSize.
        set { mSize = Mathf.Clamp01(value); ForceUpdate(); }
    }
}
