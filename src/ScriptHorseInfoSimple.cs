/*
 * Shows a compact horse-info panel on top of HorseInfoBase, reached through a lazily created
 * singleton. SetData fills the panel from a HorseEntity: rank and rank-up stars, rarity
 * background, title plate, either a downloaded avatar image or the 3D stable horse, and the stat
 * rank sprites, then passes the entity on to the base class. ViewHorseReitre hides the panel and
 * requests a retired horse's card. When the reply arrives, OnGetData closes the view that opened
 * the panel, fills the panel, and points the back button at OnclickBackToTableBlood. That handler
 * reopens the earlier view for the current scene and destroys the panel.
 */
using System;
using UnityEngine;

// Token: 0x02000AC9 RID: 2761
public class ScriptHorseInfoSimple : HorseInfoBase
{
	// Token: 0x17001517 RID: 5399
	// (get) Token: 0x06004520 RID: 17696 RVA: 0x00215F24 File Offset: 0x00214324
	public static ScriptHorseInfoSimple Instance
	{
		// The first access instantiates the prefab and runs Init before returning, so callers
		// always get an initialized panel. A destroyed Unity object compares equal to null, so
		// access after OnclickBackToTableBlood destroys the panel builds a new one.
		get
		{
			if (ScriptHorseInfoSimple.instance == null)
			{
				GameObject gameObject = UnityEngine.Object.Instantiate(ResourcesManager.Load("Prefabs/ListCarryHorse/HorseInfoSimple", true)) as GameObject;
				ScriptHorseInfoSimple.instance = gameObject.GetComponent<ScriptHorseInfoSimple>();
				ScriptHorseInfoSimple.instance.Init();
			}
			return ScriptHorseInfoSimple.instance;
		}
	}

	// Token: 0x06004521 RID: 17697 RVA: 0x00215F77 File Offset: 0x00214377
	protected override void LoadHorse()
	{
		// The stable horse model is loaded under horseTransform, and SetData later switches it to
		// the MORPHER animation.
		this.horseObject = HorseLoader.LoadHorseStable(this.horseTransform);
	}

	// Token: 0x06004522 RID: 17698 RVA: 0x00215F8C File Offset: 0x0021438C
	public override void SetData(HorseEntity horseData)
	{
		// Both the manager and its background are null-checked, so this step is skipped in scenes
		// without the list manager.
		if (null != ListCarryHorseManager.Instance && null != ListCarryHorseManager.Instance.backgroundHorse)
		{
			ListCarryHorseManager.Instance.backgroundHorse.SetActive(false);
		}
		this.dataHorse = horseData;
		this.HideButtonRarityUp(!horseData.real_horse);
		this.horseAvatar.sortingLayerName = "BackLayer";
		this.horseAvatar2.sortingLayerName = "FrontLayer";
		// The entity is also stored in the base class's static field, which is shared by every
		// panel of this kind.
		HorseInfoBase.currentHorseData = horseData;
		this.ranks.spriteName = horseData.RankSprite;
		// The rank sprite, rank-up title and rank-up object are shown for every type except
		// RACING_HORSE_SAVE, which takes the else branch below.
		this.ranks.gameObject.SetActive(horseData.Type != Define.HORSE_TYPE.RACING_HORSE_SAVE);
		this.horseSubMenu.SwitchHorseSubMenuBtnActivity(horseData.client_list_type, false, false);
		this.titleRankUp.gameObject.SetActive(horseData.Type != Define.HORSE_TYPE.RACING_HORSE_SAVE);
		this.objRankUp.gameObject.SetActive(horseData.Type != Define.HORSE_TYPE.RACING_HORSE_SAVE);
		if (horseData.Type != Define.HORSE_TYPE.RACING_HORSE_SAVE)
		{
			// The first rankupStarNumber slots are lit. For example, 3 with five slots turns on
			// indexes 0 to 2.
			for (int i = 0; i < this.listStarRankUp.Length; i++)
			{
				if (i < horseData.rankupStarNumber)
				{
					this.listStarRankUp[i].SetActive(true);
				}
				else
				{
					this.listStarRankUp[i].SetActive(false);
				}
			}
			for (int j = 0; j < this.rankupStars.Length; j++)
			{
				this.rankupStars[j].SetActive(false);
			}
			// rankup_star is clamped to the array length and then reduced by one. For example, 4
			// with five slots lights 3 stars, and 7 clamps to 5 and lights 4. A value of zero or
			// less lights none.
			int num = (horseData.rankup_star <= this.rankupStars.Length) ? horseData.rankup_star : this.rankupStars.Length;
			num--;
			for (int k = 0; k < num; k++)
			{
				this.rankupStars[k].SetActive(true);
			}
			for (int l = 0; l < this.rarityBackgrounds.Length; l++)
			{
				this.rarityBackgrounds[l].SetActive(false);
			}
			// Rarity is 1-based here, so rarity 1 shows index 0. Rarity 0 leaves every background
			// hidden.
			if (horseData.rarity > 0)
			{
				this.rarityBackgrounds[horseData.rarity - 1].SetActive(true);
			}
		}
		else
		{
			ModelHorse modelHorse = UnityEngine.Object.FindObjectOfType<ModelHorse>();
			for (int m = 0; m < this.rarityBackgrounds.Length; m++)
			{
				this.rarityBackgrounds[m].SetActive(false);
			}
			// A saved racing horse always gets the second rarity background, whatever its rarity
			// value is.
			this.rarityBackgrounds[1].SetActive(true);
		}
		this.horseDescriptPlate.enabled = true;
		// A non-empty catchcopy takes priority, but it is written only for BLOOD_RETIRE. A trophy
		// is written only for RETIRE. When either string is non-empty but the type differs, the
		// label keeps its earlier text. The label is cleared and the plate disabled only when both
		// strings are empty.
		if (horseData.catchcopy != string.Empty)
		{
			if (horseData.Type == Define.HORSE_TYPE.BLOOD_RETIRE)
			{
				this.horseTitleLabel.text = horseData.catchcopy;
			}
		}
		else if (horseData.trophy != string.Empty)
		{
			if (horseData.Type == Define.HORSE_TYPE.RETIRE)
			{
				this.horseTitleLabel.text = horseData.trophy;
			}
		}
		else
		{
			this.horseTitleLabel.text = string.Empty;
			this.horseDescriptPlate.enabled = false;
		}
		// The avatar starts hidden. LoadImageCallback activates it once the download finishes.
		this.horseAvatar.gameObject.SetActive(false);
		if (!string.IsNullOrEmpty(horseData.img_url))
		{
			ModuleHandler.CacheImage.Load(null, horseData.img_url, this.LoadImageCallback, 0f, false);
		}
		// A BLOOD_RETIRE horse with an image shows both avatar renderers and hides the 3D horse,
		// and the back renderer is drawn at 60% alpha. Every other case shows the 3D horse and
		// resets the tint to white, so a translucent tint from an earlier entity does not carry
		// over.
		if (horseData.Type == Define.HORSE_TYPE.BLOOD_RETIRE && !string.IsNullOrEmpty(horseData.img_url))
		{
			this.horseAvatar2.gameObject.SetActive(true);
			this.horseAvatar.gameObject.SetActive(true);
			this.horseTransform.gameObject.SetActive(false);
			this.horseAvatar.material.color = new Color(1f, 1f, 1f, 0.6f);
		}
		else
		{
			this.horseAvatar2.gameObject.SetActive(false);
			this.horseAvatar.gameObject.SetActive(false);
			this.horseTransform.gameObject.SetActive(true);
			this.horseObject.SetAnimator(HorseStable.AniState.MORPHER);
			this.horseAvatar.material.color = Color.white;
		}
		// Each sprite name is the stat's rank level written as text. The favourite sprite uses the
		// training id and is the only one not resized to its native size below.
		this.speedSprite.spriteName = horseData.speed.rankLevel.ToString();
		this.staminaSprite.spriteName = horseData.stamina.rankLevel.ToString();
		this.gustSprite.spriteName = horseData.guts.rankLevel.ToString();
		this.powerSprite.spriteName = horseData.power.rankLevel.ToString();
		this.gateSprite.spriteName = horseData.gate.rankLevel.ToString();
		this.temperSprite.spriteName = horseData.temper.rankLevel.ToString();
		this.physicalSprite.spriteName = horseData.physical.rankLevel.ToString();
		this.favouriteSprite.spriteName = horseData.favourite_training_id.ToString();
		this.speedSprite.MakePixelPerfect();
		this.staminaSprite.MakePixelPerfect();
		this.gustSprite.MakePixelPerfect();
		this.powerSprite.MakePixelPerfect();
		this.gateSprite.MakePixelPerfect();
		this.temperSprite.MakePixelPerfect();
		this.physicalSprite.MakePixelPerfect();
		// The sprite name is built from Rank. For example, Rank 3 gives "base_horsename_3".
		this.bgRarity.spriteName = string.Format("base_horsename_{0}", horseData.Rank);
		// The base call runs last, so it sees the static current data and widgets already set
		// above.
		base.SetData(horseData);
	}

	// Token: 0x06004523 RID: 17699 RVA: 0x00216498 File Offset: 0x00214898
	private void LoadImageCallback(Texture2D tex, bool isSuccess, string msg)
	{
		// On success, the old textures of both materials are released before the downloaded
		// texture is assigned to both. The avatar is activated even when the download fails.
		if (isSuccess)
		{
			Utils.ReleaseTexture(this.horseAvatar.material);
			Utils.ReleaseTexture(this.horseAvatar2.material);
			this.horseAvatar.material.mainTexture = tex;
			this.horseAvatar2.material.mainTexture = tex;
		}
		this.horseAvatar.gameObject.SetActive(true);
	}

	// Token: 0x06004524 RID: 17700 RVA: 0x00216508 File Offset: 0x00214908
	public void HideSubMenuForShowPartnerInfo()
	{
		// This is the same switch as in SetData, but with the third argument set to true.
		this.horseSubMenu.SwitchHorseSubMenuBtnActivity(this.dataHorse.client_list_type, false, true);
	}

	// Token: 0x06004525 RID: 17701 RVA: 0x00216521 File Offset: 0x00214921
	public void ViewHorseReitre(int horseId, int userId)
	{
		// The panel stays hidden until the reply arrives; OnGetData activates it again.
		base.gameObject.SetActive(false);
		ModuleHandler.API.HorseDetail.GetHorseRetiredCardBasicInfo(horseId, userId, new DelegateHttpCallback(this.OnGetData));
	}

	// Token: 0x06004526 RID: 17702 RVA: 0x00216544 File Offset: 0x00214944
	private void OnGetData(string code, string message, DataRow data)
	{
		// The opening view is closed before activation. In BattleRace this deactivates the
		// singleton, and the next line turns this panel back on.
		this.CheckTapToHorse();
		base.gameObject.SetActive(true);
		// The reply is cast to HorseDetailEntity without looking at code or message.
		HorseDetailEntity horseDetailEntity = (HorseDetailEntity)data;
		if (MatingManagar_New.Instance != null)
		{
			MatingManagar_New.Instance.HideMainMating();
		}
		this.SetData(horseDetailEntity.horseData);
		// This replaces any earlier back handler, so back now returns to the blood table instead
		// of its earlier action.
		this.btBack.onClick = new Action(this.OnclickBackToTableBlood);
		this.HideAllButtonViewHorseInfoFromBloodTable();
		this.horseSubMenu.gameObject.SetActive(false);
	}

	// Token: 0x06004527 RID: 17703 RVA: 0x002165B8 File Offset: 0x002149B8
	private void CheckTapToHorse()
	{
		// The scene checks are independent ifs compared by scene name. The blood-line tab at the
		// end is hidden in every scene.
		if (SceneManager.Instance.currentScene == "HorseInformationDetail")
		{
			HorseInformationDetailManager.Instance.OnShowHorseSimpleBlood();
		}
		if (SceneManager.Instance.currentScene == "ListCarryHorse")
		{
			ListCarryHorseManager.Instance.DeAactiveHorseSimple();
		}
		if (SceneManager.Instance.currentScene == "BattleRace")
		{
			ScriptHorseInfoSimple.Instance.gameObject.SetActive(false);
		}
		if (MatingManagar_New.Instance != null)
		{
			MatingManagar_New.Instance.CloseTableBlood();
		}
		HorseBloodLineTab.Instance.gameObject.SetActive(false);
	}

	// Token: 0x06004528 RID: 17704 RVA: 0x00216650 File Offset: 0x00214A50
	private void OnclickBackToTableBlood()
	{
		// This reverses CheckTapToHorse for each scene before the panel is destroyed.
		if (SceneManager.Instance.currentScene == "HorseInformationDetail")
		{
			HorseInformationDetailManager.Instance.ReturnShowHorseDetail();
			if (HorseBloodSimpleTab.Instance != null && HorseBloodSimpleTab.Instance.isShowFullTableBlood)
			{
				HorseBloodLineTab.Instance.gameObject.SetActive(true);
				HorseBloodSimpleTab.Instance.isShowFullTableBlood = false;
			}
		}
		if (SceneManager.Instance.currentScene == "ListCarryHorse")
		{
			HorseBloodLineTab.Instance.gameObject.SetActive(true);
			ListCarryHorseManager.Instance.ActiveHorseSimple();
		}
		if (SceneManager.Instance.currentScene == "BattleRace")
		{
			HorseBloodLineTab.Instance.gameObject.SetActive(true);
			base.gameObject.SetActive(true);
		}
		// Destroy takes effect at the end of the frame. In BattleRace the panel is activated just
		// above and then destroyed here anyway.
		UnityEngine.Object.Destroy(base.gameObject);
		if (MatingManagar_New.Instance != null)
		{
			// The mating table and main view are restored whenever that manager exists,
			// independent of the scene checks above.
			MatingManagar_New.Instance.ShowTableblood();
			MatingManagar_New.Instance.ShowMainMating();
		}
	}

	// Token: 0x040047BB RID: 18363
	private static ScriptHorseInfoSimple instance;

	// Token: 0x040047BC RID: 18364
	[SerializeField]
	private UILabel horseTitleLabel;

	// Token: 0x040047BD RID: 18365
	[SerializeField]
	private UISprite horseDescriptPlate;

	// Token: 0x040047BE RID: 18366
	[SerializeField]
	private UISprite ranks;

	// Token: 0x040047BF RID: 18367
	[SerializeField]
	private UISprite favouriteSprite;

	// Token: 0x040047C0 RID: 18368
	[SerializeField]
	private UISprite speedSprite;

	// Token: 0x040047C1 RID: 18369
	[SerializeField]
	private UISprite staminaSprite;

	// Token: 0x040047C2 RID: 18370
	[SerializeField]
	private UISprite gustSprite;

	// Token: 0x040047C3 RID: 18371
	[SerializeField]
	private UISprite powerSprite;

	// Token: 0x040047C4 RID: 18372
	[SerializeField]
	private UISprite gateSprite;

	// Token: 0x040047C5 RID: 18373
	[SerializeField]
	private UISprite temperSprite;

	// Token: 0x040047C6 RID: 18374
	[SerializeField]
	private UISprite physicalSprite;

	// Token: 0x040047C7 RID: 18375
	[SerializeField]
	private MeshRenderer horseAvatar;

	// Token: 0x040047C8 RID: 18376
	[SerializeField]
	private MeshRenderer horseAvatar2;

	// Token: 0x040047C9 RID: 18377
	[SerializeField]
	private HorseSubMenu horseSubMenu;

	// Token: 0x040047CA RID: 18378
	[SerializeField]
	private GameObject titleRankUp;

	// Token: 0x040047CB RID: 18379
	[SerializeField]
	private GameObject objRankUp;

	// Token: 0x040047CC RID: 18380
	[SerializeField]
	private UISprite bgRarity;

	// Token: 0x040047CD RID: 18381
	[SerializeField]
	private GameObject[] listStarRankUp;

	// Token: 0x040047CE RID: 18382
	[SerializeField]
	private GameObject[] rarityBackgrounds;

	// Token: 0x040047CF RID: 18383
	[SerializeField]
	private GameObject[] rankupStars;

	// Token: 0x040047D0 RID: 18384
	private HorseEntity dataHorse;
}
