/*
 * Drives a second preview camera that appears as a strip of the screen during a race. On Start it
 * places the main camera and copies the scene's GlobalFog onto the preview camera. After a short
 * delay it picks the zoom parameters for the selected path. Each frame it watches the leading
 * horse: when the horse nears the onRada marker the strip slides open, and when it nears offRada
 * the strip closes. Both moves are iTween animations that also move the separator line and the
 * weather effects. AdjustViewRect then slides an open strip by the race-info height, and
 * SlowMotion briefly lowers the time scale.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraObject : CameraBase
{

    public static CameraObject Instance;

    [SerializeField]
    private Camera camera2;

    [SerializeField]
    private Transform startPointMainCam;

    [SerializeField]
    private GameObject onRada;

    [SerializeField]
    private GameObject offRada;

    private bool showCam2 = false;
    private float topLine = 0;

    [SerializeField]
    private Transform[] winnerPos;

    //*****************************************************************************
    public GameObject resultBoard { get; set; }

    /// <summary>
    /// Uses the winner transform for the current ground type when the array has that index.
    /// Otherwise it uses the third extra path point, moved 100 units sideways (sign from focusLeft)
    /// and 10 units up.
    /// </summary>
    public Vector3 WinnerPosCamera
    {
        get
        {
            if ((int)DataManager.groundType < winnerPos.Length)
            {
                return winnerPos[(int)DataManager.groundType].position;
            }
            return PathManager.pathExtra[2] + new Vector3((PathManager.Instance.focusLeft ? 100 : -100), 10, 0);
        }
    }
    public Camera camPreview
    {
        get
        {
            return camera2;
        }
    }
    private void Awake()
    {
        Instance = this;
    }
    private const float RATE_CAMERA_PREVIEW = 0.2f;
    private const int DISTANCE_DETECT_TO_SHOW_CAMERA_PREVIEW = 100;
    private List<GlobalFog> cameraFog = new List<GlobalFog>();
    /// <summary>
    /// Copies the fog only when the scene has a GlobalFog and camera2 has none. The list then holds
    /// both components so that DisableFog turns both off. If nothing is copied, the list stays
    /// empty and DisableFog does nothing.
    /// </summary>
    private void GetFogConfig()
    {
        cameraFog.Clear();
        GlobalFog fogGlobal = FindObjectOfType<GlobalFog>();
        if (fogGlobal != null && camera2.GetComponent<GlobalFog>() == null)
        {
            GlobalFog commFog = Utils.CopyComponent<GlobalFog>(fogGlobal, camera2.gameObject);
            cameraFog.Add(fogGlobal);
            cameraFog.Add(commFog);

        }
    }
    public void DisableFog()
    {
        cameraFog.ForEach(p => p.enabled = false);
    }
    private void Start()
    {
        if (startPointMainCam != null)
        {
            Camera.main.transform.position = startPointMainCam.position;
        }
        StartCoroutine(OnStart());
        GetFogConfig();
        camera2.clearFlags = CameraClearFlags.Depth;
    }

    /// <summary>
    /// Reads PathManager's selection only after 0.25 s, so paramAdvance stays unset for that first
    /// quarter second.
    /// </summary>
    private IEnumerator OnStart()
    {
        yield return new WaitForSeconds(0.25f);
        CameraModel.Instance.pathParam = PathManager.Instance.SelectionPath;
        // Uses the selected path's own ParamsAdvance unless there is no path or the path asks for
        // the default zoom. In those cases it falls back to the one on PathManager.
        if (CameraModel.Instance.pathParam != null && !CameraModel.Instance.pathParam.useDefaultZoom)
        {
            CameraModel.Instance.paramAdvance = CameraModel.Instance.pathParam.GetComponent<ParamsAdvance>();
        }
        else
        {
            CameraModel.Instance.paramAdvance = PathManager.Instance.GetComponent<ParamsAdvance>();
        }
        Debug.Log("param addvance " + CameraModel.Instance.paramAdvance);
    }

    private void Update()
    {
        if (GamePlay.Instance.CurrentState < GameState.RaceIsPreparing)
        {
            return;
        }
        if (GamePlay.Instance.Horses.Count == 0)
        {
            return;
        }
        HorseBase firstHorse = GamePlay.Instance.GetFirseHorse();
        // Toggling stops once the camera state reaches Goal. The showCam2 checks make each marker
        // act once per open or close, within 100 units of the leader.
        if (firstHorse != null && CameraControl.Instance.CurrentState < CameraState.Goal)
        {
            if (Vector3.Distance(onRada.transform.position, firstHorse.Position) < DISTANCE_DETECT_TO_SHOW_CAMERA_PREVIEW && !showCam2)
            {
                ShowCameraOverView(true);
            }
            if (Vector3.Distance(offRada.transform.position, firstHorse.Position) < DISTANCE_DETECT_TO_SHOW_CAMERA_PREVIEW && showCam2)
            {
                ShowCameraOverView(false);
            }
        }
    }
    public void SlowMotion(float time)
    {
        StartCoroutine(OnSlowMotion(time));
    }

    /// <summary>
    /// WaitForSeconds counts scaled time, so at a 0.1 scale a time of 0.5 lasts about 5 real
    /// seconds.
    /// </summary>
    IEnumerator OnSlowMotion(float time)
    {
        Time.timeScale = 0.1f;
        yield return new WaitForSeconds(time);
        Time.timeScale = 1f;
    }
    public void ShowCameraOverView(bool show)
    {
        // A repeated call with the same value returns here and does not restart the animation.
        if (showCam2 == show) return;
        showCam2 = show;

        float from = 0, to = 1, topCam2 = 0, heightRaceInfo = 0;
        if (MenuGamePlayManager.Instance.ShowRaceInfo)
        {
            if (Screen.width < Screen.height)
            {
                heightRaceInfo = RaceInfoInGamePlayManager.Instance.GetHeightRateOnScreenPorttrait();

            }
        }
        from = 0.01f;
        // The strip's target height is 20% of the main viewport height. For example, a main rect
        // height of 1 gives 0.2.
        to = RATE_CAMERA_PREVIEW * Camera.main.rect.height;
        Rect newRect = new Rect(0, 0, 1, 1);
        newRect.x = DISTANCE_DETECT_TO_SHOW_CAMERA_PREVIEW;
        if (show)
        {
            // Opening starts the strip at 0.01 high so the camera can be enabled before it grows.
            camera2.rect = new Rect(0, topCam2 - from, 1, from);
            camera2.enabled = true;
            // Opening grows the strip downward from the top edge of the main viewport.
            topCam2 = Camera.main.rect.height + Camera.main.rect.y;
            LineSeperateCameras.Instance.Show();
            WeatherManager.Instance.AttachTo(camera2.gameObject);
        }
        else
        {
            // Closing starts from the strip's current bottom edge. Y then rises as the height
            // shrinks toward zero.
            topCam2 = Camera.main.rect.height + Camera.main.rect.y - camera2.rect.height;
            WeatherManager.Instance.Detach(camera2.gameObject);
        }

        GameManager.isDoingAnimations = true;
        iTween.ValueTo(Camera.main.gameObject, iTween.Hash(
             "from", from,
             "to", to,
             "time", 1f * Time.timeScale,
             "onUpdate", new Action<System.Object>((newX) =>
             {
                 // Trace for opening with top 1, no race info and newX 0.1: the rect is y 0.9,
                 // height 0.1.
                 newRect = new Rect(0, (show ? topCam2 - heightRaceInfo - (float)newX : topCam2 + heightRaceInfo + (float)newX),
                     1, (show ? (float)newX : to - (float)newX));

                 // Rects of height 0.01 or less are not applied, so camera2 keeps its last rect.
                 if (newRect.height > 0.01f)
                 {
                     camera2.rect = newRect;
                 }
                 // The separator line follows the strip's lower edge, converted from viewport
                 // fraction to screen pixels.
                 topLine = newRect.y;
                 LineSeperateCameras.Instance.MoveByScreenPoint(new Vector2(Screen.width / 2, Screen.height * topLine));

             }),
             "onComplete", new Action(() =>
             {
                 // The camera is disabled only when the shrink animation has finished.
                 if (!show)
                 {
                     camera2.enabled = false;
                     LineSeperateCameras.Instance.Hide();
                 }
                 GameManager.isDoingAnimations = false;
             })
            ));
        // The radar is moved at once to the full strip height, not animated with the strip.
        RadaManager.Instance.AdjustPosition(show, RATE_CAMERA_PREVIEW * Camera.main.rect.height);
    }
    /// <summary>
    /// Slides an open strip by the race-info height while keeping its height. When increase is
    /// true, y goes down (viewport y counts from the bottom).
    /// </summary>
    public void AdjustViewRect(bool increase)
    {
        if (!camera2.enabled)
            return;

        float from = 0, to = 1, topCam2 = 0, height2 = 0;
        float heightRaceInfo = 0;
        if (
            MenuGamePlayManager.Instance.ShowRaceInfo
            || camera2.enabled
            )
        {
            heightRaceInfo = RaceInfoInGamePlayManager.Instance.GetHeightRateOnScreenPorttrait();
        }
        from = 0;
        to = heightRaceInfo;
        Rect newRect = camera2.rect;
        topCam2 = camera2.rect.y;
        height2 = camera2.rect.height;
        GameManager.isDoingAnimations = true;
        iTween.ValueTo(Camera.main.gameObject, iTween.Hash(
             "from", from,
             "to", to,
             "time", 1f * Time.timeScale,
             "onUpdate", new Action<System.Object>((newX) =>
             {
                 newRect = new Rect(0, (increase ? topCam2 - (float)newX : topCam2 + (float)newX),
                     1, height2);

                 camera2.rect = newRect;
                 topLine = newRect.y;
                 LineSeperateCameras.Instance.MoveByScreenPoint(new Vector2(Screen.width / 2, Screen.height * topLine));

             }),
             "onComplete", new Action(() =>
             {
                 GameManager.isDoingAnimations = false;

             })
            ));
    }
}
