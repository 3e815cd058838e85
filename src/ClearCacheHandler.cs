/*
 * Offers a button that wipes saved preferences and cached files after a YES/NO confirmation, then
 * reloads the Splash scene. Init removes Rigidbody components and, unless isForceTouch is set,
 * binds the button's click. In force-touch mode, Update instead raycasts from where a touch or
 * mouse press is released and runs the same handler when the ray hits buttonObject.
 * OnClickClearCache, DeleteCache and CloseConfirm are static and reach the serialized fields
 * through Instance. The static _isShowing flag, set by OccurredError and cleared by Hide, decides
 * whether the button is hidden or restored around the dialog, and whether the whole object is
 * destroyed after a delete.
 */
using FENVELIX.WelleVik;
using System;
using UnityEngine;

[FENVELIX.Resource("ClearCacheButton", IsChildOfUIRoot = true)]
public class ClearCacheHandler : FENVELIX.Singleton<ClearCacheHandler>
{
    [SerializeField]
    private bool isForceTouch;
    [SerializeField]
    private Camera cameraView;
    [SerializeField]
    private GameObject buttonObject;

    /// <summary>
    /// Static, so it outlives any one handler object. OccurredError sets it and Hide clears it.
    /// </summary>
    private static bool _isShowing = false;
    public static bool IsShowing
    {
        get { return _isShowing; }
    }

    /// <summary>
    /// True from the start of DeleteCache until ResourcesManager.DeleteCacheFiles invokes its
    /// completion callback.
    /// </summary>
    private static bool _deleting = false;
    public static bool Deleting
    {
        get { return _deleting; }
        // Private setter: only DeleteCache and its callback change the value.
        private set { _deleting = value; }
    }

    protected override void Init()
    {
        // check parent obj
        if (base.gameObject.transform.parent != null && base.gameObject.transform.parent.GetComponent<Rigidbody>() != null)
        {
            // A Rigidbody is removed from the parent when present, and from this object on the
            // next line. Destroy takes effect at the end of the frame, not immediately.
            UnityEngine.Object.Destroy(base.gameObject.transform.parent.GetComponent<Rigidbody>());
        }

        // clear rigidbody
        UnityEngine.Object.Destroy(base.gameObject.GetComponent<Rigidbody>());

        // check touch mode
        if (!isForceTouch)
        {
            // update button click listener
            GUIButton button = NGUITools.AddMissingComponent<GUIButton>(buttonObject);
            // Bound only in normal mode. In force-touch mode no listener is added, and Update
            // detects the press instead.
            button.onClick = () => OnClickClearCache();
        }
    }

    public void OccurredError()
    {
        _isShowing = true;
    }

    private void Update()
    {
        if (isForceTouch)
        {
            // Vector3.zero means "no release this frame", so a release exactly at the screen
            // origin is also ignored.
            Vector3 inputPostion = Vector3.zero;

            if (Input.touchSupported)
            {
                // get touch end position
                if (Input.touchCount > 0)
                {
                    // Only the first touch counts, and only in its Ended phase, so the action
                    // fires on release rather than on press.
                    if (Input.GetTouch(0).phase == TouchPhase.Ended)
                    {
                        inputPostion = Input.GetTouch(0).position;
                    }
                }
            }
            else
            {
                // get mouse position
                if (Input.GetMouseButtonUp(0))
                {
                    inputPostion = Input.mousePosition;
                }
            }

            if (inputPostion != Vector3.zero)
            {
                Ray touchScreenRay = cameraView.ScreenPointToRay(inputPostion);
                RaycastHit touchHit;
                // Only colliders within 10 units along the ray are hit.
                if (Physics.Raycast(touchScreenRay, out touchHit, 10f))
                {
                    GameObject collideTarget = touchHit.transform.gameObject;

                    if (collideTarget == buttonObject)
                    {
                        ScriptLongLoadingManager.Instance.DisableBlockInput();
                        OnClickClearCache();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Static so it can serve as a click handler without an instance. Of the three dialog
    /// callbacks, the middle one deletes and the other two only close the dialog.
    /// </summary>
    public static void OnClickClearCache()
    {
        // When the handler was shown after an error, the button is hidden while the dialog is
        // open. CloseConfirm brings it back.
        if (IsShowing)
        {
            Instance.buttonObject.SetActive(false);
        }

        // show confirm dialog
        MessageBoxCommon.Instance.Show(
            MessageBoxCommon.MessageType.YES_NO,
            TextDefine.MESSAGE_CONFIRM_DELETE_CACHE,
            () => CloseConfirm(),
            () => DeleteCache(),
            () => CloseConfirm()
        );
    }

    private static void DeleteCache()
    {
        // DeleteAll clears every stored PlayerPrefs key. RESOURCE_VERSION is a separate in-memory
        // value, so it is reset by hand.
        PlayerPrefs.DeleteAll();
        Define.RESOURCE_VERSION = "0";

        Deleting = true;

        // The delegate runs whenever LoadScene invokes it, not inline. The touch-effect and Hide
        // steps below do not wait for it. Inside it, the sound manager is destroyed, bundles are
        // unloaded, and then cache files are deleted, with Deleting cleared only from the delete
        // callback.
        ScriptLongLoadingManager.Instance.LoadScene("Splash", delegate
        {
            if (SoundSystem.SoundManager.Instance != null) Destroy(SoundSystem.SoundManager.Instance.gameObject);
            AssetDownloader.UnloadAllBundles();
            ResourcesManager.DeleteCacheFiles(() => Deleting = false);
        });

        // destroy touch effect
        if (TouchEffectManager.Instance != null)
        {
            TouchEffectManager.Instance.DestroyTouchEffect();
        }

        // After a delete triggered in error mode, the whole handler object is destroyed.
        if (IsShowing)
        {
            Instance.Hide();
        }
    }

    private static void CloseConfirm()
    {
        MessageBoxCommon.Instance.Hide();

        if (IsShowing)
        {
            Instance.buttonObject.SetActive(true);
        }
    }

    /// <summary>
    /// The flag is cleared before destroying the object, so static callers stop treating the
    /// handler as shown.
    /// </summary>
    public void Hide()
    {
        _isShowing = false;
        Destroy(base.gameObject);
    }
}
