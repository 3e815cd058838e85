/*
 * Detail popup for the facility selected in HomeManager. Display copies the selection into data,
 * fills name, level and icon, and decides which of the reserve, level-up, multi-level-up, edit and
 * item-compose buttons are shown and enabled. SetEnableButton applies a master switch on top of
 * those states, and cooking uses it to lock the buttons. The background size is picked by how many
 * optional buttons appear. For facility type 61, Update and UpdateCookingTime refresh the cooking
 * countdown each frame, and the level-up handlers set upgrade_times to tell the level-up popup
 * which entry to show.
 */
using UnityEngine;
using System.Collections.Generic;

public class UserHouseDetail : PopupBase
{
	/// <summary>
	/// Set only in Display with a selection; Update and the click handlers read it, so they rely on
	/// Display having run first.
	/// </summary>
	FacilityEntity data;

	//Data
	[SerializeField]
	private UISprite imgBackground;
	[SerializeField]
	private UITexture imgIcon;
	[SerializeField]
	private UILabel lblName;
	[SerializeField]
	private UILabel lblDesc;
	[SerializeField]
	private UILabel lblLevel;
	
	[SerializeField]
	private UILabel lblNotEnoughtBuilder;	//人数不足、予約不可

	[SerializeField]
	private GUIButton btnReserve;	
	[SerializeField]
	private GUIButton btnLevelUp;
	[SerializeField]
	private GUIButton btnLevelUpMulti;
	[SerializeField]
	private GUIButton btnEdit;
	[SerializeField]
	private GUIButton btnBack;
	
	[SerializeField]
	private HouseIconInfo houseIcon;

	[SerializeField]
	private Vector2[] backgroundSize;
	
	[SerializeField]
	private GUIButton btnItemCompose;

	[SerializeField]
	private GameObject cookingPanel;
	[SerializeField]
	private UILabel cookingTitle;
	[SerializeField]
	private UILabel cookingTime;
	[SerializeField]
	private GameObject effectListPanel;
	
	void OnEnable()
	{
		btnEdit.onClick = OnClickEdit;
		btnLevelUp.onClick = OnLevelUpClick;		
		btnLevelUpMulti.onClick = OnClickLevelupMulti;
		btnItemCompose.onClick = OnClickItemCompose;
		btnReserve.onClick = OnClickEnterReserve;
		btnBack.onClick = OnClickBack;
	}

	void Update()
	{
		//残り時間表示
		bool isCooking = data.facility_type == 61;
			
		// Only type 61 has cooking, and the countdown is refreshed only while its cooking list has
		// an entry.
		if(isCooking)
		{
			bool isHaveResult = data.itemCookingList.Count > 0;
			
			if(isHaveResult)
			{
				UpdateCookingTime();
			}
		}
	}

	public override float Display()
	{
		ScriptCameraPopup.Instance.AddToCamera(this.gameObject);
		
		// Without a selection the fields keep what they held and only the fade-in runs.
		if(HomeManager.Instance.selectedObject != null){
			base.Display();
			
			DragObject selectedObject = HomeManager.Instance.selectedObject;
			data = HomeManager.Instance.selectedObject.data;
			lblName.text = data.facility_name;			
			lblDesc.text = data.facility_comment.Replace("  " , string.Empty);
			lblLevel.text = data.facility_level+string.Empty;
			
			houseIcon.SetData(data);
			
			if(imgIcon != null){
				//施設のタイプから画像のパスを取得
				string strPath = "Textures/Farm/House/On/" + data.facility_type;
				
				// Monument facilities take their icon name from monumentIconDict instead of the
				// numeric type.
				if(FACILITY_TYPE.IsHouseMonument(data.facility_type))
				{
					strPath = "Textures/Farm/House/On/Monuments/" + FACILITY_TYPE.monumentIconDict[data.facility_type];
				}
				
				imgIcon.mainTexture = ResourcesManager.Load(strPath, true) as Texture;
				imgIcon.MakePixelPerfect();
			}
		
			btnReserve.SetEnable(data.reservable);
			Utils.ChangeWidgetColor(btnReserve.transform , data.reservable ? Color.white : Color.gray , false);
			
			bool isLeveUp = CanLevelUp();
			btnLevelUp.SetEnable(isLeveUp);
			Utils.ChangeWidgetColor(btnLevelUp.transform , CanLevelUp() ? Color.white : Color.gray , false);

			// The warning shows when builders are short or reserving is off. Its text is the
			// cannot-reserve label only when builders suffice and reserving is off. For example,
			// with enough builders and no reserving it shows cannot-reserve, while with too few
			// builders it shows not-enough-builders whatever reservable is.
			lblNotEnoughtBuilder.gameObject.SetActive(HomeManager.Instance.IsEnoughBuilber() == false || data.reservable == false);
			
			lblNotEnoughtBuilder.text = ((HomeManager.Instance.IsEnoughBuilber() && (data.reservable == false)) ? TextDefine.LABEL_FARM_CANT_RESERVE : TextDefine.LABEL_FARMER_NOT_ENOUGH);
			
			bool isEnableLevelUpMulti = false;
			bool isHaveLevelUpMulti = (data.multi_level_up != null) && (data.multi_level_up.Count > 0);
			btnLevelUpMulti.gameObject.SetActive(isHaveLevelUpMulti);
			
			if(isHaveLevelUpMulti)
			{
				// Only the first entry decides. Level 3 with 2 upgrades and level_max 5 gives 5 ≤
				// 5, so the button is enabled if builders suffice; with level_max 4 it is
				// disabled.
				isEnableLevelUpMulti = ((data.multi_level_up[0].facility_level + data.multi_level_up[0].upgrade_times) <= data.multi_level_up[0].level_max) && HomeManager.Instance.IsEnoughBuilber();
				btnLevelUpMulti.SetEnable(isEnableLevelUpMulti);
				
				Utils.ChangeWidgetColor(btnLevelUpMulti.transform , isEnableLevelUpMulti ? Color.white : Color.gray , false);
			}
			
			// Applies the enable states with the master switch on; for type 61 it is applied again
			// below with the switch off while cooking.
			SetEnableButton(true , isLeveUp , isEnableLevelUpMulti , data.reservable);
			
			//厨房なら料理ボタンを追加
			bool isHaveBtnItemCompose = data.facility_type == 61;
			
			if(isHaveBtnItemCompose)					//料理出来る
			{
				//料理ボタンの位置、レベルアップ複数ボタンは有無で調整
				if(isHaveLevelUpMulti)
				{
					btnItemCompose.transform.localPosition = new Vector3(0, -475, 0);	//レベルアップ複数あり
				}
				else
				{
					btnItemCompose.transform.localPosition = new Vector3(0, -355, 0);	//レベルアップ複数なし
				}
				
				btnItemCompose.gameObject.SetActive(true);
			
				// While cooking, the effect list is swapped for the cooking panel, and the edit,
				// level-up, multi-level-up and reserve buttons are all disabled.
				bool isCooking = selectedObject.IsCooking();				//料理中
				
				if(isCooking)												//料理中テキストを表示
				{
					cookingTitle.text = string.Format(TextDefine.TEXT_ITEM_COMPOSE_TITLE_COOKING , data.itemCookingList[0].title);
					UpdateCookingTime();
				}
				
				cookingPanel.SetActive(isCooking);
				effectListPanel.SetActive(!isCooking);
			
				SetEnableButton(!isCooking , isLeveUp , isEnableLevelUpMulti , data.reservable);
			}
			else
			{
				effectListPanel.SetActive(true);
				cookingPanel.SetActive(false);
				
				btnItemCompose.gameObject.SetActive(false);
			}

			//背景サイズ変更	-料理ボタンと複数UPボタンの有無で分ける
			int index = 0;
			
			if(isHaveLevelUpMulti && isHaveBtnItemCompose)
			{
				index = 2;
			}
			else if(isHaveLevelUpMulti || isHaveBtnItemCompose)
			{
				index = 1;
			}
			
			imgBackground.width = Mathf.FloorToInt(backgroundSize[index].x);
			imgBackground.height = Mathf.FloorToInt(backgroundSize[index].y);
			
			DisplayEffect(CloneFacility(data.listEffects) , true , true);
		}
		
		twAlpha.from = 0;
		twAlpha.to = 1;
		twAlpha.duration = delayTime;
		twAlpha.onFinished.Clear();
		twAlpha.ResetToBeginning();
		twAlpha.Play();
		
		return delayTime;
	}
	
	/// <summary>
	/// isEnable gates all four buttons; level up, multi level up and reserve each also need their
	/// own flag.
	/// </summary>
	void SetEnableButton(bool isEnable , bool canLevelUp , bool canLevelUpMulti , bool canReservable)
	{
		btnEdit.SetEnable(isEnable);
		btnLevelUp.SetEnable(isEnable && canLevelUp);
		btnLevelUpMulti.SetEnable(isEnable && canLevelUpMulti);
		btnReserve.SetEnable(isEnable && canReservable);
	}

	public override float Hide()
	{
		twAlpha.from = 1;
		twAlpha.to = 0;
		twAlpha.duration = delayTime;
		twAlpha.onFinished.Add(new EventDelegate(delegate {		
			ScriptCameraPopup.Instance.BlurOff();		
			base.Hide();		 
		}));
		twAlpha.ResetToBeginning();
		twAlpha.Play();
		
		return delayTime;
	}

	void OnLevelUpClick()
	{
		// -1 tells the level-up popup to show this facility's own data rather than an entry of
		// multi_level_up.
		data.upgrade_times = -1;
		HomeGUIManager.Instance.ChangeToState(FARM_GUI_STATE.UserHouseLevelUp);
	}
	
	void OnClickLevelupMulti()
	{
		// Points the level-up popup at the last multi_level_up entry: with 3 entries it sets 2.
		data.upgrade_times = data.multi_level_up.Count - 1;
		HomeGUIManager.Instance.ChangeToState(FARM_GUI_STATE.UserHouseLevelUp);
	}
	
	void OnClickItemCompose()
	{
		ModuleHandler.API.Farm.GetItemComposeList(HomeManager.Instance.selectedObject.data.id, OnLoadItemComposeData);	//料理リスト取得
	}

	void OnLoadItemComposeData(string errorCode, string errorMessage, List<ItemComposeRecipeEntity> data)
	{
		// On an error code or null data nothing happens, so this popup stays as it is.
		if(string.IsNullOrEmpty(errorCode) && data != null)
		{
			HomeManager.Instance.itemComposeRecipeList = data;
			
			HomeGUIManager.Instance.ChangeToState(FARM_GUI_STATE.ItemComposeList);
		}
	}
	
	void OnClickEdit()
	{
		HomeManager.Instance.StartEdit();
	}
	
	void OnClickEnterReserve()
	{
		if(data.reservable == true)
		{
			HomeManager.Instance.EnterReserve();
		}
	}
	
	bool CanLevelUp()
	{
		// All three must hold: upgradable, below level_max, and enough builders.
		if(data.upgradable == false)
		{
			return false;
		}
		
		if(data.level_max <= data.facility_level)
		{
			return false;
		}
		
		if(HomeManager.Instance.IsEnoughBuilber() == false)
		{
			return false;
		}
		
		return true;
	}

	private void UpdateCookingTime()
	{
		int countDown = data.itemCookingList[0].CountdownTime();
			
		if(countDown > 0)
		{
			cookingTime.text = string.Format(TextDefine.TEXT_ITEM_COMPOSE_TIME_PROCESS , Utils.ConvertTimeToString(data.itemCookingList[0].CountdownTime(), "ffee00"));
		}
		else
		{
			cookingTime.text = TextDefine.TEXT_ITEM_COMPOSE_CAN_HAVEST;
		}
	}
}
