/*
 * Drives the in-race screen recording controls on top of the ScreenRecord singleton. Starting
 * locks the screen to landscape left and begins or resumes capture after 0.25 s. Stopping only
 * pauses the recorder and restores autorotation, and Update counts the shown timer in unscaled
 * time while recording and not paused. Game pause events either pause and resume the capture or
 * toggle the record button, and FinishRecord stops the recorder once at the end of the race.
 */
using UnityEngine;
using System.Collections;

public class RaceRecordManager : MonoBehaviour
{
    public static RaceRecordManager Instance;

    [SerializeField]
    private GUIButton btnRecord;
    [SerializeField]
    private GUIButton btnStop;
    [SerializeField]
    private UILabel lblRecordTime;

    [SerializeField]
    private GameObject layerHUDTarget;
    [SerializeField]
    private Transform[] objectHUD;

    /// <summary>
    /// forceFinised makes FinishRecord run once, isPause mirrors the last game pause event, and
    /// isRecording is true between StartRecord and StopRecord.
    /// </summary>
    private bool forceFinised, isPause, isRecording;
    /// <summary>
    /// Seconds recorded so far; it is never reset, so it keeps adding up across stop and restart.
    /// </summary>
    private float timeRecord;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        // Unsubscribed in FinishRecord, or in OnDestroy if this object is destroyed first.
        GameBase.onGamePause += Instance_onGamePause;

        btnRecord.onClick = OnStartRecord;
        btnStop.onClick = OnStopRecord;

        if (!string.IsNullOrEmpty(Define.LOGO_IMG))
        {
            ModuleHandler.CacheImage.Load(null, Define.LOGO_IMG, delegate (Texture2D texture, bool status, string message)
            {
                if (texture != null)
                {
                    FENVELIX.Singleton<ScreenRecord>.Instance.SetThumbnail(texture);
                }
            });
        }
    }

    void OnDestroy()
    {
        GameBase.onGamePause -= Instance_onGamePause;
    }

    void Instance_onGamePause(bool pauseStatus)
    {
        Instance.isPause = pauseStatus;
        if (Instance.isRecording)
        {
            if (pauseStatus)
            {
                FENVELIX.Singleton<ScreenRecord>.Instance.PauseRecord();
            }
            else
            {
                FENVELIX.Singleton<ScreenRecord>.Instance.ResumeRecord();
            }
        }
        else
        {
            // When not recording, the record button shows only if the game is unpaused and the
            // gameplay menu allows recording.
            Instance.SetEnable(!pauseStatus && MenuGamePlayManager.Instance.EnableScreenRecord);
        }
        // The whole object is hidden during pause, which also stops Update and so the timer.
        Instance.gameObject.SetActive(!pauseStatus);
    }

    public bool HaveRecord
    {
        get { return isRecording; }
    }

    void OnStartRecord()
    {
        // On devices without recording support the button does nothing.
        if (FENVELIX.Singleton<ScreenRecord>.Instance.IsSupportRecording)
        {
            btnRecord.gameObject.SetActive(false);
            btnStop.gameObject.SetActive(true);
            StartCoroutine(StartRecord());
        }
    }

    void OnStopRecord()
    {
        btnRecord.gameObject.SetActive(true);
        btnStop.gameObject.SetActive(false);
        StopRecord();
    }

    public void SetEnable(bool value)
    {
        // The stop button is always hidden here; disabling while time has been recorded also stops
        // the recording.
        btnRecord.gameObject.SetActive(value);
        btnStop.gameObject.SetActive(false);
        if(!value && timeRecord > 0) {
            StopRecord();
        }
    }

    IEnumerator StartRecord()
    {
        // isRecording is set before the wait, so the timer and the pause handling treat recording
        // as started during the 0.25 s delay.
        FENVELIX.Singleton<ScreenRecord>.Instance.CanBeShare = isRecording = true;

        // Autorotation is locked to landscape left and the race UI switches to its landscape
        // layout before capture begins 0.25 s later.
        Screen.autorotateToPortrait = false;
        Screen.autorotateToPortraitUpsideDown = false;
        Screen.autorotateToLandscapeRight = false;

        Screen.autorotateToLandscapeLeft = true;
        Screen.orientation = ScreenOrientation.LandscapeLeft;

        RaceSettingManager.Instance.UsePortraitLayout(false);

        yield return new WaitForSeconds(0.25f);

        // A recorder left paused by StopRecord is resumed, so stopping and then starting again
        // continues the same capture.
        if (!FENVELIX.Singleton<ScreenRecord>.Instance.IsPaused)
        {
            FENVELIX.Singleton<ScreenRecord>.Instance.StartRecord();
        }
        else
        {
            FENVELIX.Singleton<ScreenRecord>.Instance.ResumeRecord();
        }
    }

    void StopRecord()
    {
        if(isRecording) {
            // The recorder is only paused here; FinishRecord is what stops it.
            FENVELIX.Singleton<ScreenRecord>.Instance.PauseRecord();
            isRecording = false;

            Screen.autorotateToLandscapeLeft = true;

            Screen.autorotateToPortrait = true;
            // The portrait layout comes back only if the device is currently held upright.
            RaceSettingManager.Instance.UsePortraitLayout(Input.deviceOrientation == DeviceOrientation.Portrait);
        }
    }

    void Update()
    {
        if (isRecording && !isPause)
        {
            // Unscaled time keeps the count independent of Time.timeScale.
            timeRecord += Time.unscaledDeltaTime;

            SetTimer();
        }
    }

    void SetTimer()
    {
        // E.g. 75.4 s gives minute 1, second 15 and a fraction of about 40, shown as 01:15:40;
        // clamping at 99 keeps the last field to two digits.
        int minute = Mathf.FloorToInt(timeRecord / 60);
        int second = Mathf.FloorToInt(timeRecord % 60);
        float fraction = Mathf.Clamp((timeRecord - Mathf.FloorToInt(timeRecord)) * 100, 0, 99);

        lblRecordTime.text = string.Format("{0:00}:{1:00}:{2:00}", minute, second, fraction);
    }


    public void FinishRecord()
    {
        // Later calls do nothing, and both buttons stay hidden from here on.
        if (!forceFinised)
        {
            forceFinised = true;
            btnRecord.gameObject.SetActive(false);
            btnStop.gameObject.SetActive(false);

            // The recorder is stopped only if some time was recorded.
            if (timeRecord > 0)
            {
                FENVELIX.Singleton<ScreenRecord>.Instance.StopRecord();
            }

            GameBase.onGamePause -= Instance_onGamePause;
        }
    }
}
