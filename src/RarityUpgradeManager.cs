/*
 * Runs a screen that raises a base horse's rarity by using up horses of the same card as
 * materials. SetListMaterialCardsData stores the base horse and resets all state.
 * OnRequestListHorse then fetches candidates, and its callbacks fill listMaterialsData and start
 * or extend the endless list, where AfterCreatedItem binds each row. Rows report picks through
 * AddHorseToListOnChoose and RemoveHorseInListOnChoose, and both end in EnableButtonUpgrade. Once
 * the required count is reached, that method requests a server prediction, which GetInfoCardAfter
 * displays, and the upgrade button opens the confirmation panel. State is shared with
 * ListCarryHorseManager.Instance and DataManager statics, so the back button restores or clears
 * several of their flags.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class RarityUpgradeManager : ListDataFilterAbstract
{
	[SerializeField] private UILabel lblHorseName;
	[SerializeField] private UISprite[] rankStar;
	[SerializeField] private UISprite rarityBefore;
	[SerializeField] private UISprite rarityAfter;
	[SerializeField] private GUIButton btnUpgradeRarity;
	[SerializeField] private GameObject horseUpgateInfo;
	[SerializeField] private GameObject chooseMaterialObj;
	[SerializeField] private GameObject titleChooseHorseBaseObj;
	[SerializeField] private GameObject horseBaseToObj;
	[SerializeField] private ListMaterialForRecoverManager panelOfListMaterialForRecover;
	[SerializeField] private GUIButton btnBack;
	[SerializeField] private UILabel lblSex;
	[SerializeField] private UIScrollBar slbList;
	[SerializeField] private UIGrid gridOfListMaterial;
	[SerializeField] private StatsBarController statsBars;
	[SerializeField] private UILabel lblTotalHorseMetarial;	// Nhập vào số lượng quân còn lại
	[SerializeField] private GameObject lockTranparent;
	[SerializeField] private UISprite[] rankStarOff;
	[SerializeField] private GUIButton listItemBtn;
	[SerializeField] private CommonNumber horseCountMating;
	[SerializeField] private UISlider sldMatingExp;
	[SerializeField] private UILabel lblBeforeValue;
	[SerializeField] private UILabel lblAfterValue;
	[SerializeField] private GameObject recommendUseItemObj;
	[SerializeField] private UILabel lblRecommendUseItemRarity;

	/// <summary>
	/// Assigned only in Start, so it stays null for any caller that runs before this component's
	/// Start.
	/// </summary>
	public static RarityUpgradeManager Instance;
	/// <summary>
	/// Candidate rows, fetched from the server with the base horse removed; TotalItem and
	/// AfterCreatedItem index into it.
	/// </summary>
	public List<HorseEntity> listMaterialsData = new List<HorseEntity>();
	/// <summary>
	/// Holds ListCarryHorseManager's onInfoNumber as it was when ResetList ran, so
	/// BackToBeforeAction can restore that page.
	/// </summary>
	private int onPageInfoNumber;
	/// <summary>
	/// Chosen materials, matched by user_card_id; its count decides whether the upgrade button is
	/// enabled, and it is serialized into the prediction request.
	/// </summary>
	private List<HorseEntity> listMaterialOnChoose = new List<HorseEntity>();
	private HorseEntity horseBaseData;
	/// <summary>
	/// Row components bound so far, used to lock or unlock every visible row at once; AfterGetPool
	/// adds rebound pooled rows here again.
	/// </summary>
	private List<HorseInfoItemManager> lstHorseObject = new List<HorseInfoItemManager>();
	/// <summary>
	/// Last payload built by GetInfoUpgrade, exposed through GetJsonData.
	/// </summary>
	private string jsonData;
	public UPGRADE_PHASE currentPhase;
	/// <summary>
	/// Remaining number of picks shown to the player: ResetRankupStar sets it to 1 or 4, each add
	/// lowers it by one and each removal raises it by one.
	/// </summary>
	int totalMaterial;
	/// <summary>
	/// True once the selection is full and the other rows have been locked; AfterCreatedItem reads
	/// it so rows bound later get the same lock state.
	/// </summary>
	private bool isActive;
	bool is_ChangeLock;

	bool isUseItemForHorseBase = false;
	public bool IsUseItemForHorseBase 
	{
		get
		{
			return isUseItemForHorseBase;
		}
		set
		{
		isUseItemForHorseBase = value;
		}
	}

	/// <summary>
	/// Adds ButtonNameCustom here if it is missing, because ShowDataHorseBase only names the object
	/// when that component exists.
	/// </summary>
	private void Awake()
	{
		if (horseUpgateInfo.GetComponent<ButtonNameCustom>() == null)
		{
			horseUpgateInfo.AddComponent<ButtonNameCustom>();
		}
	}

	private void Start()
	{
		Instance = this;

		Instance.gameObject.SetActive(true);

		//Update button
		btnUpgradeRarity.onClick = ShowListMaterials;
		// The button stays disabled until EnableButtonUpgrade sees the required number of
		// materials.
		btnUpgradeRarity.GetComponent<UIButton>().isEnabled = false;

		//Back to before screen
		btnBack.onClick = BackToBeforeAction;

		listItemBtn.onClick = ShowListItemForHorse;
	}

	// Load all animation or data at first
	public void ShowDataHorseBase(HorseEntity horseData)
	{
		// ShowListItemForHorse later reads this static to decide whether the item list may open.
		DataManager.horseDataBefore = horseData;
		if (horseUpgateInfo.GetComponent<ButtonNameCustom>() != null)
		{
			// The name suffix uses user_card_id and falls back to id when user_card_id is 0.
			horseUpgateInfo.GetComponent<ButtonNameCustom>().SetNameWithIDItemList(TextDefine.EventItemNaming.horseBaseUpgrade + (horseData.user_card_id != 0 ? horseData.user_card_id : horseData.id));
        }
		lblHorseName.text = horseData.name;
		rarityBefore.spriteName = horseData.RankSprite;
		// Previews the next rarity (rarity + 1) at half alpha; EffectRankUp animates this sprite
		// once a prediction succeeds.
		rarityAfter.spriteName = HorseEntity.GetRankSprite(horseData.rarity + 1, horseData.card_type);
		rarityAfter.alpha = 0.5f;
		// A sex value of 2 shows MALE, 1 shows FEMALE, and any other value leaves the label blank.
		if (horseData.sex == 2)
		{
			lblSex.text = TextDefine.HorseSex.MALE;
		}
		else if (horseData.sex == 1)
		{
			lblSex.text = TextDefine.HorseSex.FEMALE;
		}
		else
		{
			lblSex.text = string.Empty;
		}
		ShowRankStart(horseData);

		//Hiển thị số lượt vmay
		horseCountMating.SetValue(horseData.count_breeding, CommonNumber.CommonNumberColor.Cyan);
		// Before any prediction, both labels show the same current experience. The slider treats
		// experience as a 0–100 scale, so 40 gives a value of 0.4.
		lblBeforeValue.text = horseData.experience_point.ToString();
		lblAfterValue.text = horseData.experience_point.ToString();
		sldMatingExp.value = horseData.experience_point / 100f;
	}

	// Thiết lập và hiển thị thông tin sau nâng cấp
	private void SetParamUp(HorseEntity horseDataAfter, HorseEntity horseDataBefore)
	{
		// Bars 0–6 are, in order, speed, stamina, guts, power, gate, temper and physical; this
		// overload passes the predicted value first and the current value second.
		statsBars.SetValue(0, horseDataAfter.speed, horseDataBefore.speed);
		statsBars.SetValue(1, horseDataAfter.stamina, horseDataBefore.stamina);
		statsBars.SetValue(2, horseDataAfter.guts, horseDataBefore.guts);
		statsBars.SetValue(3, horseDataAfter.power, horseDataBefore.power);
		statsBars.SetValue(4, horseDataAfter.gate, horseDataBefore.gate);
		statsBars.SetValue(5, horseDataAfter.temper, horseDataBefore.temper);
		statsBars.SetValue(6, horseDataAfter.physical, horseDataBefore.physical);

		ShowRankStart(horseDataAfter);
		EffectRankUp(rarityAfter);
		// Animates the last lit star: with rankupStarNumber 2, rankStar[1] pulses. A value of 0
		// skips this so the index never becomes -1.
		if (horseDataAfter.rankupStarNumber > 0)
		{
			EffectRankUp(rankStar[horseDataAfter.rankupStarNumber - 1]);
		}

		// Hiển thị số lượt vmay
		lblBeforeValue.text = horseDataBefore.experience_point.ToString();
		lblAfterValue.text = horseDataAfter.experience_point.ToString();
		sldMatingExp.value = horseDataAfter.experience_point / 100f;
		horseCountMating.SetValue(horseDataAfter.count_breeding, CommonNumber.CommonNumberColor.Cyan);
	}

	// Thiết lập và hiển thị thông tin khi chưa nâng cấp
	private void SetParamStart(HorseEntity horseBase)
	{
		// Clears earlier predicted values before drawing the base stats, then stops the rank-up
		// pulses started by EffectRankUp.
		statsBars.ResetAllBar();
		statsBars.SetValue(0, horseBase.speed);
		statsBars.SetValue(1, horseBase.stamina);
		statsBars.SetValue(2, horseBase.guts);
		statsBars.SetValue(3, horseBase.power);
		statsBars.SetValue(4, horseBase.gate);
		statsBars.SetValue(5, horseBase.temper);
		statsBars.SetValue(6, horseBase.physical);
		if (rarityAfter.GetComponent<TweenColor>() != null)
		{
			rarityAfter.GetComponent<TweenColor>().enabled = false;
		}
		for (int i = 0; i < rankStar.Length; i++)
		{
			if (rankStar[i].GetComponent<TweenColor>() != null)
			{
				rankStar[i].GetComponent<TweenColor>().enabled = false;
			}
		}
	}

	// Hiển thị danh sách ngựa phục vụ cho cường hóa
	public void SetListMaterialCardsData(HorseEntity pHorseBaseData)
	{
		// Order matters: horseBaseData must be assigned before ResetList, because ResetList reads
		// it for display and for material counts.
		RemoveAllItem();
		horseBaseData = pHorseBaseData;
		ResetList();

		btnBack.gameObject.SetActive(true);
		RequestSortFilter(chooseMaterialObj.transform, Vector3.zero, 235, true, true);
		titleChooseHorseBaseObj.gameObject.SetActive(false);
		// The slider on ListCarryHorseManager may be unset, so it is hidden only when present.
		if (ListCarryHorseManager.Instance.slbObject != null)
		{
			ListCarryHorseManager.Instance.slbObject.gameObject.SetActive(false);
		}
		slbList.gameObject.SetActive(true);
		lockTranparent.gameObject.SetActive(true);
	}

	// Reset về trạng thái khác rỗng
	private void ResetList()
	{
		chooseMaterialObj.SetActive(true);
		horseBaseToObj.gameObject.SetActive(true);
		isActive = false;
		// Saves the current info page and then zeroes it, so that new rows are bound on page 0.
		onPageInfoNumber = ListCarryHorseManager.Instance.onInfoNumber;
		ListCarryHorseManager.Instance.onInfoNumber = 0;
		listMaterialsData.Clear();
		lstHorseObject.Clear();
		ListCarryHorseManager.Instance.CanSwipeHorseItem = true;
		listMaterialOnChoose.Clear();

		ShowDataHorseBase(horseBaseData);
		SetParamStart(horseBaseData);
		// Ends with EnableButtonUpgrade on an empty selection, so the else branch runs: the button
		// is disabled and the base view is redrawn.
		currentPhase = UPGRADE_PHASE.CHOOSE_MATERIALS;
		ListCarryHorseManager.Instance.isShowMaterial = false;
		ResetRankupStar();
		EnableButtonUpgrade();
	}

	private void ResetRankupStar()
	{
		btnUpgradeRarity.GetComponent<UIButton>().isEnabled = false;

		// A rankup_star of 1 needs one material and 2 needs four; any other value leaves
		// totalMaterial at its previous value.
		if (horseBaseData.rankup_star == 1)
		{
			totalMaterial = 1;
		}
		else if (horseBaseData.rankup_star == 2)
		{
			totalMaterial = 4;
		}

		lblTotalHorseMetarial.gameObject.SetActive(true);
		lblTotalHorseMetarial.text = TextDefine.TEXT_REMIAN + " [c][ffff00]" + totalMaterial + "[-]" + TextDefine.TEXT_COUNT_HORSE;
	}

	protected override EnumSortFilterScene GetSortFilterType()
	{
		return EnumSortFilterScene.Rarity_Up_Material;
	}

	protected override void OnRequestListHorse(Dictionary<string, object> postData, bool isLoadMore)
	{
		// A first-page request resets the selection and blocks swiping until AfterEndlessStart
		// re-enables it; a load-more request only appends, through GetMoreHorseSameCardList.
		if (!isLoadMore)
		{
			ResetList();
			ListCarryHorseManager.Instance.CanSwipeHorseItem = false;
			ModuleHandler.API.Horse.GetSameHorseUserCardList(horseBaseData.user_card_id, postData, this.GetHorseSameCardList);
		}
		else
		{
			ModuleHandler.API.Horse.GetSameHorseUserCardList(horseBaseData.user_card_id, postData, this.GetMoreHorseSameCardList);
		}
	}

	protected override void AfterCreatedItem(int i, GameObject obj)
	{
		HorseEntity tempHorseData = listMaterialsData[i];
		obj.name = "HorseDetailItem";
		HorseInfoItemManager tempEntity = obj.GetComponent<HorseInfoItemManager>();
		tempEntity.SetHorseData(tempHorseData, HorseInfoItemManager.HORSE_CHOOSE_CASE.ITEM, i, false, false);
		lstHorseObject.Add(tempEntity);
		// When the selection is already full, a newly bound row's lock follows the inverse of its
		// isChooseToSwipe flag and its lock panel is hidden. Otherwise the flag is cleared, the
		// row is unlocked, and temp-locked horses show the temp-lock message.
		if (isActive == true)
		{
			tempEntity.CheckLockUgradeRarity(!tempEntity.horseData.isChooseToSwipe);
			tempEntity.ActivePanelLock.gameObject.SetActive(false);
		}
		else
		{
			tempEntity.horseData.isChooseToSwipe = false;
			tempEntity.CheckLockUgradeRarity(false);
			if (tempEntity.horseData.lock_temp == true)
			{
				tempEntity.SetLockItem(TextDefine.MESSAGE_LOCK_HORSE_TEMP);
			}
		}
		// Brings the new row to the info page the rest of the list is on, with no animation.
		tempEntity.SwipeInfoByIndexImmediate(ListCarryHorseManager.Instance.onInfoNumber);
	}

	/// <summary>
	/// Rows taken from the pool are bound exactly like new ones.
	/// </summary>
	protected override void AfterGetPool(int index, GameObject obj)
	{
		AfterCreatedItem(index, obj);
	}

	protected override GameObject ProviderItem(int index)
	{
		// Every index uses the same prefab.
		return ResourcesManager.Load("Prefabs/ListHorse/HorseInfoItem", true) as GameObject;
	}

	protected override int TotalItem { get { return listMaterialsData.Count; } }

	// Thêm ngựa và danh sách các ngựa được chọn làm nguyên liệu
	public void AddHorseToListOnChoose(HorseInfoItemManager horseObj)
	{
		// A horse already chosen, matched by user_card_id, is not added a second time.
		bool isChecked = true;
		for (int i = 0; i < listMaterialOnChoose.Count; i++)
		{
			if (horseObj.horseData.user_card_id == listMaterialOnChoose[i].user_card_id)
			{
				isChecked = false;
				break;
			}
		}

		if (isChecked)
		{
			// With one material required, the first pick completes the selection: swiping stops
			// and every other row is locked.
			if (horseBaseData.rankup_star == 1)
			{
				listMaterialOnChoose.Add(horseObj.horseData);
				horseObj.SetCountValue(listMaterialOnChoose);
				ListCarryHorseManager.Instance.CanSwipeHorseItem = false;
				for (int i = 0; i < lstHorseObject.Count; i++)
				{
					if (lstHorseObject[i].horseData.user_card_id != horseObj.horseData.user_card_id)
					{
						lstHorseObject[i].ActivePanelLock.gameObject.SetActive(false);
						lstHorseObject[i].CheckLockUgradeRarity(true);
						isActive = true;
					}
				}
			}
			else if (horseBaseData.rankup_star == 2)
			{
				// With four materials required, nothing is locked until the fourth pick. For
				// example, after picking A, B and C all rows stay open; picking D keeps A–D
				// unlocked (re-showing any temp-lock message) and locks the rest.
				bool isCheck = false;	// Cờ kiểm tra ngựa nào được thêm vào rồi thì không add thêm nữa
				listMaterialOnChoose.Add(horseObj.horseData);
				horseObj.SetCountValue(listMaterialOnChoose);
				if (listMaterialOnChoose.Count == 4)
				{
					ListCarryHorseManager.Instance.CanSwipeHorseItem = false;
					for (int i = 0; i < lstHorseObject.Count; i++)
					{
						for (int j = 0; j < listMaterialOnChoose.Count; j++)
						{
							if (lstHorseObject[i].horseData.user_card_id == listMaterialOnChoose[j].user_card_id)
							{
								isCheck = true;
								lstHorseObject[i].CheckLockUgradeRarity(false);
								if (lstHorseObject[i].horseData.lock_temp == true)
								{
									lstHorseObject[i].SetLockItem(TextDefine.MESSAGE_LOCK_HORSE_TEMP);
								}
							}
						}
						if (!isCheck)
						{
							lstHorseObject[i].CheckLockUgradeRarity(true);
							lstHorseObject[i].ActivePanelLock.gameObject.SetActive(false);
							isActive = true;
						}
						isCheck = false;
					}
				}
			}
		}

		totalMaterial--;
		ShowTotalHorse();

		ListCarryHorseManager.Instance.isShowMaterial = true;

		// May send the prediction request when this pick completes the selection.
		EnableButtonUpgrade();
	}

	// Bỏ ngựa ra khỏi danh sách dùng làm nguyên liệu
	public void RemoveHorseInListOnChoose(HorseInfoItemManager horseObj)
	{
		// Removes only the first entry whose user_card_id matches the row.
		if (listMaterialOnChoose.Count > 0)
		{
			for (int i = 0; i < listMaterialOnChoose.Count; i++)
			{
				if (listMaterialOnChoose[i].user_card_id == horseObj.horseData.user_card_id)
				{
					listMaterialOnChoose.RemoveAt(i);
					break;
				}
			}
		}

		// This branch reads rankup_star from the clicked row's horse. Either case unlocks every
		// row, for example when a four-material selection drops from 4 to 3.
		if (horseObj.horseData.rankup_star == 1)
		{
			for (int i = 0; i < lstHorseObject.Count; i++)
			{
				lstHorseObject[i].CheckLockUgradeRarity(false);
				isActive = false;
				if (lstHorseObject[i].horseData.lock_temp == true)
				{
					lstHorseObject[i].SetLockItem(TextDefine.MESSAGE_LOCK_HORSE_TEMP);
				}
			}
		}
		else if (horseObj.horseData.rankup_star == 2 && listMaterialOnChoose.Count < 4)
		{
			for (int i = 0; i < lstHorseObject.Count; i++)
			{
				lstHorseObject[i].CheckLockUgradeRarity(false);
				isActive = false;
				if (lstHorseObject[i].horseData.lock_temp == true)
				{
					lstHorseObject[i].SetLockItem(TextDefine.MESSAGE_LOCK_HORSE_TEMP);
				}
			}
		}
		totalMaterial++;
		ShowTotalHorse();
		EnableButtonUpgrade();
		// Swiping is re-enabled after any removal.
		ListCarryHorseManager.Instance.CanSwipeHorseItem = true;
	}

	//Gửi dữ liệu để dự đoán sau nâng cấp
	public void GetInfoUpgrade()
	{
		// Builds {"ListCard":[{"user_card_id":…},…]} from the selection, serializes it with
		// MiniJSON, keeps it in jsonData, and sends it Base64-encoded; the reply goes to
		// GetInfoCardAfter.
		Hashtable[] htbIds = new Hashtable[listMaterialOnChoose.Count];
		for (int i = 0; i < listMaterialOnChoose.Count; i++)
		{
			htbIds[i] = new Hashtable();
			htbIds[i].Add("user_card_id", listMaterialOnChoose[i].user_card_id);
		}
		IDictionary jsonDataCard = new Dictionary<string, object>();
		jsonDataCard.Add("ListCard", htbIds);
		jsonData = MiniJSON.Json.Serialize(jsonDataCard);
		ModuleHandler.API.Card.CardPredictRarityUp(horseBaseData.user_card_id, Utils.EncodeSafeBase64(jsonData), this.GetInfoCardAfter);
	}

	//Lấy thông tin sau nâng cấp
	private void GetInfoCardAfter(string errcode, string message, DataRow data)
	{
		// When errcode is non-empty, neither the display nor DataManager.horseDataAfter is
		// changed.
		if (string.IsNullOrEmpty(errcode))
		{
			HorseEntity horseAfterEntity = (HorseEntity)data; ;
			DataManager.horseDataAfter = horseAfterEntity;

			// Shows predicted stats only when the server reports rankup_result; otherwise it falls
			// back to the base horse's values.
			if (horseAfterEntity.rankup_result)
			{
				SetParamUp(horseAfterEntity, horseBaseData);
			}
			else
			{
				SetParamStart(horseBaseData);
			}
		}
	}

	//Cập nhật thông tin sau khi nâng cấp
	public void AfterUpgrade()
	{
		// Copies only rarity and the seven stats from the prediction, and only when both the
		// current horse and the prediction exist.
		if (HorseInfoBase.currentHorseData != null && DataManager.horseDataAfter != null)
		{
			HorseInfoBase.currentHorseData.rarity = DataManager.horseDataAfter.rarity;
			HorseInfoBase.currentHorseData.speed = DataManager.horseDataAfter.speed;
			HorseInfoBase.currentHorseData.stamina = DataManager.horseDataAfter.stamina;
			HorseInfoBase.currentHorseData.guts = DataManager.horseDataAfter.guts;
			HorseInfoBase.currentHorseData.power = DataManager.horseDataAfter.power;
			HorseInfoBase.currentHorseData.gate = DataManager.horseDataAfter.gate;
			HorseInfoBase.currentHorseData.temper = DataManager.horseDataAfter.temper;
			HorseInfoBase.currentHorseData.physical = DataManager.horseDataAfter.physical;
		}
	}

	//Show panel danh sách ngựa làm nguyên liệu
	private void ShowListMaterials()
	{
		// After this, the back button's switch has no matching case, so pressing back runs only
		// its shared reset steps.
		currentPhase = UPGRADE_PHASE.CONFIRM;
		panelOfListMaterialForRecover.gameObject.SetActive(true);
		panelOfListMaterialForRecover.SetListMaterialData(listMaterialOnChoose);
	}

	//Enable button upgrade
	private void EnableButtonUpgrade()
	{
		// Reaching the exact count for the base horse's rankup_star enables the button and
		// requests a prediction each time; any other count restores the base view and shows the
		// remaining-count label again.
		if (listMaterialOnChoose.Count == 1 && horseBaseData.rankup_star == 1)
		{
			btnUpgradeRarity.GetComponent<UIButton>().isEnabled = true;
			GetInfoUpgrade();
			lockTranparent.gameObject.SetActive(false);
			lblTotalHorseMetarial.gameObject.SetActive(false);
		}
		else if (listMaterialOnChoose.Count == 4 && horseBaseData.rankup_star == 2)
		{
			btnUpgradeRarity.GetComponent<UIButton>().isEnabled = true;
			GetInfoUpgrade();
			lockTranparent.gameObject.SetActive(false);
			lblTotalHorseMetarial.gameObject.SetActive(false);
		}
		else
		{
			btnUpgradeRarity.GetComponent<UIButton>().isEnabled = false;
			ShowDataHorseBase(horseBaseData);
			SetParamStart(horseBaseData);
			lockTranparent.gameObject.SetActive(true);
			lblTotalHorseMetarial.gameObject.SetActive(true);
		}
	}

	//Lấy thông tin ngựa gốc
	public HorseEntity GetHorseBase
	{
		get
		{
			return horseBaseData;
		}
	}

	//Lấy dữ liệu gửi đi
	public string GetJsonData
	{
		get
		{
			return jsonData;
		}
	}

	//Back to before
	private void BackToBeforeAction()
	{
		switch (currentPhase)
		{
			case UPGRADE_PHASE.CHOOSE_MATERIALS:
			{
				// Outside an upgrade flow, back returns to base-horse selection within this scene
				// and restores the saved info page. Inside one, it leaves the scene for the horse
				// detail view if isShowHorseDetail is set, or for the horse list otherwise, and
				// clears the upgrade flags.
				if (!DataManager.isUpgrade)
				{
					chooseMaterialObj.SetActive(false);
					horseBaseToObj.gameObject.SetActive(false);
					ListCarryHorseManager.Instance.onInfoNumber = onPageInfoNumber;
					ListCarryHorseManager.Instance.SetStateListBaseForRecover();
					btnBack.gameObject.SetActive(false);
					titleChooseHorseBaseObj.gameObject.SetActive(true);
					slbList.gameObject.SetActive(false);
				}
				else
				{
					if (DataManager.isShowHorseDetail)
					{
						AutoFade.LoadLevel("HorseInformationDetail");
						DataManager.selectedHorse = HorseInfoBase.currentHorseData;
						DataManager.isShowHorseDetail = false;
					}
					else
					{
						ScriptLongLoadingManager.Instance.LoadSceneQuick("ListCarryHorse");
						DataManager.isShowSimpleView = true;
					}

					DataManager.chooseListCarryHorseMode = LIST_CARRY_HORSE_MODE.ONLY_SHOW;
					DataManager.isUpgrade = false;
				}
			}
			break;
		}

		// These steps run in every phase: the swipe-all button is re-enabled, each candidate's
		// swipe flag is cleared and the bars are reset.
		ListCarryHorseManager.Instance.isShowMaterial = false;
		ListCarryHorseManager.Instance.GetSwipeAllInfoButton.GetComponent<UIButton>().isEnabled = true;
		listMaterialsData.ForEach(p =>
		{
			p.isChooseToSwipe = false;
		});
		statsBars.ResetAllBar();
		ListCarryHorseManager.Instance.GetSwipeAllInfoButton.transform.localPosition = new Vector3(322, 0, 0);
	}

	private void GetHorseSameCardList(string errCode, string message, DataRow data)
	{
		// With null data, the list is not started, so swiping is re-enabled here instead of in
		// AfterEndlessStart.
		CarryHorseEntity carryHorse = new CarryHorseEntity();
		if (data != null)
		{
			carryHorse = (CarryHorseEntity)data;
			SetNumberAfterFilter(carryHorse.cache_key, carryHorse.list_total_count);

			// Drops the base horse from its own material list; the loop breaks right after Remove,
			// so the enumerator never advances over the changed list.
			foreach (HorseEntity horseEntity in carryHorse.listHorse)
			{
				if (horseEntity.user_card_id == horseBaseData.user_card_id)
				{
					carryHorse.listHorse.Remove(horseEntity);
					break;
				}
			}

			//Hien thi thong bao ngua ki niem
			recommendUseItemObj.SetActive(carryHorse.listHorse.Count == 0);
			lblRecommendUseItemRarity.text = TextDefine.MESSAGE_RECOMMEND_USE_RARITY_ITEM;

			listMaterialsData = new List<HorseEntity>(carryHorse.listHorse);
			EndlessStart();

			// Swipe-all is enabled only when there is at least one candidate.
			ListCarryHorseManager.Instance.GetSwipeAllInfoButton.GetComponent<UIButton>().isEnabled = listMaterialsData.Count > 0;
		}
		else
		{
			ListCarryHorseManager.Instance.CanSwipeHorseItem = true;
		}
	}

	// コルーチンが終わった時、全部を操作する権限に変更する
	protected override void AfterEndlessStart()
	{
		// Re-enables the swiping that OnRequestListHorse disabled before the first page loaded.
		base.AfterEndlessStart();
		ListCarryHorseManager.Instance.CanSwipeHorseItem = true;
	}

	private void GetMoreHorseSameCardList(string errCode, string message, DataRow data)
	{
		// Null data on a load-more request leaves the list and all flags untouched.
		CarryHorseEntity carryHorse = new CarryHorseEntity();
		if (data != null)
		{
			carryHorse = (CarryHorseEntity)data;
			SetNumberAfterFilter(carryHorse.cache_key, carryHorse.list_total_count);
			foreach (HorseEntity horseEntity in carryHorse.listHorse)
			{
				if (horseEntity.user_card_id == horseBaseData.user_card_id)
				{
					carryHorse.listHorse.Remove(horseEntity);
					break;
				}
			}
			// Appends the page to the existing candidates and refreshes the endless list without
			// restarting it.
			listMaterialsData.AddRange(carryHorse.listHorse);
			EndlessUpdate();
		}
	}

	// 全部インフォボタンを押されます。
	public void SwipeInfoOfMaterial()
	{
		// Toggles the info view on every grid child that carries a HorseInfoItemManager, then
		// records the first child's page as the shared page number.
		int childCount = gridOfListMaterial.transform.childCount;
		for (int i = 0; i < childCount; i++)
		{
			HorseInfoItemManager horseItemManager = gridOfListMaterial.GetChild(i).GetComponent<HorseInfoItemManager>();
			if (horseItemManager != null)
			{
				horseItemManager.OnSwipeInfoButtonPress();
			}
		}
		if (childCount > 0)
		{
			ListCarryHorseManager.Instance.onInfoNumber = gridOfListMaterial.GetChild(0).GetComponent<HorseInfoItemManager>().onInfoNumber;
		}
	}

	//Lấy danh sách ngựa được chọn
	public List<HorseEntity> GetListHorseMaterial
	{
		get
		{
			return listMaterialOnChoose;
		}
	}

	//Lấy đối tượng object chọn nguyên liệu
	public GameObject GetChooseMaterialObj
	{
		get
		{
			return chooseMaterialObj;
		}
	}

	//Hien thi tong so ngua can chon
	private void ShowTotalHorse()
	{
		// The label changes only while the count is 4 or below; above that it keeps its previous
		// text.
		if (totalMaterial <= 4)
		{
			lblTotalHorseMetarial.text = TextDefine.TEXT_REMIAN + " [c][ffff00]" + totalMaterial + "[-]" + TextDefine.TEXT_COUNT_HORSE;
		}
	}

	// Tạo hiệu ứng lên hạng
	private void EffectRankUp(UISprite spriteObj)
	{
		// Reuses the sprite's TweenColor or adds one, then pulses it back and forth between
		// half-transparent white and white every half second.
		TweenColor tweenColor = spriteObj.GetComponent<TweenColor>();
		if (tweenColor == null)
		{
			tweenColor = spriteObj.gameObject.AddComponent<TweenColor>();
		}
		tweenColor.from = new Color(1f, 1f, 1f, .5f);
		tweenColor.to = Color.white;
		tweenColor.duration = .5f;
		tweenColor.style = UITweener.Style.PingPong;
		tweenColor.enabled = true;
	}

	//Hien thi hang sao
	private void ShowRankStart(HorseEntity horseData)
	{
		// Each slot shows exactly one of its two sprites. With rankupStarNumber 2 and five slots,
		// slots 0–1 show lit stars and 2–4 show unlit ones. rankStarOff must be at least as long
		// as rankStar.
		for (int i = 0; i < rankStar.Length; i++)
		{
			if (i < horseData.rankupStarNumber)
			{
				rankStar[i].gameObject.SetActive(true);
				rankStarOff[i].gameObject.SetActive(false);
			}
			else
			{
				rankStar[i].gameObject.SetActive(false);
				rankStarOff[i].gameObject.SetActive(true);
			}
		}
	}


	public bool ChangeLock
	{
		get
		{
			return is_ChangeLock;
		}
		set
		{
			is_ChangeLock = value;
		}
	}

	static System.Action<HorseEntity> any;

	/// <summary>
	/// The flag is set on every press, but the item list is requested only when the base horse
	/// stored by ShowDataHorseBase is of type BLOOD_RETIRE or RETIRE.
	/// </summary>
	private void ShowListItemForHorse()
	{
		IsUseItemForHorseBase = true;
		if ((DataManager.horseDataBefore.Type == Define.HORSE_TYPE.BLOOD_RETIRE) || (DataManager.horseDataBefore.Type == Define.HORSE_TYPE.RETIRE))
		{
			ListItemForHorseManager.Instance.GetListItemForHorse(52, DataManager.horseDataBefore.user_card_id, DataManager.horseDataBefore.type, ItemForHorseEntity.ITEM_TYPE.EFFECT_RANKUP_RARITY);
			ListItemForHorseManager.Instance.IntHideInListItemUpgarde();
		}
	}
}
