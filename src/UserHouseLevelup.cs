/*
 * Level-up confirmation popup for the facility selected in HomeManager. Display shows the
 * selection's own data, or the multi_level_up entry at the index set in upgrade_times by the
 * detail popup, and then resets that index to -1. The cost area is filled for money or for charge
 * points. The level-up button asks HomeManager to level up by a count taken from the shown data.
 */
using UnityEngine;

[System.Serializable]
public class UserHouseLevelup : PopupBase
{
	FacilityEntity data;
	
	[SerializeField]
	private GUIButton btnLevelUp;
	[SerializeField]
	private GUIButton btnBack;
	
	[SerializeField]
	private UITexture imgIcon;
	[SerializeField]
	private UILabel lblName;
	[SerializeField]
	private UILabel lblDesc;
	[SerializeField]
	private UILabel lblLevel;
	[SerializeField]
	private UILabel lblTitleHaveMoneyValue;
	[SerializeField]
	private UILabel lblHaveMoneyValue;
	[SerializeField]
	private UILabel lblTitlePriceValue;
	[SerializeField]
	private UILabel lblPriceValue;
	
	[SerializeField]
	private GameObject PanelTitleTime;
	[SerializeField]
	private UILabel lblTimeValue;
	
	[SerializeField]
	private HouseIconInfo houseIcon;

	[SerializeField]
	private UILabel lblTextTutorial;

	void OnEnable()
	{
		btnLevelUp.onClick = OnClickLevelUp;
		btnBack.onClick = OnClickBack;
	}

	public override float Display()
	{
		if( HomeManager.Instance.selectedObject != null)
		{
			ScriptCameraPopup.Instance.AddToCamera(this.gameObject);
			base.Display();
			data = HomeManager.Instance.selectedObject.data;
			
			// The index is used once: resetting it to -1 on the selection means a later plain
			// display shows the facility's own data.
			if(data.upgrade_times >= 0)
			{
				data = HomeManager.Instance.selectedObject.data.multi_level_up[data.upgrade_times];
				HomeManager.Instance.selectedObject.data.upgrade_times = -1;
			}
			
			lblName.text = data.facility_name;			
			lblDesc.text = data.facility_comment.Replace("  " , string.Empty);
			lblLevel.text = data.facility_level+string.Empty;
			
			houseIcon.SetData(data);
			
			if(imgIcon != null){
				string strPath = "Textures/Farm/House/On/" + data.facility_type; 
				imgIcon.mainTexture = ResourcesManager.Load(strPath, true) as Texture;
				imgIcon.MakePixelPerfect();
			}
			
			RemoveOutGridView(PanelTitleTime);
			DisplayEffect(data.listEffects , true , false);
			
			// Both blocks can run. If the data uses money and also has charge_point above 0, the
			// charge-point texts written second remain, and the time panel is hidden.
			if( data.IsUseMoney )
			{
				lblTextTutorial.text = TextDefine.LABEL_TUTORIAL_LEVEL_YEN;
				lblTitleHaveMoneyValue.text = TextDefine.LABEL_YOU_HAVE_YEN;
				lblTitlePriceValue.text = TextDefine.LABEL_COST_UPGRADE_YEN;				
				lblHaveMoneyValue.text = DataManager.loginUserInfo.UserMoney + Define.CURRENTCY;
				lblPriceValue.text = data.money;
				PanelTitleTime.SetActive(true);
				lblTimeValue.text = Utils.ConvertTimeToString((int)data.required_time, "2d5677");
			}
			
			if( data.charge_point > 0 )
			{
				lblTextTutorial.text = TextDefine.LABEL_TUTORIAL_LEVEL_COIN;
				lblTitleHaveMoneyValue.text = TextDefine.LABEL_YOU_HAVE_COIN;
				lblTitlePriceValue.text = TextDefine.LABEL_COST_UPGRADE_COIN;
				lblHaveMoneyValue.text = DataManager.loginUserInfo.UserChargePoint + Define.CHARGE_POINT;
				lblPriceValue.text = data.charge_point + Define.CHARGE_POINT;
				PanelTitleTime.SetActive(false);
				lblTimeValue.text = Utils.ConvertTimeToString((int)data.required_time, "2d5677");
			}
			
			// Puts the time panel back into the grid before sorting, whether it was set active or
			// not.
			InsertToGridView(PanelTitleTime);
			SortGridEffect();
		}
		
		twAlpha.from = 0;
		twAlpha.to = 1;
		twAlpha.duration = delayTime;
		twAlpha.onFinished.Clear();
		twAlpha.ResetToBeginning();
		twAlpha.Play();
		
		return delayTime;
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
	
	void OnClickLevelUp()
	{
		// A shown upgrade_times of 0 or more is passed as the count; a negative value levels up
		// once.
		HomeManager.Instance.LevelUp(data.upgrade_times >= 0 ? data.upgrade_times : 1);
	}
}
