/*
 * Builds and drives one entry of a sort-option list. CreateOption instantiates the prefab and
 * calls SetOption, which binds the entity and the owning OptionSortHorse; both presses and
 * CheckBlock rely on that binding. A press highlights this entry and asks the manager to disable
 * the others.
 */
using UnityEngine;
public class SortOptionButton : GUIButton {
	const int INDEX_LABEL_TITLE = 1;
	[SerializeField]
	private UILabel lbTitle;
	[SerializeField]
	private GameObject backgroundOnChoose;
	
	private FilterOptionEntity data;
	private OptionSortHorse sortManager;
	private bool _isBlock = false;
	public bool IsBlocked {
		get {
			return _isBlock;
		}
	}
	public FilterOptionEntity DataEntity {
		get {
			return data;
		}
	}
	public override void OnButtonPress ()
	{
		// Blocked entries ignore presses, so the selection stays where it was.
		if (_isBlock)
			return;
		
		SetBackgroundActive(true);
		
		sortManager.DisableOtherButton(GetComponent<SortOptionButton>());
	}
	
	public void SetBackgroundActive(bool isActive){
		if(backgroundOnChoose != null){
			backgroundOnChoose.SetActive(isActive);
		}
	}
	public void CheckBlock(){
		System.Collections.Generic.List<string> listFilter = sortManager.Manager.filterOption.GetListFilter();
		// Blocked when any key in optionLockedBy is in the active filter list; Find returns null
		// when none match.
		_isBlock =  !(data.optionLockedBy.Find(p=>listFilter.Contains(p))==null);
		Utils.ChangeWidgetColor (lbTitle.transform, _isBlock?Color.gray:Color.white,false);
		
		if(_isBlock&&sortManager.CurrentSort==data){
			// Takes the first unblocked entry in list order; if every entry is blocked, the
			// selection is left unchanged.
			SortOptionButton newDefaultFilter = sortManager.listOption.Find(p=>p.IsBlocked==false);
			if(newDefaultFilter!=null){
				sortManager.ChangeSelection(newDefaultFilter);
			}
		}
		
	}
	public void SetOption(FilterOptionEntity data,OptionSortHorse sortManager){
		this.sortManager = sortManager;
		this.data = data;
		lbTitle.text = data.displayName;
		gameObject.name = data.keyName;
	}
	
	public static SortOptionButton CreateOption(Transform parent,FilterOptionEntity data,OptionSortHorse sortManager){
	    GameObject itemGO = Instantiate(ResourcesManager.Load("Prefabs/ListHorse/SortContentItem", true)) as GameObject;
        itemGO.transform.parent = parent;
		// Resets the local position and scale after reparenting, so the item sits at the parent's
		// origin at unit size.
		itemGO.transform.localPosition = Vector3.zero;
		itemGO.transform.localScale = Vector3.one;
		SortOptionButton optionBtn = itemGO.GetComponent<SortOptionButton>();
		optionBtn.SetOption(data,sortManager);
		// Only the default option starts highlighted.
		if(data.isDefault){
			optionBtn.SetBackgroundActive(true);
		}
		return optionBtn;
	}
}
