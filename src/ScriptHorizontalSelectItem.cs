/*
 * One option button in a horizontal selector. Awake decides from the current sprite whether the
 * item starts selected. SetSelected and SetDeselected swap both the displayed sprite and the
 * button's normal sprite. Only a change from unselected to selected invokes OnSelected, so
 * selecting an already selected item raises nothing.
 */
using UnityEngine;

public class ScriptHorizontalSelectItem : MonoBehaviour {
    public delegate void OnSelectedOption(ScriptHorizontalSelectItem selectValue);
    
	public string unSelectedSpriteName;
	public string selectedSpriteName;

    private UISprite sprite;
    private UIButton button;
    public OnSelectedOption OnSelected;

    public bool selected;
    
    void Awake(){
        sprite = gameObject.GetComponent<UISprite>();
        button = gameObject.GetComponent<UIButton>();
        
        selected = (sprite.spriteName == selectedSpriteName);
    }
	
	// Use this for initialization
	void Start () {
	}
	
	public void OnClick(){
	    SetSelected();
    }
	
	public void SetDeselected(){
        selected = false;
        sprite.spriteName = unSelectedSpriteName;
        button.normalSprite = unSelectedSpriteName;
	}
	
	public void SetSelected(){
		if(selected == false)
		{
		    selected = true;
		    sprite.spriteName = selectedSpriteName;
		    button.normalSprite = selectedSpriteName;
		    // Invoked without a null check, so it must be assigned before the first selection. The
		    // selector manager assigns it in Start.
		    OnSelected(this);
		}
	}
	
    /// <summary>
    /// Deselecting raises no callback.
    /// </summary>
    public void Toggle(){
        if(selected)
            SetDeselected();
        else
            SetSelected();
    }
}
