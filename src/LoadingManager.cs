/*
 * Singleton whose Instance builds the "LoadingManager" resource when missing. Show and Hide
 * forward to ScriptLongLoadingManager's loading overlay, and SetCustomBlackness forwards the alpha
 * to it. Show ignores its message argument. StartProlong only sets a flag. StopProlong clears the
 * flag and hides the overlay.
 */
using UnityEngine;
using System.Collections.Generic;

public class LoadingManager : MonoBehaviour
{

	private static LoadingManager instance;
    public static LoadingManager Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject temp = (GameObject)Instantiate(ResourcesManager.Load("LoadingManager", true));
                temp.name = "LoadingManager";
                instance = temp.GetComponent<LoadingManager>();
            }
            return instance;
        }
        // The setter discards its value, so Instance = this in Start changes nothing; the direct
        // field assignment after it does the registration.
        set { }
    }

    public bool isProlong = false;

    public bool isShow = false;

    float deltaTime = 0;

	private static Color originalBlackness;

	public static Color customBlackness;

	int currentIndex = 0;

	public List<Transform> horseObjects = new List<Transform> ();

	public UILabel lblLoading;

    // use for force hide loading.
    public static bool canHide = true;

    public static UITexture backGround;

    void Start ()
    {
        Instance = this;
        instance = this;
    }

    public void Show(string message)
    {
        ScriptLongLoadingManager.Instance.LoadingShow();
    }

    public void Hide()
    {
        ScriptLongLoadingManager.Instance.LoadingOff();
    }

	/// <summary>
	/// Sets the custom blackness. BlackColor(0,0,0) = 0.875, Not Blacks = 0.9
	/// </summary>
	/// <param name="blackness">Blackness.</param>
	public static void SetCustomBlackness(float blackness)
	{
        ScriptLongLoadingManager.SetCustomDarkness(blackness);
    }

	void Update ()
	{
	}

	/// <summary>
	/// Starts the prolong.
	/// </summary>
    public void StartProlong()
    {
        isProlong = true;
    }

	/// <summary>
	/// stop prolong with hide loading
	/// </summary>
    public void StopProlong()
    {
        isProlong = false;
        Hide();
    }
}
