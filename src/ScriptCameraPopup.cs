/*
 * Runs a popup camera layer. Popups are parented under this object, a blur or plain background is
 * shown beside the main UI camera, and finger gestures are blocked while it is up. Turning the
 * blur off is delayed, and it only completes once no active, non-texture, non-InputBlocker child
 * remains. isBlurring is a static flag visible to other code, and Deactivate turns the blur off
 * and stops later BlurOn calls.
 */
using UnityEngine;

public class ScriptCameraPopup : MonoBehaviour
{
    [SerializeField]
    private UICamera camera2d;
    private GameObject blurBGObj;
    private CameraClearFlags oldClearFlag;

    /// <summary>
    /// Cleared only by Deactivate; once it is false, BlurOn does nothing.
    /// </summary>
    private bool usingBlur = true;

    static public bool isBlurring = false;

    [SerializeField]
    private GUITexture backTexture = null;

    private BlockFingerGestures fingerBlock;

    private static ScriptCameraPopup instance;
    public static ScriptCameraPopup Instance
    {
        get
        {
            // Lazily resolves the instance: an existing CameraPopup object in the scene is reused;
            // otherwise the prefab is created at y -100 with the UIRoot scale.
            if (instance == null)
            {
                var go = GameObject.Find("CameraPopup");
                if (go == null)
                {
                    go = Instantiate(ResourcesManager.Load("CameraPopup", true)) as GameObject;
                    go.name = "CameraPopup";
                    go.transform.position = new Vector3(0f, -100f, 0f);
                    if (UIRoot.Instance != null)
                    {
                        go.transform.localScale = UIRoot.Instance.transform.localScale;
                    }
                }

                instance = go.GetComponent<ScriptCameraPopup>();
            }

            return instance;
        }
    }

    public UICamera CameraBlur
    {
        get { return this.camera2d; }
    }

    public void AddToCamera(GameObject obj)
    {
        // An object already under this popup skips the reparenting but still turns the blur on.
        if (obj.transform.parent != transform)
        {
            this.gameObject.SetActive(true);
            var localScale = obj.transform.localScale;
            var _localposition = obj.transform.localPosition;
            if (obj.transform.parent != transform)
            {
                obj.transform.parent = transform;
            }
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localScale = localScale;
			obj.transform.localPosition = _localposition;
        }

        BlurOn();

        isBlurring = true;
    }

    void Awake()
    {
        fingerBlock = BlockFingerGestures.Get(gameObject, false);

        UICamera[] allcameras = FindObjectsOfType<UICamera>();
        for (int i = 0; i < allcameras.Length; i++)
        {
            // Each camera that is not this popup, not a calendar camera and not named TouchCamera
            // overwrites camera2d, so the last match in FindObjectsOfType order wins.
            if (allcameras[i].GetComponent<ScriptCameraPopup>() == null && allcameras[i].GetComponent<ScriptCalendarManager>() == null && allcameras[i].name != "TouchCamera")
            {
                this.camera2d = allcameras[i];
            }
        }

        if (camera2d != null)
        {
            // The original clear flags are saved so BlurOffImmediate can restore them.
            this.oldClearFlag = camera2d.GetComponent<Camera>().clearFlags;
        }
    }

    void Start()
    {

    }

    public void BlurOn()
    {
        if (camera2d != null && this.usingBlur)
        {
            if (camera2d != null && blurBGObj != null)
            {
                blurBGObj.SetActive(true);
            }
            else
            {
                if (!Utils.CheckSupportBlur())
                {
                    this.blurBGObj = Instantiate(ResourcesManager.Load("NoBlurBG", true)) as GameObject;
                }
                else
                {
                    this.blurBGObj = Instantiate(ResourcesManager.Load("BlurBG", true)) as GameObject;
                }

                var alwaysTopComp = NGUITools.AddMissingComponent<AlwaysTopComponent>(this.blurBGObj);
                alwaysTopComp.isResizeOnEnable = true;
                // The background sits beside camera2d under the same parent, at z -100, and
                // AlwaysTopComponent resizes it when it is enabled.
                this.blurBGObj.transform.parent = this.camera2d.transform.parent;
                this.blurBGObj.transform.localPosition = new Vector3(0f, 0f, -100f);
                this.blurBGObj.transform.localScale = Vector3.one;
                this.blurBGObj.SetActive(true);
            }

            // A pending delayed blur-off is cancelled, so a popup opened right after another one
            // closes keeps the blur.
            if (IsInvoking("DelayBlur"))
            {
                CancelInvoke("DelayBlur");
                fingerBlock.SetBlock(false);
            }

            isBlurring = true;
            fingerBlock.SetBlock(true);
        }
    }

    public void BlurOff()
    {
        ScriptCameraPopup.isBlurring = false;
        Debug.Log("BlurOff");
        // isBlurring drops at once, but the background stays until DelayBlur runs 0.05 s later.
        Invoke("DelayBlur", 0.05f);
    }

    public void BlurOff(float delay)
    {
        ScriptCameraPopup.isBlurring = false;
        Debug.Log("BlurOffDelay");
        Invoke("DelayBlur", delay);
    }

    public void BlurOffImmediate()
    {
        if (camera2d == null)
        {
            return;
        }

        if (this.blurBGObj != null)
        {
            this.blurBGObj.SetActive(false);
        }

        backTexture.gameObject.SetActive(false);
        camera2d.GetComponent<Camera>().clearFlags = this.oldClearFlag;
        isBlurring = false;

        fingerBlock.SetBlock(false);
    }

    void DelayBlur()
    {
        bool blurOff = true;
        foreach(Transform tran in transform)
        {
            // Any active child that has no GUITexture and is not tagged InputBlocker, such as a
            // second popup still open, keeps the blur on.
            if (tran.gameObject.activeSelf == true && tran.GetComponent<GUITexture>() == null && !tran.CompareTag("InputBlocker"))
            {
                Debug.LogWarning("Cannot turn blur off," + tran.name + " still active");
                blurOff = false;
            }
        }

        if (blurOff)
        {
            BlurOffImmediate();
        }
        else
        {
            // Gestures are unblocked even when the blur stays.
            fingerBlock.SetBlock(false);
        }
    }

    Texture2D RTImage(Camera cam)
    {
        // Renders the camera once into a 400 by 580 target with a 16-bit depth buffer, then copies
        // the active render texture into a new Texture2D.
        RenderTexture rt = new RenderTexture(400, 580, 16);

        cam.targetTexture = rt;
        RenderTexture.active = cam.targetTexture;
        cam.Render();

        Debug.Log(cam.targetTexture);
        Debug.Log(cam.targetTexture.width);
        Texture2D image = new Texture2D(cam.targetTexture.width, cam.targetTexture.height);

        image.ReadPixels(new Rect(0, 0, cam.targetTexture.width, cam.targetTexture.height), 0, 0);

        image.Apply();

        // The camera is detached from the render texture so it resumes drawing to the screen.
        cam.targetTexture = null;
        return image;
    }

    public void Deactivate()
    {
        this.BlurOffImmediate();
        this.usingBlur = false;
    }
}
