// Replaces NGUI: UIPanel (depth, alpha, clipping region), UIRoot (the UI's top object and its scaling) and UIDrawCall's clipping modes.
using System.Collections.Generic;
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
    public enum Clipping { None, TextureMask, SoftClip, ConstrainButDontClip }
}

public class UIPanel : UIRect
{
    float mAlpha = 1f;
    public int depth;
    public int sortingOrder;
    public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;
    public Vector4 baseClipRegion = new Vector4(0f, 0f, 300f, 200f);
    public Vector2 clipOffset = Vector2.zero;
    public Vector2 clipSoftness = new Vector2(4f, 4f);

    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }

    public float width { get { return GetViewSize().x; } }

    public Vector2 GetViewSize()
    {
        if (clipping != UIDrawCall.Clipping.None) return new Vector2(baseClipRegion.z, baseClipRegion.w);
        UIRoot root = UIRoot.Find(gameObject);
        return root != null ? new Vector2(root.manualWidth, root.manualHeight) : new Vector2(Screen.width, Screen.height);
    }

    /// <summary>
    /// Does nothing here. NGUI's Refresh rebuilds the panel's draw calls.
    /// </summary>
    public void Refresh() { }
}

public class UIRoot : MonoBehaviour
{
    public enum Scaling { Flexible, Constrained, ConstrainedOnMobiles }

    public static List<UIRoot> list = new List<UIRoot>();

    public Scaling scalingStyle = Scaling.Constrained;
    public int manualWidth = 1280;
    public int manualHeight = 720;
    public bool fitWidth;
    public bool fitHeight = true;

    // The newest live root; when a scene has none, one ("UI Root" with a child UI camera) is made,
    // as every NGUI scene holds one.
    public static UIRoot Instance
    {
        get
        {
            list.RemoveAll(r => r == null);
            if (list.Count > 0) return list[list.Count - 1];
            GameObject go = new GameObject("UI Root");
            go.layer = 5;
            UIRoot root = go.AddComponent<UIRoot>();
            Register(root);
            GameObject cam = new GameObject("Camera");
            cam.layer = 5;
            cam.transform.parent = go.transform;
            cam.AddComponent<Camera>();
            cam.AddComponent<UICamera>();
            return root;
        }
    }

    public static UIRoot Find(GameObject go)
    {
        return go != null ? go.GetComponentInParent<UIRoot>() : null;
    }

    static void Register(UIRoot root)
    {
        if (!list.Contains(root)) list.Add(root);
    }

    void Awake() { Register(this); }
    void OnDestroy() { list.Remove(this); }
}
