using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using FENVELIX.WelleVik;

/// <summary>
/// Loads scenes with a fading screen or a loading screen.
/// </summary>

public class AutoFade : MonoBehaviour {

	// This is a static reference to this object, so that it can be accessed through the static functions
	private static AutoFade m_Instance = null;

	// Setup the instance
	public static AutoFade Instance {
		// Created from the Resources prefab on first use. Awake also stores the instance and keeps
		// it across scene loads.
		get{
			if ( m_Instance == null ){

                var go = Instantiate(ResourcesManager.Load("Prefabs/AutoFade", true)) as GameObject;

				m_Instance = go.GetComponent<AutoFade>();

			}
			

			return m_Instance;
		}
	}
	
	// A static property that keeps track of if the game is currently fading
	public static bool Fading{
		// Reading this creates the fader if it does not exist yet.
		get {return Instance.m_Fading;}  
	}

    [SerializeField] private Transform blackScreenPanel;
    [SerializeField] private Transform loadingObject;

	// The level to load after the fadeout
	private int m_LevelIndex;					

	// keep track of if the game is fading
	private bool m_Fading;
    private string m_LevelName = string.Empty;

    void Awake()
	{
		DontDestroyOnLoad(this);

		m_Instance = this;
	}

	// This function is where the magic happens
	void DrawQuad( Color aColor, float aAlpha )
	{
        aColor.a = aAlpha;

        blackScreenPanel.GetComponent<UI2DSprite>().color = aColor;

	}


	// Update is called once per frame
	void Update () {
    }

	/// <summary>
	/// Fades to scene.
	/// </summary>
	/// <returns>The to scene.</returns>
	/// <param name="aFadeOutTime">A fade out time.</param> fading time first half
    /// <param name="aFadeInTime">A fade in time.</param>  fading time last half
    /// <param name="aColor">A color.</param>
	IEnumerator Fade(float aFadeOutTime, float aFadeInTime, Color aColor) {

        // Darkens the screen, loads the level, holds full cover, then fades back. Buttons stay
        // locked from the start until 0.1 s after the panel hides.
        if(blackScreenPanel != null) {
            blackScreenPanel.gameObject.SetActive(true);

            blackScreenPanel.GetComponent<UI2DSprite>().alpha = 1f;
            blackScreenPanel.GetComponent<UI2DSprite>().enabled = true;

            if(loadingObject != null) {
                loadingObject.gameObject.SetActive(true);
                LoadingManager.Instance.isShow = true;
            }

        }
        
        iTween.Stop();

        //画面のボタン無効
        GUIButtonManager.lockAll();
        
        // t is static, so FadeOutImmediate, StartFadeOut and Prolong change the running loops
        // below.
        t = 0.0f;

        while (t < 1.0f) {
			yield return new WaitForEndOfFrame();

			// With a 0.2 s fade-out, the cover reaches full alpha after about 0.2 s.
			t = Mathf.Clamp01(t + Time.deltaTime / aFadeOutTime);
            DrawQuad(aColor, t);

        }


        // Holds full cover for about 0.05 s. Prolong raising t to 10 keeps it about 9 s longer.
        t = 1.05f;

        // A non-empty level name takes precedence over the index.
        if (m_LevelName != string.Empty)
        {
            ForceLoadLevel(m_LevelName);
        }
        else
        {
            ForceLoadLevel(m_LevelIndex);
            
        }

        while (t > 1.0f)
        {

            yield return new WaitForEndOfFrame();

            t -= Time.deltaTime;
            DrawQuad(aColor, 1.0f);
        }

        // Fade to normal gradually
        while (t > 0.0f) {
			yield return new WaitForEndOfFrame();

			t = Mathf.Clamp01(t - Time.deltaTime / aFadeInTime);
            DrawQuad(aColor, t);
        }

        m_Fading = false;
        
        blackScreenPanel.gameObject.SetActive(false);

        yield return new WaitForSeconds(0.1f);

        GUIButtonManager.unlockAll();

    }

    public void FadeIn(float aFadeInTime, Color aColor) {
        StartCoroutine(Fade(aFadeInTime, aColor));
    }


    /// <summary>
    /// Fade-in only, with no fade-out and no level load.
    /// </summary>
    IEnumerator Fade(float aFadeInTime, Color aColor) {

        if(blackScreenPanel != null) {
            blackScreenPanel.gameObject.SetActive(true);

            blackScreenPanel.GetComponent<UI2DSprite>().enabled = true;

            if(loadingObject != null) {
                loadingObject.gameObject.SetActive(true);
                LoadingManager.Instance.isShow = true;
            }

        }
        
        iTween.Stop();

        //画面のボタン無効
        GUIButtonManager.lockAll();

        t = 1.05f;

        while (t > 1.0f)
        {

            yield return new WaitForEndOfFrame();

            t -= Time.deltaTime;

            DrawQuad(aColor, 1.0f);
        }

        // Fade to normal gradually
        while (t > 0.0f) {
            yield return new WaitForEndOfFrame();

            t = Mathf.Clamp01(t - Time.deltaTime / aFadeInTime);

            DrawQuad(aColor, t);
        }

        m_Fading = false;

        blackScreenPanel.gameObject.SetActive(false);


        yield return new WaitForSeconds(0.1f);

        GUIButtonManager.unlockAll();

    }

    #region Speed Up
    /// <summary>
    /// Public call, start fadeout immediate
    /// </summary>
    public static void FadeOutImmediate()
    {
        // Setting t to 0 ends both the hold loop and the fade-in loop on their next check.
        t = 0;
        GUIButtonManager.unlockAll();
    }
#endregion

    #region FADE OUT
    public static void StartFadeOut()
    {
        StartFadeOut(1f);
    }

    /// <summary>
    /// refreshされたとき、飛ばしているのを無効にする
    /// </summary>
    public static void Prolong() {
        t = 10f;

        ScriptLongLoadingManager.Prolong();
    }

    /// <summary>
    /// time is the value t resumes from. 1 ends the hold and starts the fade-in from full cover.
    /// </summary>
    public static void StartFadeOut(float time) {
        t = time;

        ScriptLongLoadingManager.Instance.Dissapear();
    }

    private static float t;

    void StartFade(float aFadeOutTime, float aFadeInTime, Color aColor) {
        m_Fading = true;


        StartCoroutine(Fade(aFadeOutTime, aFadeInTime, aColor));
    }

    #region LoadLevel long
    public static void LoadLevelLong(string aLevelName)
    {
        if(! SCENE.isResideScene(aLevelName))
            return;

        ScriptLongLoadingManager.Instance.LoadSceneLong(aLevelName);
    }
    #endregion
    /// <summary>
    /// Five scenes use the long loading screen, Splash and Login load with no screen, and all
    /// others use the quick one.
    /// </summary>
    public static void LoadLevel(string aLevelName)
    {

        switch (aLevelName)
        {
            case "Stables":
            case "GachaFinal":
            case "Farm":
            case "ListCarryHorse":
            case "TrainingAnimation":
                LoadLevelLong(aLevelName);
                break;
            case "Splash":
            case "Login":

                ForceLoadLevel(aLevelName);
                break;
            default:
                LoadLevel(aLevelName, 0.2f, 0.2f, new Color(0f, 0f, 0f, 0.75f));
                break;
        }

       
    }

    /// <summary>
    /// Will load the given level with the quick loading screen.
    /// </summary>
    /// <param name="aLevelName">A level name.</param>
    /// <param name="aFadeOutTime">A fade out time.</param>
    /// <param name="aFadeInTime">A fade in time.</param>
    /// <param name="aColor">A color.</param>
    public static void LoadLevel(string aLevelName, float aFadeOutTime, float aFadeInTime, Color aColor)
    {
        // Scenes rejected by SCENE.isResideScene are dropped without loading.
        if(!SCENE.isResideScene(aLevelName))
            return;
        
        ScriptLongLoadingManager.Instance.LoadSceneQuick(aLevelName);
    }

    // check Load Level
    public static void LoadLevelQuick(string aLevelName)
    {
        if (!SCENE.isResideScene(aLevelName))
            return;

        ScriptLongLoadingManager.Instance.LoadSceneQuick(aLevelName);

        // Subscribed after the load starts. The handler removes itself, so it runs once per
        // subscription.
        ScriptLongLoadingManager.Instance.onDissapearFinish += OnDissapearFinish;
    }

    static void OnDissapearFinish() {
        ScriptLongLoadingManager.Instance.onDissapearFinish -= OnDissapearFinish;

        CheckLoadWebView();
    }

    // check web view
    static void CheckLoadWebView() {
        if (DataManager.isHidingWebview) {
            DataManager.isHidingWebview = false;
        }

        if (DataManager.isShowFarmBySceneFriend && SceneManager.Instance.GetLastScene() == "HorseInformationDetail") {
            DataManager.isShowFarmBySceneFriend = false;
        }
    }
    #endregion

    /// <summary>
    /// Will load the given level immediately
    /// </summary>
    /// <param name="aLevelName">A level name.</param>
    public static void ForceLoadLevel( string aLevelName ) {
        Application.LoadLevel(aLevelName);
    }

    /// <summary>
    /// Will load the given level immediately
    /// </summary>
    /// <param name="aLevelName">A level index.</param>
    public static void ForceLoadLevel(int aLevelIndex) {
        
        Application.LoadLevel(aLevelIndex);
    }
}
