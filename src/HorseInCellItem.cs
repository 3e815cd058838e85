/*
 * Shows one stable slot as a horse, an empty slot or a locked slot. SetData works out the lock
 * state and whether the cell is visible by comparing the slot number with owner_max_card_race, and
 * it fills the horse details only when there is an entity. OnClick sends clicks on locked cells to
 * the farm level-up scene and clicks on other cells to HorseInCellManager.
 */
using UnityEngine;

public class HorseInCellItem : MonoBehaviour
{
	private const string SPRITE_ITEM_LOCK = "bg_thumb_plate_disable";
	private const string SPRITE_ITEM_UNLOCK = "bg_thumb_plate";
	private const string SPRITE_WEEKS_ONE = "bln_NextRace2";
	private const string SPRITE_WEEKS_OTHERS = "bln_NextRace1";
	private const string SPRITE_HORSE_STATUS_INJURY = "img_text_Injury";
	private const string SPRITE_HORSE_STATUS_GRAZING = "img_text_Grazing";
	private const string SPRITE_HORSE_STATUS_TRAINED = "img_text_TrainingFin";
	private const string SPRITE_HORSE_STATUS_RACED = "img_text_RaceFin";

		[SerializeField]
		private UISprite spriteBackground;
		[SerializeField]
		private UILabel lblContent;
		[SerializeField]
		private GameObject objAvatar;
		[SerializeField]
		private UITexture horseAvatar;

		
		[SerializeField] 
		private UILabel lblHorseName;
	[SerializeField]
	private ColorNumber numberCondition;
	[SerializeField]
	private ColorNumber numberTired;
	[SerializeField]
	private GameObject extraObject;
	[SerializeField]
	private UISprite spriteWeeks;
	[SerializeField]
	private UILabel lblWeekCountdown;
	[SerializeField]
	private UISprite spriteStatusHorse;
	
	private HorseEntity entity;
	private bool isLocked;
	private EffectLevelInfo levelInfo;
	
	/// <summary>
	/// Clicks are ignored unless the stable screen is in its Normal state. The lock is read back
	/// from the background sprite that SetData chose.
	/// </summary>
	private void OnClick()
	{
			if(StableManager.Instance.CurrentState != StableManager.STABLE_GUI_STATE.Normal)
				return;
			if (spriteBackground.spriteName == SPRITE_ITEM_LOCK)
			{
				if (levelInfo == null || levelInfo.status)
				{
					// Queues the farm level-up action before loading the Farm scene.
					DataManager.mustAction = new ScreenActionEntity(EnumSceneAction.FARM_HOUSE_LEVEL_UP, "Farm", 5);
					AutoFade.LoadLevelLong("Farm");
				}
			}
			else
			{
				HorseInCellManager.Instance.OnClickItem(this);
			}
	}
	
	public void SetData(HorseEntity entity, EffectLevelInfo levelInfo, int index)
	{
		this.entity = entity;
		this.levelInfo = levelInfo;
		var enable = entity != null;
		// The slot number is index + 1, or the parsed levelInfo.effect when level info exists.
		// int.Parse throws if that text is not a number. For example, with a maximum of 3, index 3
		// gives slot 4, which is locked.
		isLocked = (levelInfo == null ? index + 1 : int.Parse(levelInfo.effect)) > DataManager.loginUserInfo.userStatus.owner_max_card_race;
		// A cell holding a horse never shows the locked background, even when its slot is past the
		// limit.
		spriteBackground.spriteName = enable || !isLocked ? SPRITE_ITEM_UNLOCK : SPRITE_ITEM_LOCK;
		numberCondition.gameObject.SetActive(enable);
		numberTired.gameObject.SetActive(enable);
		lblHorseName.gameObject.SetActive(enable);
		objAvatar.gameObject.SetActive(enable);
		extraObject.gameObject.SetActive(enable);
		lblContent.gameObject.SetActive(!enable);
		// Without level info, the message uses 2 * index + 1 and index + 1, so index 3 gives 7 and
		// 4.
		lblContent.text = isLocked ? string.Format(TextDefine.LABEL_STABLES_CELL_NOT_ENOUGH_LEVEL, levelInfo == null ? (index * 2) + 1 : levelInfo.office_level, levelInfo == null ? index + 1 : levelInfo.level) : TextDefine.LABEL_STABLES_CELL_NO_HORSE;
		lblContent.alignment = isLocked ? NGUIText.Alignment.Left: NGUIText.Alignment.Center;
		var isShowCell = (levelInfo != null && levelInfo.active) || !((index + 1) > DataManager.loginUserInfo.userStatus.owner_max_card_race);
		// A cell is shown only if its slot is no more than one past the limit. Without level info,
		// it must also be within the limit. With a maximum of 3, an active level-info slot of 4
		// shows as locked, slot 5 is hidden, and index 3 without level info is hidden.
		gameObject.SetActive(isShowCell && !((levelInfo == null ? index + 1 : int.Parse(levelInfo.effect)) > (DataManager.loginUserInfo.userStatus.owner_max_card_race + 1)));
		// Empty and locked cells stop here, leaving only the message label.
		if (!enable) return;
		lblHorseName.text = entity.name;
		numberCondition.setSimpleColor(Define.ColorHexValue.HEATH_AFTER).setNumber(entity.condition / 100);
		numberTired.setSimpleColor(Define.ColorHexValue.TIRED_AFTER).setNumber(entity.tired);
		ScriptHorsePhotoBoothManager.Instance.SetTargetResolution(new Vector2(120, 70));
		ScriptHorsePhotoBoothManager.Instance.GetPhoto(entity,horseAvatar);
		spriteWeeks.gameObject.SetActive(entity.raceRegistered != null);
		if (entity.raceRegistered != null)
		{
			spriteWeeks.spriteName = entity.raceRegistered.turn_left > 0 ? SPRITE_WEEKS_OTHERS : SPRITE_WEEKS_ONE;
			spriteWeeks.MakePixelPerfect();
			lblWeekCountdown.text = entity.raceRegistered.turn_left > 0 ? entity.raceRegistered.turn_left.ToString() : string.Empty;
		}
		spriteStatusHorse.gameObject.SetActive(true);
		if (entity.pasturage_week > 0)
		{
			spriteStatusHorse.spriteName = SPRITE_HORSE_STATUS_GRAZING;
		}
		else if (entity.injury_week > 0)
		{
			spriteStatusHorse.spriteName = SPRITE_HORSE_STATUS_INJURY;
		}
		else if (entity.horseStatus != null && entity.horseStatus.raceview > 0)
		{
			spriteStatusHorse.spriteName = SPRITE_HORSE_STATUS_RACED;
		}
		else if (entity.horseStatus != null && entity.horseStatus.training > 0)
		{
			spriteStatusHorse.spriteName = SPRITE_HORSE_STATUS_TRAINED;
		}
		else
		{
			spriteStatusHorse.gameObject.SetActive(false);
		}
		// The avatar is greyed whenever a status badge is shown.
		Utils.ChangeWidgetColor(objAvatar.transform, spriteStatusHorse.gameObject.activeSelf ? Color.gray : Color.white, false);
		spriteStatusHorse.MakePixelPerfect();
	}
	
	public bool CanEnterStable
	{
		// True only for an unlocked cell that holds no horse.
		get { return !isLocked && entity == null; }
	}
}
