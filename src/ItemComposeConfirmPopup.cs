/*
 * Confirmation popup for composing one recipe at the selected farm object. Display reads
 * HomeManager's selectedObject and itemComposeSelected, then fills the title, owned count,
 * description, time, icon and material slots. The confirm button is enabled only when data.status
 * is true and the object is not already cooking. Confirm sends a start-cooking request with the
 * object's id and the recipe's cooking_id. A successful reply updates the cooking effects and
 * moves the GUI to the UserHouseDetail state.
 */
using UnityEngine;

public class ItemComposeConfirmPopup : PopupBase
{
	[SerializeField] GUIButton					btnBack;
	[SerializeField] GUIButton					btnConfirm;
	[SerializeField] UILabel					titleLbl;
	[SerializeField] UILabel					havingLbl;
	[SerializeField] UILabel					descriptionLbl;
	[SerializeField] UILabel					timeLbl;
	[SerializeField] UITexture					iconTex;
	[SerializeField] ItemComposeMaterial[]		materialList;
	/// <summary>
	/// Recipe shown by the last Display. OnClickConfirm reads its cooking_id, so a Display with a
	/// selected recipe must have set it.
	/// </summary>
	ItemComposeRecipeEntity						data;
	
	private void OnEnable()
	{
		btnBack.onClick = OnClickBack;
		btnConfirm.onClick = OnClickConfirm;
	}
	
	public override float Display ()
	{
		ScriptCameraPopup.Instance.AddToCamera(this.gameObject);
		// Without a selected object, nothing is filled and base.Display does not run, yet the
		// fade-in still plays.
		if (HomeManager.Instance.selectedObject != null)
		{
			base.Display ();
			
			if (HomeManager.Instance.itemComposeSelected != null)
			{
				data = HomeManager.Instance.itemComposeSelected;
				// cooking button
				bool cookingAble = data.status;
				// data.status is overridden to false while the selected object is already cooking.
				if (cookingAble && HomeManager.Instance.selectedObject != null && HomeManager.Instance.selectedObject.IsCooking())
				{
					cookingAble = false;
				}
				btnConfirm.GetComponent<GUIButton>().SetEnable(cookingAble);
				// The grey tint follows the disabled state, and the white tint follows the enabled
				// one.
				Utils.ChangeWidgetColor(btnConfirm.transform, cookingAble ? Color.white : Color.gray, false);
				// set data
				titleLbl.text = data.title;
				havingLbl.text = string.Format(TextDefine.TEXT_ITEM_COMPOSE_HAVING_NUMBER, data.having);
				descriptionLbl.text = data.description;
				timeLbl.text = data.time;
				ModuleHandler.CacheImage.Load(iconTex, data.img_url);
				// There is a fixed number of slots: each material fills the slot with its index,
				// and any extra slots are hidden. For example, 4 slots and 2 materials fill slots
				// 0 and 1 and hide slots 2 and 3. Materials beyond the slot count are not shown.
				for (int i = 0; i < materialList.Length; i++)
				{
					if (i < data.materialList.Count)
					{
						materialList[i].SetData(data.materialList[i]);
						materialList[i].gameObject.SetActive(true);
					}
					else
					{
						materialList[i].gameObject.SetActive(false);
					}
				}
			}
		}
		
		twAlpha.from = 0f;
		twAlpha.to = 1f;
		twAlpha.duration = this.delayTime;
		// Drops the deactivating callback from an earlier Hide so the fade-in does not hide the
		// popup.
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
	
	///<summary>
	///Start cooking selected item.
	///</summary>
	private void OnClickConfirm()
	{
		// Uses the selectedObject current at click time, not the one read at Display.
		ModuleHandler.API.Farm.StartCookingItem(HomeManager.Instance.selectedObject.data.id, data.cooking_id, OnStartCookingSuccessfully);
	}
	
	///<summary>
	///Receive callback when start cooking successfully.
	///</summary>
	private void OnStartCookingSuccessfully(string errorCode, string errorMessage, DataRow data)
	{
		if (string.IsNullOrEmpty(errorCode) && data != null)
		{
			// The DataRow is cast directly, so a reply of another type throws
			// InvalidCastException.
			ItemComposeCookingEntity result = (ItemComposeCookingEntity)data;
			// A false success flag leaves the popup open and shows nothing.
			if (result.success)
			{
				HomeManager.Instance.UpdateCookingEffects(result);
				HomeGUIManager.Instance.ClearBeforeInFarm();
				HomeGUIManager.Instance.ChangeToState(FARM_GUI_STATE.UserHouseDetail);
			}
		}
	}
}
