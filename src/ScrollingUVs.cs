/*
 * Scrolls a texture on one material each frame by adding uvAnimationRate times the frame time to
 * its offset.
 */
using UnityEngine;

public class ScrollingUVs : MonoBehaviour {
	public int materialIndex = 0;	
	public Vector2 uvAnimationRate = new Vector2( 1.0f, 0.0f );
	public string textureName = "_MainTex";
	
	Vector2 uvOffset = Vector2.zero;
	
	void Update() 
	{
		uvOffset += ( uvAnimationRate * Time.deltaTime );
		if (uvOffset.x < 0.0f)
		{
			// A negative value wraps up by 1, e.g. -0.2 becomes 0.8.
			uvOffset.x += 1.0f;
		}
		if (uvOffset.y< 0.0f)
		{
			uvOffset.y += 1.0f;
		}
		if( GetComponent<Renderer>().enabled )
		{
			GetComponent<Renderer>().materials[materialIndex].SetTextureOffset( textureName, uvOffset );
		}
	}
}
