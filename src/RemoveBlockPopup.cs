/*
 * Shows the selected farm object for removal: its name, comment, level, icon, the user's charge
 * points and the removal cost. The remove button hands the facility to HomeManager.RemoveBlock,
 * and the back button returns to the previous GUI state. Display copies
 * HomeManager.selectedObject.data into data, and the remove button uses that field later.
 */
using UnityEngine;

public class RemoveBlockPopup : PopupBase
{
	/// <summary>
	/// Facility captured at Display. OnClickRemove passes this one even if the selection changes
	/// afterwards.
	/// </summary>
	private FacilityEntity data;
	[SerializeField] private GUIButton btnRemove;
	[SerializeField] private GUIButton btnBackButton;
	
	[SerializeField] private UITexture imgIcon;
	[SerializeField] private UILabel lblName;
	[SerializeField] private UILabel lblDesc;
	[SerializeField] private UILabel lblLevel;
	[SerializeField] private UILabel lblTitleHaveMoneyValue;
	[SerializeField] private UILabel lblHaveCoinValue;
	[SerializeField] private UILabel lblTitlePriceValue;
	[SerializeField] private UILabel lblPriceValue;
	
	private void OnEnable()
	{
		btnRemove.onClick = OnClickRemove;
		// The back button calls BackToBefore directly, not the base OnClickBack.
		btnBackButton.onClick = OnBackButton;
	}
	
	public override float Display ()
	{
		ScriptCameraPopup.Instance.AddToCamera(this.gameObject);
		
		// Without a selected object the labels keep their earlier text and base.Display does not
		// run, but the fade-in still plays.
		if (HomeManager.Instance.selectedObject != null)
		{
			base.Display ();
			
			//Get data
			data = HomeManager.Instance.selectedObject.data;
			
			//Display data
			lblName.text = data.facility_name;
			// Removes each double space from the comment text, while single spaces remain.
			lblDesc.text = data.facility_comment.Replace("  ", string.Empty);
			// Appending an empty string turns the level into text.
			lblLevel.text = data.facility_level + string.Empty;
			
			if (imgIcon != null)
			{
				// The icon comes from the On folder, keyed by the facility type.
				string texturePath = "Textures/Farm/House/On/" + data.facility_type;
				imgIcon.mainTexture = ResourcesManager.Load(texturePath) as Texture;
				imgIcon.MakePixelPerfect();
			}
			lblTitleHaveMoneyValue.text = TextDefine.LABEL_YOU_HAVE_COIN;
			lblTitlePriceValue.text = TextDefine.LABEL_COST_UPGRADE_COIN;
			// Both amounts go through Utils.ConvertMoney and get the Define.CHARGE_POINT suffix,
			// so the balance and the cost read alike.
			lblHaveCoinValue.text = Utils.ConvertMoney(DataManager.loginUserInfo.UserChargePoint) + Define.CHARGE_POINT;
			lblPriceValue.text = Utils.ConvertMoney(data.remove_charge_point) + Define.CHARGE_POINT;
		}
		
		twAlpha.from = 0f;
		twAlpha.to = 1f;
		twAlpha.duration = this.delayTime;
		// Removes the deactivating callback from an earlier Hide before fading in.
		twAlpha.onFinished.Clear();
		twAlpha.ResetToBeginning();
		twAlpha.Play();
		
		return delayTime;
	}
	
	public override float Hide ()
	{
		twAlpha.from = 1f;
		twAlpha.to = 0f;
		twAlpha.duration = this.delayTime;
		twAlpha.onFinished.Add(new EventDelegate(delegate() {
			ScriptCameraPopup.Instance.BlurOff();
			base.Hide ();
        }));
		twAlpha.ResetToBeginning();
		twAlpha.Play();
		
		return delayTime;
	}
	
	private void OnClickRemove()
	{
		HomeManager.Instance.RemoveBlock(data);
	}
	
	private void OnBackButton()
	{
		HomeGUIManager.Instance.BackToBefore();
	}
}
