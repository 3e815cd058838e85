// The start's view of the game: finds active objects by name and prints what the screen shows.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

public static class ScreenPrinter
{
    /// <summary>
    /// FindObjectsOfType returns only active objects, so inactive roots are left out here as well.
    /// </summary>
    public static IEnumerable<Transform> Roots()
    {
        return Object.FindObjectsOfType<Transform>().Where(t => t.parent == null);
    }

    /// <summary>
    /// Depth-first in sibling order, parent before children; an inactive object ends its whole
    /// branch, which gives the same order Print shows.
    /// </summary>
    public static IEnumerable<Transform> Walk(Transform t)
    {
        if (t == null || !t.gameObject.activeInHierarchy)
        {
            yield break;
        }
        yield return t;
        for (int i = 0; i < t.childCount; i++)
        {
            foreach (Transform c in Walk(t.GetChild(i)))
            {
                yield return c;
            }
        }
    }

    // A path of names, parent to child; a name ending in #N is the N-th match (from 1) in the order Print shows them.
    public static GameObject Find(string name)
    {
        // All active objects are collected once; each path part keeps those with that name whose
        // parent was matched by the part before, so "Panel/Button" finds Buttons directly under
        // any Panel.
        List<Transform> all = Roots().SelectMany(Walk).ToList();
        List<Transform> found = null;
        foreach (string part in name.Split('/'))
        {
            int hash = part.LastIndexOf('#');
            // n stays 0 when there is no '#', the '#' is the first character, or the suffix is not
            // a positive integer, and then the whole part is the name: "Row#0" looks for an object
            // named "Row#0".
            int n = hash > 0 && int.TryParse(part.Substring(hash + 1), out n) ? n : 0;
            string segment = n > 0 ? part.Substring(0, hash) : part;
            HashSet<Transform> parents = found?.ToHashSet();
            // With #N only the N-th match is kept and the next part searches under it alone;
            // without it every match is kept.
            found = all.Where(t => t.name == segment && (parents == null || parents.Contains(t.parent))).Skip(System.Math.Max(n - 1, 0)).Take(n > 0 ? 1 : int.MaxValue).ToList();
        }
        // Several matches without #N return the first in walk order; no match returns null.
        return found.Count > 0 ? found[0].gameObject : null;
    }

    public static T FindComponent<T>(string name) where T : Component
    {
        GameObject go = Find(name);
        // The component is looked for on the found object first, then on its active descendants in
        // walk order, so a name may point at a parent of the widget.
        return go == null ? null : Walk(go.transform).SelectMany(t => t.GetComponents<Component>()).OfType<T>().FirstOrDefault();
    }

    // Text typed into an input and submitted, or an item picked from a popup list.
    public static bool Type(string name, string text)
    {
        // Both are looked up; if both exist the popup list takes the text and the input is left
        // alone, and a popup list is not submitted.
        UIPopupList popup = FindComponent<UIPopupList>(name);
        UIInput input = FindComponent<UIInput>(name);
        if (popup != null)
        {
            popup.value = text;
        }
        else if (input != null)
        {
            input.value = text;
            input.Submit();
        }
        return popup != null || input != null;
    }

    // A finger moving a slider's thumb to the value and letting go.
    public static bool Slide(string name, float value)
    {
        UISlider slider = FindComponent<UISlider>(name);
        if (slider != null)
        {
            slider.value = value;
            // The drag-finished callback runs only if one is set, after the value is set.
            slider.onDragFinished?.Invoke();
        }
        return slider != null;
    }

    // A finger pressing on a scroll view, dragging it by delta and letting go.
    public static bool Scroll(string name, Vector2 delta)
    {
        UIScrollView view = FindComponent<UIScrollView>(name);
        if (view != null)
        {
            // Press, drag and release run in this order, as a finger would.
            view.Press(true);
            view.Drag(delta);
            view.Press(false);
        }
        return view != null;
    }

    public static string Print()
    {
        StringBuilder sb = new StringBuilder();
        foreach (Transform root in Roots())
        {
            Print(root, 0, sb);
        }
        return sb.ToString();
    }

    /// <summary>
    /// Children are printed into their own builder first; the object's line, indented two spaces
    /// per depth, is written only if it or any active descendant describes something, so branches
    /// with nothing to show are dropped.
    /// </summary>
    static bool Print(Transform t, int depth, StringBuilder sb)
    {
        if (!t.gameObject.activeInHierarchy)
        {
            return false;
        }
        string shown = string.Join(" ", t.GetComponents<Component>().Select(Describe).Where(s => s != null));
        bool any = shown.Length > 0;
        StringBuilder children = new StringBuilder();
        for (int i = 0; i < t.childCount; i++)
        {
            any |= Print(t.GetChild(i), depth + 1, children);
        }
        if (any)
        {
            sb.Append(' ', depth * 2).Append(t.name).Append(shown.Length > 0 ? "  " + shown : "").AppendLine();
            sb.Append(children);
        }
        return any;
    }

    static string Describe(Component c)
    {
        // Line breaks in a label are written as \n, so each object stays on one output line.
        if (c is UILabel label && !string.IsNullOrEmpty(label.text))
        {
            return "\"" + label.text.Replace("\n", "\\n") + "\"";
        }
        if (c is UISprite sprite && !string.IsNullOrEmpty(sprite.spriteName))
        {
            return "[sprite " + sprite.spriteName + "]";
        }
        if (c is UITexture texture && texture.mainTexture != null)
        {
            return "[texture " + texture.mainTexture.name + "]";
        }
        if (c is AudioSource audio && audio.clip != null)
        {
            // Volume has two decimals in invariant culture: 0.5 shows as "vol=0.50".
            return "[audio " + audio.clip.name + (audio.isPlaying ? " playing" : " stopped") + (audio.loop ? " loop" : "") + " vol=" + audio.volume.ToString("0.00", CultureInfo.InvariantCulture) + "]";
        }
        // Other components, empty labels and sprites, and textures or sources with nothing set
        // give null, which Print leaves out.
        return null;
    }
}
