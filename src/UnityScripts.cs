/*
 * Three Unity components drive the gacha result screens: a horse detail card, the lunch-gacha draw
 * popup, and the per-card reveal animation that steps through a list of drawn horses. The detail
 * card is a lazily created singleton. It hides itself, requests horse data from the server, and in
 * the callback hides the calling scene's panels and fills its own labels and sprites; when closed
 * it restores those panels. The lunch-gacha popup picks an Animator trigger from a result code and
 * forwards optional start, finish and hide callbacks. The card reveal waits in Update for its clip
 * to end, may detour through a rarity-up animation for combined horses, and on tap moves the
 * shared horseIndex to the next displayable horse before destroying itself.
 */
using System;
using static ModuleHandler;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Detail card for one horse, shown over whichever scene opened it. Data comes in through one of
/// three request methods, and each one hides the object until its callback fills the view through
/// SetData.
/// </summary>
public class CardSimpleViewGacha : MonoBehaviour {
	
	#region Define

	[SerializeField]
	private UILabel horseTitleLabel;
	[SerializeField]
	private UISprite ranks;
	[SerializeField]
	private UISprite speedSprite;
	[SerializeField]
	private UISprite staminaSprite;
	[SerializeField]
	private UISprite gustSprite;
	[SerializeField]
	private UISprite powerSprite;
	[SerializeField]
	private UISprite gateSprite;
	[SerializeField]
	private UISprite temperSprite;
	[SerializeField]
	private UISprite physicalSprite;
	[SerializeField]
	
	private MeshRenderer horseAvatar;
	[SerializeField]
	private MeshRenderer horseAvatar2;
	[SerializeField]
	private GameObject[] listStarRankUp;
	[SerializeField]
	private GameObject[] rarityBackgrounds;
	[SerializeField]
	private UILabel lblHorseName;
    [SerializeField]
    private UILabel lblHorseSex;
	[SerializeField]
	private UILabel lblGrowth;
	[SerializeField]
	private UILabel lblDistance;
	[SerializeField]
	private UILabel lblTactics;
	[SerializeField]
	private UILabel lblGrass;
	[SerializeField]
	private UILabel lblFatherName;
	[SerializeField]
	private UILabel lblDirt;
	[SerializeField]
	private UILabel lblMotherName;
	[SerializeField]
	private UILabel lblPredegree;
    [SerializeField]
    protected HorseSkillManager[] listSkills;
    [SerializeField]
	private GUIButton btnBack;
    [SerializeField]
    private GameObject ObjSimpleView;
    [SerializeField]
    private GUIButton btnViewBlood;
    [SerializeField]
    private GUIButton btnViewCardSimulator;
    
    [SerializeField]
    protected Transform horseTransform;

    [SerializeField]
    private GameObject catchCopyObj;
    
    [SerializeField]
    private UISprite bgRarity;

    [SerializeField]
    private GUIButton btnViewSkill;

    [SerializeField]
    private UILabel lblNoSkill;

    private HorseEntity dataHorse;
    private HorseObjectBase horseObject;

	#endregion

	#region Function

	/// <summary>
	/// Cached singleton. Awake also sets it, so an instance already placed in a scene is picked up
	/// without loading the prefab.
	/// </summary>
	private static CardSimpleViewGacha _instance;
	/// <summary>
	/// Card id of the last request. It stays -1 until RequestServerByHorseId or
	/// ViewCardSimpleFromBloodTable runs, and OnClickShowBreedingSimulation needs it to be above
	/// zero.
	/// </summary>
	private int cardID = -1;

	public static CardSimpleViewGacha Instance {
		get {
			if (_instance == null) {
				// Unity's == null check treats a destroyed instance as null, so after OnClickBack
				// destroys the card, the next access loads a fresh prefab placed at -2000 on every
				// axis.
				var resource = ResourcesManager.Load("Prefabs/Gacha/CardSimpleViewGacha", true);
				var obj = Instantiate(resource) as GameObject;
				obj.name = "CardSimpleViewGacha";
				obj.transform.localPosition = Vector3.one * -2000;
				_instance = obj.GetComponent<CardSimpleViewGacha>();
			}
			return _instance;
		}
	}

		void Awake() {
			_instance = this;
			// Ensures a ButtonNameCustom exists, because GetCardSimpleView names its items through
			// it.
			if(GetComponent<ButtonNameCustom>() == null){
				gameObject.AddComponent<ButtonNameCustom>();
			}
		}

		void Start () {
		btnBack.onClick = this.OnClickBack;
        btnViewBlood.onClick = OnclickViewBlood;
        btnViewCardSimulator.onClick = OnClickShowBreedingSimulation;
        btnViewSkill.onClick = OnClickViewSkill;
        // Registers OnClickBack under the key "BackToGacha" so the back-button manager can route a
        // back action to this card.
        ScriptBackButtonManager.AddHigherPriorityFunction("BackToGacha", OnClickBack);
        // When a webview entry is recorded, its action_value is read as a card id. A non-numeric
        // value skips the request. The request passes user_card_id 0 and the logged-in user's id.
        if (DataManager.recentWebview != null)
        {
            int id = 0;
            if (Int32.TryParse(DataManager.recentWebview.action_value, out id))
            {
                RequestServerByHorseId(id, 0, DataManager.loginUserInfo.id);
            }
        }
    }

    public void LoadHorse()
    {
        // Stores the loaded stable model so OnGetData can apply the horse's skin to it;
        // horseObject stays null until this runs.
        horseObject = HorseLoader.LoadHorseStable(horseTransform);
    }

	/// <summary>
	/// Reverses CheckTapToHorse: each scene branch re-shows what was hidden there. The card then
	/// destroys itself, so the next Instance access builds a new one.
	/// </summary>
	private void OnClickBack() {
        if (DataManager.recentWebview != null && WebViewManager.Instance != null)
        {
            WebViewManager.Instance.ChangeActive(true);

        }
        if (GachaManagerNew.Instance != null)
        {
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "GachaFinal")
            {
                GachaManagerNew.Instance.ResetEditSceneOfXffect();
            }
        }
        if (SceneManager.Instance.currentScene == "HorseInformationDetail") {
			HorseInformationDetailManager.Instance.ReturnShowHorseDetail();
            // Re-shows the full bloodline table only when the simple tab recorded it as shown,
            // then resets that flag.
            if(HorseBloodSimpleTab.Instance != null && HorseBloodSimpleTab.Instance.isShowFullTableBlood)
            {
                //enable table blood
                HorseBloodLineTab.Instance.gameObject.SetActive(true);
                HorseBloodSimpleTab.Instance.isShowFullTableBlood = false;
            }
        } 
		
		if (SceneManager.Instance.currentScene == "ListCarryHorse") {
			ListCarryHorseManager.Instance.ActiveHorseSimple();
			HorseBloodLineTab.Instance.gameObject.SetActive(true);
		}

		if (SceneManager.Instance.currentScene == "BattleRace") {
			ScriptHorseInfoSimple.Instance.gameObject.SetActive(true);
			HorseBloodLineTab.Instance.gameObject.SetActive(true);
		}
		if(MatingManagar_New.Instance != null)
		{
			MatingManagar_New.Instance.ShowTableblood();
			MatingManagar_New.Instance.ShowMainMating();
		}
		Destroy (this.gameObject);
	}

    /// <summary>
    /// Runs only in the GachaFinal scene, with data loaded and a positive card id from a request.
    /// For example, after RequestServerByHorseId(15, ...) the horse is passed on with card_id 15.
    /// </summary>
    public void OnClickShowBreedingSimulation()
    {
        if (dataHorse != null && SceneManager.Instance.currentScene == "GachaFinal" && cardID > 0)
        {
            if (SceneManager.Instance.currentScene == "GachaFinal" && GachaManagerNew.Instance.GetCurrentGacha != null)
            {
                // Passes the current gacha's id as a string when one is set; otherwise the earlier
                // value in DataManager is left unchanged.
                DataManager.gachaIDForBannerParam = GachaManagerNew.Instance.GetCurrentGacha.gacha_id.ToString();
            }
            dataHorse.card_id = cardID;
            DataManager.selectedHorse = dataHorse;
            DataManager.isShowBreedingSimulation = true;
            // The selected horse and the flag travel through DataManager statics, so they must be
            // set before this scene load.
            AutoFade.LoadLevelQuick("Mating_New");
        }
    }

	public void RequestServerByHorseId(int id, int user_card_id, int userId)
	{
        // Stays hidden until GetCardSimpleView succeeds; an error or null data leaves it hidden.
        gameObject.SetActive(false);
        cardID = id;
        ModuleHandler.API.Horse.GetCardSimpleViewGacha(id, user_card_id, userId, GetCardSimpleView);
	}



    public void ViewCardSimpleFromBloodTable(int id, int user_card_id, int userId)
    {
        gameObject.SetActive(false);
        // Same request as RequestServerByHorseId, but the bloodline button is hidden first and
        // nothing in this class shows it again.
        btnViewBlood.gameObject.SetActive(false);
        cardID = id;
        ModuleHandler.API.Horse.GetCardSimpleViewGacha(id, user_card_id, userId, GetCardSimpleView);
    }

	void GetCardSimpleView(string errCode, string message, DataRow data){
        // Unity's overloaded == makes a destroyed component compare equal to null, so a response
        // that arrives after OnClickBack destroyed the card stops here.
        if (this == null)
        {
            return;
        }
		if (string.IsNullOrEmpty (errCode)) 
		{
			// The cast below replaces this new entity whenever data is non-null.
			CarryHorseEntity CarryHorse = new CarryHorseEntity ();
			if (data != null) {	
                CheckTapToHorse();
                gameObject.SetActive(true);
                if (SceneManager.Instance.currentScene == "GachaFinal")
                {
                    btnViewCardSimulator.SetActive(true);
                }
                else
                {
                    btnViewCardSimulator.SetActive(false);
                }
				CarryHorse = (CarryHorseEntity)data;
				// Only the first horse of the response is shown. This local shadows the field,
				// which SetData then sets.
				HorseEntity dataHorse = CarryHorse.listHorse [0];
				SetData (dataHorse);
				if(MatingManagar_New.Instance != null)
				{
					MatingManagar_New.Instance.HideMainMating();
				}
				if(GetComponent<ButtonNameCustom>() != null){
					// The item name joins the gacha info prefix, the card id (or user_card_id when
					// card_id is 0) and the rarity. For example, card_id 0, user_card_id 88 and
					// rarity 3 give the prefix + "88_3".
					GetComponent<ButtonNameCustom>().SetNameWithIDItemList(TextDefine.EventItemNaming.horseGachaInfoItem + (dataHorse.card_id != 0 ? dataHorse.card_id : dataHorse.user_card_id) + "_" + dataHorse.rarity);
				}
			} 
		}
	}

	/// <summary>
	/// Fills every widget from one HorseEntity and keeps it in dataHorse for the buttons. The
	/// avatar image arrives later through LoadImageCallback.
	/// </summary>
	public void SetData(HorseEntity horseData) {
        ObjSimpleView.gameObject.SetActive(true);
        dataHorse = horseData;
		// The two avatar renderers go on the back and front sorting layers, and the back one is
		// tinted to 60% alpha, leaving a translucent copy behind the solid one.
		horseAvatar.sortingLayerName = "BackLayer";
		horseAvatar2.sortingLayerName = "FrontLayer";
        horseAvatar.material.color = new Color(1f, 1f, 1f, 0.6f);

		// info
		lblHorseName.text = horseData.name;
	    lblHorseSex.text = horseData.PrintHorseSex;
	    lblGrowth.text = horseData.print_growth_type;
		lblDistance.text = horseData.print_distance;
		lblTactics.text = horseData.tactics;
		lblGrass.text = horseData.print_turf;
		lblDirt.text = horseData.print_dirt;
		lblFatherName.text = horseData.titi_name;
		lblMotherName.text = horseData.haha_name;
		lblPredegree.text = horseData.bloodname;

		//skill
	    if (horseData.horseSkills.Count>0) {
	        listSkills [0].SetSkillData (horseData.horseSkills [0]);
            Utils.TweenEffectItemSkill(listSkills[0].gameObject, 1f, 0.5f, 0.8f, UITweener.Style.PingPong);
            lblNoSkill.gameObject.SetActive(false);
        }
        else {
            for (int i = 0; i < listSkills.Length; i++) {
                listSkills[i].SetSkillDisable();
            }
            lblNoSkill.gameObject.SetActive(true);
        }

	    // rank
		ranks.spriteName = horseData.RankSprite;

		// star rank up
		for (var i = 0; i < listStarRankUp.Length; i++) {
		    // For example, rankupStarNumber 2 with five star objects activates indexes 0 and 1 and
		    // hides 2 to 4.
		    if (i < horseData.rankupStarNumber) {
		        listStarRankUp [i].SetActive (true);
		    } else {
		        listStarRankUp [i].SetActive (false);
		    }
		}

		// rarity background
		for (var i = 0; i < rarityBackgrounds.Length; i++) {
			rarityBackgrounds [i].SetActive (false);
		}
		// Rarity is 1-based: rarity 1 shows background index 0, so rarity must lie between 1 and
		// the array length.
		rarityBackgrounds [horseData.rarity - 1].SetActive (true);

		// horse catch copy
		if (horseData.catchcopy != string.Empty) {
			horseTitleLabel.text = horseData.catchcopy;
		}

		// horse avatar
		if (!String.IsNullOrEmpty (horseData.img_url)) {
			// Loads asynchronously; LoadImageCallback applies the texture, so the avatars keep
			// their previous state until then.
			CacheImage.Load (null, horseData.img_url, LoadImageCallback);

		}

		// sprite
		speedSprite.spriteName = horseData.speed.rankLevel.ToString ();
		staminaSprite.spriteName = horseData.stamina.rankLevel.ToString ();
		gustSprite.spriteName = horseData.guts.rankLevel.ToString ();
		powerSprite.spriteName = horseData.power.rankLevel.ToString ();
		gateSprite.spriteName = horseData.gate.rankLevel.ToString ();
		temperSprite.spriteName = horseData.temper.rankLevel.ToString ();
		physicalSprite.spriteName = horseData.physical.rankLevel.ToString ();
		
		speedSprite.MakePixelPerfect ();
		staminaSprite.MakePixelPerfect ();
		gustSprite.MakePixelPerfect ();
		powerSprite.MakePixelPerfect ();
		gateSprite.MakePixelPerfect ();
		temperSprite.MakePixelPerfect ();
		physicalSprite.MakePixelPerfect ();
        //bg rarity
        bgRarity.spriteName = string.Format("base_horsename_{0}", horseData.Rank);
        //skill
        btnViewSkill.gameObject.SetActive(dataHorse.horseSkills.Count > 0);
    }
		
	private void LoadImageCallback (Texture2D tex, bool isSuccess, string msg)
	{
		// On failure, the renderers keep their previous active state and texture.
		if (isSuccess) {
			horseAvatar.gameObject.SetActive (true);
			horseAvatar2.gameObject.SetActive (true);
			if (horseAvatar.material != null)
				horseAvatar.material.mainTexture = tex;
			if (horseAvatar2.material != null)
				horseAvatar2.material.mainTexture = tex;
		}
	}

    private void OnclickViewBlood()
    {
        // Needs SetData to have run first; dataHorse is null before the first response.
        HorseBloodLineTab.Instance.OnGetMoreBloodInfo(dataHorse.horse_id);
    }

    /// <summary>
    /// Hides the opening scene's own panels before the card shows; OnClickBack restores the same
    /// panels.
    /// </summary>
    private void CheckTapToHorse()
    {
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

        //hide table blood
        HorseBloodLineTab.Instance.gameObject.SetActive(false);
    }

    /// <summary>
    /// Retired horses use a separate endpoint, and this path does not set cardID.
    /// </summary>
    public void ViewHorseReitre(int horseId, int userId)
    {
        gameObject.SetActive(false);
        ModuleHandler.API.HorseDetail.GetHorseRetiredCardBasicInfo(horseId, userId, OnGetData);
        
    }

    /// <summary>
    /// Retired horse path: loads the stable model, shows its skin, and hides the catch copy and
    /// bloodline buttons. An error code or missing data leaves the view hidden.
    /// </summary>
    private void OnGetData(string code, string message, DataRow data)
    {
        if (!string.IsNullOrEmpty(code) || data == null)
        {
            return;
        }
        LoadHorse();
        CheckTapToHorse();
        gameObject.SetActive(true);
        var dataHorse = (HorseDetailEntity)data;
        if (MatingManagar_New.Instance != null)
        {
            MatingManagar_New.Instance.HideMainMating();
        }
        SetData(dataHorse.horseData);
        // The catch copy is hidden only on this path; nothing in this class activates it again.
        catchCopyObj.SetActive(false);
        if (horseObject != null)
        {
            // The skin is applied after SetData, and is skipped when LoadHorse returned null.
            horseObject.UpdateSkin(dataHorse.horseData);
        }
        btnViewBlood.gameObject.SetActive(false);
    }

    private void OnClickViewSkill()
    {
        // The popup receives the whole horse entity stored by SetData.
        SkillPopup.Instance.SetData(dataHorse);
    }

	#endregion
	
}
/// <summary>
/// Result popup for the lunch gacha draw. It is built from the prefab on first use, plays a trigger
/// chosen by the result, and destroys itself when OK is pressed.
/// </summary>
public class DrawLunchGachaAnim : MonoBehaviour
{
	#region Define
	/// <summary>
	/// These values are compared with the result code: 1 selects the super-luck trigger and 2 the
	/// luck trigger.
	/// </summary>
	public enum DrawLunchGachaType
	{
		DrawLunchGachaType2 = 1,
		DrawLunchGachaType1 = 2
	}
	[SerializeField]
	private Animator animator;
	[SerializeField]
	private UILabel lunchGachaMessage;
	[SerializeField]
	private GUIButton oKBtn;
	
	/// <summary>
	/// Callbacks kept from Initialize. Passing null there keeps the earlier callback instead of
	/// clearing it.
	/// </summary>
	private System.Action onHide;
	private System.Action onAnimStart;
	private System.Action onAnimFinish;
	#endregion
	#region Function
	private static DrawLunchGachaAnim instance;
	public static DrawLunchGachaAnim Instance {
		get {
			if (instance == null) {
				// Reuses an object already named DrawLunchGachaAnim in the scene before loading
				// the prefab.
				GameObject obj = GameObject.Find ("DrawLunchGachaAnim");
				if (obj == null) {
					obj = GameObject.Instantiate (ResourcesManager.Load ("Prefabs/Gacha/DrawLunchGachaAnim", true)) as GameObject;
					obj.name = "DrawLunchGachaAnim";
					obj.transform.localPosition = Vector3.zero;
					obj.transform.localScale = Vector3.one;
					obj.transform.localRotation = Quaternion.identity;
				}
				instance = obj.GetComponent<DrawLunchGachaAnim>();
			}
			return instance;
		}
	}
	void Start()
	{
		oKBtn.onClick = Hide;
	}
	private void Initialize(System.Action _OnHide=null, System.Action _OnAnimStart=null, System.Action _OnAnimFinish=null)
	{
		// Adds AttachToCameraPopupComponent only when it is missing, so repeated calls do not
		// stack it.
		NGUITools.AddMissingComponent<AttachToCameraPopupComponent>(gameObject);
		if (_OnHide!=null) {
			onHide = _OnHide;
		}
		if (_OnAnimStart!=null) {
			onAnimStart = _OnAnimStart;
		}
		if (_OnAnimFinish!=null) {
			onAnimFinish = _OnAnimFinish;
		}
		gameObject.SetActive (true);
	}

	public void PlayDrawLunchGachaAfterRaceAnim(int resultLukcy, string msgString, System.Action _OnHide=null, System.Action _OnAnimStart=null, System.Action _OnAnimFinish=null)
	{
		Initialize (_OnHide, _OnAnimStart, _OnAnimFinish);
		lunchGachaMessage.text  = msgString;
		// For example, resultLukcy 1 fires Draw_Lunch_Gacha_Super_Luck, 2 fires
		// Draw_Lunch_Gacha_Luck, and 0 or any other value fires Draw_Lunch_Gacha_Bad.
		switch (resultLukcy) {
		case (int) DrawLunchGachaType.DrawLunchGachaType2:
			animator.SetTrigger ("Draw_Lunch_Gacha_Super_Luck");
			break;
		case (int) DrawLunchGachaType.DrawLunchGachaType1:
			animator.SetTrigger ("Draw_Lunch_Gacha_Luck");
			break;
		default:
			animator.SetTrigger ("Draw_Lunch_Gacha_Bad");
			break;
		}
	}
	
	/// <summary>
	/// Runs the hide callback, then destroys the popup; the next Instance access finds or creates a
	/// new one.
	/// </summary>
	public void Hide()
	{
		if (onHide!=null) {
			onHide();
		}
		Destroy(gameObject);
	}
	
	/// <summary>
	/// Invokes the start callback only if Initialize registered one.
	/// </summary>
	public void OnPlayAnim()
	{
		if (onAnimStart != null){
			onAnimStart();
		}
	}
	
	/// <summary>
	/// Invokes the finish callback only if Initialize registered one.
	/// </summary>
	public void OnAnimFinish()
	{
		if (onAnimFinish != null){
			onAnimFinish();
		}
	}
	#endregion
}
/// <summary>
/// Plays one card reveal in the race horse gacha sequence. Update detects the end of the clip, and
/// a tap moves on to the next horse and destroys this card.
/// </summary>
public class GachaAnim_RaceHorse_CardAnimManager : MonoBehaviour {

    #region Define

    [SerializeField]
    private Animator cardAnimController;
    [SerializeField]
    private UISprite horseRarityIcon;
    [SerializeField]
    private Transform horseRarityRank1;
    [SerializeField]
    private Transform horseRarityRank2;
    [SerializeField]
    private UILabel horseName;
    [SerializeField]
    private UILabel horseSex;
    [SerializeField]
    private UILabel horseCatchCopy;
    [SerializeField]
    private UISprite horseCatchCopyBgTex;
    [SerializeField]
    private UITexture horseRarityBgTex;
    [SerializeField]
    GUIButton tapToHorse;
    [SerializeField]
    private GameObject[] listStarsObj;
	/// <summary>
	/// Rarity-up popup, created once in Update and hidden again by OnTapRarityUp.
	/// </summary>
	GameObject rarityUpObj;
    
    #endregion

    #region Func
    
    private static GachaAnim_RaceHorse_CardAnimManager instance;
    
    private HorseEntity currentHorseData;

    [SerializeField] private Transform isNewHorseIcon;

    [SerializeField] private UITexture horsePhoto;
    [SerializeField] private UITexture horsePhotoShadow;
    
    public static GachaAnim_RaceHorse_CardAnimManager Instance {
        get {
            if (instance == null) {
                GameObject obj = GameObject.Find ("Gacha_racehorse_card_anim");
                // The parent panel is read before the lookup, so the race horse manager must exist
                // even when a card object is found.
                var panel = GachaAnimation_RaceHorse_Manager.Instance.cardHorseObject;
                if (obj == null) {
                    obj = Instantiate (ResourcesManager.Load ("Prefabs/Gacha/Gacha_racehorse_card_anim", true)) as GameObject;
                    obj.name = "Gacha_racehorse_card_anim";
                    if (UIRoot.Instance != null) {
                        // The card is parented under the manager's panel only when a UIRoot
                        // exists.
                        obj.transform.parent = panel.transform;
                    }
                    obj.transform.localPosition = Vector3.zero;
                    obj.transform.localScale = new Vector3(1f, 1f, 1f);
                }
                instance = obj.GetComponent<GachaAnim_RaceHorse_CardAnimManager> ();
            }
            return instance;
        }
    }

    /// <summary>
    /// Set by ShowRareCard when a trigger fires and cleared once Update handles the end of the
    /// clip, so that handling runs once per card.
    /// </summary>
    private bool isPlayingAnimGacha = false;
    private bool isPlayingAnimRarityUp = false;
    
    public void ShowHoreResult (HorseEntity horseData) {
        currentHorseData = horseData;
        horseName.text = horseData.name;
        horseCatchCopy.text = horseData.catchcopy;
        horseRarityIcon.spriteName = horseData.RankSprite;
        // Sex code 2 shows the male label, 1 the female label, and any other value leaves it
        // blank.
        if (horseData.sex == 2) {
            horseSex.text = TextDefine.HorseSex.MALE;
        } else if (horseData.sex == 1) {
            horseSex.text = TextDefine.HorseSex.FEMALE;
        } else {
            horseSex.text = string.Empty;
        }
        for (int i = 0; i < listStarsObj.Length; i++) {
            if (i < horseData.rankupStarNumber) {
                listStarsObj [i].SetActive (true);
            } else {
                listStarsObj [i].SetActive (false);
            }
        }

        if (horseData.is_new) {
            isNewHorseIcon.gameObject.SetActive(true);
        } else {
            isNewHorseIcon.gameObject.SetActive(false);
        }

        LoadImageTexture(horsePhoto, horseData.img_url);
        LoadImageTexture(horsePhotoShadow, horseData.img_url);
        ShowRareCard(horseData);


        // The background texture is chosen by 1-based rarity; for example, rarity 1 reads
        // Define.rankArr[0].
        horseRarityBgTex.mainTexture = ResourcesManager.Load ("Textures/BackGround/bg_rare_" + Define.rankArr [horseData.rarity - 1], true) as Texture;
		Utils.MakePixelPerfect(horseRarityIcon, 140f);
		// The tap handler is set right away, so a tap during the reveal already advances the
		// sequence.
		tapToHorse.onClick = OnTapHorse;
        
    }

    private void OnDestroy()
    {
        Utils.ReleaseTexture(horsePhoto);
        Utils.ReleaseTexture(horsePhotoShadow);
    }

    private void ShowRareCard(HorseEntity horseData) {
        // Ranks other than these five set no trigger and leave isPlayingAnimGacha false, so Update
        // does nothing for that card.
        switch (horseData.Rank) {
            case RANKS.N:
                cardAnimController.SetTrigger ("card_anim_N");
                isPlayingAnimGacha = true;
                break;
            case RANKS.R:
                cardAnimController.SetTrigger ("card_anim_R");
                isPlayingAnimGacha = true;
                break;
            case RANKS.SR:
                cardAnimController.SetTrigger ("card_anim_SR");
                isPlayingAnimGacha = true;
                break;
            case RANKS.UR:
                cardAnimController.SetTrigger ("card_anim_UR");
                isPlayingAnimGacha = true;
                break;
            case RANKS.SCR:
                cardAnimController.SetTrigger ("card_anim_SCR");
                isPlayingAnimGacha = true;
                break;
        }
    }

    private bool cardAnimPlaying() {
        // normalizedTime counts loops (1.0 = one full play), so the clip is playing until it
        // reaches 1, whatever the clip length in seconds.
        return (1f >
                cardAnimController.GetCurrentAnimatorStateInfo (0).normalizedTime);
    }

    void Update() {
		if (!isPlayingAnimGacha) {
			return;
		}
        if (isPlayingAnimGacha && !cardAnimPlaying()) {
            var temp = new List<HorseEntity>();
            // && binds tighter than ||: origin horses always enter this branch, and material
            // horses enter only with a before-combination record.
            if (currentHorseData.IsOriginHorse || currentHorseData.IsMaterialHorse && currentHorseData.horse_before_combination != null) {
                if (currentHorseData.IsOriginHorse) {
                    // For an origin horse, "after" is its post-combination horse; for a material
                    // horse, "after" is its pre-combination record. In both cases, "before" is the
                    // drawn horse.
                    DataManager.horseDataAfter = currentHorseData.horse_after_combination;
                    DataManager.horseDataBefore = currentHorseData;
                }
                else {
                    DataManager.horseDataAfter = currentHorseData.horse_before_combination;
                    DataManager.horseDataBefore = currentHorseData;
                }
                
                // rankup_star 1 passes one entry, 2 passes four copies of the same horse, and any
                // other value passes an empty list.
                if (DataManager.horseDataBefore.rankup_star == 1)
                {
                    temp.Add(DataManager.horseDataBefore);
                }
                else if (DataManager.horseDataBefore.rankup_star == 2)
                {
                    temp.Add(DataManager.horseDataBefore);
					temp.Add(DataManager.horseDataBefore);
					temp.Add(DataManager.horseDataBefore);
					temp.Add(DataManager.horseDataBefore);
				}

                // Created for the first combined horse and parented beside this card; later cards
                // reuse it while it exists.
                if (rarityUpObj == null) {
                    rarityUpObj = Instantiate (ResourcesManager.Load ("Prefabs/IncreaseCompounding/RarityUp_AnimationObj", true)) as GameObject;
                    if (rarityUpObj != null) {
                        rarityUpObj.transform.parent = gameObject.transform.parent;
                        rarityUpObj.transform.localPosition = Vector3.zero;
                        rarityUpObj.transform.localScale = Vector3.one;
                    }
                }

                cardAnimController.SetTrigger ("tap_to_end");
                rarityUpObj.SetActive (true);
				rarityUpObj.GetComponent<RarityUpAnimationManager>().SetOnClick(OnTapRarityUp, temp);
                // Deactivating stops Update for this card. OnTapRarityUp reactivates it when the
                // rarity-up popup is tapped.
                this.gameObject.SetActive (false);
            } else {
                tapToHorse.onClick = OnTapHorse;
            }

            isPlayingAnimGacha = false;
        }
    }

	/// <summary>
	/// Advances the sequence: finds the next horse to show, may start its video, and hands over
	/// after a delay. When no horse remains, the whole animation is torn down.
	/// </summary>
	private void OnTapHorse() {
		cardAnimController.SetTrigger ("tap_to_end");
		int index = GetShowHorseIndex();
		if (index != -1)
		{
			GachaAnimation_RaceHorse_Manager.Instance.horseIndex = index;
            var horseData = GachaManagerNew.Instance.GetListHorseResult[GachaAnimation_RaceHorse_Manager.Instance.horseIndex];

            // The video download starts only above the minimum quality setting and when the horse
            // has a card video URL.
            if (SaveGameSetting.CurrentQuality != SaveGameSetting.QUALITY_MIN && !string.IsNullOrEmpty(horseData.card_video_url))
            {
                GachaAnimation_RaceHorse_Manager.Instance.DownloadStreamingVideo(horseData);
            }

            StartCoroutine(DelayPlayAnimation());
        } else {
			GachaAnimation_RaceHorse_Manager.Instance.DestroyAnimation();
		}
		// The background and skip button are hidden in both branches.
		GachaAnimation_RaceHorse_Manager.Instance.bgTranparent.gameObject.SetActive(false);
		GachaAnimation_RaceHorse_Manager.Instance.skipSceneBtn.gameObject.SetActive(false);
	}

	private void OnTapRarityUp ()
	{
		// The card is reactivated before OnTapHorse because StartCoroutine cannot run on an
		// inactive GameObject.
		rarityUpObj.SetActive (false);
		gameObject.SetActive (true);
		OnTapHorse ();
	}

	/// <summary>
	/// Fires CardAnimEnd on the shared animator, waits one second, asks the manager to play the
	/// horse at horseIndex, then destroys this card.
	/// </summary>
	private IEnumerator DelayPlayAnimation()
	{
		GachaAnimation_RaceHorse_Manager.Instance.gachaAnimator.SetTrigger("CardAnimEnd");
		yield return new WaitForSeconds(1.0f);
		GachaAnimation_RaceHorse_Manager.Instance.PlayNextHorse(GachaAnimation_RaceHorse_Manager.Instance.horseIndex);
        // DestroyImmediate removes the object at once, so the next Instance access no longer finds
        // it by name and builds a new card.
        DestroyImmediate(gameObject);
    }
	 
    /// <summary>
    /// Delegates to GachaManagerNew, passing null for its first and last arguments.
    /// </summary>
    public void LoadImageTexture(UITexture img, string url){
        GachaManagerNew.Instance.LoadImageTexture(null, img, url, null);
    }

	/// <summary>
	/// Scans forward from the current horseIndex, skipping material horses that have no
	/// before-combination record, and returns -1 when none remain. For example, with horseIndex 0
	/// in a list of four where entry 1 is such a material horse, entry 1 is skipped and 2 is
	/// returned.
	/// </summary>
	private int GetShowHorseIndex()
	{
		int index = -1;
		int temp = GachaAnimation_RaceHorse_Manager.Instance.horseIndex + 1;
		while (temp < GachaManagerNew.Instance.GetListHorseResult.Count)
		{
			var horse = GachaManagerNew.Instance.GetListHorseResult[temp];
			if (horse.IsMaterialHorse && horse.horse_before_combination == null)
			{
				temp++;
				continue;
			}
			else
			{
				index = temp;
				break;
			}
		}
		return index;
	}
    #endregion
}
