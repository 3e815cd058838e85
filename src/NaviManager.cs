using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Singleton that fetches script data from the server, creates the pattern prefab and routes steps,
/// labels and swipes to it.
/// </summary>
public class NaviManager : MonoBehaviour {

    public delegate void Callback();
    
	private static NaviManager instance;

    [HideInInspector]
    public bool isShowing = false;

    private NaviPatternBase naviPattern;

    private Callback endCallback;
    
    private bool isSwipeToShow = false;

    private NaviPatternType pattern = NaviPatternType.PATTERN_1;

    private float delayHide = 0;

    private bool isBlackBackground = false;

    [SerializeField]
    private bool showBlur = true;
    /// <summary>
    /// Gets the instance.
    /// </summary>
    /// <value>The instance.</value>
	public static NaviManager Instance
    {
		get
        {
			// Reuses a scene object named "NaviManager" before loading the prefab, so a second
			// manager is never created while one exists by that name.
			if (instance == null) {
                GameObject go =  GameObject.Find("NaviManager");
                if (go == null)
                {
                    go = Instantiate(ResourcesManager.Load("Prefabs/NaviSerif/NaviManager",true)) as GameObject;
                    go.name = "NaviManager";
                    go.transform.localScale = new Vector3(1, 1, 1);
                    go.transform.localPosition = Vector3.zero;
                }
                instance = go.GetComponent<NaviManager>();
            }
			return instance;
		}
	}
	
	void Start ()
    {
    }

    void OnEnable()
    {
        // Paired with OnDisable so a disabled manager never reacts to swipes.
        FingerGestures.OnSwipe += OnSwipe;
    }

    void OnDisable()
    {
        FingerGestures.OnSwipe -= OnSwipe;
    }

    /// <summary>
    /// Show the specified state.
    /// </summary>
    /// <param name="state">State.</param>
    public void Show(NaviState state)
    {
        Show(state,NaviPatternType.PATTERN_1);
    }

    /// <summary>
    /// Show the specified state and usePattern.
    /// </summary>
    /// <param name="state">State.</param>
    /// <param name="usePattern">Use pattern.</param>
    public void Show(NaviState state, NaviPatternType usePattern)
    {
        Show(state, usePattern, 0, null);
    }

    /// <summary>
    /// Show the specified state, usePattern and callback.
    /// </summary>
    /// <param name="state">State.</param>
    /// <param name="usePattern">Use pattern.</param>
    /// <param name="callback">Callback.</param>
    public void Show(NaviState state, NaviPatternType usePattern, Callback callback)
    {
        Show(state, usePattern, 0, callback);
    }

    /// <summary>
    /// Only stores the hide delay and fires the callback immediately; nothing is loaded or
    /// displayed.
    /// </summary>
    public void Show(NaviState state, NaviPatternType usePattern, float delay, Callback callback)
    {
        delayHide = delay;
        if (callback != null)
        {
            callback();
        }
    }

    public void Show(string state, NaviPatternType usePattern, Callback callback)
	{
		ScriptLongLoadingManager.Instance.Dissapear();
		isShowing = true;
		pattern = usePattern;
		endCallback = callback;
        // Display starts only when the server replies; until then isShowing is true with no
        // pattern on screen.
        ModuleHandler.API.NaviSerif.GetNaviSerif(state, new DelegateHttpCallback(OnReceiveStoryEvent));
	}

    /// <summary>
    /// Shows the recommend.
    /// </summary>
    /// <param name="state">State.</param>
    /// <param name="usePattern">Use pattern.</param>
    /// <param name="callback">Callback.</param>
    public void ShowRecommend(NaviState state, NaviPatternType usePattern, Callback callback)
    {
        isBlackBackground = false;
        // Calls the NaviState overload, which only runs the callback, so isBlackBackground set
        // here is read only by a later InitData.
        Show(state, usePattern, callback);
    }

    /// <summary>
    /// Hide this instance.
    /// </summary>
    public void Hide()
    {
        StartCoroutine(OnHide());
    }

    /// <summary>
    /// Raises the hide event.
    /// </summary>
    private IEnumerator OnHide()
    {
        isShowing = false;
        if (endCallback != null)
        {
            // The callback runs before the delay, so callers continue while the dialog is still
            // visible for delayHide seconds.
            endCallback();
        }
		
        yield return new WaitForSeconds(delayHide);
        if (naviPattern != null)
        {
            naviPattern.Hide();
        }
        naviPattern = null;
    }

    /// <summary>
    /// Raises the receive story event event.
    /// </summary>
    /// <param name="errCode">Error code.</param>
    /// <param name="errMessage">Error message.</param>
    /// <param name="data">Response.</param>
    private void OnReceiveStoryEvent(string errCode, string errMessage, DataRow data)
    {
        if (string.IsNullOrEmpty(errCode))
        {
            EventEntity eventData = (EventEntity)data;
            InitData(eventData.naviEntities,eventData.comment);
        }
        else
        {
            // A server error hides immediately, which still runs the end callback so the caller is
            // not left waiting.
            Hide();
        }
        
    }

	/// <summary>
	/// Inits the data.
	/// </summary>
	/// <param name="naviData">Navi data.</param>
	private void InitData(List<NaviEntity> naviData, string title)
    {
        if (naviPattern != null)
        {
            // Destroyed immediately so the old pattern's objects are gone before the new prefab is
            // searched or laid out this frame.
            DestroyImmediate(naviPattern.gameObject);
        }
        Debug.Log(pattern);
		// The prefab path is built from the enum's integer value, e.g. PATTERN_1 as 1 loads
		// "Prefabs/NaviSerif/Pattern1/Pattern".
		GameObject go = Instantiate(ResourcesManager.Load("Prefabs/NaviSerif/Pattern" + (int)pattern + "/Pattern", true)) as GameObject;
        go.name = "Pattern" + (int)pattern;
        go.transform.parent = ((UIRoot)FindObjectOfType(typeof(UIRoot))).transform;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.zero;

        if (showBlur) ScriptCameraPopup.Instance.AddToCamera(go);
        
		naviPattern = go.GetComponent<NaviPatternBase>();
        // Must run before InitData so the first element draws over the chosen background.
        naviPattern.SetBlackBackground(isBlackBackground);
		naviPattern.InitData(naviData,pattern, title);
        
    }

    /// <summary>
    /// Updates the GUI.
    /// </summary>
    public void UpdateGUI()
    {
        if (naviPattern != null)
        {
            naviPattern.UpdateGUI();
        }
    }

    /// <summary>
    /// Gotos the step.
    /// </summary>
    /// <param name="step">Step.</param>
    public void GotoStep(int step)
    {
        if (naviPattern != null)
        {
            naviPattern.GotoStep(step);
        }
    }

    /// <summary>
    /// Gotos the name of the next step.
    /// </summary>
    public void GotoNextStep()
    {
        GotoNextStep(0.0f);
    }

    /// <summary>
    /// Gotos the next step.
    /// </summary>
    /// <returns>The next step.</returns>
    /// <param name="time">Time.</param>
    public void GotoNextStep(float time)
    {
        StartCoroutine(OnGotoNextStep(time));
    }

    /// <summary>
    /// Raises the goto next step event.
    /// </summary>
    /// <returns>The goto next step.</returns>
    /// <param name="time">Time.</param>
    private IEnumerator OnGotoNextStep(float time)
    {
        // Blocks every button handler checking canGoNext until the step change below has finished.
        NaviPatternBase.canGoNext = false;
        yield return new WaitForSeconds(time);
        if (naviPattern != null)
        {
            naviPattern.GotoNextStep();
        }
        NaviPatternBase.canGoNext = true;
    }

    /// <summary>
    /// Gotos the label.
    /// </summary>
    /// <param name="label">Label.</param>
    public void GotoLabel(string label)
    {
        if (naviPattern != null)
        {
            naviPattern.GotoLabel(label);
        }
    }

    /// <summary>
    /// Does the action.
    /// </summary>
    /// <param name="naviData">Navi data.</param>
    public void DoAction(NaviEntity naviData)
    {

    }

    /// <summary>
    /// Raises the swipe event.
    /// </summary>
    /// <param name="startPos">Start position.</param>
    /// <param name="direction">Direction.</param>
    /// <param name="velocity">Velocity.</param>
    private void OnSwipe(Vector2 startPos, FingerGestures.SwipeDirection direction, float velocity)
    {
        if (naviPattern == null)
        {
            return;
        }

        if (direction == FingerGestures.SwipeDirection.UP)
        {
            Debug.Log("check swipe up");
            // Log review opens when not skipping, or when skipping has already reached the last
            // entry.
            if (NaviPatternBase.isSkip == false || (naviPattern.currentStep == naviPattern.naviEntities.Count && NaviPatternBase.isSkip == true))//manual success check
            {
                // isSwipeToShow keeps repeated up swipes from moving the view more than once;
                // BackToNormalLog clears it.
                if (isSwipeToShow == false)
                {
                    isSwipeToShow = true;
                    naviPattern.MoveUp();
                }
            }

        }
        // Left turns skip mode off and right turns it on; up and down never play the swipe sound.
        if (direction == FingerGestures.SwipeDirection.LEFT)
        {
            naviPattern.SkipOff();
            SoundList.playSe(SoundList.Se.SWIPE);

        }
        else if (direction == FingerGestures.SwipeDirection.RIGHT)
        {
            naviPattern.SkipOn();
            SoundList.playSe(SoundList.Se.SWIPE);

        }

    }

    /// <summary>
    /// Backs to normal log.
    /// </summary>
    public void BackToNormalLog()
    {
        float time = 0.75f;
        if (isSwipeToShow && naviPattern != null)
        {
            Transform scrollObj = naviPattern.transform.FindChild("ScrollObj");
            if (scrollObj != null)
            {
                if (naviPattern.backBtn != null)
                    naviPattern.backBtn.gameObject.SetActive(false);
                if (naviPattern.naviObjects != null)
                {
                    // The newest element is the current line; it slides back to -170, matching
                    // NaviPattern1's defaultY.
                    GameObject mainTalk = naviPattern.naviObjects[naviPattern.naviObjects.Count - 1].gameObject;
                    iTween.MoveTo(mainTalk, iTween.Hash("y", -170, "islocal", true, "time", time));
                    // The centre button handler is rebound once the 0.75 second tween is done.
                    StartCoroutine(ResetMessageButtonFunction(mainTalk));
                }
                scrollObj.GetChild(0).GetComponent<UIPanel>().alpha = 0.5f;
                iTween.MoveTo(scrollObj.gameObject, iTween.Hash("y", 0, "islocal", true, "time", time));
                
            }
        }
        // Cleared even when no scroll object was found, so the next up swipe can open the log
        // again.
        isSwipeToShow = false;
    }

    /// <summary>
    /// Resets the message button function.
    /// </summary>
    /// <returns>The message button function.</returns>
    IEnumerator ResetMessageButtonFunction(GameObject mainTalk)
    {
        yield return new WaitForSeconds(1);
        NaviMessage mainMessage = mainTalk.GetComponent<NaviMessage>();
        if (mainMessage != null)
        {
            mainMessage.AddCenterButtonEvent(new EventDelegate(mainMessage.OnYesCenterButtonPress));
        }
    }

}
