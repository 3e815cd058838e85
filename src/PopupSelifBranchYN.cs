/*
 * Yes/no dialogue popup with a name, a line of text, a character image and an optional background
 * offset. Each button sends its own command (on_tap_yes or on_tap_no) to the callback set by the
 * manager, after hiding any grazing animation. Unlike PopupSelif, taps are accepted at once, with
 * no startup delay.
 */
using System.Collections;
using UnityEngine;

public class PopupSelifBranchYN : AbstractPopup {
    
    [SerializeField]
    private UILabel namePlate;
    [SerializeField]
    private UITexture characterImage;
    [SerializeField]
    private UILabel textArea;
    [SerializeField]
    private GUIButton yesButton;
    [SerializeField]
    private GUIButton noButton;
    [SerializeField]
    private Transform backgroundObj;

    private PopupCommand _on_tap_yes;
    private PopupCommand _on_tap_no;
    private PopupCallback _callback;
    
    override public string getPopupType() {
        return "PopupSelifBranchYN";
    }
    
    override public void setData(IDictionary data) {
        namePlate.text       = data["chara_name"] as string;
        textArea.text        = data["selif"] as string;

        if (data["chara_filename"] is string && !string.IsNullOrEmpty(data["chara_filename"].ToString())) 
        {
            ModuleHandler.CacheImage.Load(characterImage, (data["chara_filename"] as string), 240);
        } 
        else 
        {     
            NGUITools.AddMissingComponent<DefaultCharacter>(characterImage.gameObject);
        }
        
        // Both branches are parsed up front, so each must be a dictionary with the command keys or
        // setData throws.
        _on_tap_yes      = new PopupCommand(data["on_tap_yes"] as IDictionary);
        _on_tap_no  = new PopupCommand(data["on_tap_no"] as IDictionary);

        // pos_y moves only the background vertically; a non-numeric value makes float.Parse throw.
        if(data["pos_y"] != null)
        {
            float pos_y = float.Parse (data["pos_y"].ToString());
            backgroundObj.localPosition = new Vector3(0, pos_y, 0);
        }

    }
    
    override public void setCallback(PopupCallback callback) {
        _callback = callback;
    }
    
    override public void close() {
        DestroyImmediate(gameObject);
    }
    
    /// <summary>
    /// Handlers are wired once in Awake, so a reused popup keeps them and only its commands change
    /// with each setData.
    /// </summary>
    private void Awake() {

        yesButton.GetComponent<GUIButton>().onClick = onClickYes;
        noButton.GetComponent<GUIButton>().onClick = onClickNo;
    }

    /// <summary>
    /// A grazing animation is hidden before the callback so it does not stay over whatever the yes
    /// command opens.
    /// </summary>
    private void onClickYes() {

        if (null != GrazingAnimationManager.animObj) {
            GrazingAnimationManager.Hide();
        }        
        
        _callback(_on_tap_yes);
    }

    /// <summary>
    /// Same path as yes but with the no command; the callback must be set before either button is
    /// pressed.
    /// </summary>
    private void onClickNo() {

        if (null != GrazingAnimationManager.animObj) {
            GrazingAnimationManager.Hide();
        }        
        
        _callback(_on_tap_no);
    }

}
