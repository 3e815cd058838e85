/*
 * Lays out a string as a row of sprite children under a transform, one sprite per character, taken
 * from a font's sprite array. GeneratedList holds the target, text, font, alignment and margin.
 * SetSortStrategy must run before Generate, because it hands the font and alignment to the chosen
 * GenerateStrategy, and Generate then delegates to that strategy. Each strategy first destroys the
 * existing children. It then places sprites one after another, setting each one's x from the
 * previously placed sprite using both half widths plus a gap. QuickGenerate and NormalGenerate
 * build a single line, while ShellGenerate draws a slash as a fraction with a raised numerator and
 * a lowered denominator.
 */
using UnityEngine;

abstract class GenerateStrategy
{
    /// <summary>
    /// Default gap in local units between neighbouring sprites. Only QuickGenerate replaces it,
    /// with a nonzero margin, and the new value stays on that strategy instance.
    /// </summary>
    protected float spacing = 0.025f;

    private IFont ifont;
    protected IText.Alignment alignment;
    /// <summary>
    /// Must be called before Generate: GetSprite indexes ifont, and every layout branch reads
    /// alignment.
    /// </summary>
    public void SetFont(IFont ifont, IText.Alignment alignment)
    {
        this.ifont = ifont;
        this.alignment = alignment;
    }

    public abstract void Generate(Transform transform, string source, float margin);

    /// <summary>
    /// Maps a character to an index into ifont.characters. Digits map by code: '7' is 55, and 55 −
    /// 48 gives 7. '.' and ':' share 10, '/' is 11, and any other character is looked up as a
    /// one-character key in GoalInfo.Instance.dic, falling back to 25 when the key is absent.
    /// </summary>
    protected Sprite GetSprite(char character)
    {
        int index = 25;
        if (character >= 48 && character <= 57)//so
        {
            index = character - 48;
        }
        else if (character == '.' || character == ':')
        {
            index = 10;
        }
        else if (character == '/')
        {
            index = 11;
        }
        else
        {
            string key = character.ToString();
            if (GoalInfo.Instance.dic.ContainsKey(key))
            {
                index = GoalInfo.Instance.dic[key];
            }
        }

        return ifont.characters[index];
    }

    /// <summary>
    /// Returns a new root-level GameObject; callers must set its parent, scale and position
    /// themselves.
    /// </summary>
    protected SpriteRenderer CreateSprite(char character)
    {
        GameObject obj = new GameObject();
        SpriteRenderer sprite = obj.AddComponent<SpriteRenderer>();
        sprite.sprite = GetSprite(character);
        return sprite;
    }

    /// <summary>
    /// DestroyImmediate drops childCount at once, so the new sprites never mix with old ones still
    /// pending destruction. ShellGenerate relies on this when it reads the last child. Walking from
    /// the last index down keeps the remaining indices valid while children are removed.
    /// </summary>
    protected void ClearChildrent(Transform parent)
    {
        for (int i = parent.childCount - 1; i >= 0; i--)
            GameObject.DestroyImmediate(parent.GetChild(i).gameObject);
    }
}

/// <summary>
/// Places the first sprite at an anchor and chains the rest outward; center text is split into two
/// halves that grow away from x = 0.
/// </summary>
class QuickGenerate : GenerateStrategy
{
    private Transform transform;
    /// <summary>
    /// Spaces are stripped first, so an empty or all-space string leaves the transform with no
    /// children.
    /// </summary>
    public override void Generate(Transform transform, string source, float margin)
    {
        ClearChildrent(transform);
        source = source.Replace(" ", string.Empty);
        if (source == string.Empty)
            return;

        // A margin of 0 keeps the current spacing.
        if (margin != 0) spacing = margin;

        if (alignment == IText.Alignment.left)
        {
            GenerateListByAlign(transform, source, IText.Alignment.left);
        }
        else if (alignment == IText.Alignment.right)
        {
            GenerateListByAlign(transform, source, IText.Alignment.right);
        }
        else
        {
            // For "1234", middleIdx is 2: "12" is laid rightward-anchored (2 first, then 1 to its
            // left) and "34" leftward-anchored, meeting at x = 0. For "12345", '3' sits at x = 0
            // and serves as the anchor for "12" on its left and "45" on its right.
            int middleIdx = source.Length / 2;
            string leftPart = source.Substring(0, middleIdx);
            if (source.Length % 2 == 0)
            {
                GenerateListByAlign(transform, leftPart, IText.Alignment.right);
                GenerateListByAlign(transform, source.Substring(middleIdx), IText.Alignment.left);
            }
            else
            {
                SpriteRenderer middle = GenerateSprite(transform, source[middleIdx], IText.Alignment.center);
                GenerateListByAlign(transform, leftPart, IText.Alignment.right, middle);
                GenerateListByAlign(transform, source.Substring(middleIdx + 1), IText.Alignment.left, middle);
            }
        }
    }

    /// <summary>
    /// preSibling is the running anchor: each new sprite is positioned against it and then replaces
    /// it. For right alignment the string is read from its end, so the last character is placed
    /// first and the rest extend leftward.
    /// </summary>
    void GenerateListByAlign(Transform transform, string source, IText.Alignment alignment, SpriteRenderer preSibling = null)
    {
        for (int i = 0; i < source.Length; i++)
        {
            var character = source[alignment == IText.Alignment.left ? i : source.Length - 1 - i];
            preSibling = GenerateSprite(transform, character, alignment, preSibling);
        }
    }

    /// <summary>
    /// Digits, '.' and ':' keep scale 1; every other character is drawn at 1.5. The scale is set
    /// before any bounds are read, so the widths used for spacing include it.
    /// </summary>
    SpriteRenderer GenerateSprite(Transform transform, char source, IText.Alignment alignment, SpriteRenderer preSibling = null)
    {
        char character = source;
        SpriteRenderer sprite = CreateSprite(character);
        sprite.transform.parent = transform;

        if (character >= 48 && character <= 57 || character == '.' || character == ':')
            sprite.transform.localScale = Vector3.one;
        else
            sprite.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);

        // Centre-to-centre distance is half of each sprite's width plus spacing. For example,
        // widths 0.4 and 0.6 with spacing 0.025 put the new sprite 0.525 to the side.
        if (preSibling != null)
        {
            if (alignment == IText.Alignment.left)
                sprite.transform.localPosition = new Vector3(preSibling.transform.localPosition.x + preSibling.bounds.size.x / 2 + sprite.bounds.size.x / 2 + spacing, 0, 0);
            else
                sprite.transform.localPosition = new Vector3(preSibling.transform.localPosition.x - preSibling.bounds.size.x / 2 - sprite.bounds.size.x / 2 - spacing, 0, 0);
        }
        else
        {
            // Under center layout, the first sprite of a half is shifted half its own width toward
            // its side, so its inner edge touches x = 0. The single middle sprite of an odd-length
            // string stays at 0.
            if (this.alignment == IText.Alignment.center)
                sprite.transform.localPosition = new Vector3(alignment == IText.Alignment.left ? sprite.bounds.size.x / 2 : alignment == IText.Alignment.right ? -sprite.bounds.size.x / 2 : 0, 0, 0);
            else
                sprite.transform.localPosition = Vector3.zero;
        }
        return sprite;
    }
}

/// <summary>
/// Builds one line without splitting the string. It ignores margin, and an empty string simply
/// creates nothing.
/// </summary>
class NormalGenerate : GenerateStrategy
{
    public override void Generate(Transform transform, string source, float margin)
    {
        ClearChildrent(transform);
        string number = source.Replace(" ", string.Empty);

        SpriteRenderer preSibling = null;
        SpriteRenderer preSiblingByChirality = null;
        for (int i = 0; i < number.Length; i++)
        {
            // For center alignment the characters are visited outward from the middle. With length
            // 4 the order is index 2, 1, 3, 0; with length 5 it is 2, 1, 3, 0, 4.
            int index = i;
            if (alignment == IText.Alignment.right)
                index = number.Length - 1 - i;

            else if (alignment == IText.Alignment.center)
                index = number.Length / 2 + (i % 2 == 0 ? i / 2 : -(i + 1) / 2);

            char character = number[index];
            SpriteRenderer sprite = CreateSprite(character);
            sprite.transform.parent = transform;

            if (character >= 48 && character <= 57 || character == '.' || character == ':')
                sprite.transform.localScale = Vector3.one;
            else
                sprite.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);

            if (preSibling != null)
            {
                if (alignment == IText.Alignment.left)
                {
                    sprite.transform.localPosition = new Vector3(preSibling.transform.localPosition.x + preSibling.bounds.size.x / 2 + sprite.bounds.size.x / 2 + spacing, 0, 0);
                    preSibling = sprite;
                }
                else if (alignment == IText.Alignment.right) //RIGHT -> LEFT
                {
                    sprite.transform.localPosition = new Vector3(preSibling.transform.localPosition.x - preSibling.bounds.size.x / 2 - sprite.bounds.size.x / 2 - spacing, 0, 0);
                    preSibling = sprite;
                }
                else
                {
                    // Odd visits go to the left chain (preSiblingByChirality), even visits to the
                    // right chain (preSibling). Both chains start from the first sprite placed.
                    bool hasSibling = i % 2 == 1;
                    if (hasSibling)
                    {
                        sprite.transform.localPosition = new Vector3(preSiblingByChirality.transform.localPosition.x - preSiblingByChirality.bounds.size.x / 2 - sprite.bounds.size.x / 2 - spacing, 0, 0);
                        preSiblingByChirality = sprite;
                    }
                    else
                    {
                        sprite.transform.localPosition = new Vector3(preSibling.transform.localPosition.x + preSibling.bounds.size.x / 2 + sprite.bounds.size.x / 2 + spacing, 0, 0);
                        preSibling = sprite;
                    }
                }
            }
            else
            {
                if (alignment != IText.Alignment.center)
                {
                    sprite.transform.localPosition = Vector3.zero;
                    preSibling = sprite;
                }
                else
                {
                    // With an even length the first sprite sits at +width/2, so its left edge
                    // marks the centre. With an odd length it is the true middle character and
                    // sits at 0.
                    if (number.Length % 2 == 0)
                        sprite.transform.localPosition = new Vector3(sprite.bounds.size.x / 2, 0, 0);
                    else
                        sprite.transform.localPosition = Vector3.zero;
                    preSibling = sprite;
                    preSiblingByChirality = sprite;
                }
            }
        }
    }
}

/// <summary>
/// Draws text holding a slash as a fraction, optionally preceded by a whole-number part separated
/// by a space.
/// </summary>
class ShellGenerate : GenerateStrategy
{
    /// <summary>
    /// Stored so SpawnObject can parent every sprite it creates here.
    /// </summary>
    Transform transform;
    //192/199
    public override void Generate(Transform transform, string source, float margin)
    {
        this.transform = transform;
        ClearChildrent(transform);
        string strNumber = source;
        SpriteRenderer top = null;
        // IndexOf must be above 0, so a leading space does not count as a separator. Only parts[0]
        // and parts[1] of the split are drawn.
        if (strNumber.IndexOf(" ") > 0) //JOCKEY 2 PART
        {
            string[] parts = source.Split(' ');
            if (alignment != IText.Alignment.right)
                SpawnObject(parts[0], Vector3.one, 0, 0, ref top);
            if (parts[1].IndexOf("/") < 0)//chi gom so ko /
            {
                SpawnObject(parts[1], Vector3.one, 0, 0, ref top);
            }
            else
            {
                // A part after the space that holds a slash is split on it and drawn as a fraction.
                string[] parts2 = parts[1].Split('/');
                // The fraction is drawn at scale 0.65, with the numerator raised 0.2 and the
                // denominator lowered 0.2.
                GenSplashTemplate(parts2, new Vector3(0.65f, 0.65f, 0.65f), -0.35f, 0.2f, top);
            }
            if (alignment == IText.Alignment.right)
            {
                // top was passed by value to GenSplashTemplate, so it does not reflect the
                // fraction's sprites. The last child created is the leftmost sprite, and the whole
                // part chains on from it 0.2 further left.
                top = transform.GetChild(transform.childCount - 1).GetComponent<SpriteRenderer>();
                SpawnObject(parts[0], Vector3.one, 0.2f, 0, ref top);
            }
        }
        else
        {
            if (strNumber.IndexOf("/") < 0)//chi gom so ko /
            {
                SpawnObject(strNumber, Vector3.one, 0, 0, ref top);
            }
            // Without a space, the fraction uses scale 0.8. A negative gap pulls the slash 0.25
            // closer to the numerator, and pulls the denominator 0.375 (0.25 × 1.5) closer to the
            // slash.
            string[] parts2 = strNumber.Split('/');
            GenSplashTemplate(parts2, new Vector3(0.8f, 0.8f, 0.8f), -0.25f, 0.2f, top);
        }
    }

    /// <summary>
    /// The first part gets no extra gap when nothing precedes it, otherwise 0.2. For right
    /// alignment the denominator is placed first and the two gaps swap multipliers, so
    /// numerator–slash stays leftSpace and slash–denominator stays leftSpace × 1.5 in both
    /// directions.
    /// </summary>
    void GenSplashTemplate(string[] arr, Vector3 localScale, float leftSpace, float topSpace, SpriteRenderer preSibling)
    {
        // Right alignment lays the parts leftward, so the denominator comes first.
        if (alignment == IText.Alignment.right)
        {
            SpawnObject(arr[1], localScale, preSibling == null ? 0 : 0.2f, -topSpace, ref preSibling);
            SpawnObject("/", Vector3.one, leftSpace * 1.5f, 0, ref preSibling);
            SpawnObject(arr[0], localScale, leftSpace, topSpace, ref preSibling);
            return;
        }
        SpawnObject(arr[0], localScale, preSibling == null ? 0 : 0.2f, topSpace, ref preSibling);
        SpawnObject("/", Vector3.one, leftSpace, 0, ref preSibling);
        SpawnObject(arr[1], localScale, leftSpace * 1.5f, -topSpace, ref preSibling);
    }

    /// <summary>
    /// leftSpace applies only between the string's first character and the incoming preSibling;
    /// later characters use spacing. Every sprite gets y = topSpace. Alignments other than left
    /// read the string from its end and chain leftward. preSibling is passed by ref, so the caller
    /// continues from the last sprite placed.
    /// </summary>
    void SpawnObject(string strNumber, Vector3 scale, float leftSpace, float topSpace, ref SpriteRenderer preSibling)
    {
        for (int i = 0; i < strNumber.Length; i++)
        {
            char character = strNumber[alignment == IText.Alignment.left ? i : strNumber.Length - 1 - i];
            SpriteRenderer sprite = CreateSprite(character);
            sprite.transform.parent = transform;
            // Whatever scale is passed in, '/' is always drawn at 2.
            if (character == '/')
                sprite.transform.localScale = new Vector3(2, 2, 2);
            else
                sprite.transform.localScale = scale;

            if (preSibling != null)
            {
                if (alignment == IText.Alignment.left)
                {
                    sprite.transform.localPosition = new Vector3(preSibling.transform.localPosition.x + preSibling.bounds.size.x / 2 + sprite.bounds.size.x / 2 + (i == 0 ? leftSpace : spacing), topSpace, 0);
                }
                else
                {
                    sprite.transform.localPosition = new Vector3(preSibling.transform.localPosition.x - preSibling.bounds.size.x / 2 - sprite.bounds.size.x / 2 - (i == 0 ? leftSpace : spacing), topSpace, 0);
                }
                preSibling = sprite;
            }
            else
            {
                // With no predecessor the sprite starts at x = 0, at its row's height.
                sprite.transform.localPosition = new Vector3(0, topSpace, 0);
                preSibling = sprite;
            }
        }
    }
}

/// <summary>
/// Stores its constructor arguments until Generate, and only passes them to a strategy then.
/// </summary>
class GeneratedList
{
    private Transform transform;
    private IFont ifont;
    private string strSource;
    private IText.Alignment alignment;
    private float margin;

    private GenerateStrategy strategy;

    public GeneratedList(Transform parent, string name, IFont ifont, IText.Alignment alignment, float margin)
    {
        transform = parent;
        this.strSource = name;
        this.ifont = ifont;
        this.alignment = alignment;
        this.margin = margin;
    }

    /// <summary>
    /// Generate needs a strategy to have been set first. The font and alignment are handed over
    /// here rather than at Generate.
    /// </summary>
    public void SetSortStrategy(GenerateStrategy strategy)
    {
        this.strategy = strategy;
        this.strategy.SetFont(ifont, alignment);
    }

    public void Generate()
    {
        strategy.Generate(transform, strSource, margin);
    }
}
