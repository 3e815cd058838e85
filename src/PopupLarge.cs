/*
 * Large popup showing a character name, a line of text and a character image from a data
 * dictionary. A tap hands the stored on_tap command to the callback set by the manager.
 */
using System.Collections;
using UnityEngine;

public class PopupLarge : AbstractPopup {
	[SerializeField]
	private UILabel namePlate;
	[SerializeField]
	private UITexture characterImage;
	[SerializeField]
	private UILabel textArea;
	
	private PopupCommand _on_tap;
	private PopupCallback _callback;
	
	override public string getPopupType() {
		return "PopupLarge";
	}
	
	/// <summary>
	/// Loads the named image with 1280 as the third argument; when chara_filename is missing or
	/// empty, a DefaultCharacter component is added instead.
	/// </summary>
	override public void setData(IDictionary data) {
        namePlate.text       = data["chara_name"] as string;
        textArea.text        = data["selif"] as string;

        //  チャーフィイルネームがない場合デフォキャラを設定する
        if (data["chara_filename"] is string && !string.IsNullOrEmpty(data["chara_filename"].ToString()))
        {
            ModuleHandler.CacheImage.Load(characterImage, (data["chara_filename"] as string), 1280);
        }
        else
        {
            NGUITools.AddMissingComponent<DefaultCharacter>(characterImage.gameObject);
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
	/// The whole popup is the tap target, through the GUIButton on its own object.
	/// </summary>
	private void Awake() {
		gameObject.GetComponent<GUIButton>().onClick = onClick;
	}
	/// <summary>
	/// setCallback must run before the first tap; a null _callback throws when invoked.
	/// </summary>
	private void onClick() {
		_callback(_on_tap);
	}
}
