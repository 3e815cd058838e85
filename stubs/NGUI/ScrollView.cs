// Replaces NGUI: UIScrollView, UIDragScrollView, UICenterOnChild, UICenterOnClick and SpringPanel; the scroll position is plain state.
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class UIScrollView : MonoBehaviour
{
    public delegate void OnDragNotification();
    public enum Movement { Horizontal, Vertical, Unrestricted, Custom }

    public Movement movement = Movement.Horizontal;
    public bool restrictWithinPanel = true;
    public float scrollWheelFactor = 0.25f;
    public UIWidget.Pivot contentPivot = UIWidget.Pivot.TopLeft;
    public OnDragNotification onDragStarted;
    public OnDragNotification onDragFinished;
    public OnDragNotification onDragging;
    public OnDragNotification onStoppedMoving;
    UIProgressBar mHorizontal;
    UIProgressBar mVertical;
    UICenterOnChild mCenter;
    Vector3 mStartPosition;
    Vector2 mStartOffset;
    bool mStartKept;
    Vector2 mDragAmount;
    bool mDragging;

    public UIProgressBar horizontalScrollBar { get { return mHorizontal; } set { mHorizontal = value; } }
    public UIProgressBar verticalScrollBar { get { return mVertical; } set { mVertical = value; } }
    public UICenterOnChild centerOnChild { get { return mCenter; } set { mCenter = value; } }
    public bool isDragging { get { return mDragging; } }
    public bool canMoveHorizontally { get { return movement == Movement.Horizontal || movement == Movement.Unrestricted; } }
    public bool canMoveVertically { get { return movement == Movement.Vertical || movement == Movement.Unrestricted; } }

    public UIPanel panel
    {
        get
        {
            UIPanel p = GetComponent<UIPanel>();
            return p != null ? p : gameObject.AddComponent<UIPanel>();
        }
    }

    void Awake()
    {
        if (GetComponent<UIPanel>() == null) gameObject.AddComponent<UIPanel>();
        KeepStart();
    }

    void KeepStart()
    {
        if (mStartKept) return;
        mStartKept = true;
        mStartPosition = transform.localPosition;
        mStartOffset = panel.clipOffset;
    }

    // Moves the content and shifts the clip region the other way, as dragging does.
    public void MoveRelative(Vector3 relative)
    {
        KeepStart();
        transform.localPosition = transform.localPosition + relative;
        UIPanel p = panel;
        p.clipOffset = new Vector2(p.clipOffset.x - relative.x, p.clipOffset.y - relative.y);
    }

    public void ResetPosition()
    {
        KeepStart();
        // Returns to the position kept at Awake, with drag amount zero. NGUI's version instead
        // moves the content to the edge given by contentPivot.
        Vector3 back = mStartPosition - transform.localPosition;
        MoveRelative(back);
        panel.clipOffset = mStartOffset;
        mDragAmount = Vector2.zero;
        UpdateScrollbars(true);
    }

    public void SetDragAmount(float x, float y, bool updateScrollbars)
    {
        // Only stores the amount. Unlike NGUI, the content is not moved to match it.
        mDragAmount = new Vector2(Mathf.Clamp01(x), Mathf.Clamp01(y));
        if (updateScrollbars) UpdateScrollbars(true);
    }

    public void UpdateScrollbars(bool recalculateBounds)
    {
        // Bars take the stored drag amount, and recalculateBounds is ignored. NGUI works the
        // values out from the content's bounds.
        if (mHorizontal != null) mHorizontal.value = mDragAmount.x;
        if (mVertical != null) mVertical.value = mDragAmount.y;
    }

    public void DisableSpring()
    {
        SpringPanel sp = GetComponent<SpringPanel>();
        if (sp != null) sp.enabled = false;
    }

    public void Press(bool pressed)
    {
        if (pressed == mDragging) return;
        mDragging = pressed;
        if (pressed)
        {
            if (onDragStarted != null) onDragStarted();
        }
        else
        {
            if (onDragFinished != null) onDragFinished();
            if (mCenter != null && mCenter.enabled) mCenter.Recenter();
            if (onStoppedMoving != null) onStoppedMoving();
        }
    }

    public void Drag(Vector2 delta)
    {
        // Moves by the raw delta with no momentum and no restrictWithinPanel limit, both of which
        // NGUI's scroll view applies.
        MoveRelative(new Vector3(canMoveHorizontally ? delta.x : 0f, canMoveVertically ? delta.y : 0f, 0f));
        if (onDragging != null) onDragging();
    }
}

public class UIDragScrollView : MonoBehaviour
{
    UIScrollView mScroll;

    public UIScrollView scrollView
    {
        get
        {
            if (mScroll == null) mScroll = NGUITools.FindInParents<UIScrollView>(gameObject);
            return mScroll;
        }
        set { mScroll = value; }
    }

    void OnPress(bool pressed)
    {
        if (scrollView != null && enabled) scrollView.Press(pressed);
    }

    void OnDrag(Vector2 delta)
    {
        if (scrollView != null && enabled) scrollView.Drag(delta);
    }
}

public class UICenterOnChild : MonoBehaviour
{
    public delegate void OnCenterCallback(GameObject centeredObject);

    public float springStrength = 8f;
    public OnCenterCallback onCenter;
    public SpringPanel.OnFinished onFinished;
    GameObject mCentered;

    public GameObject centeredObject { get { return mCentered; } }

    // The scroll view is the one above it (a placeholder in between would invent one of its own through GetComponent).
    void OnEnable()
    {
        UIScrollView sv = GetComponentInParent<UIScrollView>();
        if (sv != null) sv.centerOnChild = this;
    }

    void Start() { Recenter(); }

    // Centres on the active child nearest to the middle of the scroll view's clip region.
    public void Recenter()
    {
        UIScrollView sv = GetComponentInParent<UIScrollView>();
        Transform best = null;
        float bestDist = float.MaxValue;
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform t = transform.GetChild(i);
            if (!t.gameObject.activeInHierarchy) continue;
            Vector2 d = sv != null ? OffsetToCenter(sv, t) : new Vector2(t.localPosition.x, t.localPosition.y);
            float dist = d.x * d.x + d.y * d.y;
            if (dist < bestDist)
            {
                bestDist = dist;
                best = t;
            }
        }
        if (best != null) CenterOn(best);
    }

    public void CenterOn(Transform target)
    {
        if (target == null) return;
        UIScrollView sv = GetComponentInParent<UIScrollView>();
        if (sv != null)
        {
            Vector2 d = OffsetToCenter(sv, target);
            // The move is instant and onFinished fires at once. NGUI's version animates it through
            // SpringPanel at springStrength.
            sv.MoveRelative(new Vector3(sv.canMoveHorizontally ? -d.x : 0f, sv.canMoveVertically ? -d.y : 0f, 0f));
        }
        mCentered = target.gameObject;
        if (onCenter != null) onCenter(mCentered);
        if (onFinished != null) onFinished();
    }

    // Offset of the target from the clip centre, in the scroll view's space (positions only).
    static Vector2 OffsetToCenter(UIScrollView sv, Transform target)
    {
        float x = 0f, y = 0f;
        for (Transform t = target; t != null && t != sv.transform; t = t.parent)
        {
            x += t.localPosition.x;
            y += t.localPosition.y;
        }
        UIPanel p = sv.panel;
        return new Vector2(x - (p.baseClipRegion.x + p.clipOffset.x), y - (p.baseClipRegion.y + p.clipOffset.y));
    }
}

public class UICenterOnClick : MonoBehaviour
{
    void OnClick()
    {
        UICenterOnChild center = NGUITools.FindInParents<UICenterOnChild>(gameObject);
        if (center != null && center.enabled) center.CenterOn(transform);
    }
}

public class SpringPanel : MonoBehaviour
{
    public delegate void OnFinished();

    public Vector3 target = Vector3.zero;
    public float strength = 10f;
    public OnFinished onFinished;

    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null) sp = go.AddComponent<SpringPanel>();
        sp.target = pos;
        sp.strength = strength;
        sp.onFinished = null;
        sp.enabled = true;
        return sp;
    }

    void Update()
    {
        Vector3 pos = transform.localPosition;
        float t = Mathf.Clamp01(strength * Time.deltaTime);
        Vector3 next = new Vector3(pos.x + (target.x - pos.x) * t, pos.y + (target.y - pos.y) * t, pos.z + (target.z - pos.z) * t);
        Vector3 left = target - next;
        if (left.x * left.x + left.y * left.y + left.z * left.z < 0.0001f) next = target;
        UIScrollView sv = GetComponent<UIScrollView>();
        if (sv != null) sv.MoveRelative(next - pos);
        else transform.localPosition = next;
        if (next == target)
        {
            enabled = false;
            if (onFinished != null) onFinished();
        }
    }
}
