// Replaces NGUI: NGUITools and NGUIMath, helpers for making, finding, showing and measuring UI objects.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
    public static GameObject AddChild(GameObject parent)
    {
        GameObject go = new GameObject();
        Attach(parent, go);
        return go;
    }

    // A copy of the prefab, placed under the parent with a reset local transform.
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = UnityEngine.Object.Instantiate(prefab);
        if (go != null && prefab != null) go.name = prefab.name;
        Attach(parent, go);
        return go;
    }

    public static T AddChild<T>(GameObject parent) where T : Component
    {
        GameObject go = AddChild(parent);
        go.name = typeof(T).Name;
        return go.AddComponent<T>();
    }

    static void Attach(GameObject parent, GameObject go)
    {
        if (go == null || parent == null) return;
        Transform t = go.transform;
        t.parent = parent.transform;
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        go.layer = parent.layer;
    }

    public static T AddMissingComponent<T>(this GameObject go) where T : Component
    {
        T comp = go.GetComponent<T>();
        return comp != null ? comp : go.AddComponent<T>();
    }

    public static BoxCollider AddWidgetCollider(GameObject go)
    {
        if (go == null) return null;
        BoxCollider box = go.GetComponent<BoxCollider>();
        if (box == null) box = go.AddComponent<BoxCollider>();
        UIWidget w = go.GetComponent<UIWidget>();
        // Only the size is set, from width and height, and the collider's center is left as it is.
        // NGUI also centres it on the widget's bounds, which moves it for any pivot other than
        // Center.
        if (w != null) box.size = new Vector3(w.width, w.height, 0f);
        return box;
    }

    public static void SetActive(GameObject go, bool state) { SetActive(go, state, true); }

    public static void SetActive(GameObject go, bool state, bool compatibilityMode)
    {
        if (go != null) go.SetActive(state);
    }

    public static void SetActiveChildren(GameObject go, bool state)
    {
        if (go == null) return;
        for (int i = 0; i < go.transform.childCount; i++) go.transform.GetChild(i).gameObject.SetActive(state);
    }

    public static bool GetActive(GameObject go) { return go != null && go.activeInHierarchy; }

    public static bool GetActive(Behaviour mb) { return mb != null && mb.enabled && mb.gameObject.activeInHierarchy; }

    public static T FindInParents<T>(GameObject go) where T : Component
    {
        return go != null ? FindInParents<T>(go.transform) : null;
    }

    public static T FindInParents<T>(Transform trans) where T : Component
    {
        for (Transform t = trans; t != null; t = t.parent)
        {
            T comp = t.GetComponent<T>();
            if (comp != null) return comp;
        }
        return null;
    }

    public static void Destroy(UnityEngine.Object obj)
    {
        if (obj == null) return;
        GameObject go = obj as GameObject;
        if (go != null) go.transform.parent = null;
        // Always Object.Destroy here. NGUI's version uses DestroyImmediate when the application is
        // not playing.
        UnityEngine.Object.Destroy(obj);
    }

    public static GameObject GetRoot(GameObject go)
    {
        if (go == null) return null;
        Transform t = go.transform;
        while (t.parent != null) t = t.parent;
        return t.gameObject;
    }

    public static void SetLayer(GameObject go, int layer)
    {
        if (go == null) return;
        go.layer = layer;
        for (int i = 0; i < go.transform.childCount; i++) SetLayer(go.transform.GetChild(i).gameObject, layer);
    }

    // The camera of the UI camera drawing that layer; else any camera that draws it.
    public static Camera FindCameraForLayer(int layer)
    {
        int mask = 1 << layer;
        foreach (UICamera uc in UnityEngine.Object.FindObjectsOfType<UICamera>())
        {
            Camera cam = uc.cachedCamera;
            if (cam != null && (cam.cullingMask & mask) != 0) return cam;
        }
        foreach (Camera cam in UnityEngine.Object.FindObjectsOfType<Camera>())
        {
            if ((cam.cullingMask & mask) != 0) return cam;
        }
        return null;
    }
}

public static class NGUIMath
{
    public static Vector2 GetPivotOffset(UIWidget.Pivot pv)
    {
        float x = pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Bottom ? 0.5f
            : pv == UIWidget.Pivot.TopRight || pv == UIWidget.Pivot.Right || pv == UIWidget.Pivot.BottomRight ? 1f : 0f;
        float y = pv == UIWidget.Pivot.Left || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Right ? 0.5f
            : pv == UIWidget.Pivot.TopLeft || pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.TopRight ? 1f : 0f;
        return new Vector2(x, y);
    }

    // Width and height of the largest active widget under t (scaled by t's own scale).
    public static Vector2 CalculateSize(Transform t)
    {
        float w = 0f, h = 0f;
        foreach (UIWidget widget in t.GetComponentsInChildren<UIWidget>())
        {
            w = Mathf.Max(w, widget.width);
            h = Mathf.Max(h, widget.height);
        }
        return new Vector2(w * t.localScale.x, h * t.localScale.y);
    }

    // Children (only active ones when activeOnly), sorted as UIGrid.Sorting names: name, x, -y or the custom order.
    public static List<Transform> SortedChildren(Transform parent, bool activeOnly, int sorting, Comparison<Transform> custom)
    {
        List<Transform> children = new List<Transform>();
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform t = parent.GetChild(i);
            if (!activeOnly || t.gameObject.activeSelf) children.Add(t);
        }
        if (sorting == (int)UIGrid.Sorting.Alphabetic) StableSort(children, (a, b) => string.CompareOrdinal(a.name, b.name));
        else if (sorting == (int)UIGrid.Sorting.Horizontal) StableSort(children, (a, b) => a.localPosition.x.CompareTo(b.localPosition.x));
        else if (sorting == (int)UIGrid.Sorting.Vertical) StableSort(children, (a, b) => b.localPosition.y.CompareTo(a.localPosition.y));
        else if (sorting == (int)UIGrid.Sorting.Custom && custom != null) StableSort(children, custom);
        return children;
    }

    public static void StableSort<T>(List<T> list, Comparison<T> comparison)
    {
        List<KeyValuePair<int, T>> keyed = new List<KeyValuePair<int, T>>();
        for (int i = 0; i < list.Count; i++) keyed.Add(new KeyValuePair<int, T>(i, list[i]));
        keyed.Sort((a, b) =>
        {
            int c = comparison(a.Value, b.Value);
            return c != 0 ? c : a.Key.CompareTo(b.Key);
        });
        for (int i = 0; i < list.Count; i++) list[i] = keyed[i].Value;
    }
}
