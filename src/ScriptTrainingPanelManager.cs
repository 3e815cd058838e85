using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Opens and closes two clipped panels like shutters while two position tweens play forward or in
/// reverse.
/// </summary>
public class ScriptTrainingPanelManager : MonoBehaviour
{
    private bool isDoingAnimation = false;
    public FinishAction CompleteAnimation;
    [SerializeField]
    private UIPanel panelUpper;
    [SerializeField]
    private UIPanel panelBelow;
    [SerializeField]
    private TweenPosition tweenPositionA;
    [SerializeField]
    private TweenPosition tweenPositionB;
    
    [SerializeField]
    private UISprite titleSprite;

    private bool _isClosing = true;

    private bool hasPanelEnd = false;
    private float upperEndY;
    private float belowEndY;
    
    [SerializeField]
    private float targetSize = 100;
    [SerializeField]
    private float openDuration = 1.1f;
    [SerializeField]
    private float closeDuration = 0.9f;
    [SerializeField]
    private float timeDelayCallback = 1.5f;

    public bool isClosing {
        get {
            return _isClosing;
        }
        private set {
            _isClosing = value;
        }
    }

    public bool IsDoingAnimation
    {
        get
        {
            return isDoingAnimation;
        }
        private set
        {
            isDoingAnimation = value;
        }
    }

    // Use this for initialization
    void Start()
    {

    }

    public void OnClickTraining()
    {
        if (isClosing)
        {
            Open();
        }
        else
        {
            Close();
        }
    }

    /// <summary>
    /// Ignored when already open. StopAllCoroutines cancels an unfinished size change, so two never
    /// run together. The end position is relative to the end position of the previous change,
    /// whether or not that change finished.
    /// </summary>
    public void Open()
    {
        if (isClosing)
        {
            tweenPositionA.PlayForward();
            tweenPositionB.PlayForward();

            tweenPositionA.enabled = true;
            tweenPositionB.enabled = true;

            StopAllCoroutines();
            StartCoroutine(ChangePanelSize(targetSize, openDuration));

            // Set after StartCoroutine. The coroutine runs up to its first yield at once, so its
            // title check still sees the previous state.
            isClosing = false;
        }
    }

    public void Close()
    {
        if (!isClosing)
        {
            tweenPositionA.PlayReverse();
            tweenPositionB.PlayReverse();

            tweenPositionA.enabled = true;
            tweenPositionB.enabled = true;

            StopAllCoroutines();
            StartCoroutine(ChangePanelSize(-targetSize, closeDuration));

            isClosing = true;
        }
    }

    /// <summary>
    /// Moves the upper offset up and the lower offset down to targetSize past the previous end
    /// position over duration, and a negative size reverses this. With 100 over 1.1 s that is about
    /// 90.9 per second. The last frame can overshoot, so the offsets are then snapped to exactly
    /// that end position.
    /// </summary>
    IEnumerator ChangePanelSize(float targetSize, float duration)
    {
        isDoingAnimation = true;
        if (titleSprite != null)
        {
            if (!isClosing)
            {
                titleSprite.gameObject.SetActive(false);
            }else
            {
                titleSprite.gameObject.SetActive(true);
            }
        }

        float timeLeft = duration;
        if (!hasPanelEnd)
        {
            upperEndY = panelUpper.clipOffset.y;
            belowEndY = panelBelow.clipOffset.y;
            hasPanelEnd = true;
        }
        upperEndY += targetSize;
        belowEndY -= targetSize;
        float UY = upperEndY - panelUpper.clipOffset.y;
        float BY = belowEndY - panelBelow.clipOffset.y;
        
        while (timeLeft >= 0f)
        {
            Vector2 upper = panelUpper.clipOffset;
            upper.y += UY * Time.deltaTime / duration;
            panelUpper.clipOffset = upper;

            Vector2 below = panelBelow.clipOffset;
            below.y += BY * Time.deltaTime / duration;
            panelBelow.clipOffset = below;

            timeLeft -= Time.deltaTime;

            yield return new WaitForEndOfFrame();
        }
        
        Vector2 up = panelUpper.clipOffset;
        up.y = upperEndY;
        panelUpper.clipOffset = up;

        Vector2 down = panelBelow.clipOffset;
        down.y = belowEndY;
        panelBelow.clipOffset = down;
        
        // wait a moment then play event cutin
        yield return new WaitForSeconds(timeDelayCallback); 

        // play event cutin
        if (CompleteAnimation != null)
        {
            CompleteAnimation();
            // Cleared so that each assigned callback fires once.
            CompleteAnimation = null;
        }
        // Stays true through the timeDelayCallback wait as well.
        isDoingAnimation = false;
    }

    public delegate void FinishAction();
}
