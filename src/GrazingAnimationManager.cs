/*
 * Shows a grazing animation prefab under the UI root and tears it down, refreshing the stable
 * afterward. Show and Hide are static and share animObj. The back button handler registered in
 * Show and the background button wired in Start both lead to Hide, and while enabled the instance
 * mutes popups through PopupManager.ForceMute.
 */
using UnityEngine;

public class GrazingAnimationManager : MonoBehaviour {

    public static GameObject animObj;
    [SerializeField]
    private GUIButton backgroundBtn;

	// Use this for initialization
	void Start () {
        backgroundBtn.onClick = Hide;
	}

    void OnEnable()
    {
        PopupManager.ForceMute = true;
    }

    void OnDisable()
    {
        PopupManager.ForceMute = false;
    }

    public static GrazingAnimationManager Show(string resourceURL)
    {
        ScriptBackButtonManager.AddSceneFunction("CloseEffectGrazing", Hide);

        animObj = (GameObject)Instantiate(ResourcesManager.Load(resourceURL));
        // Setting parent keeps the world transform, so local position and scale are reset after
        // it.
        animObj.transform.parent = UIRoot.Instance.transform;
        animObj.transform.localPosition = Vector3.zero;
        animObj.transform.localScale = Vector3.one;
        ScriptCameraPopup.Instance.AddToCamera(animObj);

        return animObj.GetComponent<GrazingAnimationManager>();
    }

    public static void Hide()
    {
        ScriptBackButtonManager.Remove("CloseEffectGrazing");
        ScriptCameraPopup.Instance.BlurOff();

        // Unity's null check is also true for a destroyed object, so a repeated Hide does not
        // destroy twice, though the remaining steps still run.
        if (null != animObj)
        {
            Destroy(animObj);
        }


        ScriptTrainingPrepareManager.ClearCacheTrainingEffect();
        Utils.DestroyDesposableParticles();
        ScriptTrainingPrepareManager.Instance.readyToNext = true;

        StableManager.Instance.SwitchToStableMode(
            () =>
            {
                StableManager.Instance.GetAllHorsesToRefresh();
            });

    }
}
