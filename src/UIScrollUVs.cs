using UnityEngine;

/// <summary>
/// Create this script as a child of any sprite to have its UV coordinates
/// animated automatically. Very useful for animated water, for example.
/// </summary>

public class UIScrollUVs : MonoBehaviour
{
    public int materialIndex = 0;
    public Vector2 uvAnimationRate = new Vector2(1.0f, 0.0f);
    public string textureName = "_MainTex";

    Vector2 uvOffset = Vector2.zero;
	
	void Update ()
    {
        uvOffset += (uvAnimationRate * Time.deltaTime);

        // Negative offsets wrap up by one, e.g. rate -1 over 0.02 seconds turns 0 into 0.98;
        // positive offsets keep growing.
        if (uvOffset.x < 0.0f)
            ++uvOffset.x;
        if (uvOffset.y < 0.0f)
            ++uvOffset.y;
		Rect uvRect = new Rect {
			width = 1f,
			height = 1f,
			x = uvOffset.x,
			y = uvOffset.y
		};
		if (GetComponent<UITexture>().enabled)
		{
			GetComponent<UITexture>().uvRect = uvRect;
		}
	}
}
