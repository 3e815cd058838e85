/*
 * Shop detail popup for one facility, held in the static selectedFaciclity. Display checks whether
 * the facility can be built (it must be active and there must be enough builders) and sets the
 * build button's state and tint to match. It then picks a status message and an On or Off icon,
 * fills the effect grid with the time panel inside it, and lays the grid out. The build button
 * asks HomeManager to create the facility and moves the GUI to the confirm panel state.
 */
using UnityEngine;

public class ShopHouseDetail : PopupBase
{
	/// <summary>
	/// Every method here reads this field. Display returns 0 and shows nothing while it is null.
	/// </summary>
	public static FacilityEntity selectedFaciclity;
	
	[SerializeField] private GUIButton btnBuild;
	[SerializeField] private GUIButton btnBack;
	
	[SerializeField] private UITexture imgIcon;
	[SerializeField] private UILabel lblName;
	[SerializeField] private UILabel lblDesc;
	[SerializeField] private UILabel lblLevel;
	[SerializeField] private UILabel lblNotEnoughtBuilder;
	[SerializeField] private UILabel lblHaveMoneyValue;
	[SerializeField] private UILabel lblPriceValue;
	[SerializeField] private UILabel lblTimeValue;
	[SerializeField] private UILabel lblBuildCount;
	
	[SerializeField] private HouseIconInfo houseIcon;
	[SerializeField] private GameObject panelTime;
	
	private void OnEnable()
	{
		btnBuild.onClick = OnClickBuild;
		btnBack.onClick = OnClickBack;
	}
	
	public override float Display()
	{
		ScriptCameraPopup.Instance.AddToCamera(this.gameObject);
		
		// Returns before base.Display, so the popup is neither activated nor faded in, although
		// AddToCamera has already run.
		if (selectedFaciclity == null) return 0;
			
		base.Display();
		
		//Check if can build or not
		if (CanBuild())
		{
			btnBuild.SetEnable(true);
			btnBuild.GetComponent<UIWidget>().color = Color.white;
			// The button's first child must carry a UIWidget, because it is tinted along with the
			// button.
			btnBuild.transform.GetChild(0).GetComponent<UIWidget>().color = Color.white;
		}
		else
		{
			btnBuild.SetEnable(false);
			btnBuild.GetComponent<UIWidget>().color = Color.grey;
			btnBuild.transform.GetChild(0).GetComponent<UIWidget>().color = Color.grey;
		}
		
		// Message order for an inactive facility: a required level (next_level_can_build above 0)
		// comes first, then count_built reaching count_max, and otherwise a generic locked text.
		if (!selectedFaciclity.actived)
		{
			if (selectedFaciclity.next_level_can_build > 0)
			{
				lblNotEnoughtBuilder.text=string.Format(TextDefine.LABEL_FARM_BUILD_REQUIRED, selectedFaciclity.next_level_can_build);
			}
			else if (selectedFaciclity.count_built==selectedFaciclity.count_max)
			{
				lblNotEnoughtBuilder.text=TextDefine.LABEL_FARM_BUILD_MAXIMUM;
			}
			else
			{
				lblNotEnoughtBuilder.text=TextDefine.LABEL_FARM_BUILD_LOCKED;
			}
		}
		else
		{
			//Display not enought builder if needed
			lblNotEnoughtBuilder.text = TextDefine.LABEL_FARMER_NOT_ENOUGH;
		}
		
		// The label is hidden only when the facility is active and there are enough builders. So
		// an active facility shows it only with the not-enough-farmers text.
		lblNotEnoughtBuilder.gameObject.SetActive(!(HomeManager.Instance.IsEnoughBuilber() && selectedFaciclity.actived));
		
		//Display information
		if (imgIcon != null)
		{
			string texturePath = "Textures/Farm/House/On/" + selectedFaciclity.facility_type;
			// Monuments are mapped through monumentIconDict into a Monuments subfolder. Both kinds
			// switch from the On folder to the Off folder when inactive.
			if (FACILITY_TYPE.IsHouseMonument(selectedFaciclity.facility_type))
			{
				texturePath = "Textures/Farm/House/On/Monuments/" + FACILITY_TYPE.monumentIconDict[selectedFaciclity.facility_type];
				if (!selectedFaciclity.actived)
				{
					texturePath = "Textures/Farm/House/Off/Monuments/" + FACILITY_TYPE.monumentIconDict[selectedFaciclity.facility_type];
				}
			}
			else
			{
				if (!selectedFaciclity.actived)
				{
					texturePath = "Textures/Farm/House/Off/" + selectedFaciclity.facility_type;
				}
			}
			imgIcon.mainTexture = ResourcesManager.Load(texturePath) as Texture;
			imgIcon.MakePixelPerfect();
		}
		lblName.text = selectedFaciclity.facility_name;
		lblDesc.text = selectedFaciclity.facility_comment.Replace("  ", string.Empty);
		lblLevel.text = selectedFaciclity.LevelInShop + string.Empty;
		
		// panelTime is taken out of the effect grid while the effects are rebuilt, then put back
		// before sorting.
		RemoveOutGridView(panelTime.gameObject);
		
		//Display effect
		if (selectedFaciclity.IsInStorage())
		{
			// Facilities in storage show cloned effects whose to is -1, which leaves the originals
			// unchanged.
			DisplayEffect(CloneFacility(selectedFaciclity.listEffects), true);
		}
		else
		{
			DisplayEffect(selectedFaciclity.listEffects, true);
		}
		
		// Money, price, time and remaining count are refreshed only for facilities that use money
		// or are in storage. Otherwise those labels keep their earlier text.
		if (selectedFaciclity.IsUseMoney || selectedFaciclity.IsInStorage())
		{
			lblHaveMoneyValue.text = DataManager.loginUserInfo.UserMoney + Define.CURRENTCY;
			lblPriceValue.text = selectedFaciclity.money;
			lblTimeValue.text = Utils.ConvertTimeToString((int)selectedFaciclity.required_time, "2d5677");
			// Shows the remaining count, then built over max in a colour tag. For example,
			// count_max 5 and count_built 2 give あと3 followed by （2／5）.
			lblBuildCount.text = "あと" + (selectedFaciclity.count_max - selectedFaciclity.count_built) + "[c][8E8872]（" + selectedFaciclity.count_built + "／" + selectedFaciclity.count_max + "）[-]";
		}
		
		InsertToGridView(panelTime.gameObject);
		
		// panelTime is back in the grid here, so it counts among the children when SortGridEffect
		// sizes the cells.
		SortGridEffect();
		
		//Display house icon
		houseIcon.SetData(selectedFaciclity);
		
		twAlpha.from = 0f;
		twAlpha.to = 1f;
		twAlpha.duration = this.delayTime;
		twAlpha.onFinished.Clear();
		twAlpha.ResetToBeginning();
		twAlpha.Play();
		
		return delayTime;
	}
	
	public override float Hide()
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
	
	/// <summary>
	/// Buy new house by making call to HomeManager.
	/// </summary>
	private void OnClickBuild()
	{
		HomeManager.Instance.CreateFacility(selectedFaciclity);
		HomeGUIManager.Instance.ChangeToState(FARM_GUI_STATE.ConfirmPanel);
	}
	
	/// <summary>
	/// Determines whether this instance can build.
	/// </summary>
	/// <returns><c>true</c> if this instance can build; otherwise, <c>false</c>.</returns>
	private bool CanBuild()
	{
		// Uses the same two conditions that hide the warning label in Display, plus a null guard.
		if (selectedFaciclity == null) return false;
		
		//Check if selected house is activated
		if (!selectedFaciclity.actived) return false;
		
		//Check builder
		if (!HomeManager.Instance.IsEnoughBuilber()) return false;
		
		return true;
	}
}
