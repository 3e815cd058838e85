using UnityEngine;

//------------------------------------------------------------------ 
//<システム名> 競馬クラシック 
//<ファイル名> SceneFadeInOut.cs
//<概  要> シーン切換え機能
//-------------------------------------------------------------------
/// <summary>
/// この機能はフェードエフェクト
/// </summary>
public class SceneFadeInOut : MonoBehaviour
{
	/// <summary>
	/// Created on first access from the Fader prefab and kept as a single shared fader.
	/// </summary>
	static SceneFadeInOut instance;
	private bool sceneStarting;
	private bool sceneFadeBlack;

	public float fadeSpeed = 1.5f;


	/// <summary>
	/// Gets the instance.
	/// </summary>
	/// <value>The instance.</value>
	public static SceneFadeInOut Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject go = Instantiate(ResourcesManager.Load("Prefabs/Fader", true), new Vector3(0.5f, 0.5f, 0f), Quaternion.identity) as GameObject;
				instance = go.GetComponent<SceneFadeInOut>();
			}
			return instance;
		}
	}


	void Awake()
	{
		// Stretches the fader texture over the whole screen at its current size.
		GetComponent<GUITexture>().pixelInset = new Rect(0f, 0f, Screen.width, Screen.height);
	}


	/// <summary>
	/// Each call moves the colour only one step, so Update keeps calling the last requested
	/// direction every frame until the other one is requested.
	/// </summary>
	void Update()
	{
		if (sceneStarting)
		{
			FadeToClear();
		}
		if (sceneFadeBlack)
		{
			FadeToBlack();
		}
	}

	/// <summary>
	/// Fades to black.
	/// </summary>
	public void FadeToBlack()
	{
		// Lerp by fadeSpeed * deltaTime each frame, so black is approached gradually and never
		// reached exactly.
		GetComponent<GUITexture>().color = Color.Lerp(GetComponent<GUITexture>().color, Color.black, fadeSpeed * Time.deltaTime);
		sceneFadeBlack = true;
		sceneStarting = false;
	}

	/// <summary>
	/// Fades to clear.
	/// </summary>
	public void FadeToClear()
	{
		// Clearing runs five times faster than darkening, e.g. 7.5 × deltaTime with the default
		// speed.
		GetComponent<GUITexture>().color = Color.Lerp(GetComponent<GUITexture>().color, Color.clear, fadeSpeed * Time.deltaTime * 5);
		sceneStarting = true;
		sceneFadeBlack = false;
	}
    
    /// <summary>
    /// Fades to black immediately.
    /// </summary>
    public void FadeBlackImmediate()
    {
        // Sets full black at once without changing the fade direction, so an active fade keeps
        // running on the next Update.
        GetComponent<GUITexture>().enabled = true;
        GetComponent<GUITexture>().color = Color.black;
    }
}
