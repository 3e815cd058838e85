/*
 * Dialogue popup with a name, a line of text, a character image and an optional vertical offset
 * for its background. Taps are ignored until 0.3 seconds after setData, then they hide any grazing
 * animation and pass the on_tap command to the manager's callback.
 */
using System.Collections;
using UnityEngine;

public class PopupSelif : AbstractPopup {
	
	/// <summary>
	/// Minimum seconds between setData and an accepted tap, so a tap that opened the popup cannot
	/// close it at once.
	/// </summary>
	private const float	DELAY_TIME_TO_CLOSE = 0.3f;	// 開始〜押せるようになるまでの時間

	/// <summary>
	/// Zero means setData has not run yet, and every tap is ignored until it does.
	/// </summary>
	private float startupTime = 0f;	// 開始時のタイムスタンプ格納用

	[SerializeField]
	private UILabel namePlate;
	[SerializeField]
	private UITexture characterImage;
	[SerializeField]
	private UILabel textArea;
	[SerializeField]
	private Transform backgroundObj;
	
	private PopupCommand _on_tap;
	private PopupCallback _callback;

	override public string getPopupType() {
		return "PopupSelif";
	}
	
	override public void setData(IDictionary data) {
		namePlate.text       = data["chara_name"] as string;
		textArea.text        = data["selif"] as string;
		if (data["chara_filename"] is string && !string.IsNullOrEmpty(data["chara_filename"].ToString()))
        {
            ModuleHandler.CacheImage.Load(characterImage, (data["chara_filename"] as string), 240);
		} else {
            NGUITools.AddMissingComponent<DefaultCharacter>(characterImage.gameObject);
		}
		
		_on_tap      = new PopupCommand(data["on_tap"] as IDictionary);

		// pos_y moves only the background vertically; "120" puts it at local y 120. A non-numeric
		// value makes float.Parse throw.
		if(data["pos_y"] != null)
		{
			float pos_y = float.Parse (data["pos_y"].ToString());
			backgroundObj.localPosition = new Vector3(0, pos_y, 0);
		}

		// The timestamp is taken last, after all data is applied, so the delay counts from when
		// the content is in place.
		startupTime = Time.realtimeSinceStartup;
	}
	
	override public void setCallback(PopupCallback callback) {
		_callback = callback;
	}
	
	override public void close() {
		DestroyImmediate(gameObject);
	}
	
	private void Awake() {
		gameObject.GetComponent<GUIButton>().onClick = onClick;
	}

	private void onClick() {
		// With setData at 10.0 seconds, a tap at 10.2 is dropped and one at 10.3 goes through.
		if (startupTime == 0f || Time.realtimeSinceStartup - startupTime < DELAY_TIME_TO_CLOSE) return;
		
		// Any running grazing animation is hidden before the callback, which may move to another
		// popup or scene.
		if (null != GrazingAnimationManager.animObj) {
            GrazingAnimationManager.Hide();
		}

		_callback(_on_tap);
	}
}
