/*
 * Builds one result card per drawn horse. Static ShowHorseResult loads the card prefab from
 * resources, parents it at z = -1 and calls SetData. SetData fills the rank sprites, a 3D horse
 * model, text labels, rank-up stars and skill slots from a HorseEntity. Awake makes sure a
 * ButtonNameCustom component exists so SetData can give the card its analytics name.
 */
using UnityEngine;
public class GachaResult_New : MonoBehaviour 
{
	[SerializeField] private GameObject horseObject;
	public static GachaResult_New Instance;
	[SerializeField] private UISprite  speedSprite;
	[SerializeField] private UISprite staminaSprite; 
	[SerializeField] private UISprite gustSprite; 
	[SerializeField] private UISprite  powerSprite; 
	[SerializeField] private UISprite gateSprite; 
	[SerializeField] private UISprite temperSprite; 
	[SerializeField] private UISprite constitutionSprite;
	[SerializeField] private UILabel horseName;
	[SerializeField] private UILabel horseSex;
	[SerializeField] private UILabel horseDescription;
	[SerializeField] private UISprite horseDescriptionPlate;
	[SerializeField] private UISprite ranks;
	[SerializeField] private UISprite isNew;
	[SerializeField] private HorseSkillManager[] listSkills;
	[SerializeField] private UILabel lblGrassIcon;
	[SerializeField] private UILabel lblDirtIcon;
	[SerializeField] private UILabel lblGrowType;
	[SerializeField] private UILabel lblStatic;
	[SerializeField] private UILabel lblDistance;
	[SerializeField] private UILabel lblMother;
	[SerializeField] private UILabel lblFather;
	[SerializeField] private UILabel lblBloodLine;
	[SerializeField] private UISprite trainingIcon;	
    [SerializeField] private GameObject[] listStarsObj;

	/// <summary>
	/// Runs during Instantiate for an active prefab, so the component exists before ShowHorseResult
	/// calls SetData.
	/// </summary>
	void Awake()
	{
		// Add button name for analytics
		if(GetComponent<ButtonNameCustom>() == null)
		{
			gameObject.AddComponent<ButtonNameCustom>();
		}
	}
		
	// Use this for initialization
	void Start () 
	{
		// Assigned in Start, which runs later than SetData, so it points at the last card to
		// start, not at the one just filled.
		Instance = this;
	}

	public static void ShowHorseResult(Transform parent, HorseEntity horseData)
	{
		var pref = ResourcesManager.Load ("Prefabs/Gacha/HoseResultNew", true) as GameObject;
		GameObject obj = Instantiate (pref)as GameObject;
		obj.name = "HorseItem";
		obj.transform.parent = parent; 
		obj.transform.localPosition = new Vector3(0, 0, -1);
		obj.transform.localScale = Vector3.one;
		GachaResult_New script = obj.GetComponent<GachaResult_New> ();
		script.SetData (horseData);
	}
	
	public void SetData (HorseEntity horseData)
	{
		if(GetComponent<ButtonNameCustom>() != null)
		{
			// card_id is used when nonzero, otherwise user_card_id; for example card 0, user card
			// 55 and rarity 3 yield the prefix followed by "55_3".
			this.GetComponent<ButtonNameCustom>().SetNameWithIDItemList(TextDefine.EventItemNaming.horseGachaInfoItem + ((horseData.card_id != 0)?horseData.card_id:horseData.user_card_id) + "_" + horseData.rarity);
		}
		
		trainingIcon.spriteName = string.Empty + horseData.favourite_training_id;
		// Sprite names are the rank level as text (level 4 → "4"), and MakePixelPerfect then
		// resizes each sprite to its native size.
		speedSprite.spriteName = horseData.speed.rankLevel.ToString();
		staminaSprite.spriteName = horseData.stamina.rankLevel.ToString();
		gustSprite.spriteName = horseData.guts.rankLevel.ToString();
		powerSprite.spriteName = horseData.power.rankLevel.ToString();
		gateSprite.spriteName = horseData.gate.rankLevel.ToString();
		temperSprite.spriteName = horseData.temper.rankLevel.ToString();
		constitutionSprite.spriteName = horseData.physical.rankLevel.ToString();
		speedSprite.MakePixelPerfect ();
		staminaSprite.MakePixelPerfect();
		gustSprite.MakePixelPerfect();
		powerSprite.MakePixelPerfect();
		gateSprite.MakePixelPerfect();
		temperSprite.MakePixelPerfect();
		constitutionSprite.MakePixelPerfect();		
		HorseJockey horse = HorseLoader.LoadHorsePlayer(horseObject.transform, HorseAnimationState.run_normal_high);
		if(horse != null)
			horse.UpdateSkin(horseData);		
		horseName.text = horseData.name;
		// print_sex takes priority. Otherwise sex 2 shows MALE, 1 shows FEMALE, and any other
		// value leaves the label empty.
		if(horseData.print_sex != null)
		{
			horseSex.text = horseData.print_sex;
		}
		else
		{
			if(horseData.sex == 2)
			{
				horseSex.text = TextDefine.HorseSex.MALE;
			}
			else if(horseData.sex == 1)
			{
				horseSex.text = TextDefine.HorseSex.FEMALE;
			}
			else
			{
				horseSex.text = string.Empty;
			}
		}
		ranks.spriteName = horseData.RankSprite;
		Utils.MakePixelPerfect (ranks, 140f);
        // The first rankupStarNumber stars are shown; with 5 star objects and 2 stars, entries 0
        // and 1 are active.
        for (int i = 0; i < listStarsObj.Length; ++i)
        {
            if (i < horseData.rankupStarNumber)
                listStarsObj[i].SetActive(true);
            else
                listStarsObj[i].SetActive(false);
        }
		horseDescription.text = horseData.catchcopy;
		horseDescriptionPlate.spriteName = "plate_title_rare_" + horseData.RankSpriteWithOutCardType;
		lblGrassIcon.text = horseData.print_turf;
		lblDirtIcon.text = horseData.print_dirt;
		lblGrowType.text = horseData.print_growth_type;
		lblDistance.text = horseData.print_distance;
		lblStatic.text = horseData.tactics;
		lblMother.text = horseData.haha_name;
		lblFather.text = horseData.titi_name;
		// The bloodline label always gets the "系" suffix, even when bloodname is empty.
		lblBloodLine.text = horseData.bloodname + "系";	
		if(horseData.is_new == true)
		{
			isNew.gameObject.SetActive(true);
		}
		else
		{
			isNew.gameObject.SetActive(false);
		}
		
		// Every slot is disabled first, so slots beyond the horse's skill count stay disabled.
		// Only min(skill count, slot count) skills are filled.
		for(int i = 0; i < listSkills.Length; i++)
		{
			listSkills[i].SetSkillDisable();
		}
		if(horseData.horseSkills.Count > 0)
		{
			for(int i = 0; i < horseData.horseSkills.Count && i < listSkills.Length; i++)
			{
				listSkills[i].SetSkillData(horseData.horseSkills[i],false);
			}
		}
	}
}
