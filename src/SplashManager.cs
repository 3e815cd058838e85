/*
 * Runs the splash screen, preparing settings and resource downloads while the logo fades out.
 * Awake applies the saved sound setting, sets up quality on a first run, and starts loading the
 * config once any cache deletion has finished. When the config completes, LoadingBackground clears
 * cached JSON files whose version has changed and fires three resource requests, and each callback
 * decrements apiCountdown. Meanwhile Start waits two seconds and fades the logo, then the
 * background. The background fade's final value starts _DownloadResource, which waits until the
 * countdown reaches zero before checking resource versions.
 */
using UnityEngine;
using System.Collections;

public class SplashManager : MonoBehaviour
{
    [SerializeField]
    private UIPanel velroviaLogo;

    [SerializeField]
    private UITexture velroviaLogoTexture;

	[SerializeField]
	private UITexture backgroundTexture;

	private bool isGameSettingStarted;

	[Tooltip("Set 'true' to delete all cache and PlayerPrefs")]
	public bool isTestDownloadData;

    /// <summary>
    /// Starts at 3 to match the three requests in LoadingBackground. After two callbacks it is 1,
    /// and _DownloadResource keeps waiting.
    /// </summary>
    private int apiCountdown = 3;

    private void Awake()
    {
        Debug.Log("Awake is invoked.");
        Loom.Initialize();

        //Load Setting Sound
        if (PlayerPrefs.HasKey("SE"))
        {
            string setNotItem = PlayerPrefs.GetString("SE");
            if (setNotItem.Equals("ON"))
            {
                SoundSystem.SoundManager.Instance.setMasterVolume (1.0f);
            }
            else
            {
                SoundSystem.SoundManager.Instance.setMasterVolume (0.0f);
            }
        }

        if (!PlayerPrefs.HasKey("ENABLE_SETTING"))
        {
            SaveGameSetting.CurrentQuality = SaveGameSetting.QualityType.None;
            SaveGameSetting.CheckEnableSetting();
        }
		
        StartCoroutine(_LoadConfig());
    }

    private IEnumerator _LoadConfig()
    {
        // Polls once per frame so the config load never starts while cache files are still being
        // deleted.
        while (ClearCacheHandler.Deleting)
        {
            yield return new WaitForEndOfFrame();
        }

        LoadAppConfig.Instance.onLoadConfigCompleted += Instance_onLoadConfigCompleted;
        LoadAppConfig.Instance.LoadConfig();
    }

    private void Instance_onLoadConfigCompleted()
    {
        // Unsubscribes before continuing so that a later completion event cannot issue the
        // resource requests again.
        LoadAppConfig.Instance.onLoadConfigCompleted -= Instance_onLoadConfigCompleted;

        LoadingBackground();
    }

    private void LoadingBackground()
    {
        string nameApiResourceLoading = "card_loading.json";
        string nameApiResourceTip = "tips.json";
        string nameCommonMessages = "common_message.json";

        // On a version mismatch the cached files are deleted before the requests below. The stored
        // version is then updated, so the deletion happens only once per version change.
        if (Define.TIP_INFO_VERSION != SaveGameSetting.TipContentVersion)
        {
            System.IO.File.Delete(System.IO.Path.Combine(Utils.CachePath, nameApiResourceLoading));
            System.IO.File.Delete(System.IO.Path.Combine(Utils.CachePath, nameApiResourceTip));
            SaveGameSetting.TipContentVersion = Define.TIP_INFO_VERSION;
        }

        if (Define.COMMON_MESSAGE_VERSION != SaveGameSetting.CommonMessageVersion)
        {
            System.IO.File.Delete(System.IO.Path.Combine(Utils.CachePath, nameCommonMessages));
            SaveGameSetting.CommonMessageVersion = Define.COMMON_MESSAGE_VERSION;
        }

        ModuleHandler.API.Resource.GetTipLoadingRecommend(Define.TIP_INFO_VERSION, nameApiResourceTip, ApiCallback);
        ModuleHandler.API.Resource.GetLoadingRecommend(Define.TIP_INFO_VERSION, nameApiResourceLoading, ApiCallback);
        ModuleHandler.API.Resource.GetRecommendText(Define.COMMON_MESSAGE_VERSION, nameCommonMessages, ApiCallback);
    }

    private void ApiCallback()
    {
        this.apiCountdown--;
    }

	private IEnumerator Start()
	{
        this.checkFirstRunGame();

		// Holds the logo for two seconds, then tweens its alpha from 1 to 0 over one second
		// through SetLogoAlpha.
		yield return new WaitForSeconds(2f);
		iTween.ValueTo(this.gameObject, iTween.Hash("from", 1f, "to", 0f, "time", 1f, "onupdate", "SetLogoAlpha"));
	}

	private IEnumerator DoGameSettings()
	{
		if (!this.isGameSettingStarted)
		{
			// Both the background fade's completion and OnLogoClicked lead here, and this flag
			// makes the body run only once.
			this.isGameSettingStarted = true;

			if (isTestDownloadData)
			{
				// Delete cache file
				ResourcesManager.DeleteCacheFiles(delegate() { });
				
				// Delete preferences
				PlayerPrefs.DeleteAll();
				
				Debug.Log("Clear cache");
			}

			// Get device ID
			DataManager.GetDeviceID();

			
			yield return 0;
		}
	}

	private IEnumerator _DownloadResource()
	{
		while (this.apiCountdown > 0)
        {
			yield return null;
		}
		
		DownloadProgressView.Instance.CheckResourceVersion(AppConfig.IsUseAssetbundle);
	}

	private void SetLogoAlpha(float value)
	{
		this.velroviaLogoTexture.color = new Color(1, 1, 1, value);

		// When the logo fade reaches 0, a 0.3-second background fade starts and names
		// DoGameSettings as its completion callback.
		if (value <= 0)
		{
			iTween.ValueTo(this.gameObject, iTween.Hash("from", 1f, "to", 0f, "time", 0.3f, "onupdate", "SetBackgroundAlpha", "oncomplete", "DoGameSettings"));
		}
	}

	private void SetBackgroundAlpha(float value)
	{
		this.backgroundTexture.color = new Color(1, 1, 1, value);
		
		// The last background update hides the logo panel and begins waiting for the three
		// resource callbacks.
		if (value <= 0)
		{
            this.velroviaLogo.gameObject.SetActive(false);
			this.StartCoroutine(this._DownloadResource());
		}
	}

	/// <summary>
	/// Logo texture is clicked
	/// </summary>
	public void OnLogoClicked()
	{
		iTween.Stop(velroviaLogoTexture.gameObject);
		iTween.Stop(backgroundTexture.gameObject);
        this.velroviaLogo.gameObject.SetActive(false);
		// Clicking the logo goes straight to the game-settings step, without the background fade
		// that would otherwise start _DownloadResource.
		this.StartCoroutine(this.DoGameSettings());
	}

    private void checkFirstRunGame()
    {
        // The first-launch tokens are sent only while the FIRST_LAUNCH key is absent from
        // PlayerPrefs.
        if (!PlayerPrefs.HasKey("FIRST_LAUNCH"))
        {
            AdjustWrapper.SendToken(AdjustToken.token.FIRST_LAUNCH);
            GAWrapper.SendToken(GAToken.token.FIRST_LAUNCH);
            
            SaveGameSetting.SetNotFirstRunGame();
        }
    }
}
