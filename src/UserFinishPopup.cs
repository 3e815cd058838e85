/*
 * Shows the finish-now popup for the facility selected in HomeManager. Display fills the labels
 * from that facility and asks the farm API for its price, and OnGetPrice fills the price label
 * when the reply arrives. Update re-reads the selected object each frame to enable the finish
 * button and to show either the remaining time or a completion label. OnConfirmFinish picks one of
 * three HomeManager confirmations from the facility's state.
 */
using UnityEngine;

[System.Serializable]
public class UserFinishPopup : PopupBase
{
	FacilityEntity data;
	
	[SerializeField]
	private GUIButton btnFinish;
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
	private UILabel lblHaveCoinValue;
	[SerializeField]
	private UILabel lblPriceValue;
	[SerializeField]
	private HouseIconInfo houseIcon;

	[SerializeField]
	private GameObject panelTime;
	[SerializeField]
	private UILabel lblTimeValue;
	
	private float lastUpdate = 0;

	void OnEnable()
	{
		btnFinish.onClick = OnConfirmFinish;
		btnBack.onClick = OnClickBack;
	}

	void Update()
	{
		// The finish button is enabled only while the selected facility still has time left; with
		// no selection it is disabled.
		if(HomeManager.Instance.selectedObject != null && HomeManager.Instance.selectedObject.data.time_remain > 0)
		{
			btnFinish.SetEnable(true);
		}else{
			btnFinish.SetEnable(false);
		}
		
		if(HomeManager.Instance.selectedObject != null)
		{
			if(HomeManager.Instance.selectedObject.data.time_remain > 0 && (Time.time - lastUpdate > 1))
			{
				lblTimeValue.text = Utils.ConvertTimeToString((int)HomeManager.Instance.selectedObject.data.time_remain, "2d5677");
			}else if(HomeManager.Instance.selectedObject.data.time_remain <= 0)
			{
				// With no time left, level 0 shows one completion label and any higher level shows
				// the other.
				if(HomeManager.Instance.selectedObject.data.facility_level == 0)
				{
					lblTimeValue.text = "建築完了";
				}else{
					lblTimeValue.text = "レベルアップ完了";		
				}
			}	
		}
	}

	public override float Display()
	{
		ScriptCameraPopup.Instance.AddToCamera(this.gameObject);
		base.Display();
		data = HomeManager.Instance.selectedObject.data;
		lblName.text = data.facility_name;			
		lblDesc.text = data.facility_comment.Replace("  " , string.Empty);
		lblLevel.text = data.facility_level.ToString();
		
		houseIcon.SetData(data);
		
		if(imgIcon != null){
			string strPath = "Textures/Farm/House/On/" + data.facility_type; 
			imgIcon.mainTexture = ResourcesManager.Load(strPath, true) as Texture;
			imgIcon.MakePixelPerfect();
		}

		// panelTime is taken out of the grid before DisplayEffect fills it and inserted again
		// afterwards, before SortGridEffect runs.
		RemoveOutGridView(panelTime);
		DisplayEffect(data.listEffects , true , false);
		// The request is asynchronous; until OnGetPrice runs, the price label stays empty from the
		// assignment below.
		ModuleHandler.API.Farm.GetPriceInfo(data.id, OnGetPrice);
		InsertToGridView(panelTime);
		
		SortGridEffect();	
		
		string strUnit = DataManager.loginUserInfo.userStatus.point_unit;
		lblHaveCoinValue.text = Utils.ConvertMoney(DataManager.loginUserInfo.UserChargePoint) + strUnit;
		lblPriceValue.text = string.Empty; 
		lblTimeValue.text = Utils.ConvertTimeToString((int)data.time_remain, "2d5677");		
		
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
		// The callback runs when the fade-out ends, so the blur is turned off and the base hide
		// runs only after the popup has faded. Display clears these callbacks before fading in.
		twAlpha.onFinished.Add(new EventDelegate(delegate {		
			ScriptCameraPopup.Instance.BlurOff();		
			base.Hide();		 
		}));
		twAlpha.ResetToBeginning();
		twAlpha.Play();
		
		return delayTime;
	}

	private void OnConfirmFinish()
	{
		if(HomeManager.Instance.selectedObject == null)
		{
			return;
		}

		FacilityEntity data = HomeManager.Instance.selectedObject.data;
		if(data == null) 
		{
			return;
		}
		
		// A time_remain of exactly 0 still passes this check.
		if(data.time_remain < 0)
		{
			return;
		}

		// Building is checked before restoring, and anything else is treated as a level-up.
		if(data.IsBuilding())
		{
			HomeManager.Instance.ConfirmAutoFinish();
		}
		else if(data.IsRestoring())
		{
			HomeManager.Instance.ConfirmAutoReserve();
		}
		else
		{
			HomeManager.Instance.ConfirmAutoFinishLevelUp();
		}
	}

	void OnGetPrice(string errCode, string errMessage, DataRow pData)
	{
		if(pData != null)
		{
			// The response replaces data, so later reads of this field see the priced entity
			// rather than the selected object's data.
			data = (FacilityEntity)pData;
			DisplayPrice(data.charge_point , DataManager.loginUserInfo.userStatus.point_unit);
			string strUnit = DataManager.loginUserInfo.userStatus.point_unit;
			lblPriceValue.text = Utils.ConvertMoney(data.charge_point) + strUnit;
		}
	}
}
