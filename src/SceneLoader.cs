/*
 * Shows the race loading screen and fills in the race info panel. It then loads the scene prefab
 * named by GetUrl, either from a Resources path or from a downloaded asset bundle. Once the prefab
 * is instantiated, the setting, menu and gameplay objects are switched on. A download failure
 * opens a dialog that can dismiss itself, reload the current level or go back to the stables.
 * Instance holds the last loader to run Awake, and Hide tears the loader down.
 */
using Meta.APP.Constants;
using UnityEngine;
using System.Collections;

public class SceneLoader : MonoBehaviour
{
    public static SceneLoader Instance;

    [SerializeField]
    private GameObject gamePlay;

    [SerializeField]
    private GameObject menu;

    [SerializeField]
    private GameObject setting;

    [SerializeField]
    private GameObject uiTexture;

    public GameObject[] lineGoals;

    AssetBundleRequest assetLoad;

    private string error = System.String.Empty;

    void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        LoadingRaceManager.Instance.Show("Loading");
        if (uiTexture != null && DataManager.selectedRace != null)
        {
            // An empty track falls back to track_name, so the info panel has a track to show.
            if (DataManager.selectedRace.track == null || DataManager.selectedRace.track == System.String.Empty)
            {
                DataManager.selectedRace.track = DataManager.selectedRace.track_name;
            }
            if(DataManager.isFromTournament)
            {
                string gradeName = System.String.Empty;
                // Each schedule entry whose race_id matches overwrites gradeName, so the last
                // match wins; with no match the grade name becomes empty.
                foreach (TournamentResultItemEntity item in DataManager.CurrentTournamentTime.ListSchedule)
                {
                    if (DataManager.raceID == item.race_id)
                    {
                        if (item.RoundType == TournamentResultListEntity.ROUNDTYPE.Other)
                            gradeName = System.String.Format(TextDefine.LABEL_TOURNAMENT_PLAYOFF, item.layer_index);
                        if (item.RoundType == TournamentResultListEntity.ROUNDTYPE.Quarter)
                            gradeName = TextDefine.LABEL_TOURNAMENT_QUARTER;
                        if (item.RoundType == TournamentResultListEntity.ROUNDTYPE.Semi)
                            gradeName = System.String.Format(TextDefine.LABEL_TOURNAMENT_SEMI, item.sub_race_name);
                        if (item.RoundType == TournamentResultListEntity.ROUNDTYPE.Final)
                            gradeName = TextDefine.LABEL_TOURNAMENT_FINAL;
                    }
                }
                DataManager.CurrentTournamentTime.raceInfo.race_grade_name = gradeName;
                LoadingRaceManager.Instance.ShowInfoRace(DataManager.CurrentTournamentTime.raceInfo);
            }
            else
            {
                LoadingRaceManager.Instance.ShowInfoRace(DataManager.selectedRace);
            }
        }
        
        StartCoroutine(OnStart());
    }

    IEnumerator OnStart()
    {
        // Waiting for the end of the frame lets the loading screen shown in Start render before
        // the load begins.
        yield return new WaitForEndOfFrame();
        if (ResourcesManager.Instance.IsUseAssetbundle)
        {
            LoadDataBundle(GetUrl());
        }
        else
        {
            GameObject gameObj = ResourcesManager.Load(GetUrl(), true) as GameObject;
            Instantiate(gameObj, Vector3.zero, Quaternion.identity);
            ActiveController();
        }
    }

    protected virtual string GetUrl()
    {
        // Without a selected race the track id defaults to 5; a track_id of 3 gives
        // Prefabs/RaceScenes/SceneTrack3.
        int trackId = 5;
        if(DataManager.selectedRace != null)
        {
            trackId = DataManager.selectedRace.track_id;
        }
        Debug.Log("xxxxxxxxxxxxxxxxxxxx" + "Prefabs/RaceScenes/SceneTrack" + trackId);
        return "Prefabs/RaceScenes/SceneTrack" + trackId;
    }

    IEnumerator LoadAsync(string packName, AssetBundle asset)
    {
        // The asset name is the same packName used for the bundle file, and the controllers are
        // switched on only after the async load has finished.
        assetLoad = asset.LoadAssetAsync(packName, typeof(GameObject));
        yield return assetLoad;
        Instantiate(assetLoad.asset, Vector3.zero, Quaternion.identity);
        ActiveController();
    }

    void ActiveController()
    {
        if (setting != null)
        {
            setting.SetActive(true);
        }
        if (menu != null)
        {
            menu.SetActive(true);
        }
        if (gamePlay != null)
        {
            gamePlay.SetActive(true);
        }
    }


    void LoadDataBundle(string packName)
    {
        AssetInfo assetInfo = ResourcesManager.GetAssetInfoFromBundle(packName);
        if (assetInfo == null)
        {
            // With no cached entry, the bundle URL is built from the base URL, then ios on iPhone
            // or android otherwise, then the ROM version, then packName plus .unity3d; the entry
            // is then registered with ResourcesManager.
            string url = string.Format("{0}/{1}/{2}/{3}.unity3d", Define.ASSET_BUNDLE_BASE_URL, Application.platform == RuntimePlatform.IPhonePlayer ? "ios" : "android", AppConfig.RomVersion, packName);
            assetInfo = new AssetInfo(url, packName + ".unity3d", AssetInfo.AssetType.AssetBundle);
            ResourcesManager.Instance.InsertOrUpdateAsset(assetInfo);
        }



        AssetDownloader.DownloadAssetBundle(assetInfo, null, (assetInfoProgress, value, www) =>
            {
                // A progress value of 0.456 shows as 45% because the percentage is floored.
                LoadingRaceManager.Instance.GetLoadingProgress.value = value;
                LoadingRaceManager.Instance.GetPresent.text = Mathf.FloorToInt(value * 100) + "%";
            }, (status, message, bundle) =>
            {
                if (string.IsNullOrEmpty(status))
                {
                    // Success needs an empty status and a bundle that contains an asset named
                    // packName; anything else sets the failure message.
                    if (bundle != null && bundle.assetBundle != null && bundle.assetBundle.Contains(packName))
                    {
                        StartCoroutine(LoadAsync(packName, bundle.assetBundle));
                    }
                    else
                    {
                        error = TextDefine.MESSAGE_UPDATE_RESOURCE_FAIL;
                    }
                }
                else
                {
                    error = TextDefine.MESSAGE_UPDATE_RESOURCE_FAIL;
                }

                // The dialog opens only when error has been set, whether in this callback or
                // earlier.
                if (!string.IsNullOrEmpty(error))
                {
                    MessageBoxCommon.Instance.Show(MessageBoxCommon.MessageType.YES_NO, error,
                        () =>//Event OK
                        {
                            MessageBoxCommon.Instance.Hide();
                        },
                        () =>//Event TryAgain
                        {
                            // TryAgain reloads the whole current level rather than retrying just
                            // the download.
                            Application.LoadLevel(Application.loadedLevel);
                        },
                        () =>//Event Return
                        {
                            GameManager.LoadScene(Scene.Stables, null); 
                        }
                    );
                }
            }, true);
    }

    public void Hide() 
    {
        LoadingRaceManager.Instance.Hide();
        SceneFadeInOut.Instance.FadeToClear();
        RaceSettingManager.Instance.ShowButtonMenu();
        // Undoes the loading UI in order (loading panel, fade, menu button) and then removes this
        // loader's object within the same frame.
        DestroyImmediate(this.gameObject);
    }
}
