/*
 * Scrolls the texture offsets of chosen materials on this object's Renderer, each at its own rate.
 */
using UnityEngine;

public class MultiScrollUvs : MonoBehaviour {
		public int[] materialIndex;
		public Vector2[] uvAnimationRate;
		public string textureName = "_MainTex";
		
		Vector2[] uvOffset;   
		
		void Awake () {
				// uvAnimationRate is read with the same indices, so it needs at least as many
				// entries as materialIndex.
				uvOffset = new Vector2[materialIndex.Length];
		}   
	
		void Update () {
				for (int i = 0; i < materialIndex.Length; i++) {
						uvOffset [i] += uvAnimationRate [i] * Time.deltaTime;
						// A negative component wraps up by one, so -0.02 becomes 0.98; positive
						// components keep growing without wrapping.
						if (uvOffset [i].x < 0) {
								uvOffset [i].x++;
						}
						if (uvOffset [i].y < 0) {
								uvOffset [i].y++;
						}
						if (GetComponent<Renderer>().enabled) {
								GetComponent<Renderer>().materials [materialIndex [i]].SetTextureOffset (textureName, uvOffset [i]);
						}
				}
		}
}
