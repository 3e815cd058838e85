/*
 * Fills one horse card in the mating list from a HorseEntity: labels, rank sprite and stars,
 * avatar, skill slots, stat rank sprites and a lock overlay. Create instantiates the card prefab
 * under a panel and calls SetDataFromEntity. That method stores the entity for later use by
 * SetLockItem and OnDirectRecoverMatingCount, binds the select button to OnThisPress, and ends
 * with CheckLockHorse. Callers can also page the info panel with MoveInfoObj, replace the photo,
 * or animate a rank change through a coroutine. Static DataManager flags both change behaviour
 * here and are set before switching scenes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class MattingItem_New : MonoBehaviour
{
	[SerializeField] private UILabel sex;
	[SerializeField] private UILabel favouriteTrack;
	[SerializeField] private UILabel growthType;
	[SerializeField] private UILabel horseName;

	[SerializeField] private UILabel grassIcon;
	[SerializeField] private UILabel dirtIcon;

	[SerializeField] private GameObject lockIcon;
	[SerializeField] private UILabel lblFavouriteTactics;
	[SerializeField] private UILabel lblCountMating;

	[SerializeField] private UISprite rankSprite;
	[SerializeField] private GameObject[] rankstarObj;

	[SerializeField] private UITexture horseAvatar;

	[SerializeField] private UISprite cardNew;
	[SerializeField] private List<HorseSkillManager> listSkills;

	[SerializeField] private UILabel lblBloodName;
	[SerializeField] private UILabel FatherName;
	[SerializeField] private UILabel MotherName;

	[SerializeField] private UISprite speedSprite;
	[SerializeField] private UISprite staminaSprite;
	[SerializeField] private UISprite gustSprite;
	[SerializeField] private UISprite powerSprite;
	[SerializeField] private UISprite temperSprite;
	[SerializeField] private UISprite gateSprite;
	[SerializeField] private UISprite physicalSprite;

	[SerializeField] private UIButton btnSelectHorse;
	[SerializeField] private CommonNumber commonNumber;

	/// <summary>
	/// Set only by SetDataFromEntity; SetLockItem and OnDirectRecoverMatingCount read it, so they
	/// need that call to have happened first.
	/// </summary>
	public HorseEntity entity { get; set ;}

	public GameObject panelLock;
	public GameObject panelLockAbsolute;
	[SerializeField] private UISprite rankCloneSprite1;
	[SerializeField] private UISprite rankCloneSprite2;
	[SerializeField] private UILabel lblLockTitle;
	[SerializeField] private UILabel lblLockAbsoluteTitle;
	[SerializeField] private GUIButton directRecoverMatingCountBtn;

	[SerializeField] private GUIButton btnArrowLeft;
	[SerializeField] private GUIButton btnArrowRight;
	[SerializeField] private GameObject[] listInfoHorse;
	[SerializeField] private GameObject horseInfoPanel;

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {

	}

	public void SetDataFromEntity(HorseEntity horseData) 
	{

		// Plain assignment replaces any earlier handler, so calling this again on the same card
		// does not stack recover handlers.
		if (directRecoverMatingCountBtn != null)
		{
			//change button
			directRecoverMatingCountBtn.onClick = OnDirectRecoverMatingCount;
		}

		entity = horseData;

		if (this.GetComponent<ButtonNameCustom>() != null) {
			// The name key uses user_card_id when it is nonzero, else id; for example,
			// user_card_id 0 and id 57 give horseMatingItem followed by 57.
			this.GetComponent<ButtonNameCustom>().SetNameWithIDItemList(TextDefine.EventItemNaming.horseMatingItem + (horseData.user_card_id != 0? horseData.user_card_id:horseData.id));
		}

		if (horseData.is_locked)
		{
			this.lockIcon.SetActive(true);
		}
		else 
		{
			this.lockIcon.SetActive(false);
		}
		// Only values 2 and 1 are mapped; any other sex value leaves the label's existing text in
		// place.
		if(horseData.sex == 2)
		{
			this.sex.text = TextDefine.LABEL_MALE;
		}
		if(horseData.sex == 1)
		{
			this.sex.text = TextDefine.LABEL_FEMALE;
		}

		if (rankSprite != null)
		{
			rankSprite.spriteName = horseData.RankSprite;
			rankSprite.MakePixelPerfect();
		}
		// Turns on the first rankupStarNumber stars; with 5 star objects and rankupStarNumber 3,
		// stars 0 to 2 show and 3 to 4 hide.
		for (int i = 0; i < rankstarObj.Length; i++)
		{
			if(i < horseData.rankupStarNumber)
				rankstarObj[i].SetActive(true);
			else
				rankstarObj[i].SetActive(false);
		}

		this.lblFavouriteTactics.text = horseData.tactics;

		this.favouriteTrack.text = horseData.print_distance;
		commonNumber.SetValue(horseData.count_breeding, CommonNumber.CommonNumberColor.Cyan);

		this.growthType.text = horseData.print_growth_type;

		this.grassIcon.text = horseData.print_turf;
		this.dirtIcon.text = horseData.print_dirt;

		// With a small image URL, the image is loaded only for retired blood horses or in breeding
		// simulation, and otherwise the avatar is left untouched; without a URL the photo booth
		// renders one at 110x76.
		if (!string.IsNullOrEmpty(horseData.img_url_small))
		{
			if (horseData.Type == Define.HORSE_TYPE.BLOOD_RETIRE || DataManager.isShowBreedingSimulation)
			{
				// Clearing first keeps the avatar from still showing a previous horse's texture.
				this.horseAvatar.mainTexture = null;
				ModuleHandler.CacheImage.Load(horseAvatar, horseData.img_url_small, 94f, true);
			}
		}
		else
		{
			ScriptHorsePhotoBoothManager.Instance.SetTargetResolution(new Vector2(110f, 76f));
			ScriptHorsePhotoBoothManager.Instance.GetPhoto(horseData, horseAvatar);
		}

		this.horseName.text = horseData.name;

		if (cardNew != null)
		{
			if (horseData.is_new)
				cardNew.gameObject.SetActive(true);
			else
				cardNew.gameObject.SetActive(false);
		}
		for( int i = 0; i < listSkills.Count; i++)
		{
			listSkills[i].SetSkillDisable();
		}
		if(horseData.horseSkills.Count > 0)
		{
			// Every slot is disabled first so unused slots stay empty. Skills are mapped to slots
			// by index; skills beyond the listSkills entries are not shown.
			for( int i = 0; i < horseData.horseSkills.Count && i < listSkills.Count; i++)
			{
				listSkills[i].SetSkillData(horseData.horseSkills[i], false);
			}
		}


		if (lblBloodName != null)
		{
			this.lblBloodName.text = horseData.bloodname;
		}
		if (FatherName != null)
		{
			this.FatherName.text = horseData.titi_name;
		}

		if (MotherName != null)
		{
			this.MotherName.text = horseData.haha_name;
		}

		// physicalSprite is used inside this block but is not part of the check, so it must be
		// assigned whenever the other six are.
		if (speedSprite != null && staminaSprite != null && temperSprite != null
		    && gustSprite != null && powerSprite != null && gateSprite != null)
		{

			this.speedSprite.spriteName = horseData.speed.rankLevel.ToString();
			this.staminaSprite.spriteName = horseData.stamina.rankLevel.ToString();
			this.gustSprite.spriteName = horseData.guts.rankLevel.ToString();
			this.powerSprite.spriteName = horseData.power.rankLevel.ToString();
			this.gateSprite.spriteName = horseData.gate.rankLevel.ToString();
			this.temperSprite.spriteName = horseData.temper.rankLevel.ToString();
			this.physicalSprite.spriteName = horseData.physical.rankLevel.ToString();

			this.speedSprite.MakePixelPerfect();
			this.staminaSprite.MakePixelPerfect();
			this.gustSprite.MakePixelPerfect();
			this.powerSprite.MakePixelPerfect();
			this.temperSprite.MakePixelPerfect();
			this.gateSprite.MakePixelPerfect();
			this.physicalSprite.MakePixelPerfect();
		}
		// The delegate finds OnThisPress by name and binds this horse as its argument; clearing
		// onClick first leaves exactly one handler, for the current horse.
		EventDelegate eventChooseHorse = new EventDelegate(this, "OnThisPress");
		eventChooseHorse.parameters[0].value = horseData;
		btnSelectHorse.onClick.Clear();
		btnSelectHorse.onClick.Add(eventChooseHorse);
		
		// The card counts as locked when no breeding count is left or the horse is locked;
		// count_breeding 0 locks even an unlocked horse.
		CheckLockHorse(horseData.count_breeding <= 0 || horseData.is_locked);
	}

	private void OnThisPress(HorseEntity horseData)
	{
		DataManager.isShowHorseListMating = true;
		MatingManagar_New.Instance.showListHorse(horseData);
	}

	/// <summary>
	/// Shared by all instances and holds only the most recently created card.
	/// </summary>
	private static GameObject obj;

	public static MattingItem_New Create(Transform panel, HorseEntity data, bool changeView)
	{
		if (changeView)
		{
			// DestroyImmediate lowers childCount right away; Destroy is deferred to the end of the
			// frame, so this loop would never end with it.
			while (panel.childCount > 0)
			{
				DestroyImmediate(panel.GetChild(0).gameObject);
			}
		}
		obj = (GameObject)Instantiate(ResourcesManager.Load("Prefabs/Mating/HorseDetailItem2", true));
		obj.name = "HorseItem";
		obj.transform.parent = panel;
		obj.transform.localPosition = new Vector3(0f, 0f, -1f);
		obj.transform.localScale = Vector3.one;
		MattingItem_New temp = obj.GetComponent<MattingItem_New>();
		temp.SetDataFromEntity(data);

        return obj.GetComponent<MattingItem_New>();
	}
	/// <summary>
	/// Each page is 700 units to the left; with 3 pages, successive calls go to pages 1, 2, 0 at x
	/// = -700, -1400, 0.
	/// </summary>
	private int WIDTH_BETWEEN_OBJECT = -700;
	private int pageNumber;
	public void MoveInfoObj()
	{
		pageNumber += 1;
		if(pageNumber >= listInfoHorse.Length)
		{
			pageNumber = 0;
		}
		iTween.MoveTo( horseInfoPanel , iTween.Hash( "x", (WIDTH_BETWEEN_OBJECT * pageNumber) , "islocal",true,"time", 0.5,"looptype","none","easetype",iTween.EaseType.easeOutCubic));
	}

	private void SetLockItem()
	{
		// The recover button starts hidden and is shown only when the count is used up and the
		// horse is not locked. If the count is above zero and the horse is unlocked, the title
		// text is not changed.
		directRecoverMatingCountBtn.gameObject.SetActive(false);
		if (entity.count_breeding <= 0)
		{
			directRecoverMatingCountBtn.gameObject.SetActive(!entity.is_locked);
			lblLockTitle.text = entity.is_locked ? TextDefine.LABEL_LOCK_PARTNER : TextDefine.LABEL_LOCK_NOT_ENOUGH_MATING_COUNT;
		}
		else if (entity.is_locked)
		{
			lblLockTitle.text = TextDefine.LABEL_LOCK_PARTNER;
		}

		rankCloneSprite1.spriteName = entity.RankSprite;
		rankCloneSprite2.spriteName = entity.RankSprite;
		rankSprite.MakePixelPerfect();
	}

	public void CheckLockHorse(bool isLock)
	{
		// In breeding simulation this returns before any change, so the lock overlay keeps
		// whatever state it had.
		if (DataManager.isShowBreedingSimulation)
		{
			return;
		}
		SetLockItem();
		panelLock.gameObject.SetActive(isLock);
	}

	public void CheckLockAbsoluteHorse(bool isLock)
	{
		// The absolute lock overlay replaces the normal one, so the normal one is always hidden
		// here.
		panelLock.gameObject.SetActive(false);
		panelLockAbsolute.gameObject.SetActive(isLock);
	}

	private void OnDirectRecoverMatingCount()
	{
		// The horse, list mode and tab are stored in DataManager before AutoFade loads the
		// ListCarryHorse scene.
		DataManager.isShowRecoverFromMating = true;
		DataManager.selectedHorse = entity;
		DataManager.chooseListCarryHorseMode = LIST_CARRY_HORSE_MODE.RECOVER_MATING_COUNT_FROM_HORSE_MATING;
		DataManager.onTabCarryListButton = ListCarryHorseManager.HORSE_KIND_TAB.HORSE_BREED;
		AutoFade.LoadLevel("ListCarryHorse");
	}

	public void SetHorsePhoto(string url)
	{
		if (!string.IsNullOrEmpty(url))
		{
			this.horseAvatar.mainTexture = null;
			ModuleHandler.CacheImage.Load(horseAvatar, url, 94f, true);
		}
	}

	public void ResetDataAfterChooseRarity(CardGachaInfo cardGachaInfo)
	{
		StartCoroutine(ResetData(cardGachaInfo));
	}

	private IEnumerator ResetData(CardGachaInfo _cardGachaInfo)
	{
		// A zero wait still defers the rest of the work until after the current frame's update.
		yield return new WaitForSeconds(0f);
		// Shows rankup_star minus one stars; for example, rankup_star 3 lights two.
		for (int i = 0; i < rankstarObj.Length; i++) {
			if(i < _cardGachaInfo.rankup_star-1)
				rankstarObj[i].SetActive(true);
			else
				rankstarObj[i].SetActive(false);
		}

		float effect_Time = 0.2f;
		// The rank sprite moves up to y 50 and fades out over 0.2 seconds, changes sprite, then
		// moves back to y 0 and fades in.
		TweenPosition.Begin(rankSprite.gameObject, effect_Time, new Vector3(rankSprite.gameObject.transform.localPosition.x, 50f, rankSprite.gameObject.transform.localPosition.z));
		TweenAlpha.Begin(rankSprite.gameObject, effect_Time, 0f);
		yield return new WaitForSeconds(effect_Time);
		if (rankSprite != null)
		{
			rankSprite.spriteName = HorseEntity.GetRankSprite(_cardGachaInfo.rarity_choose, _cardGachaInfo.card_type);
			rankSprite.MakePixelPerfect();
		}
		TweenPosition.Begin(rankSprite.gameObject, effect_Time, new Vector3(rankSprite.gameObject.transform.localPosition.x, 0f, rankSprite.gameObject.transform.localPosition.z));
		TweenAlpha.Begin(rankSprite.gameObject, effect_Time, 1f);
	}
}
