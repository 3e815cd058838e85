// The start's view of the game: finds active objects by name and prints what the screen shows.
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public static class ScreenPrinter
{
    public static IEnumerable<Transform> Roots()
    {
        return Object.FindObjectsOfType<Transform>().Where(t => t.parent == null);
    }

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

    public static GameObject Find(string name)
    {
        string[] parts = name.Split('/');
        foreach (Transform t in Roots().SelectMany(Walk))
        {
            Transform p = t;
            int i = parts.Length - 1;
            while (i >= 0 && p != null && p.name == parts[i])
            {
                p = p.parent;
                i--;
            }
            if (i < 0)
            {
                return t.gameObject;
            }
        }
        return null;
    }

    public static T FindComponent<T>(string name) where T : Component
    {
        GameObject go = Find(name);
        return go == null ? null : Walk(go.transform).SelectMany(t => t.GetComponents<Component>()).OfType<T>().FirstOrDefault();
    }

    public static bool Type(string name, string text)
    {
        UIInput input = FindComponent<UIInput>(name);
        if (input == null)
        {
            return false;
        }
        input.value = text;
        input.Submit();
        return true;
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
        return null;
    }
}
