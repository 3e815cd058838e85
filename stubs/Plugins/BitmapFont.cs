// Replaces the BitmapFont helper: lays out a text as one sprite per character from the glyph rectangles set on it.
using System.Collections.Generic;
using UnityEngine;

public class BitmapFont
{
    public class Sprite
    {
        public char c;
        public Rect texCoords;
        public float x;
        public float y;
    }

    public readonly Dictionary<char, Rect> glyphs = new Dictionary<char, Rect>();

    public List<Sprite> GetSprites(string text, float x, float y)
    {
        List<Sprite> sprites = new List<Sprite>();
        foreach (char c in text)
        {
            Rect r;
            if (glyphs.TryGetValue(c, out r))
            {
                sprites.Add(new Sprite { c = c, texCoords = r, x = x, y = y });
                x += r.width;
            }
        }
        return sprites;
    }
}
