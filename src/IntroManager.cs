/*
 * Runs the title screen and the login flow that follows it. Start fills the labels, clamps the
 * cached tutorial phase and may show a graphics-quality prompt. The start button either opens the
 * agreement popup or animates the splash and asks the server for this device's user. Dialogs and
 * that answer set the local token and tutorial phase. OnClickPlayWithAccount then inits the
 * device, either directly or after the intro video and a register or keep-account choice. The
 * callback chain OnInitDevice, then OnGetUserStatus, then CheckTutorialStatus picks the next
 * scene, passing data through DataManager and CacheUserData.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;

public class IntroManager : MonoBehaviour
{
    /// <summary>
    /// Points to this component once its Start has run, so code running before that sees the
    /// previous value.
    /// </summary>
    public static IntroManager Instance;

    [SerializeField]
    UIInput deviceID;
    [SerializeField]
    GameObject startPanel;
    [SerializeField]
    GUIButton btnStart;
    [SerializeField]
    GUIButton btnGuest;
    [SerializeField]
    GameObject logo;
    [SerializeField]
    UILabel lblCopyright;
    [SerializeField]
    UILabel appVersion;
    [SerializeField]
    GUIButton btnDataTakeOver;
    [SerializeField]
    GUIButton btnClearCache;

    [SerializeField]
    IntroBackground splatScreen;
    [SerializeField]
    GameObject registerWindowObj;
    /// <summary>
    /// Seconds added to the current game timer when PLAY_VIDEO_TIMER is stored in OnRegisterFinish
    /// and OnGetCrashInfo.
    /// </summary>
    [SerializeField]
    int OPVideoIntervalInSec;

    [SerializeField]
    UITexture background;
    [SerializeField]
    UITexture backgroundForChangeUserNameDialog;

    [SerializeField]
    BundleVersionInfo bundleVersionInfo;

    /// <summary>
    /// Seconds in a 365-day year; used as a modulus so the stored timer wraps once a year.
    /// </summary>
    private const float SEC_PER_YEAR = 31536000;
    /// <summary>
    /// DateTime ticks are 100 ns, so dividing Ticks by this gives seconds.
    /// </summary>
    private const float TEN_MILION = 10000000;
    /// <summary>
    /// Scene loaded after the crash check; OnGetCrashInfo may replace it with the scene of a
    /// reported crash.
    /// </summary>
    protected string nextScene = "Farm";

    private static bool checkDevServer = false;
    public static bool checkConfirmDebug = false;
    private static string lastDevServer = string.Empty;

    /// <summary>
    /// Runs in the editor when inspector values change, so the bundle version info is refreshed
    /// without entering play mode.
    /// </summary>
    void OnValidate()
    {
        bundleVersionInfo.Init();
    }

    void OnEnable()
    {
        // Handlers are assigned, not added, so enabling the object again replaces them rather than
        // stacking duplicates.
        btnStart.onClick = animateBG;
        btnGuest.onClick = OnClickPlayAsGuest;
        btnDataTakeOver.onClick = OnDataTakeOverButtonPress;
        btnClearCache.onClick = OnClearCacheButtonPress;

        // The guest entry point is offered only in development builds.
        if (Debug.isDebugBuild)
        {
            btnGuest.gameObject.SetActive(true);
        }
        else
        {
            btnGuest.gameObject.SetActive(false);
        }
    }

    void Start()
    {
        appVersion.text = AppConfig.RomVersion;
        lblCopyright.text = TextDefine.LABEL_COPYRIGHT_TEXT;
        bundleVersionInfo.Init();

        Instance = this;
        deviceID.value = Define.DEVICE_ID;
        deviceID.enabled = false;

        // May open the quality prompt before the player presses anything.
        ShowMessageQuantitySeting();

        // Until the tutorial is finished, the cached level is loaded and clamped: anything at or
        // past FINISH becomes COMPLETE, anything at or before START becomes START.
        if (TutorialControl.currentState != TutorialPharse.FINISH)
        {
            TutorialPharse tutolalStatus = CacheUserData.Instance.TutorialLevel;
            TutorialControl.Instance.SetTutorialState(tutolalStatus);

            if (TutorialControl.currentState >= TutorialPharse.FINISH)
            {
                TutorialControl.Instance.SetTutorialState(TutorialPharse.COMPLETE);
            }
            if (TutorialControl.currentState <= TutorialPharse.START)
            {
                TutorialControl.Instance.SetTutorialState(TutorialPharse.START);
            }
        }
        DataManager.isShowFarmBySceneFriend = false;
    }

    /// <summary>
    /// Debug-only path: skips login entirely, flags debug mode and jumps straight to the
    /// RaceHistory scene.
    /// </summary>
    void OnClickPlayAsGuest()
    {
        GameManager.isDebugMode = true;
        Application.LoadLevel("RaceHistory");
    }

    public void animateBG()
    {
        // While the cached agreement flag is KEY_AGREE_ON the popup is shown instead, and the
        // login flow does not start from this press.
        if (CacheUserData.Instance.CheckAgreement == Define.KEY_AGREE_ON)
        {
            PopupAgreement.Instance.ShowAgreement();                
        }
        else
        {
            ShowButtonStart();
        }
    }

    public void ShowButtonStart()
    {
        // Buttons are hidden first so they cannot be pressed again during the splash animation;
        // DoCheckUserActive runs as the animation's completion callback.
        showButtons(false);
        splatScreen.Animate(DoCheckUserActive);
    }

    void showButtons(bool is_display)
    {
        btnStart.SetActive(is_display);
        btnDataTakeOver.SetActive(is_display);
        // Even when buttons are shown, the guest button stays hidden outside development builds.
        btnGuest.SetActive(is_display && Debug.isDebugBuild);
        btnClearCache.SetActive(is_display);
    }

    /// <summary>
    /// On a server error or null data nothing further happens and the buttons stay hidden. A user
    /// with an empty token is treated as no user. A token that IsChangedUserId reports as changed
    /// goes through confirmation dialogs; otherwise it is accepted directly.
    /// </summary>
    void DoCheckUserActive()
    {
        ModuleHandler.API.User.CheckUserActive((error, message, data) =>
        {
            if (string.IsNullOrEmpty(error))
            {
                if (data != null)
                {
                    RecentUserEntity recentUser = (RecentUserEntity)data;

                    if (!string.IsNullOrEmpty(recentUser.token))
                    {
                        if (CacheUserData.Instance.IsChangedUserId(recentUser.token))
                        {
                            // First callback opens a second confirmation, the second continues
                            // with the server's user, and the third returns to the start buttons.
                            MessageBoxCommon.Instance.Show(MessageBoxCommon.MessageType.YES_NO,
                                TextDefine.MESSAGE_ACCOUNT_RESTORE_ABLE,
                                () =>
                                {
                                    MessageBoxCommon.Instance.Hide();
                                    // In this nested dialog the second callback discards the
                                    // server user and continues as a new player; the first and
                                    // third return to the start buttons.
                                    MessageBoxCommon.Instance.Show(MessageBoxCommon.MessageType.YES_NO,
                                        TextDefine.MESSAGE_ACCOUNT_RESTORE_CONFIRM_NO,
                                        () =>
                                        {
                                            MessageBoxCommon.Instance.Hide();
                                            showButtons(true);
                                        },
                                        () =>
                                        {
                                            MessageBoxCommon.Instance.Hide();

                                            AfterCheckUserToken(null);
                                        },
                                        () =>
                                        {
                                            MessageBoxCommon.Instance.Hide();
                                            showButtons(true);
                                        });
                                },
                                () =>
                                {
                                    MessageBoxCommon.Instance.Hide();

                                    AfterCheckUserToken(recentUser);
                                },
                                () =>
                                {
                                    MessageBoxCommon.Instance.Hide();
                                    showButtons(true);
                                });
                        }
                        else
                        {
                            AfterCheckUserToken(recentUser);
                        }
                    }
                    else
                    {
                        AfterCheckUserToken(null);
                    }
                }
            }
        });
    }

    /// <summary>
    /// With no user the local token is cleared and the tutorial restarts at FIRST_MEET_OWNER. With
    /// a user, client_tutorial_level is used only if it exactly matches an enum name. For example,
    /// an unknown string such as "abc" falls back to COMPLETE. Both paths end in
    /// OnClickPlayWithAccount.
    /// </summary>
    void AfterCheckUserToken(RecentUserEntity recentUserEntity)
    {
        if (recentUserEntity == null)
        {
            CacheUserData.Instance.SetLocalToken(string.Empty);
            TutorialControl.Instance.SetTutorialState(TutorialPharse.FIRST_MEET_OWNER);
        }
        else
        {
            TutorialPharse currenTutolal = TutorialPharse.COMPLETE;
            if (!string.IsNullOrEmpty(recentUserEntity.client_tutorial_level) && Enum.IsDefined(typeof(TutorialPharse), recentUserEntity.client_tutorial_level))
            {
                currenTutolal = (TutorialPharse)Enum.Parse(typeof(TutorialPharse), recentUserEntity.client_tutorial_level);
            }

            CacheUserData.Instance.SetLocalToken(recentUserEntity.token);
            TutorialControl.Instance.SetTutorialState(currenTutolal);
        }

        OnClickPlayWithAccount();
    }

    public void OnClickPlayWithAccount()
    {
        // Rewrites the shared intro URL in place on every call.
        Define.INTRO_VIDEO = Utils.ConvertUrl(Define.INTRO_VIDEO);
        logo.gameObject.SetActive(false);
        GameManager.isDebugMode = false;

        startPanel.SetActive(false);
        string currentToken = CacheUserData.Instance.LocalToken;
        int lastIntroTime = CacheUserData.Instance.LastIntroTime;
        // Turning the flag off here means later presses of the start button skip the agreement
        // popup.
        CacheUserData.Instance.CheckAgreement = Define.KEY_AGREE_OFF;
        // A player past START with a stored token goes straight to device init; everyone else
        // takes the intro and registration path.
        if (TutorialControl.currentState > TutorialPharse.START
                    && !string.IsNullOrEmpty(currentToken))
        {
            if (SaveGameSetting.CurrentQuality != SaveGameSetting.QualityType.Fastest)
            {
                InitDevice();
            }
            else
            {
                InitDevice();
            }
        }
        else
        {
            // A positive LastIntroTime means the intro was already seen, so the video is skipped.
            if (lastIntroTime > 0)
            {
                Instance_onFinishVideoFirstTime();
            }
            else
            {
                // Day of year is 1 to 366, never 0, so this marks the intro as seen before the
                // video finishes.
                CacheUserData.Instance.LastIntroTime = DateTime.Today.DayOfYear;

                if (SaveGameSetting.CurrentQuality != SaveGameSetting.QualityType.Fastest)
                {
                    // Subscribed before playing so the finish event cannot be missed; the handler
                    // unsubscribes itself.
                    PlayVideoService.Instance.onFinishVideo += Instance_onFinishVideoFirstTime;
                    PlayVideoService.Instance.PlayVideo(Define.INTRO_VIDEO, true, false, false);
                }
                else
                {
                    Instance_onFinishVideoFirstTime();
                }

                // Runs right after the video starts, not after it ends, wiping all PlayerPrefs
                // keys on this first-run path.
                PlayerPrefs.DeleteAll();
            }
        }
    }

    /// <summary>
    /// Unsubscribing first keeps the handler from firing twice. Without a token the player goes
    /// straight to registration; with one, the dialog's second callback switches to a new account,
    /// and the first and third keep the current one.
    /// </summary>
    void Instance_onFinishVideoFirstTime()
    {
        PlayVideoService.Instance.onFinishVideo -= Instance_onFinishVideoFirstTime;

        CacheUserData.Instance.LastIntroTime = DateTime.Today.DayOfYear;

        splatScreen.gameObject.SetActive(false);

        if (string.IsNullOrEmpty(CacheUserData.Instance.LocalToken))
        {
            ConfirmChangeAccount(true);
        }
        else
        {
            MessageBoxCommon.Instance.Show(MessageBoxCommon.MessageType.YES_NO,
                TextDefine.MESSAGE_ACCOUNT_CHANGE_CONFIRMATION,
                () =>
                {
                    ConfirmChangeAccount(false);
                },
                () =>
                {
                    ConfirmChangeAccount(true);
                },
                () =>
                {
                    ConfirmChangeAccount(false);
                });
        }
    }

    /// <summary>
    /// Hides the dialog, then plays a tutorial step whose completion either registers a new user or
    /// inits the device with the cached token.
    /// </summary>
    void ConfirmChangeAccount(bool isChange)
    {
        MessageBoxCommon.Instance.Hide();
        if (isChange)
        {
            TutorialControl.Instance.ShowTutorial(TutorialPharse.FIRST_MEET_OWNER, () =>
            {
                RegisterUser();
            });
        }
        else
        {
            TutorialControl.Instance.ShowTutorial(TutorialPharse.COMPLETE, () =>
            {
                InitDevice();
            });
        }
    }

    /// <summary>
    /// Same self-unsubscribing pattern as the first-time handler, but goes directly to device init.
    /// </summary>
    void Instance_onFinishVideoDailyFriday()
    {
        PlayVideoService.Instance.onFinishVideo -= Instance_onFinishVideoDailyFriday;

        InitDevice();
    }

    /// <summary>
    /// The cached token must be copied into loginUserInfo before the request; the reply is handled
    /// by OnInitDevice.
    /// </summary>
    void InitDevice()
    {
        DataManager.loginUserInfo.token = CacheUserData.Instance.LocalToken;
        ModuleHandler.API.User.InitDevice(OnInitDevice);
    }

    void OnSelectRestore()
    {
        ProfileRestoreAccount.Instance.Show();
        // The restore handler is set after Show, replacing any previous one.
        ProfileRestoreAccount.Instance.onFinishRestore = OnRestoreFinsh;
    }

    public void RegisterUser()
    {
        // The splash is shown again and the loading overlay dimmed to 0.2 while registration is
        // pending.
        splatScreen.gameObject.SetActive(true);
        LoadingManager.SetCustomBlackness(0.2f);
        ModuleHandler.API.User.RegisterByDeviceID(Define.FENVELIX_GETSUTO, OnRegisterFinish);
    }

    public void CreateHorse(string horseName, int index)
    {
    }

    void GetPresent()
    {
    }

    /// <summary>
    /// Success reloads user status; NICKNAME_EXISTED shows a message; any other error is only
    /// logged.
    /// </summary>
    void OnFinishChangeUserName(string errorCode, string errorMessage, DataRow data)
    {
        if (string.IsNullOrEmpty(errorCode))
        {
            GetUserStatus();
        }
        else
        {
            Debug.Log(errorCode);
            switch (errorCode)
            {
                case "NICKNAME_EXISTED":
                    MessageBoxCommon.Instance.Show(MessageBoxCommon.MessageType.YES,
                        TextDefine.MESSAGE_USER_EXISTED);
                    break;
            }
        }
    }

    /// <summary>
    /// On a successful token change, prefs are wiped and the restored user is stored as linked with
    /// tutorial COMPLETE. The flow then re-enters OnClickPlayWithAccount with the new token. If the
    /// token change fails, the Login scene loads.
    /// </summary>
    void OnRestoreFinsh(object data)
    {
        UserEntity userRestored = (UserEntity)data;

        CacheUserData.Instance.ChangeLocalToken(userRestored.token, () =>
        {
            PlayerPrefs.DeleteAll();

            DataManager.loginUserInfo = userRestored;

            CacheUserData.Instance.IsLinkAccount = true;
            TutorialControl.Instance.SetTutorialState(TutorialPharse.COMPLETE);

            OnClickPlayWithAccount();

            // Set again after OnClickPlayWithAccount, and LastIntroTime is filled only if still
            // unset, so a restored account does not replay the first-run intro.
            CacheUserData.Instance.CheckAgreement = Define.KEY_AGREE_OFF;
            if (CacheUserData.Instance.LastIntroTime <= 0)
            {
                CacheUserData.Instance.LastIntroTime = DateTime.Today.DayOfYear;
            }
        }, () =>
        {
            AutoFade.LoadLevel("Login");
        });
    }

    /// <summary>
    /// On success the new token is cached before PlayerPrefs.DeleteAll, and device init follows.
    /// Only NICKNAME_EXISTED produces feedback; other errors are silent.
    /// </summary>
    void OnRegisterFinish(string errorCode, string errorMessage, DataRow data)
    {
        if (string.IsNullOrEmpty(errorCode))
        {
            UserEntity newUserEntity = (UserEntity)data;

            CacheUserData.Instance.SetLocalToken(newUserEntity.token);

            PlayerPrefs.DeleteAll();

            DataManager.loginUserInfo = newUserEntity;

            // Ticks divided by TEN_MILION gives seconds since year 1, reduced modulo one 365-day
            // year. Example: 31536100 s gives 100; with an interval of 600 the stored value is
            // 700.
            float currentGameTimer = (float)((System.DateTime.Now.Ticks / TEN_MILION) % SEC_PER_YEAR);
            PlayerPrefs.SetFloat(Define.PLAY_VIDEO_TIMER, currentGameTimer + OPVideoIntervalInSec);

            ModuleHandler.API.User.InitDevice(OnInitDevice);
        }
        else
        {
            switch (errorCode)
            {
                case "NICKNAME_EXISTED":
                    MessageBoxCommon.Instance.Show(MessageBoxCommon.MessageType.YES,
                        TextDefine.MESSAGE_USER_EXISTED);
                    break;
            }
        }
    }

    /// <summary>
    /// Errors are ignored here. On success the whole response becomes DataManager.LoginBonus, the
    /// optional stamp rally is parsed, and the news count is read. Then user status, recommended
    /// images, the user menu and the settings are requested.
    /// </summary>
    void OnInitDevice(string errorCode, string errorMessage, IDictionary data)
    {
        if (string.IsNullOrEmpty(errorCode))
        {
            Debug.Log(Json.Serialize(data));

            splatScreen.gameObject.SetActive(false);

            DataManager.LoginBonus = data;

            // Without a stamp rally block, loginStampData is cleared so AfterDisappearFinished
            // falls back to the news check.
            if (data.Contains("login_stamp_rally"))
            {
                IDictionary login_stamp_rally = data["login_stamp_rally"] as IDictionary;
                LoginStampEntity loginStampEntity = Utils.GetObject<LoginStampEntity>(login_stamp_rally);
                loginStampEntity.nextRank = Utils.GetObject<LoginStampNextRankEntity>(login_stamp_rally["next_card"] as IDictionary);
                loginStampEntity.itemList = Utils.GetList<LoginStampItemEntity>(login_stamp_rally["presents"] as IList);

                // presents_next_card is optional and may be present but null; both cases leave the
                // field unset.
                if (login_stamp_rally.Contains("presents_next_card") && login_stamp_rally["presents_next_card"] != null)
                {
                    loginStampEntity.presents_next_card = Utils.GetObject<LoginStampItemEntity>(login_stamp_rally["presents_next_card"] as IDictionary);
                }

                DataManager.loginStampData = loginStampEntity;
            }
            else
            {
                DataManager.loginStampData = null;
            }

            // news_count must be present and numeric, because int.Parse throws otherwise.
            DataManager.newsCountOnInitDevice = int.Parse(data["news_count"].ToString());

            LoadingManager.SetCustomBlackness(0);

            GetUserStatus();
            ResourcesManager.LoadRecommendImage();
            ModuleHandler.API.Resource.UpdateUserMenu();

            ModuleHandler.API.User.GetUserSetting((settingErrorCode, message, dataUserSetting) =>
            {
                if (string.IsNullOrEmpty(settingErrorCode))
                {
                    // Cast through object because the callback's static type differs from
                    // UserSettingEntity; on a settings error the local settings stay as they were.
                    UserSettingEntity userSetting = (UserSettingEntity)(object)dataUserSetting;
                    SaveGameSetting.EnablePushNotification = userSetting.notification_setting;
                    SaveGameSetting.EnableAutoCombination_N = userSetting.auto_card_combination_n;
                    SaveGameSetting.EnableAutoCombination_R = userSetting.auto_card_combination_r;
                    SaveGameSetting.EnableAutoCombination_SR = userSetting.auto_card_combination_sr;
                    SaveGameSetting.EnableAutoCombination_UR = userSetting.auto_card_combination_ur;
                }
            });
        }
    }

    /// <summary>
    /// The video timer is refreshed and saved on every call. If the server reports crashes, only
    /// the first one decides nextScene. Its confirm_key is acknowledged, and the scene loads
    /// whatever that call returns. With no reported crash, a native crash restore is tried first.
    /// </summary>
    void OnGetCrashInfo(string errorCode, string errorMessage, List<CrashEntity> crashes)
    {
        float currentGameTimer = (float)((System.DateTime.Now.Ticks / TEN_MILION) % SEC_PER_YEAR);
        PlayerPrefs.SetFloat(Define.PLAY_VIDEO_TIMER, currentGameTimer + OPVideoIntervalInSec);
        PlayerPrefs.Save();

        if (string.IsNullOrEmpty(errorCode) && crashes != null && crashes.Count > 0)
        {
            Debug.Log("Get Crash Count: " + crashes.Count);
            CrashEntity entity = crashes[0];
            nextScene = FENVELIX.Singleton<SceneManager>.Instance.GetLastScene(entity.action);

            ModuleHandler.API.Horse.ConfirmAction(entity.confirm_key, (error, message, d) =>
            {
                ScriptLongLoadingManager.Instance.LoadScene(nextScene, AfterLoadScene);
            });
        }
        else
        {
            RestoreNativeCrash(() =>
            {
                ScriptLongLoadingManager.Instance.LoadScene(nextScene, AfterLoadScene);
            });
        }
    }

    /// <summary>
    /// When a cached native crash can be restored, the restore loads its own scene with
    /// AfterLoadScene and _callback is not invoked; otherwise _callback runs if given.
    /// </summary>
    private void RestoreNativeCrash(System.Action _callback)
    {
        if (CacheResponseData.Instance.IsRestoreNativeCrash())
        {
            CacheResponseData.Instance.RestoreNativeCrash(AfterLoadScene);
        }
        else
        {
            if (_callback != null)
            {
                _callback();
            }
        }
    }

    public void GetUserStatus()
    {
        ModuleHandler.API.User.GetUserStatus(OnGetUserStatus);
    }

    /// <summary>
    /// Errors are ignored. The token is carried over from the previous loginUserInfo into the new
    /// entity before it replaces it. Then the tutorial routing runs and the listed managers start
    /// loading their data.
    /// </summary>
    void OnGetUserStatus(string errorCode, string errorMessage, DataRow data)
    {
        if (string.IsNullOrEmpty(errorCode))
        {
            UserEntity newUserEntity = (UserEntity)data;
            newUserEntity.token = DataManager.loginUserInfo.token;
            DataManager.loginUserInfo = newUserEntity;

            // If base Scene is loaded
            if (splatScreen != null)
            {
                splatScreen.gameObject.SetActive(false);
                backgroundForChangeUserNameDialog.gameObject.SetActive(false);
                background.gameObject.SetActive(true);
            }

            CheckTutorialStatus();
            ModuleHandler.API.User.GetUserAssets();

            FENVELIX.Singleton<SmartBeatManager>.Instance.SetUserId(newUserEntity.id.ToString());

            FENVELIX.Singleton<EventImageManager>.Instance.GetLatestEvent();
            FENVELIX.Singleton<TickerMessageManager>.Instance.Load();
            ModuleHandler.API.Gacha.GetAllGachaBaseTimer();
            FENVELIX.Singleton<CallbackToServerManager>.Instance.StartCheckTimeCallBackToServer();
            ModuleHandler.API.Quest.GetAllQuestBaseTimer();
            ModuleHandler.API.Shop.GetSaleTimeShopItem();
            ModuleHandler.API.Race.GetListCampaign();
        }
    }

    bool CheckLoginBonus()
    {
        return true;
    }

    /// <summary>
    /// Branches are tested in order and the first match wins, so the ladder depends on the enum's
    /// declared order. Each branch moves the player to the next tutorial phase and loads its scene.
    /// For example, a state that fails the first test but is at most HORSE_EVOLUTION becomes
    /// HORSE_BREED and opens ListCarryHorse. Only FINISH and COMPLETE reach the crash check; a
    /// state matching no test does nothing.
    /// </summary>
    void CheckTutorialStatus()
    {
        Debug.Log(TutorialControl.currentState);
        if (TutorialControl.currentState < TutorialPharse.HORSE_GACHA)
        {
            TutorialControl.Instance.SetTutorialState(TutorialPharse.HORSE_GACHA);
            AutoFade.LoadLevelLong("GachaFinal");
        }
        else if (TutorialControl.currentState <= TutorialPharse.HORSE_EVOLUTION)
        {
            TutorialControl.Instance.SetTutorialState(TutorialPharse.HORSE_BREED);
            AutoFade.LoadLevelLong("ListCarryHorse");
        }
        else if (TutorialControl.currentState <= TutorialPharse.HORSE_BREED_ATTACHING)
        {
            TutorialControl.Instance.SetTutorialState(TutorialPharse.HORSE_ENTER_STABLE);
            AutoFade.LoadLevelLong("ListCarryHorse");
        }
        else if (TutorialControl.currentState < TutorialPharse.REQUIRE_TRAINING_FIRST)
        {
            TutorialControl.Instance.SetTutorialState(TutorialPharse.REQUIRE_TRAINING_FIRST);
            AutoFade.LoadLevelLong("Stables");
        }
        else if (TutorialControl.currentState <= TutorialPharse.REQUIRE_TRAINING_FIRST_WAITING)
        {
            TutorialControl.Instance.SetTutorialState(TutorialPharse.NEXT_TURN_FIRST);
            AutoFade.LoadLevelLong("Stables");
        }
        else if (TutorialControl.currentState <= TutorialPharse.TACTICS_FIRST_WAITING)
        {
            TutorialControl.Instance.SetTutorialState(TutorialPharse.REQUIRE_TRAINING_SECOND);
            AutoFade.LoadLevelLong("Stables");
        }
        else if (TutorialControl.currentState <= TutorialPharse.REQUIRE_TRAINING_SECOND_WAITING)
        {
            TutorialControl.Instance.SetTutorialState(TutorialPharse.NEXT_TURN_SECOND);
            AutoFade.LoadLevelLong("Stables");
        }
        else if (TutorialControl.currentState <= TutorialPharse.TACTICS_SECOND_WAITING)
        {
            TutorialControl.Instance.SetTutorialState(TutorialPharse.RACE_REGISTER);
            AutoFade.LoadLevelLong("Stables");
        }
        else if (TutorialControl.currentState <= TutorialPharse.RACE_REGISTER_WAITING)
        {
            TutorialControl.Instance.SetTutorialState(TutorialPharse.REQUIRE_TRAINING_THIRD);
            AutoFade.LoadLevelLong("Stables");
        }
        else if (TutorialControl.currentState <= TutorialPharse.RACE_REGISTER_SECOND_WAITING)
        {
            TutorialControl.Instance.SetTutorialState(TutorialPharse.FEEDING);
            AutoFade.LoadLevelLong("Stables");
        }
        else if (TutorialControl.currentState < TutorialPharse.TACTICS)
        {
            TutorialControl.Instance.SetTutorialState(TutorialPharse.TACTICS);
            // These two late phases try native crash restore first; if it restores, Stables is not
            // loaded by this callback.
            RestoreNativeCrash(() =>
            {
                AutoFade.LoadLevelLong("Stables");
            });
        }
        else if (TutorialControl.currentState < TutorialPharse.NEXT_TURN_THIRD)
        {
            TutorialControl.Instance.SetTutorialState(TutorialPharse.NEXT_TURN_THIRD);
            RestoreNativeCrash(() =>
            {
                AutoFade.LoadLevelLong("Stables");
            });
        }
        else if (TutorialControl.currentState == TutorialPharse.FINISH || TutorialControl.currentState == TutorialPharse.COMPLETE)
        {
            ModuleHandler.API.User.CheckCrash(OnGetCrashInfo);
            if (null != splatScreen)
            {
                // The splash stays visible while the crash check request is pending.
                splatScreen.gameObject.SetActive(true);
            }
        }
    }

    public void AfterLoadScene()
    {
        // Defers the login popups until the loading screen has finished disappearing.
        ScriptLongLoadingManager.Instance.onDissapearFinish += AfterDisappearFinished;
    }

    public void AfterDisappearFinished()
    {
        // A stamp rally that is active takes priority; news is shown only when there is no active
        // rally and the count is positive.
        if (DataManager.loginStampData != null && DataManager.loginStampData.active)
        {
            LoginStampPanelManager.Instance.LoadLoginStampData(DataManager.loginStampData);
        }
        else if (DataManager.newsCountOnInitDevice > 0)
        {
            // show news
            WebViewManager.Instance.Show(Define.NEWS_URL + DataManager.loginUserInfo.token, true, false, false, string.Empty);
        }

        // Unsubscribes so the popups appear only once per AfterLoadScene subscription.
        ScriptLongLoadingManager.Instance.onDissapearFinish -= AfterDisappearFinished;
    }


    void OnClearCacheButtonPress()
    {
        ClearCacheHandler.OnClickClearCache();
    }

    private void OnDataTakeOverButtonPress()
    {
        // Opens the takeover window only if it is not already open, attaches it to the popup
        // camera and sets it to full mode rather than notify-only.
        if (!registerWindowObj.activeSelf)
        {
            registerWindowObj.SetActive(true);
            ScriptCameraPopup.Instance.AddToCamera(registerWindowObj);
            registerWindowObj.GetComponent<RegisterWithAuthenManager>().IsOnlyShowNotify = false;
        }
    }

    void OnInitDeviceTmp(string errorCode, string errorMessage, IDictionary data)
    {
        if (string.IsNullOrEmpty(errorCode))
        {
        }
    }

    void ShowMessageQuantitySeting()
    {
        string msg = string.Empty;
        // Shown only while the agreement flag is ON, before FIRST_SETTING is stored and when
        // quality is not already Simple. The message chosen depends on whether quality is Fastest.
        // The second callback lowers quality to Simple; both record that the prompt was handled.
        if ((CacheUserData.Instance.CheckAgreement == Define.KEY_AGREE_ON) && !PlayerPrefs.HasKey("FIRST_SETTING") && SaveGameSetting.CurrentQuality != SaveGameSetting.QualityType.Simple)
        {
            msg = SaveGameSetting.CurrentQuality == SaveGameSetting.QualityType.Fastest ?
                TextDefine.MESSAGE_QUANTITY_SETING_MIN : TextDefine.MESSAGE_QUANTITY_SETING_NORMAL;
            PopupConfirmSetting.Instance.ShowMessageBoxSeting(string.Format(msg, TextDefine.MAX_SETTING), () =>
            {
                SaveGameSetting.CheckShowPopupSetting();
                PopupConfirmSetting.Instance.Hide();
            },
            () =>
            {
                SaveGameSetting.CheckShowPopupSetting();
                SaveGameSetting.CurrentQuality = SaveGameSetting.QualityType.Simple;
                PopupConfirmSetting.Instance.Hide();
            });
        }
    }
}
