/*
 * One card in the horse highlight list. ShowHorseHighlight instantiates the card prefab under a
 * parent and fills it, and ResetDataAndChangePosition reuses an existing card for another index.
 * SetData writes the stat ranks, name, sex, rank, catch copy and track info. It then switches
 * between two layouts depending on whether the menu selected in GachaManagerNew is a BREED_GACHA.
 * ChangeView receives the currently shown index and loads either a 3D horse model or a 2D avatar
 * for the matching card, and schedules other cards' images for release.
 */
using UnityEngine;

public class GachaRecommend_New : MonoBehaviour {
	[SerializeField]
	private GameObject HorseNameAndRank;

	[SerializeField]
	private GameObject HorseNameAndRankBleedingGacha;

	[SerializeField]
	private UILabel horseName;

	[SerializeField]
	private UILabel horseNameBleedingGacha;

	[SerializeField]
	private UILabel horseGender;

	[SerializeField]
	private UILabel horseGenderBleedingGacha;

	[SerializeField]
	private UILabel horseDescription;

	[SerializeField]
	private UILabel horseDescriptionBleedingGacha;

	[SerializeField]
	private UISprite horseDescriptionPlate;

	[SerializeField]
    private UISprite ranks;

	[SerializeField]
    private UISprite ranksBleedingGacha;

	[SerializeField]
    private UISprite horseNameBG;

	[SerializeField]
	private GameObject horseSkillObj;

	[SerializeField]
	private GUIButton horseSkillDescriptionButton;

	[SerializeField]
	private UISprite speedSprite;

	[SerializeField]
	private UISprite staminaSprite;
	
	[SerializeField]
	private UISprite gutsSprite;
	
	[SerializeField]
	private UISprite powerSprite;

	[SerializeField]
	private UISprite gateSprite;
	
	[SerializeField]
	private UISprite temperSprite;
	
	[SerializeField]
	private UISprite physicalSprite;

	[SerializeField]
	private GameObject horseObject;

	[SerializeField]
	private UILabel lblGrassIcon;
	
	[SerializeField]
	private UILabel lblDirtIcon;
	
	[SerializeField]
	private UILabel lblGrowType;

	[SerializeField]
	private UILabel lblStatic;
	
	[SerializeField]
	private UILabel lblDistance;
	
	[SerializeField]
	private UILabel lblMainSkillName;

	[SerializeField]
	private UILabel lblMainSkillValue;

	[SerializeField]
	private GameObject LvTitle;

	[SerializeField]
	private UILabel lblBloodName;

	[SerializeField]
	private GameObject horseInforBackground;

	[SerializeField]
	private UITexture horseAvatar;

	public GameObject horseAvatarBG;

	[SerializeField]
	private GameObject maintextSkill;

	/// <summary>
	/// The new card is placed at local (0,0,-1) with no x offset; only ResetDataAndChangePosition
	/// spreads cards by index.
	/// </summary>
	public static GachaRecommend_New ShowHorseHighlight(Transform parent, HorseEntity horseData, int i) {
		GameObject horseItemObj = Instantiate(ResourcesManager.Load("Prefabs/Gacha/HorseHighlightItem", true)) as GameObject;

		horseItemObj.name = "HorseItem " + i;

		// add horse data to view
		horseItemObj.transform.parent = parent;
		horseItemObj.transform.localPosition = new Vector3(0, 0, -1);
		horseItemObj.transform.localScale = Vector3.one;

		GachaRecommend_New itemHorse = horseItemObj.GetComponent<GachaRecommend_New>();
		itemHorse.SetData(horseData);
		// index is assigned after SetData, so SetData never reads it.
		itemHorse.index = i;
		return itemHorse;
	}
	
	public void ResetDataAndChangePosition(HorseEntity _data, int index)
	{
		this.gameObject.name = "HorseItem " + index;
		this.index = index;
		// Cards are spaced one cell width apart. For example, a cell width of 600 puts index 2 at
		// x = 1200.
		this.gameObject.transform.localPosition = new Vector3(GachaManagerNew.Instance.GetHorseHighlightCellWidth() * index, 0, -1);
		this.gameObject.transform.localScale = Vector3.one;
		this.SetData(_data);
	}

	private int index;

	public int GetIndex()
	{
		return index;
	}

    private void SetData(HorseEntity horseData) {
		this.horseData = horseData;
		// Each stat's rankLevel becomes a sprite name, so the atlas needs one sprite per rank
		// value.
		speedSprite.spriteName = horseData.speed.rankLevel.ToString();
		staminaSprite.spriteName = horseData.stamina.rankLevel.ToString();
		gutsSprite.spriteName = horseData.guts.rankLevel.ToString();
		powerSprite.spriteName = horseData.power.rankLevel.ToString();
		gateSprite.spriteName = horseData.gate.rankLevel.ToString();
		temperSprite.spriteName = horseData.temper.rankLevel.ToString();
		physicalSprite.spriteName = horseData.physical.rankLevel.ToString();

		// Speed and stamina get 45, and the other five stats get 33.
		Utils.MakePixelPerfect(speedSprite, 45);
		Utils.MakePixelPerfect(staminaSprite, 45);

		Utils.MakePixelPerfect(gutsSprite, 33);
		Utils.MakePixelPerfect(powerSprite, 33);
		Utils.MakePixelPerfect(gateSprite, 33);
		Utils.MakePixelPerfect(temperSprite, 33);
		Utils.MakePixelPerfect(physicalSprite, 33);

        horseName.text = horseData.name;
		horseNameBleedingGacha.text = horseData.name;

		// A sex of 2 shows the male label and 1 shows the female label; any other value leaves
		// both labels empty.
		if (horseData.sex == 2) {
			horseGender.text = TextDefine.HorseSex.MALE;
			horseGenderBleedingGacha.text = TextDefine.HorseSex.MALE;
		}
		else if (horseData.sex == 1) {
			horseGender.text = TextDefine.HorseSex.FEMALE;
			horseGenderBleedingGacha.text = TextDefine.HorseSex.FEMALE;
		}
		else {
			horseGender.text = string.Empty;
			horseGenderBleedingGacha.text = string.Empty;
		}
		
        ranks.spriteName = horseData.RankSprite;
		ranksBleedingGacha.spriteName = horseData.RankSprite;
        Utils.MakePixelPerfect(ranks, 151);
		Utils.MakePixelPerfect(ranksBleedingGacha, 172);

		horseDescription.text = horseData.catchcopy;
		horseDescriptionBleedingGacha.text = horseData.catchcopy;

        lblGrassIcon.text = horseData.print_turf;
        lblDirtIcon.text = horseData.print_dirt;
        lblGrowType.text = horseData.print_growth_type;
        lblDistance.text = horseData.print_distance;
        lblStatic.text = horseData.tactics;

		// Only the first skill is shown. With no skills the level title is hidden, but the skill
		// name and value labels keep whatever text they held before, which can carry over on a
		// reused card.
		if (horseData.horseSkills.Count > 0) {
			lblMainSkillName.text = horseData.horseSkills[0].name;
			lblMainSkillValue.text = horseData.horseSkills[0].level.ToString();
			LvTitle.SetActive(true);
		}
		else {
			LvTitle.SetActive(false);
		}

		// Reads the current menu from GachaManagerNew, so onChooseMenu must index a valid entry of
		// GetListGacha before any card is filled.
		if (GachaManagerNew.Instance.GetListGacha[GachaManagerNew.Instance.onChooseMenu].SuperGacha == SuperGacha.BREED_GACHA) {
			HorseNameAndRank.SetActive(false);
			HorseNameAndRankBleedingGacha.SetActive(true);

			lblMainSkillName.transform.parent.gameObject.SetActive(false);
			lblBloodName.transform.parent.gameObject.SetActive(true);
			
			lblBloodName.text = horseData.bloodname;

			horseInforBackground.transform.localPosition = new Vector3(horseInforBackground.transform.localPosition.x, -20, horseInforBackground.transform.localPosition.z);
			horseInforBackground.GetComponent<UISprite>().height = 280;
			// The breed layout uses an avatar background 380 tall (444-80+16) and 550 wide, versus
			// 444 by 615 in the other layout. The info background moves to y -20 with height 280,
			// versus -47 and 226.
			horseAvatarBG.GetComponent<UISprite>().height = 444-80+16;
			horseAvatarBG.GetComponent<UISprite>().width = 550;
			
			// The name background sprite is chosen by formatting horseData.Rank into the
			// base_horsename_ name.
			horseNameBG.spriteName = string.Format("base_horsename_{0}", horseData.Rank);

			if (horseData.horseSkills.Count > 0) {
				horseSkillObj.SetActive(true);
				
				horseSkillObj.GetComponent<HorseSkillManager>().SetSkillData(horseData.horseSkills[0], true);
				Utils.TweenEffectItemSkill(horseSkillObj.gameObject, 1f, 0.5f, 0.8f, UITweener.Style.PingPong);
				
				// The description handler is assigned only when a skill exists; otherwise the
				// button is hidden below.
				horseSkillDescriptionButton.onClick = ShowDescription;
			}
			else {
				horseSkillObj.SetActive(false);
			}

			horseSkillDescriptionButton.gameObject.SetActive(horseData.horseSkills.Count > 0);
			maintextSkill.SetActive(horseData.horseSkills.Count > 0);
		}
		else {
			HorseNameAndRank.SetActive(true);
			HorseNameAndRankBleedingGacha.SetActive(false);

			lblMainSkillName.transform.parent.gameObject.SetActive(true);
			lblBloodName.transform.parent.gameObject.SetActive(false);

			horseInforBackground.transform.localPosition = new Vector3(horseInforBackground.transform.localPosition.x, -47, horseInforBackground.transform.localPosition.z);
			horseInforBackground.GetComponent<UISprite>().height = 226;
			horseAvatarBG.GetComponent<UISprite>().height = 444;
			horseAvatarBG.GetComponent<UISprite>().width = 615;
		}
    }

	/// <summary>
	/// For a breed gacha, the model is loaded once, only on the card whose index matches, and later
	/// calls do nothing once horseScript is set. For other gachas, model children are removed and
	/// any pending release is cancelled. The matching card then loads its image, while other cards
	/// that hold a texture schedule its release.
	/// </summary>
	public void ChangeView (int index) {
		if (GachaManagerNew.Instance.GetListGacha[GachaManagerNew.Instance.onChooseMenu].SuperGacha == SuperGacha.BREED_GACHA) {
			if (horseScript == null) {
				if (this.index == index) {
					horseScript = HorseLoader.LoadHorseStable(horseObject.transform);
					if (horseScript != null) {
						horseAvatar.mainTexture = null;
						horseScript.UpdateSkin(horseData);
					}
				}
			}
		}
		else if (GachaManagerNew.Instance.GetListGacha[GachaManagerNew.Instance.onChooseMenu].SuperGacha != SuperGacha.BREED_GACHA) {
			Utils.DestroyAllChilren(horseObject.transform);

			// Cancelling stops a pending DestroyImage, so a card that becomes current again within
			// one second keeps its texture.
			this.CancelInvoke();
			if (this.index == index) {
		        GachaManagerNew.Instance.LoadImageTexture(null, horseAvatar, horseData.img_url, null, false);
			}
			else if (horseAvatar.mainTexture != null) {
				DestroyInvoke();
			}
		}
	}

	/// <summary>
	/// DestroyImage is invoked by name after one second.
	/// </summary>
	public void DestroyInvoke() {
		this.Invoke("DestroyImage", 1.0f);
	}

	public void DestroyImage() {
		Utils.ReleaseTexture(horseAvatar);
	}

	private HorseStable horseScript;

	private HorseEntity horseData;

	private void ShowDescription () {
		FENVELIX.Singleton<SkillPopup>.Instance.SetData(horseData);
	}
}
