/*
 * Shows a line whose length follows a strength value: the transform is stretched along x, and the
 * child's texture tiling is scaled to match. Strength and alpha may be set before the child
 * renderer exists, and Update applies them once it appears.
 */
using UnityEngine;

public class FarmLine : MonoBehaviour
{

    public const float ALPHA_LINE = 0.254901961f;
    public const float ALPHA_EDGE = 0.8627451f;

    private float strength;

    private MeshRenderer meshRenderer;
    protected Vector2 defaultScale = new Vector2(20, 1);
    private float alpha;

    /// <summary>
    /// Nothing is cached, so each call creates a new line from the prefab.
    /// </summary>
    public static FarmLine GetInstance()
    {
        GameObject farmlandPrefab = ResourcesManager.Load("Prefabs/Home/Squares/Line", true) as GameObject;
        farmlandPrefab = (GameObject)Object.Instantiate(farmlandPrefab);
        return farmlandPrefab.GetComponent<FarmLine>();
    }

    void Update()
    {
        // The renderer is looked up only once, on the first frame a child exists; an alpha passed
        // to SetAlpha after that frame is not written to the material.
        if (meshRenderer == null && transform.childCount > 0)
        {
            meshRenderer = gameObject.GetComponentInChildren<MeshRenderer>();

            meshRenderer.material.mainTextureScale = new Vector2(defaultScale.x * strength, defaultScale.y);
            meshRenderer.material.color = new Color(meshRenderer.material.color.r, meshRenderer.material.color.g, meshRenderer.material.color.b, alpha);
        }
    }

    public Vector3 Position
    {
        get
        {
            return transform.position;
        }

        set
        {
            transform.position = value;
        }
    }

    public Vector3 Rotate
    {
        get
        {
            return transform.localEulerAngles;
        }

        set
        {
            transform.localEulerAngles = value;
        }
    }

    /// <summary>
    /// Example: strength 0.5 sets the local x scale to 0.5 and the texture tiling to (10, 1), so
    /// the texture density per unit of length stays the same.
    /// </summary>
    public void UpdateStrength(float pStrength)
    {
        strength = pStrength;
        Vector3 newScale = transform.localScale;
        newScale.x = strength;
        transform.localScale = newScale;

        if (meshRenderer != null)
        {
            meshRenderer.material.mainTextureScale = new Vector2(defaultScale.x * strength, defaultScale.y);
        }
    }

    public void SetAlpha(float alpha)
    {
        this.alpha = alpha;
    }
}
