/*
 * Popup that shows a campaign present: setData fills character, present and title from a
 * dictionary, and Start plays the opening animation. The close button hands the stored tap command
 * to the callback set by setCallback.
 */
using UnityEngine;
using System.Collections;

public class PopupSpecialPresent : AbstractPopup
{
	[SerializeField] Animator mainAnimator;
	// section present
	[SerializeField] UITexture campaignTitleTexture;
	[SerializeField] UITexture characterTexture;
	[SerializeField] UILabel characterName;
	[SerializeField] UILabel characterTalkText;
	[SerializeField] UITexture presentTexture;
	[SerializeField] UILabel presentName;
	[SerializeField] UISprite presentRarity;
	[SerializeField] GUIButton buttonClose;

	PopupCallback _callback = null;
	PopupCommand _on_tap;

	private void Start()
	{
		// In scenes without a token the animation waits for the next active scene change;
		// elsewhere it starts at once.
		if(SCENE.IsSceneWithoutToken(Application.loadedLevelName))
		{
			UnityEngine.SceneManagement.SceneManager.activeSceneChanged += SceneManager_activeSceneChanged;
		}
		else
		{
			StartAnimation();
		}
	}

	private void StartAnimation()
	{
		StartCoroutine(startOpenPresentAnim());
	}

	private void SceneManager_activeSceneChanged(UnityEngine.SceneManagement.Scene arg0, UnityEngine.SceneManagement.Scene arg1)
	{
		// Unsubscribing first means the animation starts only on the first scene change.
		UnityEngine.SceneManagement.SceneManager.activeSceneChanged -= SceneManager_activeSceneChanged;
		StartAnimation();
	}

	private IEnumerator startOpenPresentAnim()
	{
		// The open_present trigger fires half a second after the animation is requested.
		yield return new WaitForSeconds(0.5f);
		mainAnimator.SetTrigger("open_present");
	}

	public override void setData(System.Collections.IDictionary data)
	{
		characterName.text = data["chara_name"] as string;
		characterTalkText.text = data["selif"] as string;

		// A character image is loaded only when chara_filename is a non-empty string; otherwise a
		// DefaultCharacter component is added to the texture's object.
		if(data["chara_filename"]is string && !string.IsNullOrEmpty(data["chara_filename"].ToString()))
		{
			// キャラクター画像
			ModuleHandler.CacheImage.Load(characterTexture, data["chara_filename"] as string, 1280.0f, true);
		}
		else
		{
			// default character. 
			NGUITools.AddMissingComponent<DefaultCharacter>(characterTexture.gameObject);
		}

		// tap action
		_on_tap = new PopupCommand(data["on_tap"] as System.Collections.IDictionary);

		// The nested data dictionary supplies the present's name, rarity, title image and present
		// image fields.
		System.Collections.IDictionary presentData = data["data"] as System.Collections.IDictionary;
		
		// 名前
		presentName.text = presentData["present_name"] as string;

		// rarity icon
		presentRarity.spriteName = presentData["present_rarity"] as string;
		// The rarity icon is hidden when no sprite name was given.
		presentRarity.gameObject.SetActive(!string.IsNullOrEmpty(presentRarity.spriteName));

		// title image
		ModuleHandler.CacheImage.Load(campaignTitleTexture, presentData["title_image"] as string, 0.0f, true);

		// プレゼント画像
		int imageHeight = 120;
		int.TryParse(presentData["present_image_height"] as string, out imageHeight);
		string presentImage = presentData["present_image"] as string;
		ModuleHandler.CacheImage.Load(presentTexture, presentImage, imageHeight, true);
	}

	public override void setCallback(PopupCallback callback)
	{
		_callback = callback;
	}

	public override void close()
	{
		// Destroys the popup immediately rather than at the end of the frame.
		DestroyImmediate(this.gameObject);
	}

	public override string getPopupType()
	{
		return "PopupSpecialPresent";
	}


	void Awake()
	{
		buttonClose.onClick = new System.Action(onClick);
	}



	/// <summary>
	/// Passes the command built in setData, so setData and setCallback must both have run before
	/// the button is tapped.
	/// </summary>
	void onClick()
	{
		_callback(_on_tap);
	}
}
