// Replaces NGUI: UIRect and UIWidget, the base of everything drawn (colour, alpha, depth, size, pivot, anchors).
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public enum AnchorUpdate { OnEnable, OnUpdate, OnStart }

    [System.Serializable]
    public class AnchorPoint
    {
        public Transform target;
        public float relative;
        public int absolute;

        public AnchorPoint() { }
        public AnchorPoint(float relative) { this.relative = relative; }

        public void Set(float relative, float absolute)
        {
            this.relative = relative;
            this.absolute = Mathf.FloorToInt(absolute + 0.5f);
        }

        public void Set(Transform target, float relative, float absolute)
        {
            this.target = target;
            Set(relative, absolute);
        }
    }

    public AnchorPoint leftAnchor = new AnchorPoint(0f);
    public AnchorPoint rightAnchor = new AnchorPoint(1f);
    public AnchorPoint bottomAnchor = new AnchorPoint(0f);
    public AnchorPoint topAnchor = new AnchorPoint(1f);
    public AnchorUpdate updateAnchors = AnchorUpdate.OnUpdate;

    public abstract float alpha { get; set; }

    public UIRect parent
    {
        get { return transform.parent != null ? transform.parent.GetComponentInParent<UIRect>() : null; }
    }

    public void SetAnchor(Transform t)
    {
        leftAnchor.Set(t, 0f, 0f);
        rightAnchor.Set(t, 1f, 0f);
        bottomAnchor.Set(t, 0f, 0f);
        topAnchor.Set(t, 1f, 0f);
        UpdateAnchors();
    }

    public void SetAnchor(GameObject go, int left, int bottom, int right, int top)
    {
        Transform t = go != null ? go.transform : null;
        leftAnchor.Set(t, 0f, left);
        rightAnchor.Set(t, 1f, right);
        bottomAnchor.Set(t, 0f, bottom);
        topAnchor.Set(t, 1f, top);
        UpdateAnchors();
    }

    public void ResetAndUpdateAnchors() { UpdateAnchors(); }
    public virtual void UpdateAnchors() { }
    public virtual void ParentHasChanged() { }
}

public class UIWidget : UIRect
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }
    public enum AspectRatioSource { Free, BasedOnWidth, BasedOnHeight }

    public Color color = Color.white;
    public Pivot pivot = Pivot.Center;
    public int depth;
    public AspectRatioSource keepAspectRatio = AspectRatioSource.Free;
    public float aspectRatio = 1f;
    int mWidth = 100;
    int mHeight = 100;

    public override float alpha
    {
        get { return color.a; }
        set { Color c = color; c.a = value; color = c; }
    }

    public int width
    {
        get { return mWidth; }
        set
        {
            // The width is clamped at 0 here, whereas NGUI keeps a widget at or above its minimum
            // width.
            mWidth = Mathf.Max(0, value);
            if (keepAspectRatio == AspectRatioSource.BasedOnWidth) mHeight = Mathf.RoundToInt(mWidth / aspectRatio);
        }
    }

    public int height
    {
        get { return mHeight; }
        set
        {
            mHeight = Mathf.Max(0, value);
            if (keepAspectRatio == AspectRatioSource.BasedOnHeight) mWidth = Mathf.RoundToInt(mHeight * aspectRatio);
        }
    }

    public Vector2 localSize { get { return new Vector2(mWidth, mHeight); } }

    // Bottom-left, top-left, top-right and bottom-right, in world space, around the pivot.
    public Vector3[] worldCorners
    {
        get
        {
            int p = (int)pivot;
            float x0 = -mWidth * (p % 3) * 0.5f;
            float y0 = -mHeight * (2 - p / 3) * 0.5f;
            float x1 = x0 + mWidth;
            float y1 = y0 + mHeight;
            return new Vector3[] {
                transform.TransformPoint(new Vector3(x0, y0, 0f)), transform.TransformPoint(new Vector3(x0, y1, 0f)),
                transform.TransformPoint(new Vector3(x1, y1, 0f)), transform.TransformPoint(new Vector3(x1, y0, 0f)) };
        }
    }

    public void SetDimensions(int w, int h)
    {
        // The aspect-ratio setting is not applied here, unlike in NGUI's SetDimensions, which also
        // recomputes height, width or aspectRatio from it.
        mWidth = Mathf.Max(0, w);
        mHeight = Mathf.Max(0, h);
    }

    // Size follows an anchor target that is itself a widget (absolute offsets in pixels).
    public override void UpdateAnchors()
    {
        // Only width and height change, and only from the target widgets' sizes, so the widget is
        // never moved. A target that is not a widget changes nothing, whereas NGUI places each
        // edge from its target's corners.
        UIWidget l = leftAnchor.target != null ? leftAnchor.target.GetComponent<UIWidget>() : null;
        UIWidget r = rightAnchor.target != null ? rightAnchor.target.GetComponent<UIWidget>() : null;
        UIWidget b = bottomAnchor.target != null ? bottomAnchor.target.GetComponent<UIWidget>() : null;
        UIWidget t = topAnchor.target != null ? topAnchor.target.GetComponent<UIWidget>() : null;
        if (l != null && r != null)
        {
            width = Mathf.RoundToInt(r.width * rightAnchor.relative + rightAnchor.absolute - l.width * leftAnchor.relative - leftAnchor.absolute);
        }
        if (b != null && t != null)
        {
            height = Mathf.RoundToInt(t.height * topAnchor.relative + topAnchor.absolute - b.height * bottomAnchor.relative - bottomAnchor.absolute);
        }
    }

    public virtual void MakePixelPerfect()
    {
        Vector3 pos = transform.localPosition;
        transform.localPosition = new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), Mathf.Round(pos.z));
    }

    // Native size, then scaled to the given height keeping the aspect ratio.
    public void MakePixelPerfect(float targetHeight)
    {
        MakePixelPerfect();
        if (targetHeight <= 0f || mHeight <= 0) return;
        SetDimensions(Mathf.RoundToInt(mWidth * targetHeight / mHeight), Mathf.RoundToInt(targetHeight));
    }
}
