/*
 * Plays the animation that follows a combine or an item use on the selected horse: the breeding
 * count steps up level by level, then the experience bar fills to its new fraction.
 * ShowEffectCombieCard or ShowEffectUseItemWithCard first sets up the horse display and stores the
 * inputs. Start runs later, once the object is active; for a combine it reads
 * RecoverMatingCountManager to fill the count and experience targets, then lays out one photo per
 * chosen material and triggers the main animator. While isComplete is set, Update drives the
 * gauge. Closing by button or double tap restores the calling screen and destroys the object.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class IncreaseCompoundingAnimationManager : MonoBehaviour
{

	#region Constant

	/// <summary>
	/// Used both as the breeding count at which the max icon appears and as the divisor that turns
	/// mating experience into a bar fraction.
	/// </summary>
	private const int	MAX_COUNT_BREEDING	= 99;
	/// <summary>
	/// Turns percent experience into a 0 to 1 bar value, and is the number of label points added
	/// for each breeding level counted up.
	/// </summary>
	private const int	MAX_PRECENT			= 100;

	#endregion
	
	#region Define

	/// <summary>
	/// The value of breeding_point_extra_type is cast to this enum; its index also becomes
	/// effect_type, which picks the entry in rayEffects.
	/// </summary>
	enum Success_type
	{
		Success = 0,
		GreateSuccess = 1,
		SupderSuccess = 2
	};

	#endregion
	
	#region OBJECT
	
	[SerializeField] private GameObject HorsePhotoPrefab;	//生成馬媒體簡體化預製件
	/// <summary>
	/// Indexed by material position in InitAnimationObject, so it needs at least as many entries as
	/// there are chosen materials.
	/// </summary>
	[SerializeField] Transform[] materialHorseRotatArr;	//生成媒體簡化媒體旋轉軸

	/// <summary>
	/// Filled by HorsePhotoObjectInstantiate and activated in order by ShowHorsePhotoActive.
	/// </summary>
	[SerializeField, HideInInspector]
	List<GameObject> HorsePhotoInstanceList = new List<GameObject>();	//生成媒體預製件實例化列表
	
	/// <summary>
	/// Each photo instance is parented to the entry at its material index.
	/// </summary>
	[SerializeField] 
	private Transform[] materialHorsePosArr;	//選中養殖媒體位置陣列

	[SerializeField] 
	Animator CompoundingMainAnimationController;	//綜合養殖動畫動作控制

	[SerializeField] 
	Animator Compounding1upTextAnimationController;	//綜合養殖文字1UP動畫動作控制

	[SerializeField] 
	UIProgressBar	barExp;					//經驗值進度條

	[SerializeField] 
	UILabel			labelExpPerBefore;		//増加前經驗值數値記述

	[SerializeField] 
	UILabel			labelExpPerAfter;		//増加後的經驗值數値表示

	[SerializeField]
	CommonNumber 	breedCountObject;	//表示養殖次數圖像

	[SerializeField] 
	GameObject myHorse;						//養殖本體媒體

	[SerializeField] 
	MeshRenderer realHorsePhotoTexture;						//養殖媒體實體MeshRenderer Component

	[SerializeField] 
	UILabel horseName;			//養殖媒體名テキスト

	[SerializeField] 
	UILabel horseSex;			//養殖媒體雄/雌テキスト

	[SerializeField] 
	GameObject maxExp;			//養殖媒體最大経験値アイコン

	[SerializeField] 
	Transform GetSkillPopup;	//獲得技能ポップアップ

	[SerializeField] 
	GUIButton btnCloseAnimation;	//演出終了ボタン

	[SerializeField]
	Transform[] rayEffects;
	
	[SerializeField]
	Animator	textAnimator;
	
	[SerializeField]
	Camera camera3DObj;
	
	#endregion
	
	#region Singleton
	public static IncreaseCompoundingAnimationManager instance = null;
	/// <summary>
	/// Finds the scene object by name, or instantiates the prefab under UIRoot with unit scale at
	/// the origin, and caches its component. After Destroy, Unity's null comparison makes the
	/// cached field test as null, so the next access creates the object again.
	/// </summary>
	public static IncreaseCompoundingAnimationManager Instance
	{
		get
		{
			if (instance == null) 
			{
				//retrieve the existing instance if exist or create new instance
				GameObject	gamePanelObj = GameObject.Find("IncreaseCompounding_Animation");
				if ( gamePanelObj == null ) {
					gamePanelObj = Instantiate( ResourcesManager.Load( "Prefabs/IncreaseCompounding/IncreaseCompounding_Animation" ) as GameObject ) as GameObject;
					gamePanelObj.name = "IncreaseCompounding_Animation";
					gamePanelObj.transform.parent = UIRoot.Instance.transform;
					gamePanelObj.transform.localScale = new Vector3( 1,1,1 );
					gamePanelObj.transform.localPosition = Vector3.zero;
				}
				
				instance = gamePanelObj.GetComponent<IncreaseCompoundingAnimationManager>();
			}
			return instance;
		}
		
	}
	#endregion

	#region PRIVATE ATTRIBUTES

	/// <summary>
	/// Target bar fraction from 0 to 1 for the last step, in which the bar fills without a level
	/// change.
	/// </summary>
	private float	expsNew = 0f;	//養殖値の増える量　(PER100で表記)
	/// <summary>
	/// Update moves the gauge only while this is true; StartExpsGaugeUpAnimation sets it and
	/// CheckExpChange clears it once the bar reaches expsNew.
	/// </summary>
	private bool	isComplete = false;			//演出の完了
	private int		countBreedingOld = 1;	//演出前の養殖回数
	private int		countBreedingNew = 1;	//演出後の養殖回数
	private float	speed = 0.01F;			//演出の速度
	/// <summary>
	/// Only ever grows, so after the first second of gauge time every later frame takes a step.
	/// </summary>
	private float	timeleft;				//次のフレームまでの時間
	/// <summary>
	/// Each level counted up adds 100 to the after-label, so the label can pass 100 while the bar
	/// restarts from 0.
	/// </summary>
	private int		totalCountUpNum = 0;	//養殖がいくつ上がったかのカウント数
	private bool	isRealHorseCard;		//現実馬媒体かどうか
	private int		horseSexData;			//養殖媒体性質変数
	private int		materialHorseCount;		//養殖媒体数変数
	private float	materialHorseRotatY;	//養殖媒体ローテーションY

	private int		effect_type	= 0;

	private string	trigger_type = "success";

	private int		type_extra;				// the variable for setting the result of combining calculation

	private SkillUpgrade skillInforBase;
	/// <summary>
	/// Picks which screens CloseAnimation restores.
	/// </summary>
	private bool isShowEffectUseItem;	//use item -> show animation
	#endregion

	#region MONOBEHAVIOUR METHODS

	//entry point for combining process
	public void ShowEffectCombieCard(SkillUpgrade skillInfo)
	{
		// Kept for InitAnimationObject, which Start calls later and which reads the result type
		// and totals from it.
		skillInforBase = skillInfo;		
		
		Instance.gameObject.SetActive(true);
		
		// A card horse is shown as a loaded 2D image, and any other horse as the 3D model under
		// myHorse.
		isRealHorseCard	= DataManager.selectedHorse.is_card;		
		//黒塗り媒體を表示する
		if(isRealHorseCard)
		{
			myHorse.SetActive( false );
			// Loads the image asynchronously; LoadImageCallback sets the texture and shows the
			// renderer.
			ModuleHandler.CacheImage.Load(null, DataManager.selectedHorse.img_url, LoadImageCallback, 0f);
		}
		else
		{
			HorseLoader.LoadHorseParent(myHorse.transform);
			myHorse.SetActive( true );
			realHorsePhotoTexture.gameObject.SetActive(false);
		}
		
		// Hides the list screen's background while the effect plays.
		if (null != ListCarryHorseManager.Instance)
		{
			ListCarryHorseManager.Instance.grassBGObj.SetActive(false);
		}
	}

	//use item
	public void ShowEffectUseItemWithCard(int pCountBreedOld, int pCountBreedingNew, float pExpOld, float pExpNew)
	{		
		isShowEffectUseItem = true;
		Instance.gameObject.SetActive( true );

		//判断是不是马证書，如果是，设成黑色
		isRealHorseCard		= DataManager.selectedHorse.is_card;
 
		// default animation when using item
		effect_type	= 0;
		this.trigger_type	= "success";
		
		// Both labels start at the old value as given, in percent; the call that follows divides
		// it by 100 for the bar.
		labelExpPerBefore.text = labelExpPerAfter.text = pExpOld.ToString();

		if (isRealHorseCard)
		{
			myHorse.SetActive( false );
			// load skin if it is a real horse
			ModuleHandler.CacheImage.Load(null, DataManager.selectedHorse.img_url, LoadImageCallback, 0f);
		}
		else
		{
			// load skin if it is a career horse
			HorseLoader.LoadHorseParent(myHorse.transform);
			myHorse.SetActive( true );
			realHorsePhotoTexture.gameObject.SetActive(false);

			// The skin is refreshed here because Start skips InitAnimationObject when an item is
			// used on a horse base.
			HorseObjectBase obj = myHorse.GetComponentInChildren<HorseObjectBase>();
			obj.UpdateSkin( DataManager.selectedHorse );
		}

		// update the value before the course of action
		UpdateValueAnimation(pCountBreedOld, pCountBreedingNew, pExpOld/MAX_PRECENT, pExpNew/MAX_PRECENT);
	}
	
	//アニメーション演出オブジェ設定
	private void InitAnimationObject()
	{		
		// A normal success takes the new count and experience from RecoverMatingCountManager.
		// Great and super success take them from the skill result. Any unknown value falls back to
		// a normal success.
		switch((Success_type)skillInforBase.breeding_point_extra_type)
		{
		case Success_type.Success:
			effect_type	= 0;
			this.trigger_type	= "success";
			UpdateCountBreedingNomarl();
			break;
		case Success_type.GreateSuccess:
			effect_type	= 1;
			this.trigger_type	= "great_success";
			UpdateCountBreeding();
			break;
		case Success_type.SupderSuccess:
			effect_type	= 2;
			this.trigger_type	= "super_great_success";
			UpdateCountBreeding();
			break;
		default:
			effect_type	= 0;
			this.trigger_type	= "success";
			UpdateCountBreedingNomarl();
			break;
		}
	
		//選択馬媒体最大値判定
		materialHorseCount = RecoverMatingCountManager.Instance.listMaterialOnChoose.Count;

		//回転値算出
		materialHorseRotatY = 360f / materialHorseCount;

		//現在選択馬媒体ローテーション Y軸
		for (int i = 0 ; i < materialHorseCount ; i++)
		{
			// Rotate is relative, so each axis gains materialHorseRotatY times its index: with 4
			// materials the axes turn by 0, 90, 180 and 270 degrees. With no materials the loop
			// does not run.
			materialHorseRotatArr[i].transform.Rotate(new Vector3(0, materialHorseRotatY * i, 0));
		}
		
		//経験値数値設定
		labelExpPerBefore.text = labelExpPerAfter.text = Mathf.Floor(barExp.value * 100).ToString();
			
		//馬媒体情報を設定する
		if ( isRealHorseCard ) {
			// The image is loaded again here even though the entry method has already started a
			// load.
			ModuleHandler.CacheImage.Load(null, DataManager.selectedHorse.img_url, LoadImageCallback, 0f);
		}
		else 
		{
			HorseObjectBase obj = myHorse.GetComponentInChildren<HorseObjectBase>();
			obj.UpdateSkin( DataManager.selectedHorse );
		}
	}
	
	//Update animation content
	private void UpdateCountBreedingNomarl()
	{
		if(null != RecoverMatingCountManager.Instance)
		{
			// Old and new mating experience become bar fractions by division by
			// MAX_COUNT_BREEDING.
			UpdateValueAnimation(RecoverMatingCountManager.Instance.OldMatingCount, RecoverMatingCountManager.Instance.NewMatingCount, RecoverMatingCountManager.Instance.OldMatingExp/MAX_COUNT_BREEDING, RecoverMatingCountManager.Instance.NewMatingExp/MAX_COUNT_BREEDING);
		}
	}
	
	private void UpdateCountBreeding()
	{
		float	countExpNew = 0f;	
		// The remainder gives the experience within the current level: a total of 250 gives 50,
		// and 50/99 gives a target of about 0.505.
		countExpNew = skillInforBase.total_experience_point % MAX_PRECENT;
		if(null != RecoverMatingCountManager.Instance)
		{
			UpdateValueAnimation(RecoverMatingCountManager.Instance.OldMatingCount, skillInforBase.breeding_count, RecoverMatingCountManager.Instance.OldMatingExp/MAX_COUNT_BREEDING, countExpNew/MAX_COUNT_BREEDING);
		}
	}
	
	//演出値を直接変更
	public void UpdateValueAnimation(int pCountBreedOld, int pCountBreedingNew, float pExpOld, float pExpNew)
	{
		// The bar jumps to the old fraction at once; the new count and expsNew are targets that
		// Update approaches.
		this.countBreedingOld	= pCountBreedOld;
		this.countBreedingNew	= pCountBreedingNew;
		this.barExp.value		= pExpOld;
		this.expsNew			= pExpNew;
	}

	//媒體インスタントオブジェ生成処理
	private void HorsePhotoObjectInstantiate(GameObject hpPrefab, Transform hpPos, HorseEntity horseData)
	{
		// Each instance is reset to the local origin, unit scale and zero rotation under its
		// position transform, so its place comes only from materialHorsePosArr.
		GameObject hob = (GameObject)GameObject.Instantiate(hpPrefab);
		hob.transform.parent = hpPos.gameObject.transform;

		hob.transform.localPosition = new Vector3(0, 0, 0);
		hob.transform.localScale = new Vector3(1, 1, 1);
		hob.transform.localRotation = Quaternion.Euler( 0,0,0 );
		
		HorsePhotoInstanceList.Add (hob);		

		HorseEffectItem	hei = hob.GetComponent<HorseEffectItem>();
		hei.SethorseAvatarImg(isRealHorseCard, horseData);
	}
	
	//媒體インスタンス実行処理
	IEnumerator SetHorsePhotoInstanceData(int hpNum, HorseEntity horseData)
	{		
		// Replaced at once by the material position; base.transform is never used.
		Transform	hpPos = base.transform;
					hpPos = materialHorsePosArr[hpNum].transform;		
		
		HorsePhotoObjectInstantiate(HorsePhotoPrefab, hpPos, horseData);
		
		yield break;
	}
	
	//馬媒体情報を設定する	
	void settingHorseInformation()
	{ 
		horseName.text = DataManager.selectedHorse.name;
		horseSexData = DataManager.selectedHorse.sex;
		
		// Sex code 2 shows as male, and every other value as female.
		if (horseSexData == 2)
		{
			horseSex.text = TextDefine.HorseSex.MALE;
		}
		else
		{
			horseSex.text = TextDefine.HorseSex.FEMALE;
		}
	}
		
	//養殖数表示	
	void SettingBreedCountSprite()
	{		
		// Shows the count reached so far; CheckChangeCountBreeding calls this again after each
		// level up.
		breedCountObject.SetValue(this.countBreedingOld, CommonNumber.CommonNumberColor.Cyan);
	}
	
	//馬媒爆表示
	IEnumerator ShowHorsePhotoActive()
	{
		foreach (GameObject hpi in HorsePhotoInstanceList)
		{			
			// Shows one photo every 0.1 seconds, in the order they were created.
			hpi.SetActive (true);
			yield return new WaitForSeconds(0.1f);
		}
	}

	void ShowHorsePhoto()
	{
		StartCoroutine(ShowHorsePhotoActive());
	}
	
	//経験値UP演出
	void StartExpsGaugeUpAnimation()
	{		
		this.isComplete = true;
	}

	//選択馬媒体終了
	void HorsePhotoAnimationComplete()
	{
		CompoundingMainAnimationController.SetTrigger("AnimationCompleate");
		StartExpsGaugeUpAnimation();
	}

	//演出終了
	void CompleteAllAnimation()
	{
		//演出終了ボタン表示
		btnCloseAnimation.gameObject.SetActive(true);
		// The close handler is attached only at this point, so the button has no action before the
		// animation ends.
		btnCloseAnimation.onClick = CloseAnimation;

		// The skill popup appears only when the manager reports a skill change.
		if(null != RecoverMatingCountManager.Instance && RecoverMatingCountManager.Instance.IsEditSkill)
		{
			GetSkillPopup.gameObject.SetActive(true);
		}
	}
	
	//光射線アニメーション開始
	void ActivateRayEffect()
	{
		// effect_type is 0, 1 or 2 here, so rayEffects needs three entries.
		rayEffects[ this.effect_type ].gameObject.SetActive( true );
	}
	
	//最大時の場合、吹き出しのテキストアニメーション開始
	void ActivateTextAnimation()
	{
		StartCoroutine( DelayTextAnimation() );
	}
		
	IEnumerator DelayTextAnimation()
	{
		// The bubble text waits one second, then fires the animator trigger chosen by result type.
		yield return new WaitForSeconds( 1f );
		this.textAnimator.SetTrigger( this.trigger_type );
	}
				
	//演出終了ボタンタップ箇所
	void CloseAnimation ()
	{		
		// The combine path returns control to the list manager. The item path restores the list or
		// detail screen itself.
		if(!isShowEffectUseItem)
		{
			ListCarryHorseManager.Instance.IncreaseCompoundingCloseCombine();
		}
		else
		{
			if ( null != ListCarryHorseManager.Instance )
			{
				if (DataManager.chooseListCarryHorseMode != LIST_CARRY_HORSE_MODE.RECOVER_MATING_COUNT_FROM_HORSE_ITEM_INFO)
				{				 
					ListCarryHorseManager.Instance.SetHorseDetailObjActive( true );
				}
				ListCarryHorseManager.Instance.grassBGObj.SetActive(true);
				ListCarryHorseManager.Instance.backgroundHorse.SetActive(false);
			}
			if (null != HorseInformationDetailManager.Instance)
			{
				HorseInformationDetailManager.Instance.DeactiveObjectWhenShowEffectUseItem(false);
				HorseInformationDetailManager.Instance.SetHorseInfoBase();
			}
			
			// When the item was used on the horse base, the list and its background are shown
			// again, the base data is refreshed, and the flag is cleared for the next use.
			if (null !=  RecoverMatingCountManager.Instance && RecoverMatingCountManager.Instance.IsUseItemForHorseBase && null != ListCarryHorseManager.Instance)
			{
				ListCarryHorseManager.Instance.carryHorseObject.SetActive(true);
				ListCarryHorseManager.Instance.backgroundHorse.SetActive(true);
				RecoverMatingCountManager.Instance.SetHorseBaseData(DataManager.selectedHorse);
				RecoverMatingCountManager.Instance.IsUseItemForHorseBase = false;
			}
		}
		
		// Destroying the object also runs OnDisable, which removes the double-tap handler.
		Destroy(this.gameObject);
	}
	
	//養殖値に変更があるかのチェック
	void CheckChangeCountBreeding()
	{
		//養殖差分
		int	countSub = this.countBreedingNew - this.countBreedingOld;

		//差分が無い場合（100/100達成で値が増えない状態）　数は増えないが値に加算して動きをつける
		if(countSub == 0)
		{
			countSub = 1;
			barExp.value += speed * countSub * Time.deltaTime;
			labelExpPerAfter.text = Mathf.Floor(barExp.value * 100).ToString();
		}
		else
		{
			// The step does not use deltaTime, so it depends on frame count. With 3 levels to
			// climb, each frame adds 0.03, which is about 34 frames per level.
			barExp.value += speed * countSub;
			// The label shows the bar percent plus 100 per level already climbed: a bar at 0.42
			// after 2 levels reads 242.
			labelExpPerAfter.text = (Mathf.Floor(barExp.value * 100) + (totalCountUpNum * MAX_PRECENT)).ToString();
		}

		// A level counts only when the bar equals exactly 1.
		if(this.barExp.value == 1)
		{
			// countBreedingOld moves toward countBreedingNew; once they match, Update switches to
			// CheckExpChange.
			this.countBreedingOld++;
			totalCountUpNum++;
			this.barExp.value = 0;
			labelExpPerAfter.text = (Mathf.Floor(barExp.value * 100) + (totalCountUpNum * MAX_PRECENT)).ToString();
			SettingBreedCountSprite();
			Compounding1upTextAnimationController.SetBool("compounding_1up", true);

			// The max icon appears when the target count is 99, and the 1UP text is switched off
			// in its place.
			if(this.countBreedingNew == MAX_COUNT_BREEDING)
			{
				maxExp.gameObject.SetActive(true);
				Compounding1upTextAnimationController.SetBool("compounding_1up", false);
			}
			else
			{
				//最大値達成以下の場合
				maxExp.gameObject.SetActive(false);
			}
				
		}
		else
		{
			Compounding1upTextAnimationController.SetBool("compounding_1up", false);
		}
	}

	//経験値の変化
	void CheckExpChange()
	{
		//1UPのアニメーションを戻す
		Compounding1upTextAnimationController.SetBool("compounding_1up", false);
		
		//経験値「にぃーにーにー」加算
		if(expsNew > 0)
		{
			// Adding expsNew times deltaTime takes about one second to fill from 0 to the target;
			// the overshoot is clamped back to expsNew. If expsNew is 0 or less, the bar is left
			// alone and isComplete stays set.
			if(this.barExp.value < this.expsNew)
			{
				//経験値値加算
				barExp.value += this.expsNew * Time.deltaTime;
				
				//Clear処理
				if(this.barExp.value > this.expsNew)
				{
					this.barExp.value = this.expsNew;
				}
				labelExpPerAfter.text = (Mathf.Floor(barExp.value * 100) + (totalCountUpNum * MAX_PRECENT)).ToString();
			}
			else
			{
				//演出完了
				this.isComplete = false;
			}				
		}
	}
	
	//--------------------------------------------------------
	//ダブルタップ時の画面タップ処理を追加
	//--------------------------------------------------------
	void OnEnable()
	{
		// Subscribing here and removing the handler in OnDisable keeps a disabled or destroyed
		// object from receiving double taps.
		FingerGestures.OnDoubleTap			+= OnTapClose;
	}

	void OnDisable()
	{
		FingerGestures.OnDoubleTap			-= OnTapClose;
	}

	//ダブルタップ時の演出終了.
	public void OnTapClose(Vector2 fingerPos)
	{
		//演出終了
		CloseAnimation();
	}

	//--------------------------------------------------------
	//End
	//--------------------------------------------------------

	//毎フレーム更新処理
	void Update()
	{
		if(this.isComplete)
		{
			timeleft += Time.deltaTime;
			// Holds the gauge for just over one second after isComplete is set, then steps it
			// every frame.
			if (timeleft > 1.0)
			{
				if(this.countBreedingOld < this.countBreedingNew)
				{
					//まず、養殖値に変更があるかをチェック
					CheckChangeCountBreeding();
				}
				else
				{
					//経験値の変化チェック
					CheckExpChange();
				}
			}
		}
	}
	
	//演出
	void Start()
	{
		// The depth of the 3D camera depends on which screen opened the effect: 2 for the list and
		// 6 for the horse detail.
		if (null != ListCarryHorseManager.Instance)
		{
			camera3DObj.depth = 2;
		}
		else if (null != HorseInformationDetailManager.Instance)
		{
			camera3DObj.depth = 6;
		}
		
		//演出初期設定
		if (null != RecoverMatingCountManager.Instance)
		{
			// Skipped for item use on the horse base. In that case materialHorseCount stays 0, so
			// no photos are created and HorsePhoto5 is triggered.
			if (!RecoverMatingCountManager.Instance.IsUseItemForHorseBase)
			{
				InitAnimationObject();
			}			
		}
	
		//アニメーション数値設定
		SettingBreedCountSprite();
		
		//アニメーション情報設定
		settingHorseInformation();
		
		//選択馬媒体アニメーション
		if (materialHorseCount < 6)
		{
			// Up to 5 materials use the HorsePhoto5 layout, and 6 or more use HorsePhoto10.
			CompoundingMainAnimationController.SetTrigger("HorsePhoto5");
		}
		else
		{
			CompoundingMainAnimationController.SetTrigger("HorsePhoto10");
		}		
		
		//選択馬媒体インスタンス生成
		for (int i = 0 ; i < materialHorseCount ; i++)
		{			
			// The manager is not null-checked here, but the loop runs only when
			// InitAnimationObject has set a count from that manager.
			StartCoroutine(SetHorsePhotoInstanceData(i, RecoverMatingCountManager.Instance.listMaterialOnChoose[i]));
		}
				
	}
	#endregion
	
	#region Load Resoure
	/// <summary>
	/// The renderer is shown even when the load fails, keeping whatever texture it already had.
	/// </summary>
	private void LoadImageCallback(Texture2D tex, bool isSuccess, string msg)
	{
		if ( isSuccess ) {
			realHorsePhotoTexture.material.mainTexture = tex;
		}
		
		realHorsePhotoTexture.gameObject.SetActive(true);
	}	
	
	#endregion
	
}
