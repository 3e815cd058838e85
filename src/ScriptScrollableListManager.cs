/*
 * Runs a drop-down picker on an NGUI scroll view whose centre-on-child component chooses the row.
 * OnClick opens the list, and dragging focuses the row nearest the centre. When centring finishes,
 * ListTurnOff shows that row on the closed button and OnSelectValue receives its value; a later
 * tap outside a drag also closes the list. Rows are built from track entities, and SetCurrentValue
 * or its coroutine form preselects a row by opening, centring and closing the list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ScriptScrollableListManager : MonoBehaviour {
	
	public UIScrollView scrollView;
	public UISprite buttonImage;
	public UILabel optionLabel;
	public UISprite optionImage;
	public UISprite backGround;
	public UIGrid grid;
	
	/// <summary>
	/// Current choice: centring updates index and value, and ListTurnOff and SetCurrentValue update
	/// the object.
	/// </summary>
	public int selectedIndex = 0;
	public int selectedValue = 0;
	public GameObject selectedObject = null;
	
	public UIButton button;
	
	public Transform ListItemPrefab;
	
	private int centeringIndex = 0;
	
	private bool isActive = true;
	
	// target
	private ScriptScrollableListItem target;
	
	/// <summary>
	/// timer is the time before which finished centring is ignored. touchCounter lets the first tap
	/// after opening pass without closing the list.
	/// </summary>
	private float timer = 0;
	private bool isOpening;
	private int touchCounter = 0;
	
	// Delegate
	public delegate void DelegateSelectValue(int selectValue);			
	public DelegateSelectValue OnSelectValue;
	
	public delegate void OnStateChange();
	public OnStateChange DelegateOpen;
	public OnStateChange DelegateClose;

	/// <summary>
	/// When true, finished centring does not close the list (a row click does, through
	/// OnItemClick), and ListTurnOff skips the GetOptionString label.
	/// </summary>
	public bool isClickToConfirm = false;
	
	public bool showFocused = true;
		
	// Use this for initialization
	void Start () {
		scrollView.onDragging = OnDragging;
		grid.gameObject.SetActive(true);
		FingerGestures.OnTap += OnTapGesture;
		foreach(ScriptScrollableListItem item in grid.GetComponentsInChildren<ScriptScrollableListItem>()){
			item.Click = OnItemClick;
		}
		
		Invoke("LateStart", 0.01f);
	}
	
	void OnDestroy(){
		FingerGestures.OnTap -= OnTapGesture;
	}
		
	/// <summary>
	/// Activates the grid while the centring callbacks are hooked, hides it again, then closes on
	/// the row at selectedIndex so the button shows that choice.
	/// </summary>
	void LateStart(){
		isActive = true;
		grid.gameObject.SetActive(true);
		scrollView.centerOnChild.onFinished = OnFinishedCenterOnChild;
		scrollView.centerOnChild.onCenter = OnCenterOnChild;
		grid.gameObject.SetActive(false);
		ListTurnOff(grid.GetChild (selectedIndex).GetComponent<ScriptScrollableListItem>());
	}
	
	int GetCenteredChildIndex()
	{
		// Turns the panel's scroll offset into a row index: offset y -160 with 80-unit cells gives
		// 2. The result is then clamped to the child range.
		int index = Mathf.RoundToInt(-scrollView.GetComponent<UIPanel>().clipOffset.y / grid.cellHeight);
		
		if(index < 0) index = 0;
		if(index >= grid.transform.childCount) index = grid.transform.childCount - 1;
		
		return index;
	}
	
	void OnDragging()
	{
		if(centeringIndex != GetCenteredChildIndex())
		{
			centeringIndex = GetCenteredChildIndex();
		}
		// Only the centred row is focused; every other row is unfocused.
		if(showFocused)
			foreach(Transform child in grid.transform)
				if(child.GetSiblingIndex() == centeringIndex)
				child.GetComponent<ScriptScrollableListItem>().FocusOn();
			else
				child.GetComponent<ScriptScrollableListItem>().FocusOff();
		
	}
	
	/// <summary>
	/// Hides the button image and label, shows the background and grid, and disables the button
	/// until ListTurnOff.
	/// </summary>
	public void ListTurnOn() {
		isOpening = true;
		if(DelegateOpen != null)
			DelegateOpen();
		buttonImage.enabled = false;
		optionLabel.text = string.Empty;
		backGround.enabled = true;
		grid.gameObject.SetActive(true);
		button.enabled = false;
		OnDragging();
		
		if(optionImage != null)
			optionImage.spriteName = string.Empty;
	}
	
	/// <summary>
	/// Resets the tap counter, copies the chosen row's text and sprite onto the closed button and
	/// fires DelegateClose.
	/// </summary>
	public void ListTurnOff(ScriptScrollableListItem selectedItem) {
		isOpening = false;
		touchCounter = 0;
		if(!isClickToConfirm)
			optionLabel.text = selectedItem.GetOptionString();
		
		if(optionLabel != null && selectedItem != null && selectedItem.optionText != null)
			optionLabel.text = selectedItem.optionText.text;
		if(optionImage != null && selectedItem != null && selectedItem.optionImage != null)
			optionImage.spriteName = selectedItem.optionImage.spriteName;
		
		selectedObject = selectedItem.gameObject;
		if(DelegateClose != null)
			DelegateClose();
		buttonImage.enabled = true;
		backGround.enabled = false;
		grid.gameObject.SetActive(false);
		button.enabled = true;
		
		if(selectedItem.GetComponent<ScriptBattleTrackValue>() != null) {
			optionImage.spriteName = selectedItem.optionImage.spriteName;
			optionLabel.text = selectedItem.optionText.text;	
		}
		
		
	}
	
	/// <summary>
	/// Records the row being centred; target is the row a tap-close or finished centring selects.
	/// </summary>
	void OnCenterOnChild(GameObject target) {
		selectedValue = target.GetComponent<ScriptScrollableListItem>().value;
		selectedIndex = target.transform.GetSiblingIndex();
		this.target = target.GetComponent<ScriptScrollableListItem>();
	}
	
	void OnFinishedCenterOnChild() {
		// Centring that finishes within 0.2 s of OnClick opening the list is ignored.
		if(timer < Time.realtimeSinceStartup) {	
			if(!isClickToConfirm)
				ListTurnOff(target);
			if(isActive && OnSelectValue != null)
				OnSelectValue(selectedValue);
		}
	}
	
	public void OnClick() {
		timer = Time.realtimeSinceStartup + 0.2f;
		Debug.Log("been there too");
		ListTurnOn();
	}
	
	void OnTapGesture(Vector2 fingerPos)
	{
		// The first tap after opening is only counted. A later tap that is not part of a drag
		// closes the list on the last centred row.
		if(touchCounter == 0 && isOpening)
		{
			touchCounter ++;
			return;
		}
		
		if(!scrollView.isDragging && isOpening)
		{
			ListTurnOff(target);
			touchCounter = 0;
		}
	}
	
	public void AddTrackListItem(BattleTrackValueEntity entity, string spriteName) {
		Transform temp = Instantiate(ListItemPrefab) as Transform;
		
		if(temp.GetComponent<ScriptBattleTrackValue>() != null) {
			temp.GetComponent<ScriptBattleTrackValue>().AddValue(entity, spriteName);
		}
		
		temp.transform.parent = grid.transform;
		
		temp.localScale = Vector3.one;
		
		temp.name = spriteName;
		
		temp.GetComponent<ScriptScrollableListItem>().Click = OnItemClick;
		
	}
	
	public void AddTrackListItem(List<BattleTrackValueEntity> list) {
		// DestroyImmediate removes the child at once, so childCount drops and the loop ends.
		while(grid.transform.childCount != 0) 
			DestroyImmediate(grid.GetChild (0).gameObject); 
		
		foreach(BattleTrackValueEntity entity in list) {
			Transform temp = Instantiate(ListItemPrefab) as Transform;
		
			string spriteName = string.Empty;
			string markRaceName = string.Empty;
			
			if (entity.raceType == 1) {
				markRaceName = Define.RaceTypeMarkString.grass;
			}else if (entity.raceType == 2) {
				markRaceName = Define.RaceTypeMarkString.dirt;
			}
			
			// Joins course index, the grass or dirt mark (empty for other types) and distance;
			// index 3, type 2 and distance 1800 give 3, the dirt mark, then 1800.
			spriteName = entity.raceCourseIndex + markRaceName + entity.race_distance;
			
			if(temp.GetComponent<ScriptBattleTrackValue>() != null) {
				temp.GetComponent<ScriptBattleTrackValue>().AddValue(entity, spriteName);
			}
			
			temp.transform.parent = grid.transform;
			
			temp.localScale = Vector3.one;
			
			temp.name = spriteName;
			
			temp.GetComponent<ScriptScrollableListItem>().Click = OnItemClick;
		}
		
		grid.Reposition();
		
		SetCurrentValue(0);
		
	}
	
	public void SetCurrentValue(int index) {
		// An index past the last child selects the first child, as the fallback branch below does.
		selectedIndex = index < grid.transform.childCount ? index : 0;
		selectedValue = grid.transform.GetChild(selectedIndex).GetComponent<ScriptScrollableListItem>().value;
		selectedObject = grid.transform.GetChild(selectedIndex).gameObject;
		// The list is opened so the grid is active while CenterOn runs, then closed on the same
		// row to show it on the button.
		if(index < grid.transform.childCount) {
			ListTurnOn();
			scrollView.centerOnChild.CenterOn(grid.transform.GetChild(index));
			ListTurnOff(grid.transform.GetChild(index).GetComponent<ScriptScrollableListItem>());
		}
		else {
			ListTurnOn();
			scrollView.centerOnChild.CenterOn(grid.transform.GetChild(0));
			ListTurnOff(grid.transform.GetChild(0).GetComponent<ScriptScrollableListItem>());
		}
	}
	
	public void SetCurrentValueWithoutActivate(int index) {
		StartCoroutine(CorountineSetValue(index));
	}
	
	public void OnItemClick(ScriptScrollableListItem value) {
			if(isClickToConfirm)
				ListTurnOff(value);
	}
	
	/// <summary>
	/// Waits frame by frame until centerOnChild exists. Empty callbacks stand in during the
	/// CenterOn call and the real ones are reattached after it. The list closes only once the 0.2 s
	/// guard from OnClick has passed.
	/// </summary>
	IEnumerator CorountineSetValue(int index) {
		while(scrollView.centerOnChild == null) {
			yield return new WaitForEndOfFrame(); 
		}
#region
		if(scrollView.centerOnChild != null) {
		scrollView.centerOnChild.onCenter = (a) =>{};
		scrollView.centerOnChild.onFinished = () =>{};
		
		if(index < grid.transform.childCount) {
			ListTurnOn();
			scrollView.centerOnChild.CenterOn(grid.transform.GetChild(index));
			scrollView.centerOnChild.onFinished = OnFinishedCenterOnChild;
			scrollView.centerOnChild.onCenter = OnCenterOnChild;
			if (timer < Time.realtimeSinceStartup) {
				ListTurnOff(grid.transform.GetChild(index).GetComponent<ScriptScrollableListItem>());
			}
		} else {
			Debug.Log ("Option index not exsit'");
			ListTurnOn();
			scrollView.centerOnChild.CenterOn(grid.transform.GetChild(0));
			scrollView.centerOnChild.onFinished = OnFinishedCenterOnChild;
			scrollView.centerOnChild.onCenter = OnCenterOnChild;
			if (timer < Time.realtimeSinceStartup) {
				ListTurnOff(grid.transform.GetChild(0).GetComponent<ScriptScrollableListItem>());
			}
		}
	}
#endregion
	}
	
	/// <summary>
	/// Each closes the list on a row and then sets the button's enabled state; Disable with no
	/// argument uses selectedIndex.
	/// </summary>
	public void Enable() {
		ListTurnOff(grid.transform.GetChild(selectedIndex).GetComponent<ScriptScrollableListItem>());
		button.isEnabled = true;
	}
	
	public void Disable() {
		Disable(selectedIndex);
	}
	
	public void Disable(int option) {
		ListTurnOff(grid.transform.GetChild(option).GetComponent<ScriptScrollableListItem>());
		button.isEnabled = false;
	}

}
