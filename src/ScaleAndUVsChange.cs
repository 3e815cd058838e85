/*
 * Grows a UITexture in scale, UV area and alpha, then fades it out, repeating until StopAnimation.
 * StartAnimation resets it to zero size and empty UVs and starts the timer that Update advances.
 * PlayingAnimation spends timeShowEffect in the grow phase and delayTime in the fade, then sets
 * the timer back to zero so the cycle starts again.
 */
using UnityEngine;

[RequireComponent (typeof (UITexture))]
public class ScaleAndUVsChange : MonoBehaviour
{

    private Transform myTransform;
    private UITexture _texture;

    private bool isPlaying = false;
    private float countTime = 0f;

    private float timeShowEffect = 1f;

    private float delayTime = 0.5f;

    void Awake()
    {
        myTransform = transform;
        _texture = GetComponent<UITexture>();
    }

    void Update()
    {
        if (isPlaying)
        {
            countTime += Time.deltaTime;
            PlayingAnimation();
        }
    }

    public void StartAnimation(float _timeShowEffect, float _delayTime)
    {
        myTransform.localScale = Vector3.zero;
        _texture.uvRect = new Rect(0f, 0f, 0f, 0f);

        timeShowEffect = _timeShowEffect;
        delayTime = _delayTime;

        countTime = 0f;
        isPlaying = true;


    }

    public void StopAnimation()
    {
        isPlaying = false; 
    }

    /// <summary>
    /// Restores full size and full UVs but neither stops the loop nor changes alpha.
    /// </summary>
    public void RestoreTexture()
    {
        myTransform.localScale = Vector3.one;
        _texture.uvRect = new Rect(0, 0, 1, 1);
    }

    private void UpdateTextureAnimation(float _xScale, float _yScale, float _uvWidth, float _uvHeight, float _alphaTex)
    {

        myTransform.localScale = new Vector3(_xScale, _yScale, 1f);
        _texture.uvRect = new Rect(0, 0, _uvWidth, _uvHeight);
        _texture.alpha = _alphaTex;
    }

    private void PlayingAnimation()
    {

        if (countTime < timeShowEffect)
        {

            // With timeShowEffect 0.1 and countTime 0.05 this is 0.5, giving scale 0.5 by 0.6, UVs
            // 0.5 by 0.6 and alpha 0.5; y is capped at 1 from about 0.83 on.
            float normalizeTime = countTime / timeShowEffect;

            float xScale = 1f * normalizeTime;
            float yScale = 1.2f * normalizeTime;
            if(yScale > 1f)
            {
                yScale = 1f;
            }

            float uvWidth = 1f * normalizeTime;
            float uvHeight = 1.2f * normalizeTime;
            if (uvHeight > 1f)
            {
                uvHeight = 1f;
            }

            float alphaTex = normalizeTime;

            UpdateTextureAnimation(xScale, yScale, uvWidth, uvHeight, alphaTex);
        }
        else
        {
            // Alpha falls from 1 to 0 over delayTime; with a delay of 1 s, halfway through the
            // fade gives 0.5.
            float minusTime = 1f - ((countTime - timeShowEffect) / delayTime);

            UpdateTextureAnimation(1f, 1f, 1f, 1f, minusTime);
        }

        // Going back to zero makes the grow-and-fade cycle repeat.
        if( countTime >= timeShowEffect + delayTime)
        {
            countTime = 0f;
        }
    }
}
