/*
 * Scales an intro background texture and a movie player to the screen's aspect ratio. Animate
 * either plays the intro movie or calls the given callback right away. OnEnd runs the callback,
 * detaches the player's handlers and unloads it.
 */
using UnityEngine;

public class IntroBackground : MonoBehaviour
{
    public delegate void AnimationEndCallback();

    AnimationEndCallback movieEndCallback;

    [SerializeField] MediaPlayerCtrl mp;
    [SerializeField] TweenAlpha tween;
    [SerializeField] UITexture texture;
    bool enableMovie;

    string debugMsg = string.Empty;

    void Awake()
    {
        mp.gameObject.SetActive(enableMovie);
    }

    void Start()
    {
        // When the screen is wider than the texture, both are scaled by the screen aspect divided
        // by the texture aspect, for example 2.0 / 1.5 ≈ 1.33.
        float aspect = (float)Screen.width / (float)Screen.height;
        float scale = aspect / texture.aspectRatio;
        float mpScale = 6.5f;
        if (aspect > texture.aspectRatio)
        {
            texture.transform.localScale = Vector3.one * scale;
            mp.transform.localScale = new Vector3(mpScale * scale, mpScale * scale * 1280f / 720f);
        }
        else
        {
            texture.transform.localScale = Vector3.one;
            mp.transform.localScale = new Vector3(mpScale, mpScale * 1280f / 720f);
        }
    }

    void OnEnd()
    {
        movieEndCallback();
        mp.OnReady = null;
        mp.OnEnd = null;
        mp.UnLoad();
    }

    public void Animate(AnimationEndCallback callback)
    {
        movieEndCallback = callback;
        if (!enableMovie)
        {
            movieEndCallback();
            return;
        }
        debugMsg += mp.GetCurrentState();
        // A player that is not ready ends at once, so the callback still runs.
        if (mp.GetCurrentState() != MediaPlayerCtrl.MEDIAPLAYER_STATE.READY)
        {
            OnEnd();
            return;
        }
        mp.gameObject.SetActive(true);
        new PlayMovieWithoutSound(mp, OnEnd);
        tween.Play();
    }
}
