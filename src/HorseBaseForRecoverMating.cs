/*
 * Fills one horse card on the mating-count recovery screen with its name, sex, rank, stars, avatar
 * and breeding count, then shows either basic stats or mating experience, plus its skills. SetData
 * must run before SetExpAfterValue, SetSkillLevelUp or ResetSkillLevelUp, which all read the
 * stored horse. SetExpAfterValue turns a previewed experience total into a breeding count and
 * leftover experience, and writes the old and new values into the RecoverMatingCountManager
 * singleton. Skill level-up percentages build up across SetSkillLevelUp calls until
 * ResetSkillLevelUp clears them.
 */
using System.Collections.Generic;
using UnityEngine;

public class HorseBaseForRecoverMating : MonoBehaviour {
	private const int HUNDRED_PERCENT = 100;

	[SerializeField] private UILabel lblHorseSex;
	[SerializeField] private UILabel lblHorseName;
	[SerializeField] private UISprite horseRankSprite;
	[SerializeField] private GameObject[] listStarRankup;
	[SerializeField] private UITexture horseAvatar;

	[SerializeField] private CommonNumber horseCountMating;
	[SerializeField] private UILabel lblBeforeValue;
	[SerializeField] private UILabel lblAfterValue;
	[SerializeField] private UISlider sldMatingExp;

	[SerializeField] private UILabel lblGrowthType;
	[SerializeField] private UILabel lblDistanceSuitable;
	[SerializeField] private UILabel lblFavouriteTactics;
	[SerializeField] private UILabel lblTurfValue;
	[SerializeField] private UILabel lblDirtValue;

	[SerializeField] private GameObject basicInfoObj;
	[SerializeField] private GameObject matingInfoObj;

	[SerializeField] private HorseSkillManager[] horseSkill;

	[SerializeField] private GUIButton listItemBtn;

	private HorseEntity horseData;
	/// <summary>
	/// Summed level-up percent per skill id. It persists across SetSkillLevelUp calls and is
	/// emptied only by ResetSkillLevelUp.
	/// </summary>
	private Dictionary<int, int> skillLevelUp = new Dictionary<int, int>();

	private void Awake() {
		// Adds the naming component if it is missing, so SetData always has one to name.
		if (GetComponent<ButtonNameCustom>() == null) {
			gameObject.AddComponent<ButtonNameCustom>();
		}
	}

	public void SetData(HorseEntity pHorseData, bool isShowBasic) {
		horseData = pHorseData;
		if (GetComponent<ButtonNameCustom>() != null) {
			// Uses user_card_id when it is nonzero and falls back to id otherwise.
			GetComponent<ButtonNameCustom>().SetNameWithIDItemList(TextDefine.EventItemNaming.horseBaseRecover + (horseData.user_card_id != 0 ? horseData.user_card_id : horseData.id));
		}
		DisplayMatingInfo(isShowBasic);
		if (null != listItemBtn) {
			listItemBtn.onClick = ShowListItemForHorse;
		}
	}

	private void DisplayMatingInfo(bool isShowBasic) {
		lblHorseName.text = horseData.name;
		lblHorseSex.text = horseData.PrintHorseSex;
		horseRankSprite.spriteName = horseData.RankSprite;
		// Shows the first rankupStarNumber stars and hides the rest, e.g. 2 with five star objects
		// shows indices 0 and 1.
		for (int i = 0; i < listStarRankup.Length; i++) {
			if (i < horseData.rankupStarNumber) {
				listStarRankup[i].SetActive(true);
			}
			else {
				listStarRankup[i].SetActive(false);
			}
		}

		// Only blood-retired horses with a small image URL load a cached image. Every other horse
		// is rendered by the photo booth at 180x120.
		if (!string.IsNullOrEmpty(horseData.img_url_small) && horseData.Type == Define.HORSE_TYPE.BLOOD_RETIRE) {
			ModuleHandler.CacheImage.Load(horseAvatar, horseData.img_url_small, 120f, true);
		}
		else {
			ScriptHorsePhotoBoothManager.Instance.SetTargetResolution(new Vector2(180, 120));
			ScriptHorsePhotoBoothManager.Instance.GetPhoto(horseData, horseAvatar);
		}

		horseCountMating.SetValue(horseData.count_breeding, CommonNumber.CommonNumberColor.Cyan);

		if (isShowBasic) {
			basicInfoObj.SetActive(true);
			matingInfoObj.SetActive(false);
			lblGrowthType.text = horseData.print_growth_type;
			lblDistanceSuitable.text = horseData.print_distance;
			lblFavouriteTactics.text = horseData.tactics;
			lblTurfValue.text = horseData.print_turf;
			lblDirtValue.text = horseData.print_dirt;
		}
		else {
			basicInfoObj.SetActive(false);
			matingInfoObj.SetActive(true);
			lblBeforeValue.text = horseData.experience_point.ToString();
			// Before and after both start at the current experience. SetExpAfterValue later
			// overwrites the after label. The slider maps 0–100 experience onto 0–1.
			lblAfterValue.text = horseData.experience_point.ToString();
			sldMatingExp.value = horseData.experience_point / 100f;
		}

		for (int i = 0; i < horseSkill.Length; i++) {
			// A default entity fills any slot beyond the horse's skill list or with a null entry,
			// so every slot is given data and its level-up is set to 0.
			HorseSkillEnity horseSkillData = new HorseSkillEnity();
			if (horseData.horseSkills.Count > i) {
				horseSkillData = horseData.horseSkills[i] != null ? horseData.horseSkills[i] : horseSkillData;
			}
			horseSkill[i].SetSkillData(horseSkillData, false);
			horseSkill[i].SetLevelUp(0);
		}
	}

	public void SetExpAfterValue(int pAfterValue) {
		int matingCount = horseData.count_breeding;
		// Old count and experience are recorded before matingCount is changed.
		RecoverMatingCountManager.Instance.OldMatingCount = matingCount;
		RecoverMatingCountManager.Instance.OldMatingExp = horseData.experience_point;
		// Each full 100 points adds one breeding, e.g. count 3 with 250 gives count 5, stored
		// experience 50 and slider 0.5.
		matingCount += pAfterValue / HUNDRED_PERCENT;
		lblAfterValue.text = pAfterValue.ToString();
		horseCountMating.SetValue(matingCount, CommonNumber.CommonNumberColor.Cyan);
		RecoverMatingCountManager.Instance.NewMatingCount = matingCount;
		RecoverMatingCountManager.Instance.NewMatingExp = pAfterValue % HUNDRED_PERCENT;
		sldMatingExp.value = RecoverMatingCountManager.Instance.NewMatingExp / 100f;
	}

	public void SetCountBreeding(int countBreeding) {
		horseCountMating.SetValue(countBreeding, CommonNumber.CommonNumberColor.Cyan);
	}

	public void SetSkillLevelUp(List<PredictSkillMating> list, bool isRemove = false) {
		if (list != null) {
			foreach (PredictSkillMating item in list) {
				// For ids already present, isRemove subtracts the percent instead of adding it.
				if (skillLevelUp.ContainsKey(item.id)) {
					skillLevelUp[item.id] += isRemove ? -item.percent : item.percent;
				}
				else {
					skillLevelUp.Add(item.id, item.percent);
				}
			}
		}
		// Only slots backed by a horse skill are updated. The shown value is clamped to 0–100, so
		// a sum of 130 shows 100 and -20 shows 0. ResetView runs only when the value is positive.
		for (int i = 0; i < horseSkill.Length; i++) {
			if (horseData.horseSkills.Count > i) {
				int skillLevelUpValue = 0;
				HorseSkillEnity horseSkillData = horseData.horseSkills[i];
				if (horseSkillData != null && skillLevelUp.ContainsKey(horseSkillData.id)) {
					skillLevelUpValue = Mathf.Clamp(skillLevelUp[horseSkillData.id], 0, HUNDRED_PERCENT);
				}
				horseSkill[i].SetLevelUp(skillLevelUpValue);
				if (skillLevelUpValue > 0) {
					horseSkill[i].ResetView();
				}
			}
		}
	}

	public void ResetSkillLevelUp() {
		skillLevelUp.Clear();
		// A null list skips accumulation, so with the dictionary emptied every skill-backed slot
		// is set back to 0.
		SetSkillLevelUp(null);
	}

	private void ShowListItemForHorse() {
		// The flag and material unselect apply to any horse. Only retired or blood-retired horses
		// then request the item list and hide the upgrade list.
		RecoverMatingCountManager.Instance.IsUseItemForHorseBase = true;
		RecoverMatingCountManager.Instance.UnChooseAllListMaterials();
		if (horseData.Type == Define.HORSE_TYPE.BLOOD_RETIRE || horseData.Type == Define.HORSE_TYPE.RETIRE) {
			ListItemForHorseManager.Instance.GetListItemForHorse(52, horseData.user_card_id, horseData.type, ItemForHorseEntity.ITEM_TYPE.EFFECT_BREED_POINT_AND_EXPERIENCE);
			ListItemForHorseManager.Instance.IntHideInListItemUpgarde();
		}
	}
}
