/*
 * Popup that shows a character name, a line of text and a character image from a data dictionary.
 * A tap hands the stored on_tap command to the callback set by the manager, which decides what
 * happens next.
 */
using System.Collections;
using UnityEngine;

public class PopupInline : AbstractPopup {
	[SerializeField]
	private UILabel namePlate;
	[SerializeField]
	private UITexture characterImage;
	[SerializeField]
	private UILabel textArea;
	
	private PopupCommand _on_tap;
	private PopupCallback _callback;

	override public string getPopupType() {
		return "PopupInline";
	}
	
	/// <summary>
	/// The image is loaded only when chara_filename is a non-empty string; otherwise the
	/// DefaultCharacter component added in Awake stays in charge.
	/// </summary>
	override public void setData(IDictionary data) {
		namePlate.text       = data["chara_name"] as string;
		textArea.text        = data["selif"] as string;

        //  チャーフィイルネームがない場合デフォキャラを設定する
        if ( data["chara_filename"] is string && !string.IsNullOrEmpty( data["chara_filename"].ToString() ) )
        {
            ModuleHandler.CacheImage.Load(characterImage, (data["chara_filename"] as string), 240);
        }
		
		// on_tap must be a dictionary with the command keys, or PopupCommand throws here.
		_on_tap      = new PopupCommand(data["on_tap"] as IDictionary);

	}

    

	
	override public void setCallback(PopupCallback callback) {
		_callback = callback;
	}
	
	override public void close() {
		DestroyImmediate(gameObject);
	}
	
	/// <summary>
	/// Unlike the other popups, DefaultCharacter is added here in every case, before any data
	/// arrives.
	/// </summary>
	private void Awake() {
		gameObject.GetComponent<GUIButton>().onClick = onClick;
        NGUITools.AddMissingComponent<DefaultCharacter>(characterImage.gameObject);
	}
	/// <summary>
	/// setCallback must run before the first tap; a null _callback throws when invoked.
	/// </summary>
	private void onClick() {
		_callback(_on_tap);
	}
}
