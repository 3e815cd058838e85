/*
 * Runs a drop-down multi-select filter panel. UpdateOption builds one FilterOptionButton per
 * filter_option entry into a grid. The menu button or the background toggles the panel with an
 * iTween slide. Opening the panel snapshots each option's selection, and closing it without
 * confirming restores that snapshot. ConfirmFilter clears the snapshot before closing, so the new
 * selection is kept, and it raises onChanged. Every selection change re-runs CheckBlock on the
 * manager's sort and filter options and recolours the menu button.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class OptionMultiFilterHorse:MonoBehaviour {
	#region Varible
	/// <summary>
	/// Local y targets for dropDownObj: -320 slides the panel into view and 1500 moves it away.
	/// </summary>
	private const int POS_OF_SHOW = -320;
	private const int POS_OF_HIDE = 1500;

	public event Action onChanged;
	[SerializeField] private SortFilterManager sortFilterManager;
	[SerializeField] private GUIButton filterMenuButton;
	[SerializeField] private GameObject dropDownObj;
	[SerializeField] private GUIButton confirmButton;
	[SerializeField] GUIButton blurBackgroundButton;
	[SerializeField] UILabel lblTitleFilter;
	[SerializeField] UILabel lblUnitFilter;
	[SerializeField] UILabel lblNumberValue;
	
	[SerializeField] private UIGrid gridOfListFitler;
	private bool filterMenuPress = false;
	[SerializeField] string[] spriteNameButton;
	[HideInInspector] public List<FilterOptionButton> listOption =new List<FilterOptionButton>();
	/// <summary>
	/// Selection state captured when the panel opens, one entry per listOption index; empty means
	/// there is nothing to restore.
	/// </summary>
	List<bool> listOptionLastChoose = new List<bool>();
	private SortFilterEntity entity;
	#endregion
	#region Run Senenario
	void Start () {
		filterMenuButton.onClick = OnFilterMenuButtonPress;
		confirmButton.onClick = ConfirmFilter;
		blurBackgroundButton.onClick = PressBackgroundToHide;
		gridOfListFitler.Reposition();
	}
	/// <summary>
	/// Toggles on filterMenuPress, and PressBackgroundToHide reuses it to close. The grid is
	/// re-enabled and repositioned each time before the 0.5 s spring slide starts.
	/// </summary>
	void OnFilterMenuButtonPress(){
		gridOfListFitler.enabled = true;
		gridOfListFitler.Reposition();
		if(!filterMenuPress){
			iTween.MoveTo(dropDownObj,iTween.Hash("y",POS_OF_SHOW,"islocal",true,"time",0.5f,"looptype","none","easetype","spring"));
			SetFilterStatus(true);
		}else{
			iTween.MoveTo(dropDownObj,iTween.Hash("y",POS_OF_HIDE,"islocal",true,"time",0.5f,"looptype","none","easetype","spring"));
			SetFilterStatus(false);
		}
	}
	/// <summary>
	/// Opening resets the scroll view and records each option's IsSelected. Closing writes the
	/// recorded values back with ChangeOption, which relies on listOption still having as many
	/// entries as when it was recorded.
	/// </summary>
	void SetFilterStatus(bool value){
		blurBackgroundButton.gameObject.SetActive(value);
		filterMenuPress = value;
		if(value){
			UIScrollView scrollView = gridOfListFitler.transform.parent.GetComponent<UIScrollView>();
			scrollView.ResetPosition();
			listOptionLastChoose.Clear();
			for(int i=0;i<listOption.Count;i++){
				listOptionLastChoose.Add(listOption[i].IsSelected);
			}
		}else if(listOptionLastChoose.Count>0){
			for(int i=0;i<listOption.Count;i++){
				listOption[i].ChangeOption(listOptionLastChoose[i]);
			}
		}
		CheckBlockOption();
	}
	#endregion
	#region Public Function
	public SortFilterEntity Entity{get{return entity;}}
	public void SetNumberAfterFilter(int value){
		lblNumberValue.text = value.ToString();
	}
	public void SetTextFilter(string title,string unit){
		lblTitleFilter.text = title;
		lblUnitFilter.text = unit;
	}
	/// <summary>
	/// The uncheck-all option clears every other option when it is selected. If the user deselects
	/// it, it is turned straight back on. For any other option, the uncheck-all option is set on
	/// only when no option in the list is selected, which includes itself. Example: uncheck-all is
	/// on and the user picks option A, so TrueForAll is false and uncheck-all turns off.
	/// </summary>
	public void OnFilterChanged(FilterOptionButton button,bool isSelect){
		if(button.DataEntity.isUncheckAll){
			if(isSelect){
				foreach(FilterOptionButton option in listOption){
					if(option == button) continue;
					option.ChangeOption(false);
				}
			}else{
				button.ChangeOption(true);
			}
		}else{
			FilterOptionButton buttonAllCheck = listOption.Find (p=>p.DataEntity.isUncheckAll);
			if(buttonAllCheck!=null){
				buttonAllCheck.ChangeOption(listOption.TrueForAll(p=>!p.IsSelected));
			}
		}
		CheckBlockOption();
	}
	#endregion
	#region Own Function
	void CheckBlockOption(){
		Manager.sortOption.listOption.ForEach(p=>{p.CheckBlock();});
		Manager.filterOption.listOption.ForEach(p=>{p.CheckBlock();});
		CheckChangedDefault();
	}
	/// <summary>
	/// Uses sprite 0 whenever the first option is among the selected ones. Example: selected
	/// indices {0,2} give sprite 0, {1} gives sprite 1, and no selection also gives sprite 1.
	/// </summary>
	void CheckChangedDefault(){
		bool isDefault = GetIndexFilters().Contains(0);
		filterMenuButton.GetComponent<UISprite>().spriteName = spriteNameButton[isDefault?0:1];
	}
	/// <summary>
	/// Clearing the snapshot first makes the later SetFilterStatus(false) skip the restore, so the
	/// confirmed choices stay.
	/// </summary>
	void ConfirmFilter(){
		listOptionLastChoose.Clear();
		if(onChanged!=null) onChanged();
		PressBackgroundToHide();
	}
	void PressBackgroundToHide(){
		OnFilterMenuButtonPress();
		blurBackgroundButton.gameObject.SetActive(false);
	}
	#endregion
	#region Public
	public SortFilterManager Manager{get{return sortFilterManager;}}

	/// <summary>
	/// Destroys the old grid children and rebuilds listOption in filter_option order, so list
	/// indices match entity order.
	/// </summary>
	public void UpdateOption(SortFilterEntity entity){
		this.entity = entity;
		Utils.DestroyAllChilren(gridOfListFitler.transform);
		listOption.Clear();
		foreach(FilterOptionEntity option in entity.filter_option){
			listOption.Add(FilterOptionButton.CreateOption (gridOfListFitler.transform,option,this));
		}
		gridOfListFitler.Reposition();
		CheckChangedDefault();
	}

	/// <summary>
	/// Returns the FullKey of each selected option, in list order.
	/// </summary>
	public List<string> GetListFilter(){
		return listOption.Where(p=>p.IsSelected).Select(p=>p.DataEntity.FullKey).ToList();
	}
	public List<int> GetIndexFilters(){
		return listOption.Where(p=>p.IsSelected).Select(p=>listOption.IndexOf(p)).ToList();
	}
	#endregion
}
