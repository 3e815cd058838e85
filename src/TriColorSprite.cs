/*
 * Sprite whose three color channels are set through shader properties on its material. In play
 * mode it works on a private copy of the atlas and its material, so recoloring leaves other
 * sprites unchanged, and it destroys that copy along with itself.
 */
using UnityEngine;

public class TriColorSprite : UISprite
{
    void Awake()
    {
        if (!Application.isPlaying)
            return;

        cloneMaterial(); // アトラスを複製し、実体参照を切り離す
    }

    void OnDestroy()
    {
        if (!Application.isPlaying)
            return;

        // Destroys the atlas copy made in Awake.
        if (null != atlas)
            Destroy(atlas.gameObject);
    }


    /// <summary>
    /// アトラスを複製し、実体参照を切り離す
    /// </summary>
    private void cloneMaterial()
    {
        UIAtlas srcAtlas = atlas;
        UIAtlas destAtlas = (UIAtlas)Instantiate(srcAtlas);
        Material destMaterial = (Material)Instantiate(srcAtlas.spriteMaterial);
        destAtlas.spriteMaterial=destMaterial;
        atlas = destAtlas;
    }

    private Material target
    {
        get { return atlas.spriteMaterial; }
    }

    public Color channel_r
    {
        set
        {
            target.SetColor("_Red", value);
        }
    }
    public Color channel_g
    {
        set
        {
            target.SetColor("_Green", value);
        }
    }
    public Color channel_b
    {
        set
        {
            target.SetColor("_Blue", value);
        }
    }
}
