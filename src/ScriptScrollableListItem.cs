/*
 * One entry in a scrollable list. Its sprite acts as a focus highlight, shown at full alpha by
 * FocusOn and nearly transparent otherwise, and a click is passed to the Click delegate with the
 * item itself.
 */
using UnityEngine;

public class ScriptScrollableListItem : MonoBehaviour
{
    public UILabel text;
    public UISprite sprite;

    public UISprite optionImage;
    public UILabel optionText;

    public int value;

    public OnClickItem Click;
    public delegate void OnClickItem(ScriptScrollableListItem selectValue);

	void Start(){
		// The highlight is dimmed 0.05 s after Start rather than in Start itself.
		Invoke("LateStart", 0.05f);
	}

	void LateStart(){
		this.sprite.alpha = 0.001f;
	}
	
	void Update (){
	
	}

    public void FocusOn()
    {
        this.sprite.alpha = 1f;
    }

    public void FocusOff()
    {
        this.sprite.alpha = 0.001f;
    }

    public string GetOptionString()
    {
        return this.text.text;
    }
	
	void OnCenterOnClick () {
	}

    #region RacePortrait

    public void OnClick()
    {
        if (Click != null)
        {
            Click(this);
        }
    }

    public void LoadItem(string spriteName, string description)
    {
        this.text.text = description;
        this.sprite.spriteName = spriteName;
    }

    #endregion
}
