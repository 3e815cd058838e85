// Replaces NGUI: UIGrid, UITable and UIWrapContent, which lay out their active children in cells.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : UIWidgetContainer
{
    public delegate void OnReposition();
    public enum Arrangement { Horizontal, Vertical, CellSnap }
    public enum Sorting { None, Alphabetic, Horizontal, Vertical, Custom }

    public Arrangement arrangement = Arrangement.Horizontal;
    public Sorting sorting = Sorting.None;
    public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
    public int maxPerLine;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool hideInactive = true;
    public OnReposition onReposition;
    public Comparison<Transform> onCustomSort;
    public bool repositionNow;

    public List<Transform> GetChildList() { return NGUIMath.SortedChildren(transform, hideInactive, (int)sorting, onCustomSort); }

    public Transform GetChild(int index)
    {
        List<Transform> children = GetChildList();
        return index >= 0 && index < children.Count ? children[index] : null;
    }

    public int GetIndex(Transform t) { return GetChildList().IndexOf(t); }

    public void AddChild(Transform t)
    {
        if (t == null) return;
        t.parent = transform;
        Reposition();
    }

    protected virtual void Start() { Reposition(); }

    protected virtual void Update()
    {
        if (repositionNow)
        {
            repositionNow = false;
            Reposition();
        }
    }

    public virtual void Reposition()
    {
        repositionNow = false;
        List<Transform> children = GetChildList();
        int x = 0, y = 0;
        float maxX = 0f, minY = 0f;
        Vector3[] positions = new Vector3[children.Count];
        for (int i = 0; i < children.Count; i++)
        {
            float z = children[i].localPosition.z;
            // CellSnap is laid out here like Horizontal. NGUI's CellSnap instead rounds each
            // child's current position to the nearest cell.
            positions[i] = arrangement == Arrangement.Vertical
                ? new Vector3(cellWidth * y, -cellHeight * x, z)
                : new Vector3(cellWidth * x, -cellHeight * y, z);
            maxX = Mathf.Max(maxX, positions[i].x);
            minY = Mathf.Min(minY, positions[i].y);
            if (++x >= maxPerLine && maxPerLine > 0)
            {
                x = 0;
                ++y;
            }
        }
        Vector2 po = NGUIMath.GetPivotOffset(pivot);
        for (int i = 0; i < children.Count; i++)
        {
            children[i].localPosition = new Vector3(positions[i].x - maxX * po.x, positions[i].y - minY * (1f - po.y), positions[i].z);
        }
        if (onReposition != null) onReposition();
    }
}

public class UITable : UIWidgetContainer
{
    public delegate void OnReposition();
    public enum Direction { Down, Up }
    public enum Sorting { None, Alphabetic, Horizontal, Vertical, Custom }

    public int columns;
    public Direction direction = Direction.Down;
    public Sorting sorting = Sorting.None;
    public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
    public bool hideInactive = true;
    public Vector2 padding = Vector2.zero;
    public OnReposition onReposition;
    public Comparison<Transform> onCustomSort;
    public bool repositionNow;

    public List<Transform> GetChildList() { return NGUIMath.SortedChildren(transform, hideInactive, (int)sorting, onCustomSort); }

    protected virtual void Start() { Reposition(); }

    protected virtual void Update()
    {
        if (repositionNow)
        {
            repositionNow = false;
            Reposition();
        }
    }

    // Rows and columns take the size of their largest child (its widgets' width and height).
    public virtual void Reposition()
    {
        repositionNow = false;
        List<Transform> children = GetChildList();
        int cols = columns > 0 ? columns : Mathf.Max(1, children.Count);
        int rows = children.Count == 0 ? 0 : (children.Count + cols - 1) / cols;
        float[] colWidth = new float[cols];
        float[] rowHeight = new float[rows];
        Vector2[] sizes = new Vector2[children.Count];
        for (int i = 0; i < children.Count; i++)
        {
            sizes[i] = NGUIMath.CalculateSize(children[i]);
            colWidth[i % cols] = Mathf.Max(colWidth[i % cols], sizes[i].x);
            rowHeight[i / cols] = Mathf.Max(rowHeight[i / cols], sizes[i].y);
        }
        float sign = direction == Direction.Down ? -1f : 1f;
        float totalW = 0f, totalH = 0f;
        for (int c = 0; c < cols; c++) totalW += colWidth[c] + padding.x * 2f;
        for (int r = 0; r < rows; r++) totalH += rowHeight[r] + padding.y * 2f;
        Vector2 po = NGUIMath.GetPivotOffset(pivot);
        for (int i = 0; i < children.Count; i++)
        {
            float px = padding.x, py = padding.y;
            for (int c = 0; c < i % cols; c++) px += colWidth[c] + padding.x * 2f;
            for (int r = 0; r < i / cols; r++) py += rowHeight[r] + padding.y * 2f;
            float z = children[i].localPosition.z;
            float yOff = direction == Direction.Down ? totalH * (1f - po.y) : -totalH * po.y;
            children[i].localPosition = new Vector3(px - totalW * po.x, sign * py + yOff, z);
        }
        if (onReposition != null) onReposition();
    }
}

public class UIWrapContent : MonoBehaviour
{
    public delegate void OnInitializeItem(GameObject go, int wrapIndex, int realIndex);

    public int itemSize = 100;
    public OnInitializeItem onInitializeItem;

    // Places the children one item size apart, in name order, along the scroll view's direction.
    public void SortBasedOnScrollMovement()
    {
        // Children are ordered by name here, where NGUI's method orders them by position along the
        // scroll direction. They are placed once and never recycled as the view scrolls, as NGUI's
        // are, so wrapIndex and realIndex always match.
        List<Transform> children = NGUIMath.SortedChildren(transform, false, (int)UIGrid.Sorting.Alphabetic, null);
        UIScrollView sv = NGUITools.FindInParents<UIScrollView>(gameObject);
        bool vertical = sv != null && sv.movement == UIScrollView.Movement.Vertical;
        for (int i = 0; i < children.Count; i++)
        {
            Vector3 p = children[i].localPosition;
            children[i].localPosition = vertical ? new Vector3(p.x, -i * itemSize, p.z) : new Vector3(i * itemSize, p.y, p.z);
            if (onInitializeItem != null) onInitializeItem(children[i].gameObject, i, i);
        }
    }

    protected virtual void Start() { SortBasedOnScrollMovement(); }
}
