/*
 * Edits the family name and its placement, an index of 0, 1 or 2 chosen from a three-entry
 * dropdown built in Start. ShowInfo loads crown_position and crown_name from ProfileManager's user
 * entity into index, the label and the input. OnClickOk checks the length, sends the name and
 * index, and then confirms the returned confirm_key. The editor closes through ProfileManager only
 * after a confirmed change.
 */
using UnityEngine;
using System.Collections.Generic;

public class ProfileEditFamilyName : MonoBehaviour {
	[SerializeField]private UIInput faimyName;
	[SerializeField]private UILabel prosition;
	[SerializeField]private UIButton btnOk;
	[SerializeField]private UILabel lblSelect;
	[SerializeField]private UIGrid uigname;
	[SerializeField]private UIScrollView sllview;
	private SelectName[] sltName;
	public static ProfileEditFamilyName Instance;
	public int index;
	List<ItemSelect> itSelect = new List<ItemSelect>();

	// Use this for initialization
	void Start () {
		Instance = this;
		sllview.gameObject.SetActive (false);
		 Instance = this;
		// Each option becomes an itemSelect prefab, kept in itSelect and given its array position
		// as its index.
		sltName = new SelectName[3];
		sltName [0] = new SelectName ("位置を特定しない", false);
		sltName [1] = new SelectName ("前につける", false);
		sltName [2] = new SelectName ("後ろにつける", false);
		for (int i = 0; i < sltName.Length; i++) {
			CreateName(uigname.transform,sltName[i],i);
			uigname.repositionNow =true;
			
		}
		
	}

	public UILabel getName {
		get {
			return lblSelect;
		}
	}
	public UIScrollView getSrollView {
		get {
			return sllview;
		}
	}
	
	public void ShowInfo () {
		index = ProfileManager.Instance.getUserEntity.userStatus.crown_position;
		SetIndex (index);
		faimyName.value = ProfileManager.Instance.getUserEntity.userStatus.crown_name;
		sllview.gameObject.SetActive (false);
	}
	
	/// <summary>
	/// Only updates the label, because the parameter hides the index field; callers must set that
	/// field themselves, as ShowInfo does. Any value other than 0 or 1 reads as after.
	/// </summary>
	public void SetIndex (int index) {
		if (index == 0) {
			lblSelect.text = TextDefine.TEXT_NONE_POSITION;
		} else if (index == 1) {
			lblSelect.text = TextDefine.TEXT_BEFORE_POSITION;
		
		} else {
			lblSelect.text = TextDefine.TEXT_AFTER_POSITION;
		}
	}

	// Update is called once per frame
	void Update () {
	
	}

	public void OnClickOk () {
		string content = string.Empty;
		// The 2 to 6 character rule applies only when a position is chosen. With index 0 a name of
		// any length, even empty, is sent; with index 1, a one-letter name stops here.
		if (faimyName.value.Length < 2 ||  faimyName.value.Length > 6) {
			if(index != 0){
				content = TextDefine.MESSAGE_MAX_TEXT_2.Replace("2","2");
				content = content.Replace("8", "6");
				MessageBoxCommon.Instance.Show (MessageBoxCommon.MessageType.YES, content);
				return;
			}
		} 
		ModuleHandler.API.User.RequestChangeFamilyNamePosition(faimyName.value, index, OnReciveCallback);

	}

	private void OnReciveCallback(string errorCode, string messgeCode, DataRow data){
		if (string.IsNullOrEmpty (errorCode)) {
			UserEntity user_entity = (UserEntity)data;			
			ConfirmAction(user_entity.userStatus.confirm_key);
		} 
	}

	private void ConfirmAction (string confirm_key) {
		ModuleHandler.API.Horse.ConfirmAction (confirm_key, ConfirmActionInfo);
	}
	
	private void ConfirmActionInfo (string errorCode, string errorMessage, DataRow data) {
		if (string.IsNullOrEmpty (errorCode)) {
			ProfileManager.Instance.OnClickCloseEditFamily();
		} else {
			Debug.Log("Error : " + errorCode);
		}
	}
	/// <summary>
	/// Marks the entry whose name equals the label text, matched by string comparison.
	/// </summary>
	public void ShowDropDowList(){
		sllview.gameObject.SetActive (true);
		for (int i = 0; i < itSelect.Count; i++) {
			if(lblSelect.text == itSelect[i].Sname.name){
				itSelect[i].getSelected.gameObject.SetActive(true);
			}else{
				itSelect[i].getSelected.gameObject.SetActive(false);
			}
		}
	}
	public void CreateName(Transform panel,SelectName nameBase,int index){
		GameObject go = (GameObject)Instantiate (ResourcesManager.Load ("Prefabs/Profile/itemSelect", true));
		go.transform.parent = panel;
		go.transform.localPosition = new Vector3 (0, 0, -1);
		go.transform.localScale = Vector3.one;
		ItemSelect comp = go.GetComponent<ItemSelect>(  );
		comp.SetData (nameBase,index);
		itSelect.Add (comp);
		
	}
}
