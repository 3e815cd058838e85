/*
 * Drives the options popup: sound on/off toggles and volume sliders, three graphics quality
 * choices, the push notification status and four auto combination switches. Sound, volume and auto
 * combination changes are written to SaveGameSetting as they happen. Auto combination and push
 * changes are also sent to the server through ModuleHandler.API.User. Awake wires the button
 * callbacks. Start must run SettingButtonComponents before anything touches the slider sprites,
 * and then restores the saved state. Closing through OnBackButtonPress deactivates the object,
 * which makes OnDisable store the final volumes. A quality change is kept only after confirmation,
 * and confirming quits the game.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameOptionMenuManager : MonoBehaviour
{
    /// <summary>
    /// Key under which the back button handler is registered in OnEnable and removed on disable or
    /// on a back press.
    /// </summary>
    private const string KEY_METHOD_BACK = "QualityOption";
    [SerializeField]
    private GUIButton buttonBgmOn;                      //BGM ON用のボタン
    [SerializeField]
    private GUIButton buttonBgmOff;                     //BGM OFF用のボタン
    /// <summary>
    /// True while BGM is shown as off; the toggle reads it to choose the new state.
    /// </summary>
    private bool isBgmOFF = false;
    [SerializeField]
    private UISlider barBgmVolumeObject;
    UISprite bgmGaugeSprite;
    UISprite bgmThumbSprite;

    [SerializeField]
    private GUIButton buttonSeOn;                       //SE ON用のボタン
    [SerializeField]
    private GUIButton buttonSeOff;                      //SE OFF用のボタン
    /// <summary>
    /// True while SE is shown as off; the toggle reads it to choose the new state.
    /// </summary>
    private bool isSeOFF = false;
    [SerializeField]
    private UISlider barSeVolumeObject;
    UISprite seGaugeSprite;
    UISprite seThumbSprite;

    [SerializeField]
    private GameObject btnQualitySpeedOn;
    [SerializeField]
    private GUIButton btnQualitySpeedOff;
    [SerializeField]
    private GameObject btnQualityNormalOn;
    [SerializeField]
    private GUIButton btnQualityNormalOff;
    [SerializeField]
    private GameObject btnQualityHighOn;
    [SerializeField]
    private GUIButton btnQualityHighOff;
    [SerializeField]
    private GUIButton btnPleaseAnnounceOff;

    //----prush user setting
    [SerializeField]
    private UILabel lblPushNotificationStatus;
    private bool isPushNotification = true;

    //----auto combination setting
    [SerializeField]
    private GameObject btnAutoCombination_N = default(GameObject);
    [SerializeField]
    private GameObject btnAutoCombination_R = default(GameObject);
    [SerializeField]
    private GameObject btnAutoCombination_SR = default(GameObject);
    [SerializeField]
    private GameObject btnAutoCombination_UR = default(GameObject);
    /// <summary>
    /// Current auto combination flags, one per button; each click sends the opposite of its flag.
    /// </summary>
    private bool isAutoCombination_N = false;
    private bool isAutoCombination_R = false;
    private bool isAutoCombination_SR = false;
    private bool isAutoCombination_UR = false;

    [SerializeField]
    private GUIButton backBtn;

    /// <summary>
    /// Cached instance; Start also assigns it, so the object found or created by the getter is
    /// reused on later calls.
    /// </summary>
    private static GameOptionMenuManager instance;
    public static GameOptionMenuManager Instance
    {
        get
        {
            if (instance == null)
            {
                //ゲームオプションのマネージャーが存在しない場合には生成する.
                GameObject managerObj = GameObject.Find("PopupMenuManager");
                // If no object by that name exists, the option menu prefab is instantiated under
                // the UI root at unit scale and the origin. It is named GameOptionMenuManager,
                // which differs from the name searched for, so later calls depend on the cached
                // field rather than on Find.
                if (managerObj == null)
                {
                    managerObj = Instantiate(ResourcesManager.Load("Prefabs/MenuPopup/GameOptionMenu")) as GameObject;
                    managerObj.name = "GameOptionMenuManager";
                    managerObj.transform.parent = UIRoot.Instance.transform;
                    managerObj.transform.localScale = Vector3.one;
                    managerObj.transform.localPosition = Vector3.zero;
                }
                instance = managerObj.GetComponent<GameOptionMenuManager>();
            }

            return instance;
        }
    }

    public void Show()
    {
        // Activating the object runs OnEnable, which registers the back handler; the object is
        // then added to the popup camera.
        gameObject.SetActive(true);
        ScriptCameraPopup.Instance.AddToCamera(gameObject);
    }

    private void Awake()
    {
        // Both the ON and the OFF button call the same toggle, so a tap on either one flips the
        // current state.
        buttonBgmOn.onClick = ChangeBgmButtonState;
        buttonBgmOff.onClick = ChangeBgmButtonState;
        buttonSeOn.onClick = ChangeSeButtonState;
        buttonSeOff.onClick = ChangeSeButtonState;

        // A quality is picked by tapping its Off button, the one shown while that quality is not
        // selected: speed maps to Fastest, normal to Fast and high to Simple.
        btnQualitySpeedOff.onClick = () =>
        {
            ChangeToQuality(SaveGameSetting.QualityType.Fastest);
        };

        btnQualityNormalOff.onClick = () =>
        {
            ChangeToQuality(SaveGameSetting.QualityType.Fast);
        };

        btnQualityHighOff.onClick = () =>
        {
            ChangeToQuality(SaveGameSetting.QualityType.Simple);
        };

        btnPleaseAnnounceOff.onClick = () =>
        {
            // Opens the platform's installed app details for this bundle identifier;
            // OnApplicationFocus rechecks the push state when the app has focus again.
            ModuleHandler.NativeAPI.ShowInstalledAppDetails(AppConfig.BundleIdentifier);
        };

        //----Auto Combination button event
        btnAutoCombination_N.GetComponent<GUIButton>().onClick = () =>
        {
            // Each switch passes the opposite of its current flag and, with the default argument,
            // sends the new value to the server.
            ChangeAutoCombinationNButtonActive(!isAutoCombination_N);
        };

        btnAutoCombination_R.GetComponent<GUIButton>().onClick = () =>
        {
            ChangeAutoCombinationRButtonActive(!isAutoCombination_R);
        };

        btnAutoCombination_SR.GetComponent<GUIButton>().onClick = () =>
        {
            ChangeAutoCombinationSRButtonActive(!isAutoCombination_SR);
        };

        btnAutoCombination_UR.GetComponent<GUIButton>().onClick = () =>
        {
            ChangeAutoCombinationURButtonActive(!isAutoCombination_UR);
        };
    }

    private void OnEnable()
    {
        ScriptBackButtonManager.AddHigherPriorityFunction(KEY_METHOD_BACK, OnBackButtonPress);
    }

    private void OnDisable()
    {
        // Volumes are stored as whole percentages, rounded down: a slider value of 0.756 is saved
        // as 75.
        SaveGameSetting.ValueBGM = Mathf.FloorToInt(barBgmVolumeObject.value * 100);
        SaveGameSetting.ValueSE = Mathf.FloorToInt(barSeVolumeObject.value * 100);
        SaveGameSetting.DispatchChangeSoundSetting();
        ScriptBackButtonManager.Remove(KEY_METHOD_BACK);
    }

    /// <summary>
    /// Caches the gauge and thumb sprites of both sliders from their children named gauge and
    /// thumb; the BGM and SE switch methods rename these sprites, so this must run before them.
    /// </summary>
    private void SettingButtonComponents()
    {
        //----バーボタンのスプライトとつまみ部分の設定.
        GameObject barBgmVolumeSpriteObject = barBgmVolumeObject.transform.FindChild("gauge").gameObject;
        GameObject barBgmThumbObject = barBgmVolumeObject.transform.FindChild("thumb").gameObject;

        bgmGaugeSprite = barBgmVolumeSpriteObject.GetComponent<UISprite>();
        bgmThumbSprite = barBgmThumbObject.GetComponent<UISprite>();

        GameObject barSeVolumeSpriteObject = barSeVolumeObject.transform.FindChild("gauge").gameObject;
        GameObject barSeThumbObject = barSeVolumeObject.transform.FindChild("thumb").gameObject;

        seGaugeSprite = barSeVolumeSpriteObject.GetComponent<UISprite>();
        seThumbSprite = barSeThumbObject.GetComponent<UISprite>();
    }

    private void Start()
    {
        SettingButtonComponents();
        instance = this;
        backBtn.onClick = OnBackButtonPress;

        // Besides updating the view, these two calls write the values just read back to
        // SaveGameSetting and dispatch a sound change.
        SwitchBgmButtonActive(SaveGameSetting.EnableBGM);
        SwitchSeButtonActive(SaveGameSetting.EnableSE);
        ChangeQualityButtonState(SaveGameSetting.CurrentQuality);
        CheckStatusPushNotification();
        // The saved switches are restored with isNeedRequest false, so opening the menu sends no
        // server request.
        ChangeAutoCombinationNButtonActive(SaveGameSetting.EnableAutoCombination_N, false);
        ChangeAutoCombinationRButtonActive(SaveGameSetting.EnableAutoCombination_R, false);
        ChangeAutoCombinationSRButtonActive(SaveGameSetting.EnableAutoCombination_SR, false);
        ChangeAutoCombinationURButtonActive(SaveGameSetting.EnableAutoCombination_UR, false);


        // Fresh, empty listener lists replace any existing ones, so setting the saved values below
        // triggers no callback; OnUISliderChanged is added only afterwards, and start-up does not
        // rewrite the saved volumes.
        barBgmVolumeObject.onChange = new List<EventDelegate>();
        barSeVolumeObject.onChange = new List<EventDelegate>();

        // Saved volumes are percentages: 75 becomes 0.75 on the slider.
        barBgmVolumeObject.value = SaveGameSetting.ValueBGM / 100f;
        barSeVolumeObject.value = SaveGameSetting.ValueSE / 100f;

        // One delegate serves both sliders, so moving either one stores both volumes and
        // dispatches once.
        EventDelegate callback = new EventDelegate(OnUISliderChanged);
        barBgmVolumeObject.onChange.Add(callback);
        barSeVolumeObject.onChange.Add(callback);
    }

    void OnUISliderChanged()
    {
        //数値更新.
        SaveGameSetting.ValueBGM = Mathf.FloorToInt(barBgmVolumeObject.value * 100);
        SaveGameSetting.ValueSE = Mathf.FloorToInt(barSeVolumeObject.value * 100);
        SaveGameSetting.DispatchChangeSoundSetting();
    }

    /// <summary>BGM音のON/OFFを切り替えるボタンの状態を変更する処理.</summary>
    private void SwitchBgmButtonActive(bool bgmOn)
    {
        // The on or off suffix picks matching gauge and thumb sprite names; the slider collider is
        // disabled while the sound is off, so the slider cannot be dragged.
        string modeStr = bgmOn ? "on" : "off";
        buttonBgmOn.SetActive(bgmOn);
        buttonBgmOff.SetActive(!bgmOn);

        bgmGaugeSprite.spriteName = "img_option_bar_gauge_" + modeStr;
        bgmThumbSprite.spriteName = "btn_option_bar_" + modeStr;
        barBgmVolumeObject.GetComponent<BoxCollider>().enabled = bgmOn;

        isBgmOFF = !bgmOn;

        SaveGameSetting.EnableBGM = bgmOn;
        SaveGameSetting.DispatchChangeSoundSetting();
    }

    private void ChangeBgmButtonState()
    {
        // isBgmOFF is true while BGM is off, so passing it turns BGM on, and passing false turns
        // it off.
        SwitchBgmButtonActive(isBgmOFF);
    }

    private void SwitchSeButtonActive(bool seOn)
    {
        string modeStr = seOn ? "on" : "off";
        buttonSeOn.SetActive(seOn);
        buttonSeOff.SetActive(!seOn);

        seGaugeSprite.spriteName = "img_option_bar_gauge_" + modeStr;
        seThumbSprite.spriteName = "btn_option_bar_" + modeStr;
        barSeVolumeObject.GetComponent<BoxCollider>().enabled = seOn;

        isSeOFF = !seOn;

        SaveGameSetting.EnableSE = seOn;
        SaveGameSetting.DispatchChangeSoundSetting();
    }

    private void ChangeSeButtonState()
    {
        // Same inversion as for BGM: passing isSeOFF turns SE on when it is currently off.
        SwitchSeButtonActive(isSeOFF);
    }


    /// <summary>
    /// Fast, and any value other than Fastest or Simple, falls to the default case, which switches
    /// the normal buttons.
    /// </summary>
    private void SwitchQualityButtonActive(SaveGameSetting.QualityType quality, bool btnOn)
    {
        switch(quality)
        {
            case SaveGameSetting.QualityType.Fastest:
                btnQualitySpeedOn.SetActive(btnOn);
                btnQualitySpeedOff.SetActive(!btnOn);
                break;
            case SaveGameSetting.QualityType.Simple:
                btnQualityHighOn.SetActive(btnOn);
                btnQualityHighOff.SetActive(!btnOn);
                break;
            default:
                btnQualityNormalOn.SetActive(btnOn);
                btnQualityNormalOff.SetActive(!btnOn);
                break;
        }
    }

    /// <summary>
    /// Leaves exactly one of the three On objects active; values other than Fastest and Simple
    /// select normal.
    /// </summary>
    private void ChangeQualityButtonState(SaveGameSetting.QualityType qualityLevel)
    {
        switch (qualityLevel)
        {
            case SaveGameSetting.QualityType.Fastest:
                SwitchQualityButtonActive(SaveGameSetting.QualityType.Fastest, true);
                SwitchQualityButtonActive(SaveGameSetting.QualityType.Fast, false);
                SwitchQualityButtonActive(SaveGameSetting.QualityType.Simple, false);
                break;
            case SaveGameSetting.QualityType.Simple:
                SwitchQualityButtonActive(SaveGameSetting.QualityType.Fastest, false);
                SwitchQualityButtonActive(SaveGameSetting.QualityType.Fast, false);
                SwitchQualityButtonActive(SaveGameSetting.QualityType.Simple, true);
                break;
            default:
                SwitchQualityButtonActive(SaveGameSetting.QualityType.Fastest, false);
                SwitchQualityButtonActive(SaveGameSetting.QualityType.Fast, true);
                SwitchQualityButtonActive(SaveGameSetting.QualityType.Simple, false);
                break;
        }
    }

    private void ChangeToQuality(SaveGameSetting.QualityType type)
    {
        // Kept for the cancel path, which restores the buttons to this quality.
        var lastQuality = SaveGameSetting.CurrentQuality;
        // The buttons show the new choice at once, but SaveGameSetting.CurrentQuality changes only
        // on confirmation.
        ChangeQualityButtonState(type);
        string message = string.Empty;
        // Names the quality that is still saved, since CurrentQuality has not changed yet; this
        // text fills the placeholder in the MIN and NORMAL messages.
        string lastMessage = (SaveGameSetting.CurrentQuality == SaveGameSetting.QualityType.Fastest ? TextDefine.MIN_SETTING : ((SaveGameSetting.CurrentQuality == SaveGameSetting.QualityType.Simple) ? TextDefine.MAX_SETTING : TextDefine.NORMAL_SETTING));
        switch (type)
        {
            case SaveGameSetting.QualityType.Fastest:
                message = string.Format(TextDefine.MESSAGE_QUANTITY_SETING_MIN, lastMessage);
                break;
            case SaveGameSetting.QualityType.Fast:
                message = string.Format(TextDefine.MESSAGE_QUANTITY_SETING_NORMAL, lastMessage);
                break;
            case SaveGameSetting.QualityType.Simple:
                // Simple uses a fixed message with no placeholder; a type outside these three
                // leaves the message empty.
                message = TextDefine.MESSAGE_AFTER_CHANGE_QUALITY_ORIENT;
                break;
        }
        PopupConfirmSetting.Instance.ShowMessageBoxSeting(message
            , () =>
            {
                // Confirming saves the choice and shows a message box in which every action quits
                // the game.
                SaveGameSetting.CurrentQuality = type;
                MessageBoxCommon.Instance.Show(
                    MessageBoxCommon.MessageType.YES,
                    TextDefine.MESSAGE_CLOSE_APP_NOTIFY,
                    () => Utils.QuitGame(),
                    () => Utils.QuitGame(),
                    () => Utils.QuitGame()
                );
                PopupConfirmSetting.Instance.Hide();
            },
            () =>
            {
                // Cancelling leaves the saved quality unchanged and puts the buttons back to match
                // it.
                ChangeQualityButtonState(lastQuality);
                PopupConfirmSetting.Instance.Hide();
            }
        );
    }

    private void CheckStatusPushNotification()
    {
        // Starts as enabled, so on platforms that cannot report the setting the saved value ends
        // up true.
        bool pushNoStatus = true;
        bool isSupportGetPushNoSetting = ModuleHandler.NativeAPI.IsSupportGetPushSetting();
        
        if (isSupportGetPushNoSetting)
        {
            pushNoStatus = ModuleHandler.NativeAPI.IsEnablePushNotification();
            lblPushNotificationStatus.text = pushNoStatus ? TextDefine.LABEL_PUSH_NOTIFICATION_ON : TextDefine.LABEL_PUSH_NOTIFICATION_OFF;
        }
        else
        {
            lblPushNotificationStatus.text = TextDefine.LABEL_PUSH_NOTIFICATION_NOT_SUPPORT;
        }

        //サーバーのリクエスト
        if (pushNoStatus != SaveGameSetting.EnablePushNotification)
        {
            // Only a difference from the saved value is stored and sent to the server, so repeated
            // checks with no change send nothing.
            SaveGameSetting.EnablePushNotification = pushNoStatus;
            ModuleHandler.API.User.ChangeUserSetting(SaveGameSetting.EnablePushNotification);
        }
    }

    private void OnApplicationFocus(bool hasFocus)
    {
        if (hasFocus)
        {
            // Checked again whenever the app regains focus, so a change made outside the app shows
            // up here.
            CheckStatusPushNotification();
        }
    }

    //----AutoCombination_N------------------------------------------
    private void ChangeAutoCombinationNButtonActive(bool enable, bool isNeedRequest = true)
    {
        ChangeAutoCombinationEffect(btnAutoCombination_N, enable);
        isAutoCombination_N = enable;
        SaveGameSetting.EnableAutoCombination_N = enable;
        // The first argument of the server call identifies the tier: 0 for N here, and 1, 2 and 3
        // for R, SR and UR in the methods below.
        if (isNeedRequest)
        {
            //サーバーのリクエスト
            ModuleHandler.API.User.ChangeAutoCombination(0, SaveGameSetting.EnableAutoCombination_N);
        }
    }
    //----AutoCombination_R------------------------------------------
    private void ChangeAutoCombinationRButtonActive(bool enable, bool isNeedRequest = true)
    {
        ChangeAutoCombinationEffect(btnAutoCombination_R, enable);
        isAutoCombination_R = enable;
        SaveGameSetting.EnableAutoCombination_R = enable;
        if (isNeedRequest)
        {
            //サーバーのリクエスト
            ModuleHandler.API.User.ChangeAutoCombination(1, SaveGameSetting.EnableAutoCombination_R);
        }
    }
    //----AutoCombination_SR------------------------------------------
    private void ChangeAutoCombinationSRButtonActive(bool enable, bool isNeedRequest = true)
    {
        ChangeAutoCombinationEffect(btnAutoCombination_SR, enable);
        isAutoCombination_SR = enable;
        SaveGameSetting.EnableAutoCombination_SR = enable;
        if (isNeedRequest)
        {
            //サーバーのリクエスト
            ModuleHandler.API.User.ChangeAutoCombination(2, SaveGameSetting.EnableAutoCombination_SR);
        }
    }
    //----AutoCombination_UR------------------------------------------
    private void ChangeAutoCombinationURButtonActive(bool enable, bool isNeedRequest = true)
    {
        ChangeAutoCombinationEffect(btnAutoCombination_UR, enable);
        isAutoCombination_UR = enable;
        SaveGameSetting.EnableAutoCombination_UR = enable;
        if (isNeedRequest)
        {
            //サーバーのリクエスト
            ModuleHandler.API.User.ChangeAutoCombination(3, SaveGameSetting.EnableAutoCombination_UR);
        }
    }

    /// <summary>
    /// Expects children named Title and Icon. On shows the blue ON sprite and a fully opaque icon;
    /// off shows the white OFF sprite and dims the icon to about 0.59 alpha.
    /// </summary>
    private void ChangeAutoCombinationEffect(GameObject obj, bool enable)
    {
        //----Effect enable or disable----------------
        UISprite btnSprite = obj.GetComponent<UISprite>();
        btnSprite.spriteName = enable ? "btn_baseBlueS2_ON" : "btn_baseWhiteS_OFF";
        UISprite title = obj.transform.Find("Title").GetComponent<UISprite>();
        title.spriteName = enable ? "text_Option_AutoCompose_on" : "text_Option_AutoCompose_off";
        // Resizes the title to match its new sprite.
        title.MakePixelPerfect();
        UISprite icon = obj.transform.Find("Icon").GetComponent<UISprite>();
        icon.alpha = enable ? 1 : 0.5882353f;
        //--------------------------------------------
    }

    private void OnBackButtonPress()
    {
        // The handler is removed before closing; the deactivation below also runs OnDisable, which
        // stores the volumes and removes the same key again.
        ScriptBackButtonManager.Remove(KEY_METHOD_BACK);

        // Writes PlayerPrefs to storage before the popup closes.
        PlayerPrefs.Save();
        gameObject.SetActive(false);

        ScriptCameraPopup.Instance.BlurOff();
    }
}
