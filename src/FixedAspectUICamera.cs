/*
 * Fits NGUI cameras to a fixed target aspect, 720x1280 by default, with bars over the unused
 * screen area. The Instance getter lazily instantiates a prefab and runs Init, which sets every
 * UIRoot to constrained, fit-by-height scaling. Apply computes the viewport rect and assigns it to
 * every UICamera not on LoadingLayer. While ShowBorder is true, OnGUI fills the uncovered bands
 * with the texture. Reset restores full-screen viewports and turns the bars off.
 */
using UnityEngine;

public class FixedAspectUICamera : MonoBehaviour {

	private static FixedAspectUICamera instance;

	public Texture2D texture;
	private int width = 720;
	private int height = 1280;

	private Rect camRect = new Rect(0.0f, 0.0f, 1.0f, 1.0f);

	public static FixedAspectUICamera Instance {
		get {
			if (instance == null) {
				var obj = Instantiate(ResourcesManager.Load("FixedUICamera", true)) as GameObject;
				instance = obj.GetComponent<FixedAspectUICamera>();
				Debug.Log( " Init xxxxxxxxxxx");
				
				instance.Init();
			}
			return instance;
		}
	}

	public bool ShowBorder {
		get;
		set;
	}
	
	
	private void Init() {
		UIRoot[] roots = FindObjectsOfType<UIRoot>();
		foreach(UIRoot r in roots) 
		{
			r.scalingStyle = UIRoot.Scaling.Constrained;
			r.fitWidth = false;
			r.fitHeight = true;
			
		}
	}

	public void Apply() {
		CalculateAspect();
		foreach(UICamera cam in GetAllUICamera()) {
			// Cameras on LoadingLayer keep their current rect.
			if(cam.cachedCamera.gameObject.layer != LayerMask.NameToLayer("LoadingLayer")) {
				ApplyAspect(cam.cachedCamera);
			}
		}
		ShowBorder = true;
	}

	/// <summary>
	/// The new size is stored and used by every later Apply.
	/// </summary>
	public void Apply(int w, int h) {
		width = w;
		height = h;
		Apply();
	}

	public void ApplyAspect(Camera cam) {
		CalculateAspect();
		cam.rect = camRect;
		ShowBorder = true;
	}

	public void Reset() {
		foreach(UICamera cam in GetAllUICamera()) {
			cam.cachedCamera.rect = new Rect(0.0f, 0.0f, 1.0f, 1.0f);
		}
		ShowBorder = false;
	}

	public void Reset(Camera cam) {
		cam.rect = new Rect(0.0f, 0.0f, 1.0f, 1.0f);
		ShowBorder = false;
	}

	UICamera[] GetAllUICamera() {
		Debug.Log("get all camera ++++++++++++++++++++++++++++");
		return FindObjectsOfType<UICamera>();
	}

	private void CalculateAspect() {
		float targetaspect;
		

	
		
		// Width and height are swapped on landscape screens, so the target always matches screen
		// orientation.
		float w = Screen.width < Screen.height ? width : height;
		float h = Screen.width < Screen.height ? height : width;

		targetaspect = w * 1.0f / h;
	
		float windowaspect = (float)Screen.width / (float)Screen.height;
		float ratio =  windowaspect / targetaspect;
		
		// Example: a 1080x2400 screen gives 0.45 / 0.5625 = 0.8, so y = 0.1 and height = 0.8,
		// producing top and bottom bars.
		if(1.0f > ratio) {
			camRect.x= 0.0f;
			camRect.width = 1.0f;
			camRect.y = (1.0f - ratio) / 2.0f;
			camRect.height = ratio;
		} else {
			// Example: a 1536x2048 screen gives 0.75 / 0.5625 ≈ 1.333, inverted to 0.75, so x =
			// 0.125 and width = 0.75.
			ratio = 1.0f / ratio;
			camRect.x = (1.0f - ratio) / 2.0f;
			camRect.width = ratio;
			camRect.y = 0.0f;
			camRect.height = 1.0f;			
		}	

		Debug.Log( "ratio " + ratio);
	}

	// Unity function
	void Start() {
		Debug.Log( " Start xxxxxxxxxxx");
	}
	
	// Unity function
	void Update() {
		
	}
	
	// Unity function
	void OnGUI() {
		if(!ShowBorder) return;
		
		if(camRect.height < 1.0f) {
			// With height 0.8 on a 2400-pixel screen, each bar is 2400 * 0.2 / 2 = 240 pixels. GUI
			// coordinates start at the top-left.
			float borderSize = Screen.height * (1.0f - camRect.height) / 2.0f;
			GUI.DrawTexture(new Rect(0, 0, Screen.width, borderSize), texture); // Top black bar
			GUI.DrawTexture(new Rect(0, Screen.height - borderSize, Screen.width, borderSize), texture); // Bottom black bar
		}
		else if(camRect.width < 1.0f) {
			float borderSize = Screen.width * (1.0f - camRect.width) / 2.0f;
			GUI.DrawTexture(new Rect(0, 0, borderSize, Screen.height), texture); // Left black bar
			GUI.DrawTexture(new Rect(Screen.width - borderSize, 0, borderSize, Screen.height), texture); // right black bar
		}
	}
}
