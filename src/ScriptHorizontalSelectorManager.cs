/*
 * Makes the child select items a single-choice row whose value is the chosen child's sibling
 * index. Start hooks each item and selects the one matching the initial selectedValue. When an
 * item becomes selected, OnSelected records its index and label text, calls select, then calls
 * SetValue to deselect the others. SetValue raises select only through an item that was not
 * already selected.
 */
using UnityEngine;

public class ScriptHorizontalSelectorManager : MonoBehaviour {
    public delegate void OnSelect(ScriptHorizontalSelectItem item);
    public OnSelect select;
    
	/// <summary>
	/// -1 means nothing is chosen, and GetValue returns -1 until a choice is made.
	/// </summary>
	public int selectedValue = -1;
	public string selectedString = string.Empty;

	// Use this for initialization
	void Awake () {
	}
	
	void Start () {
	    var items = GetComponentsInChildren<ScriptHorizontalSelectItem>();
        foreach(var item in items)
        {
            item.OnSelected = OnSelected;
            // The sibling index is counted among the item's parent's children, starting at 0.
            if(selectedValue == item.transform.GetSiblingIndex())
            {
                item.SetSelected();
            }
            else
            {
                item.SetDeselected();
            }
        }
	}
	
    private void OnSelected(ScriptHorizontalSelectItem item){
        selectedValue = item.transform.GetSiblingIndex();
        selectedString = item.GetComponentInChildren<UILabel>().text;
        // The listener runs before the other items are deselected. It is called without a null
        // check, so it must be assigned first.
        select(item);
        SetValue(selectedValue);
    }
	
	public int GetValue(){ 
	    return selectedValue; 
	}
    
	public string GetSelectedString(){
	    return selectedString;
	}
	
	/// <summary>
	/// An index matching no item deselects every item but leaves selectedValue and selectedString
	/// unchanged.
	/// </summary>
	public void SetValue(int index){
		var items = GetComponentsInChildren<ScriptHorizontalSelectItem>();
        foreach(var item in items)
        {
            if(index == item.transform.GetSiblingIndex())
            {
                item.SetSelected();
            }
            else
            {
                item.SetDeselected();
            }
        }
	}
	
	// Update is called once per frame
	void Update () {
	}
}
