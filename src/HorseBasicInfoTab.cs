/*
 * Fills a horse information tab's labels, sprites and avatar from a HorseEntity. SetHorseData
 * stores the entity, then calls DisplayHorseRaceData, which writes every race-related field. It
 * calls DisplayHorseCardData afterwards only when the globally selected horse has a card id.
 * Fields that a branch skips keep whatever an earlier call wrote, so the tab is overwritten, not
 * reset, between horses. Start publishes the component through the static Instance, which stays
 * null until Start has run.
 */
using UnityEngine;

public class HorseBasicInfoTab : MonoBehaviour {
	public static HorseBasicInfoTab Instance;
	private string foalStatsSpriteName;

	[SerializeField]
	private UILabel lblHorseName;

	public string horseName
	{
		set{lblHorseName.text=value;}
		get{return lblHorseName.text;}
	}

	[SerializeField]
	private UILabel horseTitleLabel;

	[SerializeField]
	private UISprite horseRank;

	[SerializeField]
	private UILabel lblHorseCatchCopy;

	[SerializeField]
	private UISprite horseCatchCopyPlate;

	[SerializeField]
	private UISprite speedSprite;

	[SerializeField]
	private UISprite staminaSprite;

	[SerializeField]
	private UISprite seiSprite;

	[SerializeField]
	private UISprite powerSprite;

	[SerializeField]
	private UISprite kuutoSprite;

	[SerializeField]
	private UISprite temperSprite;

	[SerializeField]
	private UISprite physicalSprite;

	[SerializeField]
	private UILabel lblGrowthType;

	[SerializeField]
	private UILabel lblDistanceSuitable;

	[SerializeField]
	private UILabel lblFavouriteTactic;

	[SerializeField]
	private UILabel lblTurf;

	[SerializeField]
	private UILabel lblDirt;

	[SerializeField]
	private HorseSkillManager[] listSkillObj;

	[SerializeField]
	private UILabel lblTotalRace;

	[SerializeField]
	private UILabel lblWinRace;

	[SerializeField]
	private UILabel lblJockeyName;

	[SerializeField]
	private UILabel lblRideCount;

	[SerializeField]
	private UILabel lblMoney;

	[SerializeField]
	private UILabel lblGender;

	[SerializeField]
	private UILabel lblAge;

	[SerializeField]
	private UILabel lblColor;

	[SerializeField]
	private UILabel lblCountMating;

	[SerializeField]
	private UILabel lblBloodName;

	[SerializeField]
	private UILabel lblFatherName;

	[SerializeField]
	private UILabel lblMotherName;

	[SerializeField]
	private UILabel lblFavouriteTraining;

	[SerializeField]
	private UILabel lblCountBreeding;

	[SerializeField]
	private UILabel lblMatingExp;

	[SerializeField]
	private UISprite expValueSprite;

	[SerializeField]
	private GUIButton horseAvatarButton;

	[SerializeField]
	private UISprite favouriteTrainingSprite;

	[SerializeField]
	private GameObject[] listStarRankUp;

	[SerializeField]
	private UITexture horseAvatar;

	[SerializeField]
	private GameObject horseAgeObj;

	[SerializeField]
	private GameObject cardGenderObj;

	[SerializeField]
	private GameObject horseRaceGenderObj;

	[SerializeField]
	private UILabel lblHorseRaceSex;

	[SerializeField]
	private GameObject jockeyInfoObj;

	[SerializeField]
	private GameObject prizeInfoObj;

	public bool isRequest ;
	private HorseEntity horseData;
	void Start(){
		Instance = this;
	}

	/// <summary>
	/// horseData must be assigned before either display call, because both read the field rather
	/// than the parameter.
	/// </summary>
	public void SetHorseData(HorseEntity pHorseData,bool isFoal){

		isRequest = true ;
		horseData = pHorseData;
		DisplayHorseRaceData(isFoal);

		// The card check reads DataManager.selectedHorse, not pHorseData, so it relies on that
		// global matching the horse passed in.
		if(DataManager.selectedHorse.user_card_id != 0)
		{
			DisplayHorseCardData();
		}
		horseAvatarButton.onClick = OnShowHorseObject3D;
		// The button name uses the card id when it is nonzero and the horse id otherwise; for
		// example, user_card_id 0 and id 15 give the item prefix followed by 15.
		if(horseAvatarButton.GetComponent<ButtonNameCustom>()!=null) horseAvatarButton.GetComponent<ButtonNameCustom>().SetNameWithIDItemList(TextDefine.EventItemNaming.horseInfoItem+(DataManager.selectedHorse.user_card_id!=0?DataManager.selectedHorse.user_card_id:DataManager.selectedHorse.id)) ;
	}

	void DisplayHorseCardData(){
		lblMatingExp.text = horseData.experience_point.ToString();
		lblFavouriteTraining.text = horseData.favourite_training;
		favouriteTrainingSprite.spriteName = horseData.favourite_training_id+string.Empty;
		favouriteTrainingSprite.MakePixelPerfect();
		lblCountBreeding.text = horseData.count_breeding.ToString();
		// The bar width is twice the experience points, so 40 points give a width of 80.
		expValueSprite.width = horseData.experience_point*2;
	}

	/// <summary>
	/// When horseData is null, the method only logs a message and leaves every widget as it was.
	/// </summary>
	void DisplayHorseRaceData(bool isFoal){
		if(horseData != null)
		{
			lblHorseName.text = horseData.name;
			// A retired bloodline horse with a small image URL loads that image through the cache.
			// The texture is cleared first so the previous horse's picture is not left showing
			// while the load runs.
			if(!string.IsNullOrEmpty(horseData.img_url_small) && horseData.Type == Define.HORSE_TYPE.BLOOD_RETIRE)
			{
				horseAvatar.mainTexture = null;
				ModuleHandler.CacheImage.Load(horseAvatar, horseData.img_url_small,161f,true);
			}
			else
			{
				// All other horses are rendered by a photo booth at 208 by 161, and foals get the
				// foal booth instance.
				ScriptHorsePhotoBoothManager horsePhotoManager = horseData.Type == Define.HORSE_TYPE.FOAL ? ScriptFoalPhotoBoothManager.Instance : ScriptHorsePhotoBoothManager.Instance;
				horsePhotoManager.SetTargetResolution (new Vector2 (208, 161));
				horsePhotoManager.GetPhoto(horseData, horseAvatar);
			}

			horseRank.spriteName = horseData.RankSprite;
			horseRank.MakePixelPerfect();
			// The first rankupStarNumber stars are switched on and the rest off; with 3 stars of
			// 5, indices 0 to 2 show and 3 to 4 hide.
			for(int i = 0; i < listStarRankUp.Length; i++)
			{
				if(i < horseData.rankupStarNumber)
				{
					listStarRankUp[i].SetActive(true);
				}
				else
				{
					listStarRankUp[i].SetActive(false);
				}
			}

			// The plate and label are enabled before the checks, so only the final else can hide
			// them. Text is written only for the matching horse type in each branch.
			horseCatchCopyPlate.spriteName = "plate_title_rare_"+ horseData.RankSpriteWithOutCardType;
			lblHorseCatchCopy.enabled = true;
			horseCatchCopyPlate.enabled = true;
			if(horseData.catchcopy != string.Empty)
			{
				if(horseData.Type == Define.HORSE_TYPE.BLOOD_RETIRE)
				{
					lblHorseCatchCopy.text =  horseData.catchcopy;
				}
			}
			else if(horseData.trophy != string.Empty)
			{
				if(horseData.Type == Define.HORSE_TYPE.RETIRE)
				{
					lblHorseCatchCopy.text = horseData.trophy;
				}
			}
			else
			{
				// The plate is hidden only when both catchphrase and trophy are empty.
				lblHorseCatchCopy.enabled = false;
				horseCatchCopyPlate.enabled = false;
			}
			// Foals show the same placeholder sprite for all seven stats and a dash for age. The
			// age can still be overwritten below if the type is a racing type.
			if(isFoal)
			{
				foalStatsSpriteName = "Unknown";
				speedSprite.spriteName = foalStatsSpriteName;
				staminaSprite.spriteName =foalStatsSpriteName;
				seiSprite.spriteName = foalStatsSpriteName;
				powerSprite.spriteName = foalStatsSpriteName;
				kuutoSprite.spriteName = foalStatsSpriteName;
				temperSprite.spriteName = foalStatsSpriteName;
				physicalSprite.spriteName = foalStatsSpriteName;
				lblAge.text = "-";
			}
			else
			{
				// Each sprite name is the stat's rankLevel as text. The sei sprite shows guts and
				// the kuuto sprite shows gate.
				speedSprite.spriteName = horseData.speed.rankLevel.ToString();
				staminaSprite.spriteName = horseData.stamina.rankLevel.ToString();
				seiSprite.spriteName =horseData.guts.rankLevel.ToString();
				powerSprite.spriteName = horseData.power.rankLevel.ToString();
				kuutoSprite.spriteName = horseData.gate.rankLevel.ToString();
				temperSprite.spriteName = horseData.temper.rankLevel.ToString();
				physicalSprite.spriteName = horseData.physical.rankLevel.ToString();
			}
			speedSprite.MakePixelPerfect();
			staminaSprite.MakePixelPerfect();
			seiSprite.MakePixelPerfect();
			powerSprite.MakePixelPerfect();
			kuutoSprite.MakePixelPerfect();
			temperSprite.MakePixelPerfect();
			physicalSprite.MakePixelPerfect();

			lblGrowthType.text = horseData.print_growth_type;
			lblDistanceSuitable.text = horseData.print_distance;
			lblFavouriteTactic.text = horseData.tactics;
			lblTurf.text = horseData.print_turf;
			lblDirt.text = horseData.print_dirt;
			// Clearing every slot before filling means a horse with fewer skills than the previous
			// one leaves no stale entries.
			for(int i = 0; i < listSkillObj.Length; i++)
			{
				listSkillObj[i].SetSkillDisable();
			}
			if(horseData.horseSkills.Count > 0)
			{
				// The skill slots are indexed directly by skill position; skills beyond the
				// listSkillObj entries are not shown. All slots are disabled
				// first so that unused slots stay blank.
				for(int i = 0; i < horseData.horseSkills.Count && i < listSkillObj.Length; i++)
				{
					listSkillObj[i].SetSkillData(horseData.horseSkills[i],false);
				}
			}

			lblTotalRace.text = horseData.race_count.ToString();
			lblWinRace.text = horseData.win_count.ToString();

			if(horseData.have_jockey)
			{
				lblJockeyName.text = horseData.jockey_name;
				lblRideCount.text = horseData.jockey_use_count.ToString();
			}
			else
			{
				// Both jockey labels fall back to the shared no-value text when the horse has no
				// jockey.
				lblJockeyName.text = TextDefine.LABEL_NO_VALUE;
				lblRideCount.text = TextDefine.LABEL_NO_VALUE;
			}

			// A zero award shows a bare "0" with no suffix. Any other amount is formatted by
			// Utils.ConvertMoneyToOkuAndMan and then gets a suffix appended.
			if(horseData.award != 0)
			{
				lblMoney.text = Utils.ConvertMoneyToOkuAndMan(horseData.award)+"エーン";
			}
			else
			{
				lblMoney.text = "0";
			}

			// Only sex values 2 and 1 are mapped; any other value leaves both gender labels
			// unchanged.
			if(horseData.sex == 2 )
			{
				lblGender.text = TextDefine.HorseSex.MALE;
				lblHorseRaceSex.text = TextDefine.HorseSex.MALE;
			}
			else if(horseData.sex == 1)
			{
				lblGender.text = TextDefine.HorseSex.FEMALE;
				lblHorseRaceSex.text = TextDefine.HorseSex.FEMALE;
			}
			// Only racing types switch the age and race-gender objects on and the card-gender
			// object off. Other types leave these objects' active state as it was.
			if(horseData.Type == Define.HORSE_TYPE.RACING_HORSE || horseData.Type == Define.HORSE_TYPE.RACING_HORSE_SAVE)
			{
				horseAgeObj.SetActive(true);
				horseRaceGenderObj.SetActive(true);
				cardGenderObj.SetActive(false);
				lblAge.text = horseData.ageEntities.year.ToString();
			}

			lblColor.text = horseData.print_color;
			lblBloodName.text = horseData.bloodname;
			lblFatherName.text = horseData.titi_name;
			lblMotherName.text = horseData.haha_name;
		}
		else
		{
			Debug.Log("Horse data null");
		}
	}

	void OnShowHorseObject3D()
	{
		// A tap on the avatar is forwarded to the detail manager's singleton, which must already
		// exist.
		HorseInformationDetailManager.Instance.OnAvatarPress();
	}

	/// <summary>
	/// Hides both the jockey and the prize panels together.
	/// </summary>
	void HideHorseSaveBeforeBattleInformation()
	{
		jockeyInfoObj.SetActive(false);
		prizeInfoObj.SetActive(false);
	}
}
