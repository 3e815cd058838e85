/*
 * Runs a drop-down single-choice sort menu. UpdateOption builds one SortOptionButton per
 * sort_option entry. It picks the current option as the last entry flagged isDefault, or the first
 * entry if none is flagged. When a button is chosen, DisableOtherButton moves the isDefault flag
 * to it, highlights it, closes the menu, and raises onChanged only if the choice actually changed.
 * The menu button's sprite shows whether the current choice matches the entity's default sort.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class OptionSortHorse:MonoBehaviour {
	/// <summary>
	/// Local y targets for dropDownObj: 700 hides the list and -1100 shows it.
	/// </summary>
	const int POS_OF_HIDE = 700;
	const int POS_OF_SHOW = -1100;
	#region Varible
	public event Action onChanged;
	[SerializeField] private SortFilterManager sortFilterManager;
	[SerializeField] private GUIButton optionSortButton;
	[SerializeField] private GUIButton backgroundBtn;
	[SerializeField] private GameObject dropDownObj;
	[SerializeField] private UIGrid gridOfListSort;
	public bool sortMenuPress = false;
	private FilterOptionEntity currentSortOption;
	[SerializeField] string[] spriteNameButton;
	private SortFilterEntity entity;
	[HideInInspector] public List<SortOptionButton> listOption =new List<SortOptionButton>();
	private FilterOptionEntity lastOption;
	#endregion
	
	// Use this for initialization
	void Start () {
		optionSortButton.onClick = OnOptionSortButtonPress;
		backgroundBtn.onClick = PressBackgroundToHide;
	}
	public FilterOptionEntity CurrentSort{get{return currentSortOption;}}
	/// <summary>
	/// Opening runs CheckBlock on every sort option before the slide. Closing deactivates the
	/// background only after WaitForDisable's 0.5 s, which matches the tween time.
	/// </summary>
	public void OnOptionSortButtonPress(){
		if(!sortMenuPress){
			CheckBlockOption();
			backgroundBtn.gameObject.SetActive(true);
			iTween.MoveTo(dropDownObj,iTween.Hash("y",POS_OF_SHOW,"islocal",true,"time",0.5f,"looptype","none","easetype","spring"));
			sortMenuPress = true;
		}else{
			StartCoroutine(WaitForDisable());
			iTween.MoveTo(dropDownObj,iTween.Hash("y",POS_OF_HIDE,"islocal",true,"time",0.5f,"looptype","none","easetype","spring"));
			sortMenuPress = false;
		}
	}

	void CheckBlockOption(){
		Manager.sortOption.listOption.ForEach(p=>{p.CheckBlock();});
	}

	public void DisableOtherButton(SortOptionButton thisButton){
		ChangeSelection(thisButton);
		PressBackgroundToHide();
		if(onChanged!=null && lastOption!=currentSortOption) onChanged();
	}
	/// <summary>
	/// The isDefault flag marks the current choice: it is cleared on the previous option and set on
	/// the new one, both in entity.sort_option and on the button's own entity, so a later
	/// UpdateOption selects it again. Highlighting is matched by GameObject name across the grid
	/// children.
	/// </summary>
	public void ChangeSelection(SortOptionButton thisButton){
		lastOption= currentSortOption;
		lastOption.isDefault = false;
		FilterOptionEntity e = entity.sort_option.Find(p=>p==lastOption);
		if(e!=null) e.isDefault = false;
		e = entity.sort_option.Find(p=>p==thisButton.DataEntity);
		if(e!=null) e.isDefault = true;
		thisButton.DataEntity.isDefault = true;
		currentSortOption = thisButton.DataEntity;
		int num = gridOfListSort.transform.childCount;
		for(int childs =0;childs<num;childs++){
			SortOptionButton buttonSelect = gridOfListSort.transform.GetChild(childs).GetComponent<SortOptionButton>();
			buttonSelect.SetBackgroundActive(buttonSelect.transform.name.Equals(thisButton.name));
		}
		CheckChangedDefault();
		
	}
	/// <summary>
	/// Compares the current option against sort_default_key. When that key is null or empty,
	/// default instead means the current option is at index 0.
	/// </summary>
	void CheckChangedDefault(){
		if(currentSortOption==null) return;
		bool isDefault = currentSortOption.keyName==entity.sort_default_key;
		if(string.IsNullOrEmpty(entity.sort_default_key))isDefault = GetIndexCurrentOption()==0;
		optionSortButton.GetComponent<UISprite>().spriteName = spriteNameButton[isDefault?0:1];
	}
	IEnumerator WaitForDisable(){
		yield return new WaitForSeconds(0.5f);
		backgroundBtn.gameObject.SetActive(false);
	}
	void PressBackgroundToHide(){
		OnOptionSortButtonPress();
		backgroundBtn.gameObject.SetActive(false);
	}

	public SortFilterManager Manager{get{return sortFilterManager;}}
	
	
	public void UpdateOption(SortFilterEntity entity){
		this.entity = entity;
		Utils.DestroyAllChilren(gridOfListSort.transform);
		listOption.Clear();
		// Reset so that an empty sort_option leaves no current option, and CheckChangedDefault
		// then returns early.
		currentSortOption = null;
		foreach(FilterOptionEntity option in entity.sort_option){
			if(option.isDefault) currentSortOption = option;
			listOption.Add(SortOptionButton.CreateOption (gridOfListSort.transform,option,this));
		}
		if(currentSortOption==null && entity.sort_option.Count>0) currentSortOption = entity.sort_option[0];
		gridOfListSort.Reposition();
		CheckChangedDefault();
	}
	
	/// <summary>
	/// Returns -1 when currentSortOption is null or not in sort_option.
	/// </summary>
	public int GetIndexCurrentOption(){return entity.sort_option.IndexOf(currentSortOption);}
}
