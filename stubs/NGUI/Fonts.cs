// Replaces NGUI: UIAtlas and UISpriteData (sprite sheets), UIFont, BMFont and BMGlyph (bitmap fonts), and NGUIText's alignment.
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class UISpriteData
{
    public string name = "Sprite";
    public int x, y, width, height;
}

public class UIAtlas : MonoBehaviour
{
    public Material spriteMaterial = new Material((Shader)null);
    public List<UISpriteData> spriteList = new List<UISpriteData>();

    // The atlas art is not here: a name it does not hold gets a blank (0 x 0) entry.
    public UISpriteData GetSprite(string name)
    {
        // NGUI returns null for a name the atlas lacks. Here the blank entry is also added to
        // spriteList, so later lookups and listings see it.
        if (string.IsNullOrEmpty(name)) return null;
        UISpriteData sp = spriteList.Find(s => s.name == name);
        if (sp == null)
        {
            sp = new UISpriteData { name = name };
            spriteList.Add(sp);
        }
        return sp;
    }

    // Names of the sprites held: the one named exactly, else those whose name contains the text.
    public BetterList<string> GetListOfSprites(string match)
    {
        BetterList<string> names = new BetterList<string>();
        UISpriteData exact = spriteList.Find(s => s.name == match && s.width > 0);
        if (exact != null)
        {
            names.Add(exact.name);
            return names;
        }
        foreach (UISpriteData s in spriteList)
        {
            // Zero-width sprites, such as the blanks GetSprite adds, are skipped, and an empty
            // match adds nothing in this loop. NGUI's version returns every sprite for an empty
            // match.
            if (s.width > 0 && !string.IsNullOrEmpty(match) && s.name.IndexOf(match, System.StringComparison.OrdinalIgnoreCase) >= 0) names.Add(s.name);
        }
        return names;
    }
}

// NGUI's list type: the used part of buffer is buffer[0 .. size).
public class BetterList<T>
{
    public T[] buffer = new T[0];
    public int size;

    public T this[int i] { get { return buffer[i]; } set { buffer[i] = value; } }

    public void Add(T item)
    {
        if (size == buffer.Length) System.Array.Resize(ref buffer, System.Math.Max(8, size * 2));
        buffer[size++] = item;
    }
}

[System.Serializable]
public class BMGlyph
{
    public int index, x, y, width, height, offsetX, offsetY, advance, channel;
    public List<int> kerning;

    public int GetKerning(int previousChar)
    {
        if (kerning == null || previousChar == 0) return 0;
        for (int i = 0; i + 1 < kerning.Count; i += 2)
        {
            if (kerning[i] == previousChar) return kerning[i + 1];
        }
        return 0;
    }

    public void SetKerning(int previousChar, int amount)
    {
        if (kerning == null) kerning = new List<int>();
        for (int i = 0; i + 1 < kerning.Count; i += 2)
        {
            if (kerning[i] == previousChar) { kerning[i + 1] = amount; return; }
        }
        kerning.Add(previousChar);
        kerning.Add(amount);
    }
}

[System.Serializable]
public class BMFont
{
    public int charSize = 16;
    public int baseOffset;
    Dictionary<int, BMGlyph> mGlyphs = new Dictionary<int, BMGlyph>();

    public BMGlyph GetGlyph(int index) { return GetGlyph(index, false); }

    public BMGlyph GetGlyph(int index, bool createIfMissing)
    {
        BMGlyph glyph;
        if (!mGlyphs.TryGetValue(index, out glyph) && createIfMissing)
        {
            glyph = new BMGlyph { index = index };
            mGlyphs[index] = glyph;
        }
        return glyph;
    }
}

public class UIFont : MonoBehaviour
{
    BMFont mFont = new BMFont();

    public BMFont bmFont { get { return mFont; } set { mFont = value; } }
}

public static class NGUIText
{
    public enum Alignment { Automatic, Left, Center, Right, Justified }
}
