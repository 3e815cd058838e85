// Replaces NGUI: UIBasicSprite, UISprite, UITexture, UI2DSprite and UI2DSpriteAnimation, widgets that keep their image.
using UnityEngine;

public abstract class UIBasicSprite : UIWidget
{
    public enum Type { Simple, Sliced, Tiled, Filled, Advanced }
    public enum Flip { Nothing, Horizontally, Vertically, Both }

    public Type type = Type.Simple;
    public Flip flip = Flip.Nothing;
    float mFillAmount = 1f;

    public float fillAmount
    {
        get { return mFillAmount; }
        // Only the clamped value is stored; NGUI also marks the widget as changed so that it is
        // redrawn.
        set { mFillAmount = Mathf.Clamp01(value); }
    }
}

public class UISprite : UIBasicSprite
{
    UIAtlas mAtlas;
    string mSpriteName;

    // A scene's sprite names its atlas; that art is not here, so a sprite given none reads a blank atlas asset.
    public UIAtlas atlas
    {
        get
        {
            if (mAtlas == null) mAtlas = Resources.Load<UIAtlas>("Atlas");
            return mAtlas;
        }
        set { mAtlas = value; }
    }

    public string spriteName
    {
        get { return mSpriteName; }
        set { mSpriteName = value; }
    }

    public UISpriteData GetAtlasSprite()
    {
        return mAtlas != null && !string.IsNullOrEmpty(mSpriteName) ? mAtlas.GetSprite(mSpriteName) : null;
    }

    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        UISpriteData sp = GetAtlasSprite();
        if (sp != null && sp.width > 0 && sp.height > 0 && type != Type.Sliced && type != Type.Tiled)
        {
            // The size comes from the sprite's own width and height alone; NGUI also adds the
            // sprite's padding and scales by the atlas pixel size.
            SetDimensions(sp.width, sp.height);
        }
    }
}

public class UITexture : UIBasicSprite
{
    Texture mTexture;
    public Rect uvRect = new Rect(0f, 0f, 1f, 1f);

    public Texture mainTexture
    {
        get { return mTexture; }
        set { mTexture = value; }
    }

    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        if (mTexture != null && type != Type.Sliced && type != Type.Tiled)
        {
            SetDimensions(Mathf.RoundToInt(mTexture.width * uvRect.width), Mathf.RoundToInt(mTexture.height * uvRect.height));
        }
    }
}

public class UI2DSprite : UIBasicSprite
{
    public Sprite sprite2D;

    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        if (sprite2D != null) SetDimensions(Mathf.RoundToInt(sprite2D.rect.width), Mathf.RoundToInt(sprite2D.rect.height));
    }
}

public class UI2DSpriteAnimation : MonoBehaviour
{
    public int framesPerSecond = 30;
    public bool loop = true;
    public Sprite[] frames;
    int mIndex;
    float mElapsed;

    public bool isPlaying { get { return enabled; } }

    void Update()
    {
        if (frames == null || frames.Length == 0 || framesPerSecond <= 0) return;
        mElapsed += Time.deltaTime;
        float step = 1f / framesPerSecond;
        while (mElapsed >= step)
        {
            mElapsed -= step;
            mIndex++;
            if (mIndex >= frames.Length)
            {
                if (!loop) { enabled = false; mIndex = frames.Length - 1; break; }
                mIndex = 0;
            }
        }
        UI2DSprite sprite = GetComponent<UI2DSprite>();
        if (sprite != null) sprite.sprite2D = frames[mIndex];
    }
}
