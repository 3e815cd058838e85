/*
 * Shows the items that can be used on DataManager.selectedHorse, previews an item's effect in a
 * confirmation window, and applies it through the item API. Callers take the screen from Instance,
 * pick a back-button behaviour, then call GetListItemForHorse, whose response fills the item grid
 * and the horse panel. An item row hands the chosen item to ReceiveItemOnChoose, which opens the
 * confirmation and computes preview values; for breed/experience items it also starts a per-frame
 * bar animation in Update. Confirming sends the use request, and on success OnUseItemForHorse
 * writes the new values to the selected horse, starts the result effect and destroys this screen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ListItemForHorseManager : MonoBehaviour
{
	/// Which horse the item list is opened for, sent as get_item_by_type's item type (52 is a card).
	public enum PushType
	{
		VIEW_FROM_RACE_HORSE = 51,
		VIEW_FROM_RETIRE_HORSE = 52,
		VIEW_FROM_FORAL = 53,
		VIEW_FROM_SAVE_HORSE = 54
	}

	private Action<object> onChoose;

	/// <summary>
	/// Cached singleton; once its GameObject is destroyed, Unity's overloaded null comparison makes
	/// it test as null, so the next Instance access searches or instantiates again.
	/// </summary>
	private static ListItemForHorseManager instance;

	[SerializeField]
	protected UIGrid gridOfListItem;

	/// <summary>
	/// Rarity-up animation object kept so OnTapRarityUp can destroy it after the result screen is
	/// tapped.
	/// </summary>
	private GameObject rarityUpObj;

	[SerializeField]
	protected GameObject itemForHorseObject;

	[SerializeField]
	protected UIScrollView scrollViewOfListItem;

	/// <summary>
	/// Items from the last successful list response; an error or null response clears the grid but
	/// leaves this list unchanged.
	/// </summary>
	private List<ItemForHorseEntity> listItem = new List<ItemForHorseEntity>();

	[SerializeField]
	private GUIButton backBtn;

	[SerializeField]
	private UITexture horseBaseAvatar;

	[SerializeField]
	private UITexture confirmHorseBaseAvatar;

	[SerializeField]
	private UISprite horseBaseRank;

	[SerializeField]
	private UISprite confirmHorseBaseRank;

	[SerializeField]
	private UISprite[] rankStarObj;

	[SerializeField]
	private UISprite[] confirmRankStarObj;

	[SerializeField]
	private UILabel lblHorseBaseSex;

	[SerializeField]
	private UILabel lblConfirmHorseBaseSex;

	[SerializeField]
	private UILabel lblHorseBaseName;

	[SerializeField]
	private UILabel lblConfirmHorseBaseName;

	[SerializeField]
	private UILabel lblHorseBaseCountMating;

	[SerializeField]
	private UILabel lblConfirmHorseBaseCountMating;

	[SerializeField]
	private UILabel lblHorseBaseExpValue;

	[SerializeField]
	private UILabel lblConfirmHorseBaseExpValue;

	[SerializeField]
	private UISlider horseBaseExpProgress;

	[SerializeField]
	private UISlider confirmHorseBaseExpProgress;

	[SerializeField]
	private UISlider confirmHorseBaseExpChangeProgress;

	[SerializeField]
	private GameObject windowConfirmUseItemForHorse;

	[SerializeField]
	private UILabel lblChangeContent;

	[SerializeField]
	private UILabel lblCountItemBefore;

	[SerializeField]
	private UILabel lblCountItemAfter;

	[SerializeField]
	private ItemForHorseObjectManager itemOnChooseObj;

	[SerializeField]
	private GUIButton cancelConfirmButton;

	[SerializeField]
	private GUIButton confirmButton;

	[SerializeField]
	private GameObject titleCountBreedingUp;

	[SerializeField]
	private GameObject titleRarityUp;

	[SerializeField]
	private GameObject bubbleTitleCountBreedingUp;

	[SerializeField]
	private GameObject bubbleTitleRarityUp;

	[SerializeField]
	private GameObject increaseCountBreedingObj;

	[SerializeField]
	private GameObject increaseRarityObj;

	[SerializeField]
	private StatsBarController statsBars;

	[SerializeField]
	private UISprite[] rankStar;

	[SerializeField]
	private UISprite rarityBefore;

	[SerializeField]
	private UISprite rarityAfter;

	[SerializeField]
	private UISprite[] rankStarOff;

	[SerializeField]
	private UISprite backgroundShowChangeInfo;

	[SerializeField]
	private GameObject itemOnChangeObj;

	[SerializeField]
	private UISprite backgroundOfWindowConfirm;

	[SerializeField]
	private UILabel lblExpBefore;

	[SerializeField]
	private UILabel lblExpAfter;

	[SerializeField]
	private UISlider sdrExp;

	[SerializeField]
	private CommonNumber nbrCountBreeding;

	/// <summary>
	/// itemType, horseID and horseType are stored by GetListItemForHorse; horseID and horseType are
	/// later sent again by OnConfirmUseItem.
	/// </summary>
	private int itemType;

	private int horseID;

	private int horseType;

	/// <summary>
	/// Breeding count and experience from before the item, captured in SetHorseBaseData, but only
	/// for BLOOD_RETIRE horses.
	/// </summary>
	private int oldCountBreeding;

	/// <summary>
	/// Preview results computed by SetNewValueWithHorse and written to the horse when the use
	/// succeeds.
	/// </summary>
	private int newCountBreeding;

	private float oldExpMating;

	private float newExpMating;

	private int oldRarity;

	private int newRarity;

	/// <summary>
	/// Per-frame slider step for each breeding count gained, used by CheckChangeCountBreeding.
	/// </summary>
	private float speed = 0.05f;

	/// <summary>
	/// Number of bar fills done so far; each one adds 100 to the experience label.
	/// </summary>
	private int totalCountUpNum;

	/// <summary>
	/// Breeding count shown during the animation, counted up from oldCountBreeding to
	/// newCountBreeding.
	/// </summary>
	private int countBreedingOld;

	/// <summary>
	/// Seconds since the animation was armed; nothing moves until it passes 1.
	/// </summary>
	private float timeleft;

	/// <summary>
	/// Set when a breed/experience preview starts; Update animates while it is true and
	/// CheckExpChange clears it.
	/// </summary>
	private bool isComplete;

	/// <summary>
	/// Set only by the four-argument overload and never reset, so a later three-argument call on
	/// the same instance keeps the earlier filter.
	/// </summary>
	private ItemForHorseEntity.ITEM_TYPE effectType = ItemForHorseEntity.ITEM_TYPE.OTHER;

	private ItemForHorseEntity itemOnChoose;

	public static ListItemForHorseManager Instance
	{
		get
		{
			if (instance == null)
			{
				// The prefab copy created below is renamed, so this lookup finds only an object
				// already in the scene under this name.
				GameObject gameObject = GameObject.Find("ListItemForHorse");
				if (gameObject == null)
				{
					gameObject = (UnityEngine.Object.Instantiate(ResourcesManager.Load("Prefabs/ListItemForHorse", true)) as GameObject);
					gameObject.name = "ListOption";
					gameObject.transform.parent = GameObject.Find("UI Root").transform;
					gameObject.transform.localPosition = Vector3.zero;
					gameObject.transform.localScale = Vector3.one;
					ScriptCameraPopup.Instance.AddToCamera(gameObject);
				}
				instance = gameObject.GetComponent<ListItemForHorseManager>();
			}
			return instance;
		}
	}

	private void Start()
	{
		// The rank sprites stay hidden until SetHorseBaseData has a rank to show.
		cancelConfirmButton.onClick = HideWindowConfirmUseItem;
		confirmButton.onClick = OnConfirmUseItem;
		horseBaseRank.gameObject.SetActive(false);
		confirmHorseBaseRank.gameObject.SetActive(false);
	}

	public void IntHideInListItemUpgarde()
	{
		// HideFromSimpleView runs Hide and then hides the horse detail again, undoing the detail
		// re-activation Hide performs.
		backBtn.onClick = HideFromSimpleView;
	}

	public void initHideHorseDetail()
	{
		backBtn.onClick = Hide;
	}

	private void Update()
	{
		if (isComplete)
		{
			// Once armed, waits one second; after that each frame fills one bar per breeding count
			// gained, and once countBreedingOld reaches newCountBreeding it animates the remaining
			// experience.
			timeleft += Time.deltaTime;
			if (timeleft > 1f)
			{
				if (countBreedingOld < newCountBreeding)
				{
					CheckChangeCountBreeding();
				}
				else
				{
					CheckExpChange();
				}
			}
		}
	}

	public void GetListItemForHorse(int pItemType, int pHorseID, int pHorseType, ItemForHorseEntity.ITEM_TYPE pEffectType)
	{
		effectType = pEffectType;
		GetListItemForHorse(pItemType, pHorseID, pHorseType);
	}

	/// <summary>
	/// Requests the full list when no effect filter is set, otherwise only items with that effect;
	/// both answers go to OnReceiveListItemForHorse.
	/// </summary>
	public void GetListItemForHorse(int pItemType, int pHorseID, int pHorseType)
	{
		itemType = pItemType;
		horseID = pHorseID;
		horseType = pHorseType;
		if (effectType == ItemForHorseEntity.ITEM_TYPE.OTHER)
		{
			ModuleHandler.API.Item.GetListItemForHorseType(itemType, horseID, horseType, OnReceiveListItemForHorse);
		}
		else
		{
			ModuleHandler.API.Item.GetListItemByEffectTypeForHorseType(itemType, horseID, horseType, (int)effectType, OnReceiveListItemForHorse);
		}
		// Switches the carried-horse screen to a plain background while the list is open; Hide
		// reverses these settings.
		if (null != ListCarryHorseManager.Instance)
		{
			ListCarryHorseManager.Instance.SetHorseDetailObjActive(false);
			ListCarryHorseManager.Instance.backgroundHorse.SetActive(true);
			ListCarryHorseManager.Instance.grassBGObj.SetActive(false);
		}
		if (null != HorseInformationDetailManager.Instance)
		{
			HorseInformationDetailManager.Instance.DeactiveObjectWhenShowEffectUseItem(true);
		}
	}

	private void OnReceiveListItemForHorse(string errorCode, string errorMessage, DataRow data)
	{
		if (string.IsNullOrEmpty(errorCode))
		{
			if (data != null)
			{
				// The response row is cast through object to the list entity type.
				ListItemForHorseEntity listItemForHorseEntity = (ListItemForHorseEntity)(object)data;
				listItem = listItemForHorseEntity.listItemData;
				SetListItem();
				SetHorseBaseData();
			}
			else
			{
				// Error and null responses both leave an empty grid, without even the empty
				// placeholder row.
				Utils.DestroyAllChilren(gridOfListItem.transform);
			}
		}
		else
		{
			Utils.DestroyAllChilren(gridOfListItem.transform);
		}
	}

	public void HideFromSimpleView()
	{
		Hide();
		ListCarryHorseManager.Instance.SetHorseDetailObjActive(false);
	}

	private void Hide()
	{
		if (null != base.gameObject)
		{
			// Destroy takes effect at the end of the frame, so the restore steps below still run
			// on this component.
			UnityEngine.Object.Destroy(base.gameObject);
		}
		if (null != ListCarryHorseManager.Instance)
		{
			ListCarryHorseManager.Instance.SetHorseDetailObjActive(true);
			ListCarryHorseManager.Instance.backgroundHorse.SetActive(false);
			ListCarryHorseManager.Instance.grassBGObj.SetActive(false);
		}
		if (null != HorseInformationDetailManager.Instance)
		{
			HorseInformationDetailManager.Instance.DeactiveObjectWhenShowEffectUseItem(false);
		}
		// When the recover-mating or rarity-upgrade screen opened this list, its horse-base flag
		// is cleared and the horse background stays visible.
		if (null != RecoverMatingCountManager.Instance)
		{
			RecoverMatingCountManager.Instance.IsUseItemForHorseBase = false;
			ListCarryHorseManager.Instance.backgroundHorse.SetActive(true);
		}
		if (null != RarityUpgradeManager.Instance)
		{
			RarityUpgradeManager.Instance.IsUseItemForHorseBase = false;
			ListCarryHorseManager.Instance.backgroundHorse.SetActive(true);
		}
	}

	private void SetListItem()
	{
		// Rebuilds the grid from scratch: one row per item, or a single placeholder row when the
		// list is empty, then Reposition lays out the new children.
		Utils.DestroyAllChilren(gridOfListItem.transform);
		int count = listItem.Count;
		if (count > 0)
		{
			for (int i = 0; i < count; i++)
			{
				GameObject itemObject = UnityEngine.Object.Instantiate(itemForHorseObject);
				itemObject.name = "ItemForHorseObject";
				itemObject.transform.parent = gridOfListItem.transform;
				itemObject.transform.localScale = Vector3.one;
				itemObject.transform.localPosition = Vector3.zero;
				ItemForHorseObjectManager itemManager = itemObject.GetComponent<ItemForHorseObjectManager>();
				itemManager.SetValue(listItem[i]);
			}
		}
		else
		{
			GameObject itemObject = UnityEngine.Object.Instantiate(itemForHorseObject);
			itemObject.name = "ItemForHorseObject";
			itemObject.transform.parent = gridOfListItem.transform;
			itemObject.transform.localScale = Vector3.one;
			itemObject.transform.localPosition = Vector3.zero;
			ItemForHorseObjectManager itemManager = itemObject.GetComponent<ItemForHorseObjectManager>();
			itemManager.SetEmptyItem();
		}
		gridOfListItem.Reposition();
	}

	/// <summary>
	/// Called with the item picked in the grid; opens the confirmation and prepares its preview.
	/// </summary>
	public void ReceiveItemOnChoose(ItemForHorseEntity pItemOnChoose)
	{
		itemOnChoose = pItemOnChoose;
		windowConfirmUseItemForHorse.SetActive(true);
		itemOnChooseObj.SetValue(itemOnChoose);
		// Shows the stock after using one, e.g. a count of 3 displays 3 before and 2 after.
		lblCountItemAfter.text = (itemOnChoose.user_item_count - 1).ToString();
		lblCountItemBefore.text = itemOnChoose.user_item_count.ToString();
		confirmHorseBaseRank.spriteName = DataManager.selectedHorse.RankSprite;
		Utils.MakePixelPerfect(confirmHorseBaseRank, 172f);
		int i = 0;
		// The loop is bounded by rankStarObj but indexes confirmRankStarObj, so the latter must be
		// at least as long.
		for (int starCount = rankStarObj.Length; i < starCount; i++)
		{
			if (i < DataManager.selectedHorse.rankupStarNumber)
			{
				confirmRankStarObj[i].gameObject.SetActive(true);
			}
			else
			{
				confirmRankStarObj[i].gameObject.SetActive(false);
			}
		}
		SetNewValueWithHorse();
	}

	/// <summary>
	/// On any error code nothing happens here and the confirmation window stays open.
	/// </summary>
	private void OnUseItemForHorse(string errorCode, string errorMessage, DataRow data)
	{
		if (string.IsNullOrEmpty(errorCode))
		{
			// Refreshes the user's assets after the item was consumed; the callback is null, so
			// the result is not handled here.
			ModuleHandler.API.User.GetUserAssets(null);
			switch (itemOnChoose.ItemEffect)
			{
			case ItemForHorseEntity.ITEM_TYPE.EFFECT_BREED_POINT_AND_EXPERIENCE:
			{
				// Commits the preview values from SetNewValueWithHorse to the selected horse
				// before the effect plays.
				DataManager.selectedHorse.experience_point = Mathf.FloorToInt(newExpMating);
				DataManager.selectedHorse.count_breeding = newCountBreeding;
				float maxExpEffect = newExpMating;
				if (maxExpEffect == 0f)
				{
					maxExpEffect = 100f;
				}
				// Since newExpMating stays below 100 after SetNewValueWithHorse, the modulo
				// normally passes it through, e.g. 30 stays 30.
				IncreaseCompoundingAnimationManager.Instance.ShowEffectUseItemWithCard(oldCountBreeding, newCountBreeding, oldExpMating, maxExpEffect % 100f);
				// Hides the carried horse only when the recover-mating or rarity-upgrade screen
				// opened this list for the horse base.
				if (null != ListCarryHorseManager.Instance && (((null != RecoverMatingCountManager.Instance && RecoverMatingCountManager.Instance.IsUseItemForHorseBase) || (null != RarityUpgradeManager.Instance && RarityUpgradeManager.Instance.IsUseItemForHorseBase)) ? true : false))
				{
					ListCarryHorseManager.Instance.carryHorseObject.SetActive(false);
				}
				DataManager.selectedHorse.itemOnChange = HorseEntity.ITEM_USE_CHANGE.BREEDING;
				break;
			}
			case ItemForHorseEntity.ITEM_TYPE.EFFECT_RANKUP_RARITY:
				if (null != HorseInformationDetailManager.Instance)
				{
					HorseInformationDetailManager.Instance.DeactiveObjectWhenShowEffectUseItem(false);
				}
				DataManager.isUpgrade = true;
				rarityUpObj = RarityUpAnimationManager.Instance.gameObject;
				ScriptCameraPopup.Instance.AddToCamera(RarityUpAnimationManager.Instance.gameObject);
				if (HorseInformationDetailManager.Instance != null)
				{
					// The whole UI root is hidden during the rarity animation; OnTapRarityUp shows
					// it again.
					UIRoot.Instance.gameObject.SetActive(false);
					List<HorseEntity> horseData = new List<HorseEntity>();
					// The animation gets one horse entry for rankup_star 1, four copies for 2, and
					// an empty list for any other value.
					if (DataManager.selectedHorse.rankup_star == 1)
					{
						horseData.Add(DataManager.selectedHorse);
					}
					else if (DataManager.selectedHorse.rankup_star == 2)
					{
						horseData.Add(DataManager.selectedHorse);
						horseData.Add(DataManager.selectedHorse);
						horseData.Add(DataManager.selectedHorse);
						horseData.Add(DataManager.selectedHorse);
					}
					rarityUpObj.GetComponent<RarityUpAnimationManager>()
						.SetOnClick(OnTapRarityUp, horseData);
				}
				DataManager.selectedHorse.itemOnChange = HorseEntity.ITEM_USE_CHANGE.RARITY;
				break;
			}
			if (DataManager.selectedHorse != null && ListCarryHorseManager.Instance != null && ListCarryHorseManager.Instance.listAllHorse != null)
			{
				HorseEntity horseEntity = ListCarryHorseManager.Instance.listAllHorse.Find((HorseEntity p) => p.user_card_id == DataManager.selectedHorse.user_card_id);
				if (horseEntity != null)
				{
					horseEntity = DataManager.selectedHorse;
				}
			}
			// The list screen is removed only after a successful use.
			if (null != base.gameObject)
			{
				UnityEngine.Object.Destroy(base.gameObject);
			}
		}
	}

	private void SetHorseBaseData()
	{
		if (DataManager.selectedHorse != null)
		{
			// Retired horses with a small image URL load that image from the cache; every other
			// horse is rendered through a photo booth, the foal booth for foals.
			if (!string.IsNullOrEmpty(DataManager.selectedHorse.img_url_small) && DataManager.selectedHorse.Type == Define.HORSE_TYPE.BLOOD_RETIRE)
			{
				horseBaseAvatar.mainTexture = null;
				confirmHorseBaseAvatar.mainTexture = null;
				ModuleHandler.CacheImage.Load(horseBaseAvatar, DataManager.selectedHorse.img_url_small, 110f, true);
				ModuleHandler.CacheImage.Load(confirmHorseBaseAvatar, DataManager.selectedHorse.img_url_small, 110f, true);
			}
			else
			{
				// Both variables resolve to the same booth, so both avatars are rendered by one
				// booth at 146 by 110.
				ScriptHorsePhotoBoothManager scriptHorsePhotoBoothManager = ((DataManager.selectedHorse.Type != Define.HORSE_TYPE.FOAL) ? ScriptHorsePhotoBoothManager.Instance : ScriptFoalPhotoBoothManager.Instance);
				scriptHorsePhotoBoothManager.SetTargetResolution(new Vector2(146f, 110f));
				ScriptHorsePhotoBoothManager scriptHorsePhotoBoothManager2 = ((DataManager.selectedHorse.Type != Define.HORSE_TYPE.FOAL) ? ScriptHorsePhotoBoothManager.Instance : ScriptFoalPhotoBoothManager.Instance);
				scriptHorsePhotoBoothManager2.SetTargetResolution(new Vector2(146f, 110f));
				scriptHorsePhotoBoothManager.GetPhoto(DataManager.selectedHorse, horseBaseAvatar);
				scriptHorsePhotoBoothManager2.GetPhoto(DataManager.selectedHorse, confirmHorseBaseAvatar);
			}
		}
		horseBaseRank.gameObject.SetActive(true);
		confirmHorseBaseRank.gameObject.SetActive(true);
		horseBaseRank.spriteName = DataManager.selectedHorse.RankSprite;
		confirmHorseBaseRank.spriteName = DataManager.selectedHorse.RankSprite;
		Utils.MakePixelPerfect(horseBaseRank, 172f);
		Utils.MakePixelPerfect(confirmHorseBaseRank, 172f);
		lblHorseBaseSex.text = DataManager.selectedHorse.PrintHorseSex;
		lblConfirmHorseBaseSex.text = DataManager.selectedHorse.PrintHorseSex;
		lblHorseBaseName.text = DataManager.selectedHorse.name;
		lblConfirmHorseBaseName.text = DataManager.selectedHorse.name;
		int i = 0;
		for (int starCount = rankStarObj.Length; i < starCount; i++)
		{
			if (i < DataManager.selectedHorse.rankupStarNumber)
			{
				rankStarObj[i].gameObject.SetActive(true);
				confirmRankStarObj[i].gameObject.SetActive(true);
			}
			else
			{
				rankStarObj[i].gameObject.SetActive(false);
				confirmRankStarObj[i].gameObject.SetActive(false);
			}
		}
		// Only retired horses get breeding data, and the old values saved here are the baseline
		// for the breed/experience preview and its animation.
		if (DataManager.selectedHorse.Type == Define.HORSE_TYPE.BLOOD_RETIRE)
		{
			oldCountBreeding = DataManager.selectedHorse.count_breeding;
			countBreedingOld = oldCountBreeding;
			oldExpMating = DataManager.selectedHorse.experience_point;
			lblHorseBaseCountMating.text = DataManager.selectedHorse.count_breeding.ToString();
			lblConfirmHorseBaseCountMating.text = DataManager.selectedHorse.count_breeding.ToString();
			lblHorseBaseExpValue.text = DataManager.selectedHorse.experience_point.ToString();
			lblConfirmHorseBaseExpValue.text = DataManager.selectedHorse.experience_point.ToString();
			// Experience is shown on a 0-100 scale, e.g. 45 points fills the bar to 0.45.
			horseBaseExpProgress.value = (float)DataManager.selectedHorse.experience_point / 100f;
			confirmHorseBaseExpProgress.value = (float)DataManager.selectedHorse.experience_point / 100f;
		}
	}

	/// <summary>
	/// Resets all animation state and the confirmation labels, so reopening the window replays the
	/// preview from the horse's current values.
	/// </summary>
	private void HideWindowConfirmUseItem()
	{
		windowConfirmUseItemForHorse.SetActive(false);
		countBreedingOld = oldCountBreeding;
		totalCountUpNum = 0;
		timeleft = 0f;
		isComplete = false;
		lblConfirmHorseBaseCountMating.text = DataManager.selectedHorse.count_breeding.ToString();
		lblConfirmHorseBaseExpValue.text = DataManager.selectedHorse.experience_point.ToString();
		confirmHorseBaseExpChangeProgress.value = confirmHorseBaseExpProgress.value;
	}

	/// <summary>
	/// Sends the chosen item with the horse id and type saved by GetListItemForHorse; the result
	/// goes to OnUseItemForHorse.
	/// </summary>
	private void OnConfirmUseItem()
	{
		ModuleHandler.API.Item.UseItemForHorseType(itemOnChoose.item_id, horseID, horseType, OnUseItemForHorse);
	}

	private void SetNewValueWithHorse()
	{
		switch (itemOnChoose.ItemEffect)
		{
		// Breed/experience layout: a shorter window with buttons at -350 and the breeding-count
		// panel shown.
		case ItemForHorseEntity.ITEM_TYPE.EFFECT_BREED_POINT_AND_EXPERIENCE:
		{
			bubbleTitleCountBreedingUp.SetActive(true);
			bubbleTitleRarityUp.SetActive(false);
			increaseCountBreedingObj.SetActive(true);
			increaseRarityObj.SetActive(false);
			backgroundShowChangeInfo.height = 360;
			backgroundOfWindowConfirm.height = 700;
			cancelConfirmButton.transform.localPosition = new Vector3(-150f, -350f, 0f);
			confirmButton.transform.localPosition = new Vector3(150f, -350f, 0f);
			itemOnChangeObj.transform.localPosition = new Vector3(0f, -180f, 0f);
			// Experience carries over in steps of 100, e.g. 80 held plus 150 from the item is 230,
			// giving 2 more breedings and 30 experience left.
			int totalExp = DataManager.selectedHorse.experience_point + itemOnChoose.experience_point;
			confirmHorseBaseExpProgress.value = (float)DataManager.selectedHorse.experience_point / 100f;
			confirmHorseBaseExpChangeProgress.value = confirmHorseBaseExpProgress.value;
			if (totalExp >= 100)
			{
				int countUp = Mathf.FloorToInt(totalExp / 100);
				newCountBreeding = DataManager.selectedHorse.count_breeding + countUp;
				newExpMating = totalExp - countUp * 100;
			}
			else
			{
				newCountBreeding = DataManager.selectedHorse.count_breeding;
				newExpMating = totalExp;
			}
			lblChangeContent.text = string.Format(TextDefine.MESSAGE_TITLE_USE_ITEM_MATING_FOR_HORSE, itemOnChoose.item_name, DataManager.selectedHorse.name);
			// Arms the Update animation; the one-second delay starts counting from here.
			isComplete = true;
			confirmHorseBaseAvatar.gameObject.SetActive(true);
			break;
		}
		// Rarity layout: a taller window with buttons at -450 and the rarity panel shown; all
		// preview values come from the item's horseData.
		case ItemForHorseEntity.ITEM_TYPE.EFFECT_RANKUP_RARITY:
			increaseCountBreedingObj.SetActive(false);
			increaseRarityObj.SetActive(true);
			bubbleTitleCountBreedingUp.SetActive(false);
			bubbleTitleRarityUp.SetActive(true);
			backgroundShowChangeInfo.height = 450;
			backgroundOfWindowConfirm.height = 800;
			cancelConfirmButton.transform.localPosition = new Vector3(-150f, -450f, 0f);
			confirmButton.transform.localPosition = new Vector3(150f, -450f, 0f);
			itemOnChangeObj.transform.localPosition = new Vector3(0f, -275f, 0f);
			confirmHorseBaseRank.spriteName = itemOnChoose.RankSprite;
			Utils.MakePixelPerfect(confirmHorseBaseRank, 172f);
			rarityBefore.spriteName = DataManager.selectedHorse.RankSprite;
			// The after-rarity sprite is the current rarity plus one for the same card type, drawn
			// half transparent until its tween starts.
			rarityAfter.spriteName = HorseEntity.GetRankSprite(DataManager.selectedHorse.rarity + 1, DataManager.selectedHorse.card_type);
			rarityAfter.alpha = 0.5f;
			SetParamUp(itemOnChoose.horseData, DataManager.selectedHorse);
			// Stores the after and before horses in DataManager for other screens to read.
			DataManager.horseDataAfter = itemOnChoose.horseData;
			DataManager.horseDataBefore = DataManager.selectedHorse;
			ShowRankStart(itemOnChoose.horseData);
			lblChangeContent.text = string.Format(TextDefine.MESSAGE_TITLE_USE_ITEM_RARITY_FOR_HORSE, itemOnChoose.item_name, DataManager.selectedHorse.name);
			lblExpBefore.text = DataManager.selectedHorse.experience_point.ToString();
			lblExpAfter.text = itemOnChoose.horseData.experience_point.ToString();
			nbrCountBreeding.SetValue(itemOnChoose.horseData.count_breeding, CommonNumber.CommonNumberColor.Cyan);
			sdrExp.value = (float)itemOnChoose.horseData.experience_point / 100f;
			confirmHorseBaseAvatar.gameObject.SetActive(false);
			break;
		}
	}

	/// <summary>
	/// Lights the first rankupStarNumber stars and shows the off sprite for the rest; rankStarOff
	/// must be at least as long as rankStar.
	/// </summary>
	private void ShowRankStart(HorseEntity horseData)
	{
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

	/// <summary>
	/// Fills the seven stat bars, indexes 0 to 6, each with the after value first, then pulses the
	/// new rarity sprite and the highest lit star.
	/// </summary>
	private void SetParamUp(HorseEntity horseDataAfter, HorseEntity horseDataBefore)
	{
		statsBars.SetValue(0, horseDataAfter.speed, horseDataBefore.speed);
		statsBars.SetValue(1, horseDataAfter.stamina, horseDataBefore.stamina);
		statsBars.SetValue(2, horseDataAfter.guts, horseDataBefore.guts);
		statsBars.SetValue(3, horseDataAfter.power, horseDataBefore.power);
		statsBars.SetValue(4, horseDataAfter.gate, horseDataBefore.gate);
		statsBars.SetValue(5, horseDataAfter.temper, horseDataBefore.temper);
		statsBars.SetValue(6, horseDataAfter.physical, horseDataBefore.physical);
		ShowRankStart(horseDataAfter);
		EffectRankUp(rarityAfter);
		if (horseDataAfter.rankupStarNumber > 0)
		{
			// The highest lit star is at index rankupStarNumber minus one, e.g. 3 stars pulses
			// rankStar[2]; with no stars only the rarity sprite pulses.
			EffectRankUp(rankStar[horseDataAfter.rankupStarNumber - 1]);
		}
	}

	private void EffectRankUp(UISprite spriteObj)
	{
		// Reuses a TweenColor already on the sprite or adds one, then ping-pongs between
		// half-transparent and opaque white every half second.
		TweenColor tweenColor = spriteObj.GetComponent<TweenColor>();
		if (tweenColor == null)
		{
			tweenColor = spriteObj.gameObject.AddComponent<TweenColor>();
		}
		tweenColor.from = new Color(1f, 1f, 1f, 0.5f);
		tweenColor.to = Color.white;
		tweenColor.duration = 0.5f;
		tweenColor.style = UITweener.Style.PingPong;
		tweenColor.enabled = true;
	}

	/// <summary>
	/// Reverses the rarity branch of OnUseItemForHorse: clears the upgrade flag, shows the UI root,
	/// refreshes the horse info and removes the animation.
	/// </summary>
	private void OnTapRarityUp()
	{
		DataManager.isUpgrade = false;
		UIRoot.Instance.gameObject.SetActive(true);
		HorseInformationDetailManager.Instance.SetHorseInfoBase();
		UnityEngine.Object.Destroy(rarityUpObj);
		ScriptCameraPopup.Instance.BlurOff();
	}

	private void CheckChangeCountBreeding()
	{
		// The step grows with the number of breedings gained, e.g. a gain of 2 adds 0.1 per frame
		// and fills the bar in about ten frames.
		int countUp = newCountBreeding - oldCountBreeding;
		if (countUp == 0)
		{
			countUp = 1;
			confirmHorseBaseExpChangeProgress.value += speed * (float)countUp * Time.deltaTime;
		}
		else
		{
			confirmHorseBaseExpChangeProgress.value += speed * (float)countUp;
		}
		// Testing for exactly 1 depends on the slider clamping its value at 1 once full.
		if (confirmHorseBaseExpChangeProgress.value == 1f)
		{
			// Each full bar counts one breeding up and restarts both bars from empty; the label
			// then shows 100 for each completed fill.
			countBreedingOld++;
			totalCountUpNum++;
			confirmHorseBaseExpChangeProgress.value = 0f;
			confirmHorseBaseExpProgress.value = 0f;
			lblConfirmHorseBaseExpValue.text = (Mathf.Floor(confirmHorseBaseExpChangeProgress.value * 100f) + totalCountUpNum * 100).ToString();
			lblConfirmHorseBaseCountMating.text = countBreedingOld.ToString();
		}
	}

	private void CheckExpChange()
	{
		// With no leftover experience this does nothing and the bar stays empty.
		if (newExpMating > 0.0)
		{
			if (confirmHorseBaseExpChangeProgress.value < newExpMating / 100f)
			{
				// Grows at a rate that reaches the target in about one second, then clamps to it.
				confirmHorseBaseExpChangeProgress.value += newExpMating / 100f * Time.deltaTime;
				if (confirmHorseBaseExpChangeProgress.value > newExpMating / 100f)
				{
					confirmHorseBaseExpChangeProgress.value = newExpMating / 100f;
				}
				// The label adds 100 per completed fill to the bar value, e.g. two fills and a bar
				// at 0.3 shows 230.
				lblConfirmHorseBaseExpValue.text = (Mathf.Floor(confirmHorseBaseExpChangeProgress.value * 100f) + totalCountUpNum * 100).ToString();
			}
			else
			{
				confirmHorseBaseExpChangeProgress.value = newExpMating / 100f;
				isComplete = false;
			}
		}
	}
}
