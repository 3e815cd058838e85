/*
 * Fills a UITexture with the navigator character image. A static cache shared by all instances is
 * used when it is set. Otherwise the image at DataManager's default URL is loaded and cached. A
 * missing URL or a failed load falls back to a bundled resource, which is not cached. Every path
 * ends with either pixel-perfect sizing or the fixed width and height.
 */
using UnityEngine;
using FENVELIX.WelleVik.Modules;

public class DefaultCharacter : MonoBehaviour {

	private const string DEFAULT_RESOURCE_CHARACTER = "Textures/NaviChara";

	[SerializeField]
	UITexture mainTexture;

	static Texture2D cacheImage;

	[SerializeField]
	bool isAutoResize = true;

	[SerializeField]
	int imageWidth = 200, imageHeight = 240;

	void Awake()
	{
		// When no texture is assigned, the UITexture on this object is used instead.
		if (mainTexture == null && base.gameObject.GetComponent<UITexture>() != null)
		{
			mainTexture = base.gameObject.GetComponent<UITexture> ();
		}
	}
	// Use this for initialization
	void Start () {
		if (cacheImage != null)
		{
			mainTexture.mainTexture = cacheImage;
			OnLoadComplete ();
		}
		else
		{
			if (!string.IsNullOrEmpty (DataManager.defaultUrlCharacter))
			{
				ModuleHandler.CacheImage.Load (null, DataManager.defaultUrlCharacter, delegate(Texture2D image, bool status, string message) {
					if (status && image != null)
					{
						mainTexture.mainTexture = (cacheImage = image);
						OnLoadComplete();
					}
					else
					{
						LoadDefault();
					}

				});

			}
			else
			{
				LoadDefault();
			}
		}
	}

	void LoadDefault()
	{
		mainTexture.mainTexture = ResourcesManager.Load<Texture2D> (DEFAULT_RESOURCE_CHARACTER);
		OnLoadComplete ();
	}

	void OnLoadComplete()
	{
		if (isAutoResize)
			mainTexture.MakePixelPerfect ();
		else
		{
			mainTexture.width = imageWidth;
			mainTexture.height = imageHeight;
		}
	}
}
