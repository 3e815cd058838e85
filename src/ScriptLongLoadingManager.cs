using System;
using System.Collections;
using System.Collections.Generic;
using FENVELIX;
using UnityEngine;
/// <summary>
/// Script long loading manager.
/// </summary>
public class ScriptLongLoadingManager : MonoBehaviour
{
    /// <summary>
    /// LOAD_SCENE_TIMEOUT
    /// </summary>
    private const float LOAD_SCENE_TIMEOUT = 60;

    /// <summary>
    /// The target width.
    /// </summary>
    private int targetWidth = 10;

    /// <summary>
    /// The default darkness.
    /// </summary>
    [SerializeField, Range(0, 1)]
    private float DefaultDarkness;

    /// <summary>
    /// The target scale.
    /// </summary>
    private float targetScale = 0.5f;

    /// <summary>
    /// The square group.
    /// </summary>
    [SerializeField]
    private Transform squareGroup;

    /// <summary>
    /// The loading image.
    /// </summary>
    [SerializeField]
    private UIPanel LoadingImage;

    /// <summary>
    /// The dark background.
    /// </summary>
    [SerializeField]
    private UISprite darkBackground;

    /// <summary>
    /// The long load dark screen.
    /// </summary>
    [SerializeField]
    private UISprite LongLoadDarkScreen;

    /// <summary>
    /// The transform download progress.
    /// </summary>
    [SerializeField]
    private Transform transformDownloadProgress;

    /// <summary>
    /// The transform loading recommend.
    /// </summary>
    [SerializeField]
    private Transform transformLoadingRecommend;

    /// <summary>
    /// The cube element.
    /// </summary>
    [SerializeField]
    private Transform cubeElement;

    /// <summary>
    /// The long load transform.
    /// </summary>
    [SerializeField]
    private Transform LongLoadTransform;

    /// <summary>
    /// The quick load transform.
    /// </summary>
    [SerializeField]
    private Transform QuickLoadTransform;

    /// <summary>
    /// The instance.
    /// </summary>
    private static ScriptLongLoadingManager instance;

    /// <summary>
    /// The scene loaded.
    /// </summary>
    private bool sceneLoaded;

    /// <summary>
    /// The start animation finished.
    /// </summary>
    private bool startAnimationFinished;

    /// <summary>
    /// The async.
    /// </summary>
    private AsyncOperation async;

    /// <summary>
    /// The showing.
    /// </summary>
    private bool Showing;

    /// <summary>
    /// The dissapearing.
    /// </summary>
    private bool Dissapearing;

    /// <summary>
    /// The in transition.
    /// </summary>
    public bool inTransition;

    /// <summary>
    /// The loading count.
    /// </summary>
    private int LoadingCount;

    /// <summary>
    /// The use grid screen.
    /// </summary>
    private bool useGridScreen;

    /// <summary>
    /// The is prolonging.
    /// </summary>
    public static bool isProlonging = false;

    /// <summary>
    /// The is load scene.
    /// </summary>
    private bool isLoadScene = false;

    /// <summary>
    /// Gets a value indicating whether this instance is load scene.
    /// </summary>
    /// <value><c>true</c> if this instance is load scene; otherwise, <c>false</c>.</value>
    public static bool IsLoadScene
    {
        get
        {
            // Reads the field directly, so it fails if no instance has been created yet.
            return instance.isLoadScene;
        }
    }

    /// <summary>
    /// Enables the block input.
    /// </summary>
    public void EnableBlockInput()
    {
        if (UIRoot.Instance != null)
        {
            SetupBlockInput(UIRoot.Instance.transform);
        }
			
        if (ScriptCameraPopup.Instance != null)
        {
            SetupBlockInput(ScriptCameraPopup.Instance.transform);
        }
		
    }

    /// <summary>
    /// Disables the block input.
    /// </summary>
    /// <param name="target">Target.</param>
    public void DisableBlockInput(Transform target)
    {
        if (target == null)
            return;

        foreach(Transform c in target)
        {
            if (c != null && c.CompareTag("InputBlocker"))
                c.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Disables the block input.
    /// </summary>
    public void DisableBlockInput()
    {
        // Walks every transform that has ever been given a blocker. Destroyed entries compare
        // equal to null and are skipped.
        for(int i = blockTargetList.Count - 1; i >= 0 ; i--)
        {
            if(blockTargetList[i] != null)
            DisableBlockInput(blockTargetList[i]);
        }
    }

    /// <summary>
    /// Disables the block input forced.
    /// </summary>
    public void DisableBlockInputForced()
    {
        DisableBlockInput();
        // Also clears the show nesting, so the next LoadingShow fades in again.
        LoadingCount = 0;
    }

    /// <summary>
    /// Blocks all camera input.
    /// </summary>
    private void BlockAllCameraInput()
    {
        Camera[] cams = FindObjectsOfType<Camera>();
        foreach (Camera cam in cams)
        {
            SetupBlockInput(cam.transform);
        }
        
    }

    /// <summary>
    /// The block target list.
    /// </summary>
    List<Transform> blockTargetList = new List<Transform>();

    /// <summary>
    /// Setups the block input.
    /// </summary>
    /// <param name="target">Target.</param>
    private void SetupBlockInput(Transform target)
    {
        // Each target gets at most one blocker instance; a later call only reactivates the
        // blockers that already exist.
        if(blockTargetList.Contains(target))
        {
            foreach(Transform c in target)
            {
                if(c.CompareTag("InputBlocker"))
                    c.gameObject.SetActive(true);
            }
        }
        else
        {
            if(!blockTargetList.Contains(target))
            {
                blockTargetList.Add(target);
            }
            
            GameObject obj = Instantiate(ResourcesManager.Load<GameObject>("LoadingInputBlocker", true)) as GameObject;

            obj.name = "LoadingInputBlocker";
            obj.tag = "InputBlocker";
            // The blocker is tagged so that DisableBlockInput can find it among the target's
            // children.
            obj.transform.SetParent(target);
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = Vector3.one;
            obj.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Gets the instance.
    /// </summary>
    /// <value>The instance.</value>
    public static ScriptLongLoadingManager Instance
    {
        get
        {
            if (instance == null)
            {
                // Created on first use from a resource. Awake then sets the instance field and
                // builds the grid.
                GameObject obj = Instantiate(ResourcesManager.Load("LongLoadingManager", true)) as GameObject;
                obj.name = "LongLoadingManager";
                // Placed far from the origin, away from the normal scene content.
                obj.transform.localPosition = new Vector3(3000, 1000, 0);
                obj.transform.localScale = new Vector3(1, 1, 1);
                instance = obj.GetComponent<ScriptLongLoadingManager>();
            }

            return instance;
        }
    }

    /// <summary>
    /// Loads the scene coroutine.
    /// </summary>
    /// <returns>The scene coroutine.</returns>
    /// <param name="sceneName">Scene name.</param>
    private IEnumerator LoadSceneCoroutine(string sceneName)
    {
		PopupManager.ForceMute = true;

        isLoadScene = true;
		Debug.Log("LoadSceneCoroutine :" + sceneName);
        StartCoroutine(ShowThemUp(squareGroup, targetWidth, 0));
        Application.backgroundLoadingPriority = ThreadPriority.Low;
        async = Application.LoadLevelAsync(sceneName);
        float countdownLoadScene = LOAD_SCENE_TIMEOUT;
        async.allowSceneActivation = false;
        Debug.Log("Loading :" + sceneName);

        // With allowSceneActivation false, progress stops at 0.9 and does not reach 1 until
        // activation is allowed, so 0.9 means the data is loaded.
        while (async.progress < 0.9f)
        {
            yield return new WaitForEndOfFrame();
            
            // The timeout error is raised only once: after the countdown drops below zero this
            // branch is never entered again.
            if (countdownLoadScene >= 0)
            {
                countdownLoadScene -= Time.deltaTime;
                if (countdownLoadScene < 0)
                {
                    FENVELIX.Singleton<ClearCacheHandler>.Instance.OccurredError();
                }
            }
        }
        Debug.Log("Change sene success");

        sceneLoaded = true;

        // If the grid finished covering the screen before loading reached 0.9, activation happens
        // here. Otherwise ShowThemUp does it once its sweep ends.
        if (startAnimationFinished)
        {
            iTween.Stop();
            async.allowSceneActivation = true;
        }

        // Waits until activation has actually finished, then updates the scene stack.
        yield return async;
        Debug.Log("startAnimationFinished " + startAnimationFinished);
        Debug.Log("Loading :" + sceneName + " finished");
        FENVELIX.Singleton<SceneManager>.Instance.Push(FENVELIX.Singleton<SceneManager>.Instance.currentScene);
        FENVELIX.Singleton<SceneManager>.Instance.Pop(sceneName);
        FENVELIX.Singleton<SceneManager>.Instance.currentScene = sceneName;
        // The error screen is hidden only if this load raised it, meaning the countdown ran out.
        if (ClearCacheHandler.IsShowing && countdownLoadScene <= 0)
        {
            FENVELIX.Singleton<ClearCacheHandler>.Instance.Hide();
        }
    }

    public System.Action onDissapearFinish;

    private System.Action onLoadLevelCallback;

    private void SceneManager_activeSceneChanged(UnityEngine.SceneManagement.Scene arg0, UnityEngine.SceneManagement.Scene arg1)
    {
		StartCoroutine(OnLevelWasChanged(arg1.name));
    }

    /// <summary>
    /// Raises the level was changed event.
    /// </summary>
    /// <returns>The level was changed.</returns>
    /// <param name="loadedLevelName">Loaded level name.</param>
    IEnumerator OnLevelWasChanged(string loadedLevelName)
    {
        Debug.Log("OnLevelWasLoaded: " + loadedLevelName);
        // The callback runs once and is then cleared. LoadScene adds to it with +=, so it may hold
        // several actions.
        if (onLoadLevelCallback != null)
        {
            onLoadLevelCallback();
            onLoadLevelCallback = null;
        }

        EnableBlockInput();
        sceneLoaded = false;

        // The wait scales with timeScale, so with timeScale 0 it ends on the next frame.
        yield return new WaitForSeconds(0.05f * Time.timeScale);
        // While a prolong is active the grid stays up; it is cleared later through StopProlong or
        // Dissapear.
        if (!isProlonging)
        {
            StartCoroutine(ShutThemDown(squareGroup, targetWidth, 0));
        }
        yield return new WaitForSeconds(1.5f);
    }

    /// <summary>
    /// Loadings the show.
    /// </summary>
    /// <param name="darkness">Darkness.</param>
    public void LoadingShow(float darkness)
    {
        
        darkBackground.alpha = darkness;
        QuickLoadTransform.gameObject.SetActive(true);
        // LoadingCount counts nested show calls. Only the first show fades in and blocks input;
        // each later call only raises the count.
        if (LoadingImage.alpha == 0 && LoadingCount <= 0)
        {
            LoadingImage.GetComponent<TweenAlpha>().from = 0;
            LoadingImage.GetComponent<TweenAlpha>().to = darkness;
            LoadingImage.GetComponent<TweenAlpha>().duration = 0.2f;
            LoadingImage.GetComponent<TweenAlpha>().ResetToBeginning();
            LoadingImage.GetComponent<TweenAlpha>().enabled = true;
            EnableBlockInput();
        }

        // The count is clamped to zero first, because extra LoadingOff calls can push it below
        // zero.
        if (LoadingCount < 0)
        {
            LoadingCount = 0;
        }

        LoadingCount++;
    }

    public static void SetCustomDarkness(float value)
    {
        Instance.darkBackground.alpha = value;
    }

    /// <summary>
    /// Loadings the show.
    /// </summary>
    public void LoadingShow()
    {
        LoadingImage.gameObject.SetActive(true);
        if (darkBackground.GetComponent<TweenAlpha>().value < DefaultDarkness)
        {
            darkBackground.GetComponent<TweenAlpha>().from = darkBackground.alpha;
            darkBackground.GetComponent<TweenAlpha>().to = DefaultDarkness;
            darkBackground.GetComponent<TweenAlpha>().duration = 0.2f;
            darkBackground.GetComponent<TweenAlpha>().ResetToBeginning();
            darkBackground.GetComponent<TweenAlpha>().enabled = true;
        }

        QuickLoadTransform.gameObject.SetActive(true);
        if (LoadingCount <= 0)
        {
            LoadingImage.GetComponent<TweenAlpha>().from = LoadingImage.alpha;
            LoadingImage.GetComponent<TweenAlpha>().to = 1;
            LoadingImage.GetComponent<TweenAlpha>().duration = 0.2f;
            LoadingImage.GetComponent<TweenAlpha>().delay = 0f;
            LoadingImage.GetComponent<TweenAlpha>().ResetToBeginning();
            LoadingImage.GetComponent<TweenAlpha>().enabled = true;
            EnableBlockInput();
        }

        if (LoadingCount < 0)
        {
            LoadingCount = 0;
        }

        LoadingCount++;
    }

    /// <summary>
    /// Gets a value indicating whether this instance is show loading.
    /// </summary>
    /// <value><c>true</c> if this instance is show loading; otherwise, <c>false</c>.</value>
    public bool IsShowLoading
    {
        get
        {
            return LoadingCount > 0;
        }
    }

    /// <summary>
    /// Loadings the off.
    /// </summary>
    public void LoadingOff()
    {
        // Each call undoes one show. The fade-out and unblocking happen only when the count
        // reaches zero or lower.
        LoadingCount--;
        if (LoadingCount <= 0)
        {
            darkBackground.GetComponent<TweenAlpha>().from = darkBackground.alpha;
            darkBackground.GetComponent<TweenAlpha>().to = 0;
            darkBackground.GetComponent<TweenAlpha>().duration = 0.2f;
            darkBackground.GetComponent<TweenAlpha>().delay = 0.2f;
            darkBackground.GetComponent<TweenAlpha>().ResetToBeginning();
            darkBackground.GetComponent<TweenAlpha>().enabled = true;
            QuickLoadTransform.gameObject.SetActive(false);
            TurnOffCollider();
            // LoadingCount is already at most zero here, so the count test always holds and only
            // the alpha test decides.
            if (LoadingImage.alpha != 0 && LoadingCount <= 1)
            {
                LoadingImage.GetComponent<TweenAlpha>().from = 1;
                LoadingImage.GetComponent<TweenAlpha>().to = 0;
                LoadingImage.GetComponent<TweenAlpha>().duration = 0.2f;
                LoadingImage.GetComponent<TweenAlpha>().delay = 0.2f;
                LoadingImage.GetComponent<TweenAlpha>().ResetToBeginning();
                LoadingImage.GetComponent<TweenAlpha>().enabled = true;
            }
        }
    }

    /// <summary>
    /// Turns the off collider.
    /// </summary>
    private void TurnOffCollider()
    {
        LoadingImage.gameObject.SetActive(false);
        // Input stays blocked during a transition or an unfinished load. The method then
        // reschedules itself every 0.2 s until both are done.
        if (!inTransition)
        {
            if (async == null || async.isDone)
            {
                DisableBlockInput();
                return;
            }
        }

        Invoke("TurnOffCollider", 0.2f);
    }

    /// <summary>
    /// Loadings the off immediate.
    /// </summary>
    public void LoadingOffImmediate()
    {
        // Resets all nesting at once. Later LoadingOff calls will push the count negative until
        // the next show clamps it.
        LoadingCount = 0;
        darkBackground.GetComponent<TweenAlpha>().from = darkBackground.alpha;
        darkBackground.GetComponent<TweenAlpha>().to = 0;
        darkBackground.GetComponent<TweenAlpha>().duration = 0.2f;
        darkBackground.GetComponent<TweenAlpha>().delay = 0f;
        darkBackground.GetComponent<TweenAlpha>().ResetToBeginning();
        darkBackground.GetComponent<TweenAlpha>().enabled = true;
        LoadingImage.GetComponent<TweenAlpha>().from = 0.5f;
        LoadingImage.GetComponent<TweenAlpha>().to = 0;
        LoadingImage.GetComponent<TweenAlpha>().duration = 0.2f;
        LoadingImage.GetComponent<TweenAlpha>().delay = 0;
        LoadingImage.GetComponent<TweenAlpha>().ResetToBeginning();
        LoadingImage.GetComponent<TweenAlpha>().enabled = true;
        QuickLoadTransform.gameObject.SetActive(false);
        Invoke("TurnOffCollider", 0.2f);
        DisableBlockInput();
    }


    /// <summary>
    /// Awake this instance.
    /// </summary>
    void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
        int height = 18;
        // The grid is always 18 rows; columns follow the screen aspect so the squares cover the
        // width, plus one to cover the rounding loss. At 1920x1080 this gives 18/1080*1920 = 32,
        // so 33 columns.
        targetWidth = (int)(((float)height / (float)Screen.height) * (float)Screen.width) + 1;
        instance = this;
        // The grid is centred on this object: 0.49 is the spacing between squares, so half the
        // grid's extent goes left and up from the origin.
        InstanceItAll(targetWidth, height, new Vector3(-0.49f * (float)targetWidth / 2f, 0.49f * (float)height / 2), cubeElement);
        UnityEngine.SceneManagement.SceneManager.activeSceneChanged += SceneManager_activeSceneChanged;
    }

    void OnDestroy()
    {
        UnityEngine.SceneManagement.SceneManager.activeSceneChanged -= SceneManager_activeSceneChanged;
    }

    void Start()
    {
    }


    /// <summary>
    /// Instances it all.
    /// </summary>
    /// <param name="width">Width.</param>
    /// <param name="height">Height.</param>
    /// <param name="posStart">Position start.</param>
    /// <param name="prefab">Prefab.</param>
    private void InstanceItAll(int width, int height, Vector3 posStart, Transform prefab)
    {
        for (int y = 0; y < height; y++)
        {
            for (int x = 0; x < width; x++)
            {
                Transform square = Instantiate<Transform>(prefab);
                square.parent = squareGroup;
                // Squares are 0.5 wide but spaced 0.49 apart, so neighbours overlap slightly and
                // leave no gaps between them.
                square.localPosition = new Vector3(posStart.x + x * 0.49f, posStart.y + (-y) * 0.49f);
                square.localScale = new Vector3(0.5f, 0.5f);
            }
        }
    }

    /// <summary>
    /// Starts the full grid animation.
    /// </summary>
    public void StartFullGridAnimation()
    {
        useGridScreen = true;
        StartCoroutine(ShowThemUp(squareGroup, targetWidth, 0));
        StartCoroutine(ShutThemDown(squareGroup, targetWidth, 0.5f));
    }

    /// <summary>
    /// Starts the grid show animation.
    /// </summary>
    public void StartGridShowAnimation()
    {
        useGridScreen = true;
        StartCoroutine(ShowThemUp(squareGroup, targetWidth, 0));
    }

    /// <summary>
    /// Starts the grid off animation.
    /// </summary>
    /// <param name="delay">Delay.</param>
    public void StartGridOffAnimation(float delay)
    {
        // A hide is requested only while a transition is in progress.
        if (inTransition)
        {
            useGridScreen = true;
            StartCoroutine(ShutThemDown(squareGroup, targetWidth, delay));
        }
    }

    /// <summary>
    /// Turns all off.
    /// </summary>
    /// <param name="targetParent">Target parent.</param>
    private void TurnAllOff(Transform targetParent)
    {
        for (int i = 0; i < targetParent.childCount; i++)
        {
            targetParent.GetChild(i).localScale = Vector3.zero;
        }
    }

    /// <summary>
    /// Res the type of the scale object.
    /// </summary>
    /// <returns>The scale object.</returns>
    /// <param name="target">Target.</param>
    /// <param name="scale">Scale.</param>
    private IEnumerator ReScaleObject(Transform target, float scale)
    {
        float originalScale = target.localScale.x;
        // Moves towards the target scale in four equal steps, one per frame. From 0.5 to 0 the
        // scale runs 0.375, 0.25, 0.125, 0.
        float value = originalScale + ((scale - originalScale) * 1 / 4);
        target.localScale = new Vector3(value, value);
        yield return new WaitForEndOfFrame();
        value = originalScale + ((scale - originalScale) * 2 / 4);
        target.localScale = new Vector3(value, value);
        yield return new WaitForEndOfFrame();
        value = originalScale + ((scale - originalScale) * 3 / 4);
        target.localScale = new Vector3(value, value);
        yield return new WaitForEndOfFrame();
        value = originalScale + ((scale - originalScale) * 4 / 4);
        target.localScale = new Vector3(value, value);
    }

    /// <summary>
    /// Shuts them down.
    /// </summary>
    /// <returns>The them down.</returns>
    /// <param name="target">Target.</param>
    /// <param name="width">Width.</param>
    /// <param name="delay">Delay.</param>
    private IEnumerator ShutThemDown(Transform target, int width, float delay)
    {
        yield return new WaitForSeconds(delay);
        // The show and hide sweeps must not overlap. A hide requested during a show does nothing
        // and has to be requested again.
        if (!Dissapearing && !Showing)
        {
            Dissapearing = true;
            // Decremented so that stepping by width moves one row down and one column back, which
            // traces a diagonal instead of a straight column.
            width--;
			Debug.Log("ShuttingDOWN");
            int counter = target.childCount;
            if (useGridScreen)
            {
                LongLoadTransform.gameObject.SetActive(true);
            }
            else
            {
                TurnOffLongDarkScreen();
                LongLoadTransform.gameObject.SetActive(false);
            }
            // Squares are revealed along diagonals: step i touches every child at index i +
            // j*width for j up to i, which walks down and across the grid. The loop ends once
            // every child has been scaled or the step count reaches rows + columns - 1.
            for (int i = 0; i < target.childCount / (width + 1) + width && counter > 0; i++)
            {
                for (int j = 0; j <= i; j++)
                {
                    if (i + j * width < target.childCount)
                    {
                        // Only squares still at full size are shrunk, so squares whose shrink has
                        // already started are not counted a second time.
                        if (target.GetChild(i + j * width).localScale.x == targetScale)
                        {
                            StartCoroutine(ReScaleObject(target.GetChild(i + j * width), 0));
                            counter--;
                        }
                    }
                }
                yield return new WaitForSeconds(0.02f * Time.timeScale);
            }
            yield return new WaitForEndOfFrame();
            // Balances the LoadingShow call made at the start of ShowThemUp.
            LoadingOff();
            Dissapearing = false;
            isProlonging = false;
            startAnimationFinished = false;
            // The long-load screen stays up and the transition stays open while an async load is
            // still running.
            if (async == null || async.isDone)
            {
                LongLoadTransform.gameObject.SetActive(false);
                inTransition = false;
            }
            if (onDissapearFinish != null)
            {
                onDissapearFinish();
            }

            // Undoes the popup mute set by LoadSceneCoroutine.
            if (isLoadScene)
            {
				PopupManager.ForceMute = false;
                isLoadScene = false;
            }
        }
    }

    /// <summary>
    /// Prolong this instance.
    /// </summary>
    public static void Prolong()
    {
        isProlonging = true;
    }

    public void StartProlong()
    {
        isProlonging = true;
    }

    /// <summary>
    /// Stops the prolong.
    /// </summary>
    public void StopProlong()
    {
        if (isProlonging)
        {
            // Only dismisses once activation has finished and progress has reached 1; otherwise
            // the prolong stays in place.
            if (async != null && async.progress == 1f)
            {
                Dissapear();
            }
        }
    }

    /// <summary>
    /// Dissapear this instance.
    /// </summary>
    public void Dissapear()
    {
        // Coroutines cannot start on an inactive object.
        if(this.gameObject.activeInHierarchy)
            StartCoroutine(ShutThemDown(squareGroup, targetWidth, 0));
    }

    /// <summary>
    /// Turns the on long dark screen.
    /// </summary>
    private void TurnOnLongDarkScreen()
    {
        TweenAlpha tweenAlpha = LongLoadDarkScreen.GetComponent<TweenAlpha>();
        tweenAlpha.from = 0;
        tweenAlpha.to = 1;
        tweenAlpha.duration = 0.3f;
        tweenAlpha.ResetToBeginning();
        tweenAlpha.enabled = true;
    }

    /// <summary>
    /// Turns the off long dark screen.
    /// </summary>
    private void TurnOffLongDarkScreen()
    {
        TweenAlpha tweenAlpha = LongLoadDarkScreen.GetComponent<TweenAlpha>();
        tweenAlpha.from = 1;
        tweenAlpha.to = 0;
        tweenAlpha.duration = 0.2f;
        tweenAlpha.ResetToBeginning();
        tweenAlpha.enabled = true;
    }


    public void LoadSceneForced(string sceneName)
    {
        Debug.Log("Load Scene Forced : " + sceneName);
        // Ignores Dissapearing and inTransition and only refuses while an earlier load is still
        // running.
        if (async == null || async.isDone)
        {
            gameObject.SetActive(true);
            useGridScreen = true;
            inTransition = true;
            StartCoroutine(LoadSceneCoroutine(sceneName));
        }
        else
        {
            Debug.LogWarning("Duplicate click" + Dissapearing);
        }
    }

    /// <summary>
    /// Loads the scene.
    /// </summary>
    /// <param name="sceneName">Scene name.</param>
    public void LoadScene(string sceneName, System.Action afterLoadSceneSuccess)
    {
        // Refused during a hide sweep, a transition, or an unfinished load.
        if (!Dissapearing && !inTransition)
        {
            if (async == null || async.isDone)
            {
                gameObject.SetActive(true);
                useGridScreen = true;
                inTransition = true;
                onLoadLevelCallback += afterLoadSceneSuccess;
                StartCoroutine(LoadSceneCoroutine(sceneName));
                return;
            }
        }

        Debug.LogWarning("Duplicate click" + Dissapearing);
    }

    /// <summary>
    /// Loads the scene.
    /// </summary>
    /// <param name="sceneName">Scene name.</param>
    public void LoadScene(string sceneName)
    {
        LoadScene(sceneName, null);
    }

    /// <summary>
    /// Loads the scene quick.
    /// </summary>
    /// <param name="sceneName">Scene name.</param>
    public void LoadSceneQuick(string sceneName)
    {
        LoadSceneQuick(sceneName, null);
    }

    /// <summary>
    /// Loads the scene quick.
    /// </summary>
    /// <param name="sceneName">Scene name.</param>
    /// <param name="afterLoadSceneSuccess">After load scene success.</param>
    public void LoadSceneQuick(string sceneName, System.Action afterLoadSceneSuccess)
    {
        if (!Dissapearing && !inTransition)
        {
            if (async == null || async.isDone)
            {
                gameObject.SetActive(true);
                // The quick path blocks input right away and uses the dark screen instead of the
                // grid.
                EnableBlockInput();
                useGridScreen = false;
                inTransition = true;
                onLoadLevelCallback += afterLoadSceneSuccess;
                StartCoroutine(LoadSceneCoroutine(sceneName));
                return;
            }
        }

        Debug.LogWarning("Duplicate click" + Dissapearing);
    }

    /// <summary>
    /// Loads the prefab quick.
    /// </summary>
    /// <param name="url">URL.</param>
    /// <param name="afterLoad">After load.</param>
    public void LoadPrefabQuick(string url, System.Action afterLoad)
    {
        StartCoroutine(loadPrefab(url, afterLoad));
    }

    IEnumerator loadPrefab(string url, System.Action afterLoad)
    {
        GameObject target = ResourcesManager.Load<GameObject>(url, true);
        if (target != null)
        {
            GameObject prefab = Instantiate(target) as GameObject;
            SetupObj(prefab);
            if (afterLoad != null)
            {
                afterLoad();
            }
        }
        else
        {
            Debug.LogError("Prefab not found");
        }
        yield return null;
    }

    public void SetupObj(GameObject obj)
    {
        obj.transform.SetParent(UIRoot.Instance.transform);
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = Vector3.one;
    }


    /// <summary>
    /// Loads the scene long.
    /// </summary>
    /// <param name="sceneName">Scene name.</param>
    public void LoadSceneLong(string sceneName)
    {
        if (!Dissapearing && !inTransition)
        {
            if (async == null || async.isDone)
            {
                useGridScreen = true;
                inTransition = true;
                StartCoroutine(LoadSceneCoroutine(sceneName));
                return;
            }
        }

        Debug.LogWarning("Duplicate click" + Dissapearing);
    }

    /// <summary>
    /// Shows them up.
    /// </summary>
    /// <returns>The them up.</returns>
    /// <param name="target">Target.</param>
    /// <param name="width">Width.</param>
    /// <param name="delay">Delay.</param>
    private IEnumerator ShowThemUp(Transform target, int width, float delay)
    {
        yield return new WaitForSeconds(delay);
        while (Dissapearing)
        {
            yield return null;
        }
        LoadingShow();
        if (!Showing && !Dissapearing)
        {
            FENVELIX.Singleton<LoadingRecommend>.Instance.ShowLoadingData(transformLoadingRecommend, 5f * Time.timeScale, true, false);
            if (useGridScreen)
            {
                LongLoadTransform.gameObject.SetActive(true);
            }
            else
            {
                TurnOnLongDarkScreen();
                LongLoadTransform.gameObject.SetActive(false);
            }
            Showing = true;
            TurnAllOff(target);
            width--;
            int counter = target.childCount;
            // Same diagonal sweep as ShutThemDown, but it grows squares from zero, which
            // TurnAllOff has just set.
            for (int i = 0; i < target.childCount / (width + 1) + width && counter > 0; i++)
            {
                for (int j = 0; j <= i; j++)
                {
                    if (i + j * width < target.childCount)
                    {
                        if (target.GetChild(i + j * width).localScale.x == 0)
                        {
                            StartCoroutine(ReScaleObject(target.GetChild(i + j * width), targetScale));
                            counter--;
                        }
                    }
                }
                yield return new WaitForSeconds(0.02f * Time.timeScale);
            }
            yield return new WaitForSeconds(0.06f * Time.timeScale);
            startAnimationFinished = true;
            Showing = false;

            // Scene activation waits for both the sweep and the load. Whichever of this coroutine
            // and LoadSceneCoroutine finishes second turns activation on.
            if (sceneLoaded && async != null)
            {
                iTween.Stop();
                async.allowSceneActivation = true;
            }
        }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this <see cref="ScriptLongLoadingManager"/> get dissapearing.
    /// </summary>
    /// <value><c>true</c> if get dissapearing; otherwise, <c>false</c>.</value>
    public bool GetDissapearing
    {
        get
        {
            return Dissapearing;
        }

        set
        {
            Dissapearing = value;
        }
    }
}
