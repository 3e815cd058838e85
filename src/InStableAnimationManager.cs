/*
 * Shows an in-stable animation overlay that mutes popups while it exists and returns to the stable
 * on a background click. In the Stables scene a click refreshes all horses and destroys the
 * overlay; in any other scene it loads Stables.
 */
using UnityEngine;

public class InStableAnimationManager : MonoBehaviour {

	/// <summary>
	/// Background click to fade to stable 
	/// </summary>
	[SerializeField]
	private GUIButton backgroundBtn;

	/// <summary>
	/// Background click to fade to stable fixed blackness
	/// </summary>
	[SerializeField]
	private GUIButton blackBackgroundBtn;


	void Awake()
	{
		PopupManager.ForceMute = true;
	}

	public static InStableAnimationManager CreateInStableAnimation(Transform parentObj)
	{
		// animObj is static, so it always points at the most recently created overlay.
		animObj = (GameObject)Instantiate(ResourcesManager.Load("Prefabs/InStableAnimationObject", true));
		animObj.transform.parent = parentObj;
		animObj.transform.localPosition = Vector3.zero;
		animObj.transform.localScale = Vector3.one;
		return animObj.GetComponent<InStableAnimationManager>();
	}

	private static GameObject animObj;

	// Use this for initialization
	void Start () {
		backgroundBtn.onClick = FadeToStable;
		blackBackgroundBtn.onClick = this.FadeToStable;
	}

	private bool fading;

	public void FadeToStable()
	{
        Debug.Log("Fade to stable");
		// The fading flag lets only the first click act, so a double click does not refresh or
		// load twice.
		if (!fading) {
			fading = true;

            if (Application.loadedLevelName == "Stables") {
				StableManager.Instance.GetAllHorsesToRefresh ();
				Destroy (this.gameObject);

            } else {
                ScriptLongLoadingManager.Instance.LoadSceneQuick("Stables");
            }
		}
	}

	void OnDestroy()
	{
		PopupManager.ForceMute = false;
	}
}
