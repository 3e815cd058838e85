/*
 * The base simple-info panel for a horse. A subclass creates it and calls Init, which binds the
 * button handlers, stores the default button positions and calls the overridable LoadHorse.
 * SetData must come next: it fills the labels, skills and button states from a HorseEntity and
 * stores the horse in the static currentHorseData, which every click handler reads. Mate, Combine
 * and Detail call an assigned delegate when one is set, and otherwise fall back to a built-in
 * scene load or list action. The lock button changes the UI at once, then asks the server, and
 * reverts if the request fails. On success it sets ListCarryHorseManager.ChangeLock, so
 * OnClickBack reloads the list scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HorseInfoBase : MonoBehaviour
{
	/// <summary>
	/// Optional callbacks set by whoever opens the panel. When one is null, its handler uses its
	/// own default behaviour or does nothing.
	/// </summary>
	public delegate void OnClickButton();
	public OnClickButton clickBack;
	public OnClickButton clickMate;
	public OnClickButton clickSell;
	public OnClickButton clickCombine;
	public OnClickButton clickDetail;
	public OnClickButton clickListItem;
	/// <summary>
	/// Static, so these are shared by all panels. currentFoalData is set only for foals, and
	/// currentHorseData is set on every SetData call.
	/// </summary>
	public static HorseEntity currentFoalData;
	public static HorseEntity currentHorseData;

	[SerializeField]
	protected GUIButton btBack;

	[SerializeField]
	protected GUIButton btMate;

	[SerializeField]
	protected GUIButton btCombine;

	[SerializeField]
	protected GUIButton btDetail;

	[SerializeField]
	protected GUIButton btSell;

	[SerializeField]
	protected GUIButton btAddMatingCount;

	[SerializeField]
	protected GUIButton btUpRarity;

	[SerializeField]
	protected GUIButton btListItem;

	[SerializeField]
	protected UISprite buttonTitleSprite;

	/// <summary>
	/// The model created by LoadHorse. It stays null unless a subclass assigns it, and in that case
	/// SetData skips the skin update.
	/// </summary>
	[HideInInspector]
	protected HorseObjectBase horseObject;

	[SerializeField]
	protected Transform horseTransform;

	[SerializeField]
	protected UILabel lblHorseName;

	[SerializeField]
	protected UILabel lblHorseSex;

	[SerializeField]
	private UILabel lblGrowth;

	[SerializeField]
	private UILabel lblDistance;

	[SerializeField]
	private UILabel lblTactics;

	[SerializeField]
	private UILabel lblGrass;

	[SerializeField]
	private UILabel lblDirt;

	[SerializeField]
	protected UILabel lblFatherName;

	[SerializeField]
	protected UILabel lblMotherName;

	[SerializeField]
	protected UILabel lblPredegree;

	[SerializeField]
	protected HorseSkillManager[] listSkills;

	[SerializeField]
	private UIWidget anchorLeft;

	[SerializeField]
	private UIWidget anchorRight;

	[SerializeField]
	protected GUIButton btRemoveHorseSave;

	[SerializeField]
	protected GUIButton btRaceRegister;

	[SerializeField]
	private GUIButton btnLockHorse;

	[SerializeField]
	protected GameObject objLock;

	[SerializeField]
	private GameObject objUnlock;

	[SerializeField]
	private GUIButton btnCloseTranparent;

	[SerializeField]
	private GUIButton btnViewHorseBlood;

	[SerializeField]
	private GUIButton btnViewSkill;

	[SerializeField]
	private UILabel lblNoSkill;

	/// <summary>
	/// Captured in Init so that HideButtonRarityUp can move the sell button into the rarity
	/// button's slot and back.
	/// </summary>
	private Vector3 rarityUpBtnPos;
	private Vector3 sellBtnPos;
	/// <summary>
	/// Local lock state. It flips before the server answers, and OnLockHorse flips it back on
	/// failure.
	/// </summary>
	private bool is_Lock;

	void Awake()
	{
		if (GetComponent<ButtonNameCustom>() == null)
		{
			gameObject.AddComponent<ButtonNameCustom>();
		}
	}
	/// <summary>
	/// Sprite names for the shared title button. Foals get the enter-stable text; every other type
	/// gets the mating text.
	/// </summary>
	protected string textMatingSprite = "btn_text_Mixing4";
	protected string textEnterCage = "btn_text_inStable3";

	/// <summary>
	/// Must run once before SetData. btRemoveHorseSave, btnViewHorseBlood and btnViewSkill are
	/// optional and null-checked; every other button referenced here must be assigned.
	/// </summary>
	protected virtual void Init()
	{
		btBack.onClick = OnClickBack;
		btMate.onClick = OnClickMate;
		btCombine.onClick = OnClickCombine;
		btDetail.onClick = OnClickDetail;
		btSell.onClick = OnClickSell;
		btAddMatingCount.onClick = OnRecoverMatingCount;
		btUpRarity.onClick = ShowAddRaritys;
		
		// Captured before any call to HideButtonRarityUp can move the sell button.
		rarityUpBtnPos = btUpRarity.transform.localPosition;
		sellBtnPos = btSell.transform.localPosition;

		btnCloseTranparent.onClick = OnclickCloseTranparent;

		if (btRemoveHorseSave != null)
		{
			btRemoveHorseSave.onClick = OnClickRemoveHorseSave;
		}

		// Subclass hook that spawns the horse model. The base version does nothing.
		LoadHorse();

		btnLockHorse.onClick = OnlickLogHorse;

		if (btnViewHorseBlood != null)
		{
			btnViewHorseBlood.onClick = OnClickViewHorseBlood;
		}

		if (btnViewSkill != null)
		{
			btnViewSkill.onClick = OnClickViewSkill;
		}
	}

	/// <summary>
	/// Enables the item list button from a DataManager flag chosen by horse type. Save horses hide
	/// the button entirely, and types not listed keep their current state.
	/// </summary>
	private void CheckStateOfButtonListItem()
	{
		if (null != currentHorseData)
		{
			switch((Define.HORSE_TYPE)currentHorseData.Type) {
		case Define.HORSE_TYPE.FOAL:
			btListItem.GetComponent<UIButton>().isEnabled = DataManager.activeFoalHorseItem;
			break;
		case Define.HORSE_TYPE.RACING_HORSE:
			btListItem.GetComponent<UIButton>().isEnabled = DataManager.activeRaceHorseItem;
			break;
		case Define.HORSE_TYPE.RACING_HORSE_SAVE:
			btListItem.GetComponent<UIButton>().isEnabled = false;
			btListItem.gameObject.SetActive(false);
			break;
		case Define.HORSE_TYPE.RETIRE:
		case Define.HORSE_TYPE.BLOOD_RETIRE:
			btListItem.GetComponent<UIButton>().isEnabled = DataManager.activeRetireHorseItem;
			break;
			}
		}
	}

	/// <summary>
	/// Waits until the end of the first frame, then reads the UI root and anchors the left and
	/// right widgets using the virtual screen width.
	/// </summary>
	IEnumerator Start()
	{
		yield return new WaitForEndOfFrame();
		GameObject root = NGUITools.GetRoot(gameObject);
		UIRoot r = root.GetComponent<UIRoot>();
		// The virtual width is the screen aspect ratio times the root's manual height. For
		// example, a 1920x1080 screen with manualHeight 720 gives round(1.7778 × 720) = 1280.
		int width = Mathf.RoundToInt(((float)Screen.width / (float)Screen.height) * r.manualHeight);
		anchorLeft.SetAnchor(root, 0, 0, -width, -r.manualHeight);
		anchorRight.SetAnchor(root, width, 0, 0, -r.manualHeight);
	}

	protected virtual void LoadHorse()
	{
	}

	/// <summary>
	/// Parents the panel and resets its local position to zero and its scale to one, so it sits at
	/// the parent's origin at its authored size.
	/// </summary>
	public void AttachTo(Transform parent)
	{
		transform.parent = parent;
		transform.localPosition = Vector3.zero;
		transform.localScale = new Vector3(1, 1, 1);
	}

	public virtual void SetData(HorseEntity horseData)
	{
		// Clears ChangeLock, so closing without a lock change does not reload the list scene.
		if (ListCarryHorseManager.Instance != null)
		{
			ListCarryHorseManager.Instance.ChangeLock = false;
		}
		// Must be set before CheckStateOfButtonListItem and the lock checks, because they read
		// this static field.
		currentHorseData = horseData;
		if (btListItem != null)
		{
			CheckStateOfButtonListItem();
			btListItem.onClick = OnClickShowListItem;
		}

		// Publishes the chosen horse to DataManager for the scenes that this panel's buttons open.
		DataManager.horseOld = horseData;
		DataManager.horseOnChooseUserID = horseData.user_card_id;
		DataManager.isShowSimpleView = false;
		
		if (horseObject != null)
		{
			horseObject.UpdateSkin(horseData);
		}
		if (btCombine != null)
		{
			btCombine.GetComponent<UIButton>().isEnabled = horseData.user_card_id > 0;
		}

		// These lock-based states come after the owned-card check above, so the lock state decides
		// combine unless the type switch below sets it again.
		btSell.GetComponent<UIButton>().isEnabled = !currentHorseData.is_locked;
		btCombine.GetComponent<UIButton>().isEnabled = !currentHorseData.is_locked;
		if (currentHorseData.Type == Define.HORSE_TYPE.FOAL)
		{
			// A foal can be mated only when it is unlocked and the owner's stallion count is below
			// the race card limit. For example, 5 of 6 allows it and 6 of 6 does not.
			btMate.GetComponent<UIButton>().isEnabled = !currentHorseData.is_locked &&
				(DataManager.loginUserInfo.userStatus.owner_horse_stallion < DataManager.loginUserInfo.userStatus.owner_max_card_race);
		}
		btAddMatingCount.GetComponent<UIButton>().isEnabled = !currentHorseData.is_locked;
		btUpRarity.GetComponent<UIButton>().isEnabled = !currentHorseData.is_locked;
		lblHorseName.text = horseData.name;
		lblHorseSex.text = horseData.PrintHorseSex;
		// Save horses append their year to the sex label in NGUI colour markup, with one colour by
		// default and another when sex is 2.
		if (horseData.Type == Define.HORSE_TYPE.RACING_HORSE_SAVE)
		{
			string color = "[c][E14567]" + horseData.ageEntities.year.ToString() + "[/c]";
			if (horseData.sex == 2) {
				color = "[c][2D95EE]" + horseData.ageEntities.year.ToString() + "[/c]";
			}
			lblHorseSex.text = horseData.PrintHorseSex + color;
		}
		lblGrowth.text = horseData.print_growth_type;
		lblDistance.text = horseData.print_distance;
		lblTactics.text = horseData.tactics;
		lblGrass.text = horseData.print_turf;
		lblDirt.text = horseData.print_dirt;
		lblFatherName.text = horseData.titi_name;
		lblMotherName.text = horseData.haha_name;
		lblPredegree.text = horseData.bloodname;
		// Only the first skill slot is filled and animated with a ping-pong tween, however many
		// skills the horse has.
		if (horseData.horseSkills.Count > 0)
		{
			int total = horseData.horseSkills.Count;
			if (horseData.Type == Define.HORSE_TYPE.RACING_HORSE_SAVE)
			{
				total = 1;
			}
			listSkills[0].SetSkillData(horseData.horseSkills[0]);
			Utils.TweenEffectItemSkill(listSkills[0].gameObject, 1f, 0.5f, 0.8f, UITweener.Style.PingPong);

			if (lblNoSkill != null)
			{
				lblNoSkill.gameObject.SetActive(false);
			}
		}
		else
		{
			// With no skills, every slot is disabled and the no-skill label is shown.
			for (int i = 0; i < listSkills.Length; i++)
			{
				listSkills[i].SetSkillDisable();
			}

			if (lblNoSkill != null)
			{
				lblNoSkill.gameObject.SetActive(true);
			}
		}
		// During these tutorial steps, the mating or enter-stable tutorial button is shown as the
		// panel opens.
		if (TutorialControl.currentState == TutorialPharse.HORSE_BREED)
		{
			TutorialButton.Instance(ButtonID.HORSE_MATING_BUTTON).Show();
		}
		if (TutorialControl.currentState == TutorialPharse.HORSE_ENTER_STABLE)
		{
			TutorialButton.Instance(ButtonID.HORSE_ENTER_STABLE_CHOOSE_PARTNER).Show();
		}

		// Per-type overrides. Foals get the enter-stable title and combine disabled. Blood-retire
		// horses get the mating title, combine enabled, race register hidden and mate shown. Save
		// horses hide register and mate only in the save simple-detail mode. Every other type gets
		// the mating title.
		switch((Define.HORSE_TYPE)horseData.type)
		{
		case Define.HORSE_TYPE.FOAL:
			currentFoalData = horseData;
			buttonTitleSprite.spriteName = textEnterCage;
			btCombine.GetComponent<UIButton>().isEnabled = false;
			break;
		case Define.HORSE_TYPE.BLOOD_RETIRE:
			buttonTitleSprite.spriteName = textMatingSprite;
			btCombine.GetComponent<UIButton>().isEnabled = true;
			btRaceRegister.gameObject.SetActive(false);
			btMate.gameObject.SetActive(true);
			break;
		case Define.HORSE_TYPE.RACING_HORSE_SAVE:
		   
			if ( null != BattleRaceManager.Instance
				&& BattleRaceManager.Instance.OnChooseModeView == BattleRaceTopView.ON_MODE.VIEW_HORSE_SAVE_SIMPLE_DETAIL) {
				btRaceRegister.gameObject.SetActive(false);
				btRaceRegister.GetComponent<UIButton>().isEnabled = false;
				btMate.gameObject.SetActive(false);
			} 
			break;
		default:
			buttonTitleSprite.spriteName = textMatingSprite;
			break;
		}

		// Seeds the local toggle from the horse's temporary lock flag.
		is_Lock = horseData.lock_temp;

		// Only retired types ask the server whether a rarity upgrade is possible.
		if (horseData.Type == Define.HORSE_TYPE.RETIRE || horseData.Type == Define.HORSE_TYPE.BLOOD_RETIRE)
		{
			CheckEnableButton();
		}
		// btSell.SetEnable here follows lock_temp, which is separate from the is_locked-based
		// isEnabled set earlier.
		CheckIsLockHorse();
		if (btnViewSkill != null)
		{
			btnViewSkill.gameObject.SetActive(horseData.horseSkills.Count > 0);
		}
	}

	/// <summary>
	/// Syncs the sell button and lock icons first. The lock button then shows only for blood-retire
	/// horses, unless DataManager.isShowButtonLock hides it.
	/// </summary>
	private void CheckIsLockHorse()
	{
		CheckDisableSell();
		if (DataManager.isShowButtonLock)
		{
			btnLockHorse.gameObject.SetActive(false);
		}
		else
		{
			btnLockHorse.gameObject.SetActive(currentHorseData.Type == Define.HORSE_TYPE.BLOOD_RETIRE);
		}
	}

	private void CheckDisableSell()
	{
		if (currentHorseData.lock_temp)
		{
			btSell.SetEnable(false);
			objLock.SetActive(true);
			objUnlock.SetActive(false);
		}
		else
		{
			btSell.SetEnable(true);
			objLock.SetActive(false);
			objUnlock.SetActive(true);
		}
	}

	/// <summary>
	/// Skipped when the panel is opened from a partner's info. Otherwise it asks the server, and
	/// OnRequestTotalBattleRace sets the rarity button from the answer.
	/// </summary>
	public void CheckEnableButton()
	{
		if (!DataManager.isFromViewPartnerInfo)
		{
			ModuleHandler.API.Card.CheckAtiveUpgradeRarity(currentHorseData.user_card_id, OnRequestTotalBattleRace);
		}
	}
	
	/// <summary>
	/// With data, the rarity button follows the rarity_up_possibility value, which must be text
	/// that bool.Parse accepts. Null data leaves the button unchanged.
	/// </summary>
	private void OnRequestTotalBattleRace(string error, string message, System.Collections.IDictionary data)
	{
		if (data != null)
		{
			btUpRarity.transform.GetComponent<UIButton>().isEnabled = bool.Parse(data["rarity_up_possibility"].ToString());
		}
	}
	
	/// <summary>
	/// When more than one horse exists, builds the candidate list from every other owned horse with
	/// a positive user_card_id. For example, ids 5, 7 and 0 with 5 chosen give just 7. It then
	/// hides this panel and the popup camera and switches the list to upgrade display.
	/// </summary>
	public void ShowListHorseUpgrade(HorseEntity horsedata)
	{
		if (DataManager.horseList.Count > 1)
		{
			List<HorseEntity> horseGrowTypes = new List<HorseEntity>();
			for (int i = 0; i < DataManager.horseList.Count; i++)
			{
				if (DataManager.horseList[i].user_card_id != horsedata.user_card_id && DataManager.horseList[i].user_card_id > 0)
				{
					horseGrowTypes.Add(DataManager.horseList[i]);
				}
			}
			ListCarryHorseManager.Instance.SetListCarryHorseData(horseGrowTypes);
			ListCarryHorseManager.Instance.RefreshUserStatus();
		}
		ScriptBackButtonManager.Remove("SimpleInfo");

		ListCarryHorseManager.Instance.listCard.Clear();
		gameObject.SetActive(false);
		ScriptCameraPopup.Instance.BlurOff();
		ScriptCameraPopup.Instance.gameObject.SetActive(false);
		ListCarryHorseManager.Instance.SetShowUpgrade();
	}

	/// <summary>
	/// Restores the list background and steps the battle race view back to save management. It then
	/// runs clickBack, reloads the list scene if a lock changed, and destroys the panel. Unity
	/// reports a destroyed object as null, so a singleton accessor such as
	/// HorseFoalSimpleInfo.Instance builds a fresh panel next time.
	/// </summary>
	public void OnClickBack()
	{
		if (ListCarryHorseManager.Instance != null)
		{
			ListCarryHorseManager.Instance.isShowHorseFoal = false;
			ListCarryHorseManager.Instance.backgroundHorse.SetActive(true);
        }

        if (null != BattleRaceManager.Instance
            && BattleRaceManager.Instance.OnChooseModeView == BattleRaceTopView.ON_MODE.VIEW_HORSE_SAVE_SIMPLE_DETAIL) {
            BattleRaceManager.Instance.OnChooseModeView = BattleRaceTopView.ON_MODE.HORSE_SAVE_MANAGEMENT;
        }

		if (clickBack != null)
		{
			clickBack();
		} 

		if (ListCarryHorseManager.Instance!= null && ListCarryHorseManager.Instance.ChangeLock)
		{
			ScriptLongLoadingManager.Instance.LoadSceneQuick("ListCarryHorse");
		}

		Destroy(gameObject);
	}

	/// <summary>
	/// Without a delegate, sets the simple-view flag and loads the mating scene.
	/// </summary>
	public void OnClickMate()
	{
		if (clickMate != null)
		{
			clickMate();
		} 
		else
		{
			DataManager.isShowSimpleView = true;
			AutoFade.LoadLevelQuick("Mating_New");
		}
	}

	/// <summary>
	/// Sell has no default: nothing happens unless clickSell is set.
	/// </summary>
	public void OnClickSell()
	{
		if (clickSell != null)
		{
			clickSell();
		}
	}

	public void OnClickCombine()
	{
		if (clickCombine != null)
		{
			clickCombine();
		} 
		else
		{
			ShowListHorseUpgrade(currentHorseData);
		}
	}

	/// <summary>
	/// isShowHorseDetail is set on both paths. On the default path, the save simple-detail mode
	/// moves to detail-info mode before the detail scene loads.
	/// </summary>
	public void OnClickDetail()
	{
		if (clickDetail != null)
		{
			clickDetail();
		} 
		else
		{
            if (null != BattleRaceManager.Instance
                && BattleRaceManager.Instance.OnChooseModeView == BattleRaceTopView.ON_MODE.VIEW_HORSE_SAVE_SIMPLE_DETAIL) {
                BattleRaceManager.Instance.OnChooseModeView =  BattleRaceTopView.ON_MODE.VIEW_HORSE_SAVE_DETAIL_INFO;
            }
			AutoFade.LoadLevelQuick("HorseInformationDetail");
			DataManager.isEnterCage = false;
		}
		DataManager.isShowHorseDetail = true;
	}

	/// <summary>
	/// Switches the list to mating-count recovery mode and hides this panel, revealing the list
	/// background.
	/// </summary>
	private void OnRecoverMatingCount()
	{
		DataManager.chooseListCarryHorseMode = LIST_CARRY_HORSE_MODE.RECOVER_MATING_COUNT_FROM_SIMPLE_VIEW;
		ListCarryHorseManager.Instance.CheckMode();

		gameObject.SetActive(false);
		ListCarryHorseManager.Instance.backgroundHorse.SetActive(true);
	}

	/// <summary>
	/// Sets the upgrade-rarity mode and the breed tab before calling CheckMode. It then hides this
	/// panel and passes the current horse to the list for its rarity candidates.
	/// </summary>
	private void ShowAddRaritys()
	{
		DataManager.chooseListCarryHorseMode = LIST_CARRY_HORSE_MODE.UPGRADE_RARITY;
		DataManager.isUpgrade = true;
		DataManager.onTabCarryListButton = ListCarryHorseManager.HORSE_KIND_TAB.HORSE_BREED;
		gameObject.SetActive(false);
		ListCarryHorseManager.Instance.CheckMode();
		ListCarryHorseManager.Instance.carryHorseObject.SetActive(true);

		ListCarryHorseManager.Instance.GetHorseBaseHorseRarity(currentHorseData);

		HorseSubMenu.Instance.HideHorseSubMenu();
		ListCarryHorseManager.Instance.backgroundHorse.SetActive(true);
	}

	/// <summary>
	/// Hiding the rarity button moves sell into its stored slot so no gap remains; showing it
	/// restores both positions.
	/// </summary>
	public void HideButtonRarityUp(bool isHide)
	{
		if (isHide)
		{
			btSell.transform.localPosition = rarityUpBtnPos;
		}
		else
		{
			btSell.transform.localPosition = sellBtnPos;
		}
		btUpRarity.gameObject.SetActive(!isHide);
	}
	
	
	/// <summary>
	/// A save horse still entered in a battle race cannot be removed and only gets a notice.
	/// Otherwise a yes/no prompt appears, and only the second of its three callbacks sends the
	/// removal request. The sub menu is hidden in both cases.
	/// </summary>
	private void OnClickRemoveHorseSave()
	{
		if (currentHorseData.exists_in_battle_race == 0)
		{
			MessageBoxCommon.Instance.Show(MessageBoxCommon.MessageType.YES_NO,TextDefine.MESSAGE_DELETE_HORSE_SAVE,
			                               () =>
			                               {
				MessageBoxCommon.Instance.Hide();
			},
			                               () =>
			                               {
				MessageBoxCommon.Instance.Hide();
				ModuleHandler.API.Horse.RemoveSaveHorseRace(currentHorseData.id, OnRemoveHorseCallBack);
			},
			                               () =>
			                               {
				MessageBoxCommon.Instance.Hide();
			});
		}
		else
		{
			MessageBoxCommon.Instance.Show(MessageBoxCommon.MessageType.YES,
			                               TextDefine.MESSAGE_CANNOT_DELETE_HORSE_SAVE,
			                               null,
			                               null,
			                               null,
			                               DataManager.defaultCharacterBattleRaceUrl,
			                               null,
			                               MessageBoxCommon.MessagePos.MIDDLE );
		}


		if (HorseSubMenu.Instance != null)
		{
			HorseSubMenu.Instance.HideHorseSubMenu();
		}
	}
	
	/// <summary>
	/// On success, returns the battle view to save management, clears selectedHorse, and refreshes
	/// the view or reloads the BattleRace scene. It also lowers the save count without going below
	/// 0 (3 becomes 2, 0 stays 0) and asks tournament registration to clear its cache. An error
	/// changes nothing.
	/// </summary>
	private void OnRemoveHorseCallBack(string errCode, string message, DataRow data)
	{
		if (string.IsNullOrEmpty(errCode))
		{
            if ( null != BattleRaceManager.Instance) {
                BattleRaceManager.Instance.OnChooseModeView = BattleRaceTopView.ON_MODE.HORSE_SAVE_MANAGEMENT;
            }

			DataManager.selectedHorse = null;

			if (null != BattleRaceTopView.Instance) {
                BattleRaceTopView.Instance.ViewHorseManagement();
                BattleRaceTopView.Instance.ClickBackSimpleInfo();
            }
			else {
                ScriptLongLoadingManager.Instance.LoadSceneQuick("BattleRace");
            }


			if(DataManager.loginUserInfo.userStatus.horse_save <= 0)
			{
				DataManager.loginUserInfo.userStatus.horse_save = 0;
			}
			else
			{
				DataManager.loginUserInfo.userStatus.horse_save -= 1;
			}
			ScriptCameraPopup.Instance.BlurOffImmediate();

			ScriptTournamentRegistrationManager.RequireClearCache = true;
			
		}
	}

	/// <summary>
	/// Sends the new temporary lock state for this horse's user card; the reply goes to
	/// OnLockHorse.
	/// </summary>
	private void LockHorse(bool lock_temp)
	{
		ModuleHandler.API.Horse.LockHorseTemp(lock_temp, currentHorseData.user_card_id, OnLockHorse);
	}

	/// <summary>
	/// On an error or missing data, undoes the change made in DisbleButtonOnLock. On success,
	/// copies the server's lock_temp into DataManager.selectedHorse and sets ChangeLock, so going
	/// back reloads the list.
	/// </summary>
	private void OnLockHorse(string error, string message, DataRow data)
	{
		if (!string.IsNullOrEmpty(error) || data == null)
		{
			is_Lock = !is_Lock;
			btSell.SetEnable(!is_Lock);
			objLock.SetActive(is_Lock);
			objUnlock.SetActive(!is_Lock);
			return;
		}
		HorseEntity lockHorse = (HorseEntity)data;
		DataManager.selectedHorse.lock_temp = lockHorse.lock_temp;

		if (ListCarryHorseManager.Instance != null)
		{
			ListCarryHorseManager.Instance.ChangeLock = true;
		}
	}

	/// <summary>
	/// View-only mode: hides the mate and item list buttons.
	/// </summary>
	public void HideButtonForOnlyShow()
	{
		btMate.gameObject.SetActive(false);
		btListItem.gameObject.SetActive(false);
	}

	/// <summary>
	/// Viewing from the bloodline table additionally hides the lock and bloodline buttons.
	/// </summary>
	public void HideAllButtonViewHorseInfoFromBloodTable()
	{
		btnLockHorse.gameObject.SetActive(false);
		btnViewHorseBlood.gameObject.SetActive(false);
		btMate.gameObject.SetActive(false);
		btListItem.gameObject.SetActive(false);
	}

	/// <summary>
	/// Toggles the lock, then re-applies the rule that the lock button shows only for blood-retire
	/// horses.
	/// </summary>
	private void OnlickLogHorse()
	{
		DisbleButtonOnLock();
		btnLockHorse.gameObject.SetActive(currentHorseData.Type == Define.HORSE_TYPE.BLOOD_RETIRE);
	}

	/// <summary>
	/// Flips is_Lock and the sell button and lock icons immediately, then sends the new state.
	/// OnLockHorse reverts them if the request fails.
	/// </summary>
	private void DisbleButtonOnLock()
	{
		if (!is_Lock)
		{
			btSell.SetEnable(false);
			objLock.SetActive(true);
			objUnlock.SetActive(false);
			is_Lock = true;
		}
		else if (is_Lock)
		{
			btSell.SetEnable(true);
			objLock.SetActive(false);
			objUnlock.SetActive(true);
			is_Lock = false;
		}
		LockHorse(is_Lock);
	}

	void OnclickCloseTranparent()
	{
		HorseSubMenu.Instance.HideHorseSubMenu();
	}

	/// <summary>
	/// Requests the horse's items using the id that matches its type: user_card_id for retired
	/// horses, horse_id for foals and id for save horses. Any other type only triggers
	/// initHideHorseDetail.
	/// </summary>
	void OnClickShowListItem()
	{
		HorseSubMenu.Instance.HideHorseSubMenu();


		if((Define.HORSE_TYPE)currentHorseData.Type == Define.HORSE_TYPE.BLOOD_RETIRE
		   ||
		   (Define.HORSE_TYPE)currentHorseData.Type == Define.HORSE_TYPE.RETIRE){
			ListItemForHorseManager.Instance.GetListItemForHorse((int)ListItemForHorseManager.PushType.VIEW_FROM_RETIRE_HORSE, currentHorseData.user_card_id, currentHorseData.type);

		}

		if((Define.HORSE_TYPE)currentHorseData.Type == Define.HORSE_TYPE.FOAL){
			ListItemForHorseManager.Instance.GetListItemForHorse((int)ListItemForHorseManager.PushType.VIEW_FROM_FORAL, currentHorseData.horse_id, currentHorseData.type);
		}

		if((Define.HORSE_TYPE)currentHorseData.Type == Define.HORSE_TYPE.RACING_HORSE_SAVE){
			ListItemForHorseManager.Instance.GetListItemForHorse((int)ListItemForHorseManager.PushType.VIEW_FROM_SAVE_HORSE, currentHorseData.id, currentHorseData.type);
		}

		ListItemForHorseManager.Instance.initHideHorseDetail();

	}

	/// <summary>
	/// Fetches more bloodline data keyed by the horse id rather than the user card id.
	/// </summary>
	void OnClickViewHorseBlood()
	{
		HorseBloodLineTab.Instance.OnGetMoreBloodInfo(currentHorseData.horse_id);
	}

	void OnClickViewSkill()
	{
		SkillPopup.Instance.SetData(currentHorseData);
	}
}
