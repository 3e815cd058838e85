/*
 * Flips the renderer's texture through horseSprites, one step each time animTime seconds run out,
 * wrapping back to the start.
 */
using UnityEngine;

public class HorseGachaAnimation : MonoBehaviour {
    public Renderer horseRenderer;
    public Texture2D[] horseSprites;
    public float animTime = 0.1f; //second
    private int animIndex = 0;
    private float countTime = 0;

	void Update () {
        // countTime starts at 0, so the first frame already advances to index 1; a long frame
        // still advances only one step.
        countTime -= Time.deltaTime;
        if (countTime < 0)
        {
            countTime = animTime;
            animIndex++;
            if (animIndex >= horseSprites.Length)
            {
                animIndex = 0;
            }
            horseRenderer.material.mainTexture = horseSprites[animIndex];
        }
	}
}
