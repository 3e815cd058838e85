/*
 * Drives the horse feeding screen. Show captures the horse's condition and tiredness, then
 * requests the feed list; OnGetFeedList stores it and LoadItems builds one ItemObject cell per
 * item. The scroll view's drag and stop callbacks turn the scroll offset into the selected index,
 * which drives the info labels and the arrow icons. A feed starts from the button, a tapped item
 * or an upward swipe and goes through ConfirmFeed. ConfirmFeed plays the fly-up animation, writes
 * the expected values to DataManager and calls the server. OnGetFeedEffect either rolls those
 * local changes back or shows the result and hides the screen after a delay.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using FENVELIX;

public class FeedingItemManager : MonoBehaviour {

	private static FeedingItemManager instance;

	/// <summary>
	/// Lazily resolves the singleton. It first looks for a scene object named "FeedingItemManager".
	/// If there is none, it instantiates the prefab under "UI Root" with zero offset and unit
	/// scale, then caches that object's component.
	/// </summary>
	public  static FeedingItemManager Instance{
		get {
			if(instance == null)
			{
				var obj = GameObject.Find("FeedingItemManager");

				if(obj == null)
				{
					obj = Instantiate(ResourcesManager.Load("Prefabs/FeedingItemManager")) as GameObject;
					obj.name = "FeedingItemManager";
					obj.transform.parent = GameObject.Find("UI Root").transform;
					obj.transform.localPosition = new Vector3(0,0,0);
					obj.transform.localScale = new Vector3(1,1,1);
				}

				instance = obj.GetComponent<FeedingItemManager> ();
			}

			return instance;
		}
	}

	private enum RARITY{
		NORMAL = 1,
		RARE = 2,
		SUPER_RARE = 3
	}
	private enum Conditon_Trend{
		Up_ = 1,
		Up = 2,
		Down = 3
	}
	/// <summary>
	/// These thresholds also set the arrow counts for the condition and tiredness effects in
	/// SetUpDownIcon, not only for weight.
	/// </summary>
	private const int DOWN_2_ARROW_WEIGHT = -500;
	private const int DOWN_3_ARROW_WEIGHT = -1000;
	private const int UP_2_ARROW_WEIGHT = 10;
	private const int UP_3_ARROW_WEIGHT = 20;
	/// <summary>
	/// Horizontal spacing between list cells, used to turn the scroll view's x offset into an item
	/// index.
	/// </summary>
	private const float WIDTH_BETWEEN_ITEMS = 160;
	private const string PLUS_CHARACTER = "+";
	private const float PLUS_TO_CENTER = 6;
	private const int DOWN_SMOOTH_VALUE = 30;
	/// <summary>
	/// Horse condition is stored at 100 times the percent shown: ShowInfoItem divides by this value
	/// and ConfirmFeed multiplies by it.
	/// </summary>
	private const int PLUS_AFTER_FEEDING = 100;
	private const int P0SITON_CENTER_ITEM = 45;
	private const float CELL_WIDTH = 220;

	[SerializeField]
	private Xft.XffectComponent FeedEffectNormal;
	[SerializeField]
	private Xft.XffectComponent FeedEffectRare;
	[SerializeField]
	private Xft.XffectComponent FeedEffectSuperRare;

	[SerializeField]
	private Transform gridOfListItem;

	[SerializeField]
	private UIScrollView scrollViewOfListItem;

	[SerializeField]
	private List<GameObject> listItem;

	private List<ItemEntity> items = new List<ItemEntity>();

	/// <summary>
	/// Index into both items and listItem of the item at the scroll view's centre.
	/// </summary>
	protected int onChooseItem = 0;

	public static bool isShowing;

	[SerializeField]
	private UILabel itemContent;

	[SerializeField]
	private UILabel lblWeightEffect;

	[SerializeField]
	private UILabel lblItemName;

	[SerializeField]
	private Texture[] weightEffectIcons;

	[SerializeField]
	private UITexture weightEffectIcon;

	[SerializeField]
	private GameObject feedingButton;
	[SerializeField]
	private GameObject feedingEffect;
	[SerializeField]
	private GameObject horseAfterFeedingEffect;

	[SerializeField]
	private GameObject weightEffect;
	[SerializeField]
	private GameObject feedingEffectItemObject;
	[SerializeField]
	private GUIButton feedingBtn;
	[SerializeField]
	private UILabel effectTextLabel;
	[SerializeField]
	private Transform effectTextPanel;
	protected bool checkFeedingBtnPress = false;
	private Camera cameraObj;

	public Action callBack;
	[SerializeField]
	private UILabel lblUpValueWeight;
	[SerializeField]
	private GameObject firstArrowWeightObj;
	[SerializeField]
	private GameObject secondArrowWeightObj;
	[SerializeField]
	private GameObject thirdArrowWeightObj;
	[SerializeField]
	private GameObject firstArrowConditionObj;
	[SerializeField]
	private GameObject secondArrowConditionObj;
	[SerializeField]
	private GameObject thirdArrowConditionObj;
	[SerializeField]
	private GameObject firstArrowTiredtObj;
	[SerializeField]
	private GameObject secondArrowTiredObj;
	[SerializeField]
	private GameObject thirdArrowTiredObj;
	[SerializeField]
	private UILabel lblConditionRateBefore;
	[SerializeField]
	private CommonNumber numberConditionRateAfter;
	[SerializeField]
	private UILabel lblWearinessRateBefore;
	[SerializeField]
	private CommonNumber numberWearinessRateAfter;
	[SerializeField]
	private UISprite spriteHeathIcon;
	[SerializeField]
	private UILabel lblConditionWeek;
	[SerializeField]
	private UILabel lblConditionWeekAfter;
	[SerializeField]
	private UILabel lblExplanation;
	[SerializeField]
	private UILabel lblFoodName;

	private HorseEntity horseTarget;

	/// <summary>
	/// These are overwritten by Show (before values) and ShowInfoItem (target values) before
	/// ConfirmFeed reads them.
	/// </summary>
	private int targetCondition = DataManager.selectedHorse.condition;
	private int targetTired = DataManager.selectedHorse.tired;
	private int conditionBefore = DataManager.selectedHorse.condition;
	private int tiredBefore = DataManager.selectedHorse.tired;
	Vector3 largerScale = new Vector3(1.3f, 1.3f, 1.3f);
	void Start ()
	{
		// The camera is taken from the parent's children; OnSwipe uses it to raycast.
		cameraObj =  transform.parent.GetComponentInChildren<Camera> ();
		scrollViewOfListItem.onStoppedMoving = OnChooseItem;
		scrollViewOfListItem.onDragging = OnDragging;
		feedingBtn.onClick = new Action(FeedButtonPress);
		checkFeedingBtnPress = false;
	}
	void OnEnable(){
		FingerGestures.OnSwipe += OnSwipe;
	}


	void OnDisable(){
		FingerGestures.OnSwipe -= OnSwipe;
	}


	void Update ()
	{

	}


	/// <summary>
	/// Out-of-range indices are ignored, so callers may pass an unclamped index.
	/// </summary>
	void SetItemOnChooseActive (int index)
	{
		if(index < 0 || index >= listItem.Count)
			return;
		listItem [index].GetComponent<ItemObject>().SetItemOpen();
	}
	void SetItemOnChooseDeactive (int index)
	{
		if(index < 0 || index >= listItem.Count)
			return;
		listItem [index].GetComponent<ItemObject>().SetItemLock();
	}

	void SetItemRecommend (int index)
	{
		if(index < 0 || index >= listItem.Count)
			return;
		listItem[index].GetComponent<ItemObject>().SetItemRecommend(true);
	}


	/// <summary>
	/// Runs when the scroll view stops. The index is minus the offset divided by the spacing,
	/// rounded; for example x = -330 gives -2.06, which rounds to -2, so index 2. Unlike
	/// OnDragging, the result is not clamped here.
	/// </summary>
	void OnChooseItem ()
	{
		int chooseItem = -Mathf.RoundToInt( scrollViewOfListItem.transform.localPosition.x
		                                   / WIDTH_BETWEEN_ITEMS);
		onChooseItem = chooseItem;

		SoundList.playSe(SoundList.Se.SWIPE);
	}

	/// <summary>
	/// Runs on every drag frame and on each LoadItems. It clamps the computed index to the list,
	/// makes only that cell clickable, and enables feeding only when the item has stock or is
	/// unlimited. It then lays out the carousel and refreshes every label and arrow for the item.
	/// </summary>
	void OnDragging ()
	{
		int chooseItem = -Mathf.RoundToInt( scrollViewOfListItem.transform.localPosition.x
		                                   / WIDTH_BETWEEN_ITEMS);


		if(chooseItem < 0)
		{
			chooseItem = 0;
		}else if(chooseItem >=  listItem.Count)
		{
			chooseItem = listItem.Count - 1;
		}
		onChooseItem = chooseItem;
		ShowInfoItem(onChooseItem);
		for (int i = 0; i<listItem.Count; i++) {
			SetItemOnChooseDeactive (i);
			listItem[i].GetComponent<ItemObject>().isCanClick = false;
		}

		listItem[onChooseItem].GetComponent<ItemObject>().isCanClick = true;
		if (items[chooseItem].quantity != 0 || items[chooseItem].IsUnlimited())
		{
			SetItemOnChooseActive (chooseItem);
			feedingButton.GetComponent<UIButton>().isEnabled = true;
		} else
		{
			feedingButton.GetComponent<UIButton>().isEnabled = false;
		}


		// Each cell sinks by 30 per unit of its world-space distance from x = 0. The selected cell
		// is raised by up to 45 and scaled by up to 1.3, both in proportion to (220 - distance) /
		// 220; at distance 0 that is +45 and 1.3.
		for (int i = 0; i < listItem.Count; i++) {
			float distWithCenter =Mathf.Abs(listItem[i].transform.position.x) ;
			Vector3 currentPos = new Vector3(WIDTH_BETWEEN_ITEMS * i, -(DOWN_SMOOTH_VALUE * distWithCenter), 0);
			if(chooseItem == i)
			{
				currentPos.y += P0SITON_CENTER_ITEM*(CELL_WIDTH - distWithCenter) / CELL_WIDTH;
				Vector3 currentScale = largerScale * (CELL_WIDTH - distWithCenter) / CELL_WIDTH;
				listItem[i].transform.localScale = currentScale;
				// Depth 10 draws the selected cell's background above the others, which use 9.
				listItem[i].GetComponent<ItemObject>().GetBgItem.depth = UP_2_ARROW_WEIGHT;
			} else {
				listItem[i].transform.localScale = Vector3.one;
				listItem[i].GetComponent<ItemObject>().GetBgItem.depth = 9;
			}
			listItem[i].transform.localPosition = currentPos;
			// Cells left of the selection tilt one way and the rest tilt the other, by 6 degrees
			// per unit of distance.
			if(i < onChooseItem)
			{
				listItem[i].transform.localEulerAngles = new Vector3(0,0,distWithCenter * PLUS_TO_CENTER);
			} else {
				listItem[i].transform.localEulerAngles = new Vector3(0,0,-distWithCenter*PLUS_TO_CENTER);
			}
		}
		itemContent.text = items [chooseItem].explanation + string.Empty;
		if(items[chooseItem].effect_value3 != 0)
		{
			lblWeightEffect.text = items[chooseItem].effect_value3 + TextDefine.TEXT_KILOGAM_UNIT;
			lblUpValueWeight.text = "+"+items [chooseItem].effect_value3;
		} else {
			lblWeightEffect.text = 0 + TextDefine.TEXT_KILOGAM_UNIT;
			lblUpValueWeight.text = "+"+0;
		}
		lblUpValueWeight.text = "+"+items[chooseItem].effect_value3;
		lblItemName.text = items [chooseItem].name;
		// Also previews the after-feed tiredness and condition on the horse card, if that
		// component exists.
		var umaCard = StableManager.Instance.SmallDetailHorse.GetComponent<HorseInfoPanel>();
		if(umaCard != null)
		{
			umaCard.tiredLabel.setSimpleColor (Define.ColorHexValue.TIRED_AFTER)
				.setNumber (items [chooseItem].tired_after_feed);
			umaCard.healthLabel.setSimpleColor (Define.ColorHexValue.HEATH_AFTER)
				.setNumber (items [chooseItem].condition_after_feed);
		}
		SetUpDownIcon (items[chooseItem]);
	}

	/// <summary>
	/// The first press sets the flag and runs ConfirmFeed, which clears it again only when feeding
	/// is enabled. If feeding was disabled, the flag stays set, and the next press disables the
	/// button component instead.
	/// </summary>
	public void FeedButtonPress()
	{
		if(checkFeedingBtnPress == false)
		{
			checkFeedingBtnPress = true;
			ConfirmFeed();
			return;
		}
		feedingBtn.enabled = false;
	}
	/// <summary>
	/// Starts the visual part of a feed. It clones the selected cell at the first cell's position
	/// without its count badge and shows the count minus one before the server answers. It also
	/// turns off every grid collider so no other item can be picked during the animation.
	/// </summary>
	private void FeedingByItem()
	{
		int chooseItem = onChooseItem;
		Vector3 moveTo = new Vector3(0, 0.5f, 0);
		Vector3 moveBack = new Vector3(0, -1, 0);
	
		feedingEffectItemObject = UnityEngine.Object.Instantiate (listItem [chooseItem]) as GameObject;
		feedingEffectItemObject.transform.parent = gameObject.transform;
		feedingEffectItemObject.transform.localPosition = listItem [0].transform.localPosition;
		feedingEffectItemObject.GetComponent<ItemObject>().SetNumberBackgroundActive(false);
		listItem [chooseItem].GetComponent<ItemObject> ().ItemCount = (items [chooseItem].quantity - 1) + (string.Empty);

		var count = gridOfListItem.transform.childCount;
		while (count > 0) {
			count--;
			gridOfListItem.transform.GetChild(count).GetComponent<Collider>().enabled = false;
		}

		// Level 1 or lower uses the normal effect, 2 the rare one and 3 the super rare one. Other
		// levels leave all three effect objects as they were.
		if(items[chooseItem].level <= (int)RARITY.NORMAL)
		{
			FeedEffectNormal.gameObject.SetActive(true);
			FeedEffectRare.gameObject.SetActive(false);
			FeedEffectSuperRare.gameObject.SetActive(false);
			FeedEffectNormal.Reset();
		}
		if(items[chooseItem].level == (int)RARITY.RARE)
		{
			FeedEffectNormal.gameObject.SetActive(false);
			FeedEffectRare.gameObject.SetActive(true);
			FeedEffectSuperRare.gameObject.SetActive(false);
		FeedEffectRare.Reset();
		}
		if(items[chooseItem].level == (int)RARITY.SUPER_RARE)
		{
			FeedEffectNormal.gameObject.SetActive(false);
			FeedEffectRare.gameObject.SetActive(false);
			FeedEffectSuperRare.gameObject.SetActive(true);
		FeedEffectSuperRare.Reset();
		}
		StartCoroutine (MoveItem(feedingEffectItemObject, moveTo,moveBack));
		feedingEffectItemObject.transform.localScale = largerScale;
	}

	/// <summary>
	/// Lifts the clone by 0.5 over 1.5 seconds with iTween. After 1.4 seconds it shows the feeding
	/// effect, and 1.2 seconds after that it hides the clone.
	/// </summary>
	IEnumerator MoveItem (GameObject obj, Vector3 moveTo, Vector3 moveBack)
	{
		obj.SetActive (true);
		if(obj.transform.FindChild ("Name") != null)	
		{
			obj.transform.FindChild ("Name").gameObject.SetActive(false);
		}

		
		iTween.MoveAdd (obj, moveTo,1.5f);
		yield return new WaitForSeconds (1.4f);
		ShowFeedingEffect();
		yield return new WaitForSeconds (1.2f);
		obj.SetActive (false);
	}

	void ShowFeedingEffect()
	{
		if(feedingEffect != null)
		{
			feedingEffect.SetActive(true);
		}
	}

	void ShowHorseAfterFeedingEffect()
	{
		if(horseAfterFeedingEffect != null)
		{
			horseAfterFeedingEffect.SetActive(true);
		}
	}

	/// <summary>
	/// Does nothing unless feeding is enabled, which OnDragging allows only for an item with stock
	/// or unlimited use. It then animates, sends the feed request and disables the button so it
	/// cannot be sent twice. It writes the expected condition (percent times 100) and tiredness to
	/// DataManager ahead of the reply; for example a 75% target is stored as 7500.
	/// </summary>
	private void ConfirmFeed()
	{
		if(feedingButton.GetComponent<UIButton>().isEnabled)
		{
			FeedingByItem();
			FeedHorse(items[onChooseItem]);
			checkFeedingBtnPress = false;
			feedingButton.GetComponent<UIButton>().isEnabled = false;
			DataManager.selectedHorse.condition = targetCondition * PLUS_AFTER_FEEDING;
			DataManager.selectedHorse.tired = targetTired;
		}
	}


	/// <summary>
	/// The values captured here are what OnGetFeedEffect restores if the server rejects the feed.
	/// </summary>
	public void Show () 
	{
		gameObject.SetActive(true);
		isShowing = true;
		conditionBefore = DataManager.selectedHorse.condition;
		tiredBefore = DataManager.selectedHorse.tired;
		feedingEffectItemObject.SetActive(false);
		ModuleHandler.API.Item.GetFeedList(OnGetFeedList);
	}
		
	/// <summary>
	/// A null error code means success. The trend icon shows up for trends 1 and 2 and down for 3;
	/// any other value keeps the current sprite. The loading overlay is stopped and the fade
	/// started on both success and error.
	/// </summary>
	void OnGetFeedList(string errorCode, string errorMessage, List<ItemEntity> data)
	{
		if(errorCode == null)
		{
			items = data;
			//load info item
			if(items.Count > 0)
				ShowInfoItem(onChooseItem);

			if (HorseInfoPanel.Instance.GetHorseData.condition_trend == (int)Conditon_Trend.Up_ || HorseInfoPanel.Instance.GetHorseData.condition_trend == (int)Conditon_Trend.Up) {
				spriteHeathIcon.spriteName = "icon_vectorUp";
			} else if (HorseInfoPanel.Instance.GetHorseData.condition_trend == (int)Conditon_Trend.Down) {
				spriteHeathIcon.spriteName = "icon_vectorDown";
			}
			LoadItems();
		} else
		{
			Debug.Log("Error: " + errorCode);
		}
		LoadingManager.Instance.StopProlong ();
		AutoFade.StartFadeOut();
	}

	/// <summary>
	/// Rebuilds the cells from items, in the same order, so listItem[i] always matches items[i].
	/// With no items it disables feeding and stops before anything indexes the lists.
	/// </summary>
	public void LoadItems()
	{
		Utils.DestroyAllChilren(gridOfListItem);
		listItem.Clear();

		for(int i = 0; i < items.Count; i++)
		{
			GameObject obj = Instantiate(ResourcesManager.Load("Prefabs/GUI/FeedingItem")) as GameObject;
			obj.name = items[i].name;
			obj.transform.parent = gridOfListItem.transform;
			obj.transform.localScale = new Vector3(1f, 1f, 1f);
			
			ItemObject itemInfo = obj.GetComponent<ItemObject>();
			itemInfo.DisplayInfo(items[i]);
			
			listItem.Add(obj);
		}
		if(items.Count == 0)
		{
			feedingButton.GetComponent<UIButton>().isEnabled = false;
			return;
		}
	
			// OnDragging also runs before the first-item setup below, so selection, layout and
			// labels track the scroll offset rather than staying on item 0.
			OnDragging();
		itemContent.text = items [0].explanation;
		lblItemName.text = items [0].name;
		if(items [0].effect_value3 != 0)
		{
			lblWeightEffect.text = items [0].effect_value3 + TextDefine.TEXT_KILOGAM_UNIT;
			lblUpValueWeight.text = "+"+items [0].effect_value3;
		} else {
			lblWeightEffect.text = 0 + TextDefine.TEXT_KILOGAM_UNIT;
			lblUpValueWeight.text = "+"+0;
		}
		for (int i = 0; i<listItem.Count; i++) {
			SetItemOnChooseDeactive (i);
		}
		if (items[0].quantity != 0 || items[0].IsUnlimited())
		{
			SetItemOnChooseActive (0);
		} else
		{
			feedingButton.GetComponent<UIButton>().isEnabled = false;
		}
		var umaCard = StableManager.Instance.SmallDetailHorse.GetComponent<HorseInfoPanel>();
		if (umaCard != null) {
			umaCard.tiredLabel.setSimpleColor (Define.ColorHexValue.TIRED_AFTER)
				.setNumber (items [0].tired_after_feed);
			umaCard.healthLabel.setSimpleColor (Define.ColorHexValue.HEATH_AFTER)
				.setNumber (items [0].condition_after_feed);
		}
		SetUpDownIcon (items [0]);
		// Runs again so the final state comes from the current scroll position, overriding the
		// item 0 labels set above.
		OnDragging();
	}

	public void Hide()
	{
		gameObject.SetActive(false);
		isShowing = false;
		// Also unsubscribed in OnDisable; removing a handler that is no longer attached has no
		// effect on a C# event.
		FingerGestures.OnSwipe -= OnSwipe;

		if (callBack != null) {
			callBack();
		}
	}

	/// <summary>
	/// Removes the darkening from the loading overlay, then sends the horse and item ids. The reply
	/// arrives in OnGetFeedEffect.
	/// </summary>
	public void FeedHorse(ItemEntity item)
	{
		LoadingManager.SetCustomBlackness(0f);
		ModuleHandler.API.Item.FeedHorse(DataManager.selectedHorse.horse_id, item.id, OnGetFeedEffect);
		SoundList.playSe(SoundList.Se.BAIT);
	}

	void OnGetFeedEffect(string errorCode, string errorMessage, DataRow data)
	{
		// On a server error the button is re-shown and the local changes made in ConfirmFeed and
		// FeedingByItem are undone.
		if(!string.IsNullOrEmpty(errorCode))
		{
			DataManager.selectedHorse.condition = conditionBefore;
			DataManager.selectedHorse.tired = tiredBefore;
			listItem [onChooseItem].GetComponent<ItemObject> ().ItemCount = items [onChooseItem].quantity + (string.Empty);
			for (int i = 0; i < gridOfListItem.transform.childCount; i++)
				gridOfListItem.transform.GetChild(i).GetComponent<Collider>().enabled = true;
			feedingButton.GetComponent<UIButton>().isEnabled = true;
			feedingBtn.SetActive(true);
			return;
		}
		// Analytics tokens are sent only while the tutorial is unfinished.
		if(TutorialControl.currentState != TutorialPharse.COMPLETE)
			{
				AdjustWrapper.SendToken(AdjustToken.token.TUTORIAL_FOOD, null);
				GAWrapper.SendToken(GAToken.token.TUTORIAL_FOOD, null);
			}
		FeedEffectEntity feed = (FeedEffectEntity)data;

		// Acknowledges the feed through its confirm key; GetConfirmInfo only logs the outcome.
		ConfirmAction (feed.confirm_key);

		var effect = feed.GetEffect();

		effectTextLabel.text = effect;
		effectTextPanel.GetComponent <TweenAlpha> ().enabled = true;

		// After a successful feed, one turn point is spent and the horse is marked as fed.
		DataManager.loginUserInfo.turnEntity.point--;
		DataManager.selectedHorse.horseStatus.feed = 1;
		DataManager.raceID = DataManager.selectedHorse.raceRegistered.race_id;

		// The delayed calls are by method name, so renaming ShowProgressBar or Hide breaks them
		// silently. With new horse data, the progress bar appears after 3.5 seconds and the screen
		// hides 3 seconds later; otherwise it hides after 3.5 seconds.
		if (feed.horseInfo != null)
		{
			horseTarget = feed.horseInfo;
			Invoke("ShowProgressBar", 3.5f);
		} else
		{
			Invoke("Hide", 3.5f);
		}
	}

	/// <summary>
	/// Shows the change from the current horse data to the server's horse data, offset 400 units
	/// down.
	/// </summary>
	void ShowProgressBar()
	{
		Singleton<HorseProgressBarManager>.Instance.SetData(DataManager.selectedHorse, 
		                                               horseTarget, 
		                                               new Vector3(0, -400, 0), true);	
		Invoke("Hide", 3f);
	}

	void ConfirmAction(string confirm_key)
	{
		ModuleHandler.API.Horse.ConfirmAction(confirm_key,
		                                      GetConfirmInfo);
	}

	void GetConfirmInfo(string errorCode, string errorMessage, DataRow data)
	{
		if(string.IsNullOrEmpty(errorCode))
		{
			Debug.Log("Confirm successful");
		} else
		{
			Debug.Log("Confirm fail: " + errorCode);	
		}
	}
	/// <summary>
	/// Reached from a selected cell's press. Feeding is blocked until the tutorial reaches
	/// FEEDING_FINISH.
	/// </summary>
	public void ReceiveItemFeeding()
	{
		if((int)TutorialControl.currentState < (int)TutorialPharse.FEEDING_FINISH)
		{
			Debug.Log ("not complete tutorial");
			return;
		}
		FeedButtonPress ();
	}
	/// <summary>
	/// Called by name through SendMessage from OnSwipe. It feeds directly without the
	/// FeedButtonPress flag, then hides the button.
	/// </summary>
	public void OnDragFinish()
	{
		ConfirmFeed ();
		feedingBtn.SetActive(false);
	}

	/// <summary>
	/// Only upward swipes count, and only after the tutorial reaches FEEDING_FINISH. The ray is
	/// limited to distance 100 on layer 5, and the object hit must be named "FeedingItemManager".
	/// The start point must lie in the middle third of the screen width and between 1/7 and 2/7 of
	/// its height from the bottom. On 1080x1920 that is x 360 to 720 and y about 274 to 549. The
	/// swipe sound plays for any upward swipe, hit or not.
	/// </summary>
	void OnSwipe(Vector2 startPos, FingerGestures.SwipeDirection direction, float velocity)
	{
		if((int)TutorialControl.currentState < (int)TutorialPharse.FEEDING_FINISH)
		{
			Debug.Log ("not complete tutorial");
			return;
		}
		if(direction == FingerGestures.SwipeDirection.Up)
		{
			Ray ray = cameraObj.ScreenPointToRay(new Vector3(startPos.x, startPos.y, 0));
			RaycastHit hit;
			float hei = Screen.height;
			float wid = Screen.width;
			float distWidthInScreen = wid/3;
			float distHeightInScreen = hei/7;
			if(Physics.Raycast(ray, out hit,100, 1 << 5)
			   && hit.transform.name == "FeedingItemManager"
			   && distWidthInScreen <= startPos.x && startPos.x <= 2 * distWidthInScreen
			   && distHeightInScreen <= startPos.y && startPos.y <= 2 * distHeightInScreen)
			{
				hit.transform.gameObject.SendMessage("OnDragFinish");
			}
			SoundList.playSe(SoundList.Se.SWIPE);
		}
	}

	/// <summary>
	/// Shows one to three arrows per stat. Up arrows use weightEffectIcons[0] and down arrows use
	/// [1], so that array needs at least two entries.
	/// </summary>
	private void SetUpDownIcon(ItemEntity itemData)
	{
		firstArrowWeightObj.SetActive(false);
		secondArrowWeightObj.SetActive(false);
		thirdArrowWeightObj.SetActive(false);
		//Change weight icon
		if(itemData.effect_value3 < 0)
		{
			firstArrowWeightObj.SetActive(true);
			if(itemData.effect_value3 < DOWN_2_ARROW_WEIGHT)
			{
				secondArrowWeightObj.SetActive(true);
			}
			if(itemData.effect_value3 < DOWN_3_ARROW_WEIGHT)
			{
				thirdArrowWeightObj.SetActive(true);
			}
			firstArrowWeightObj.GetComponent<UITexture>().mainTexture = weightEffectIcons[1];
			secondArrowWeightObj.GetComponent<UITexture>().mainTexture = weightEffectIcons[1];
			thirdArrowWeightObj.GetComponent<UITexture>().mainTexture = weightEffectIcons[1];
		}
		else if(itemData.effect_value3 > 0)
		{
			firstArrowWeightObj.SetActive(true);
			if(itemData.effect_value3 > UP_2_ARROW_WEIGHT)
			{
				secondArrowWeightObj.SetActive(true);
			}
			if(itemData.effect_value3 > UP_3_ARROW_WEIGHT)
			{
				thirdArrowWeightObj.SetActive(true);
			}
			firstArrowWeightObj.GetComponent<UITexture>().mainTexture = weightEffectIcons[0];
			secondArrowWeightObj.GetComponent<UITexture>().mainTexture = weightEffectIcons[0];
			thirdArrowWeightObj.GetComponent<UITexture>().mainTexture = weightEffectIcons[0];
		}
		else if(itemData.effect_value3 == 0)
		{
			firstArrowWeightObj.SetActive(false);
		}
		firstArrowConditionObj.SetActive(false);
		secondArrowConditionObj.SetActive(false);
		thirdArrowConditionObj.SetActive(false);
		//change condition icon
		if(itemData.effect_value2 < 0)
		{
			firstArrowConditionObj.SetActive(true);
			if(itemData.effect_value2 <= DOWN_2_ARROW_WEIGHT)
			{
				secondArrowConditionObj.SetActive(true);
			}
			if(itemData.effect_value2 <= DOWN_3_ARROW_WEIGHT)
			{
				thirdArrowConditionObj.SetActive(true);
			}
			firstArrowConditionObj.GetComponent<UITexture>().mainTexture = weightEffectIcons[1];
			secondArrowConditionObj.GetComponent<UITexture>().mainTexture = weightEffectIcons[1];
			thirdArrowConditionObj.GetComponent<UITexture>().mainTexture = weightEffectIcons[1];
		}
		else if(itemData.effect_value2 > 0)
		{
			firstArrowConditionObj.SetActive(true);
			if(itemData.effect_value2 >= UP_2_ARROW_WEIGHT)
			{
				secondArrowConditionObj.SetActive(true);
			}
			if(itemData.effect_value2 >= UP_3_ARROW_WEIGHT)
			{
				thirdArrowConditionObj.SetActive(true);
			}
			firstArrowConditionObj.GetComponent<UITexture>().mainTexture = weightEffectIcons[0];
			secondArrowConditionObj.GetComponent<UITexture>().mainTexture = weightEffectIcons[0];
			thirdArrowConditionObj.GetComponent<UITexture>().mainTexture = weightEffectIcons[0];
		}
		else if(itemData.effect_value2 == 0)
		{
			firstArrowConditionObj.SetActive(false);
		}
		firstArrowTiredtObj.SetActive(false);
		secondArrowTiredObj.SetActive(false);
		thirdArrowTiredObj.SetActive(false);
		//change tiredness icon
		if(itemData.effect_value1 < 0)
		{
			firstArrowTiredtObj.SetActive(true);
			if(itemData.effect_value1 <= DOWN_2_ARROW_WEIGHT)
			{
				secondArrowTiredObj.SetActive(true);
			}
			if(itemData.effect_value1 <= DOWN_3_ARROW_WEIGHT)
			{
				thirdArrowTiredObj.SetActive(true);
			}
			firstArrowTiredtObj.GetComponent<UITexture>().mainTexture = weightEffectIcons[1];
			secondArrowTiredObj.GetComponent<UITexture>().mainTexture = weightEffectIcons[1];
			thirdArrowTiredObj.GetComponent<UITexture>().mainTexture = weightEffectIcons[1];
		}
		else if(itemData.effect_value1 > 0)
		{
			firstArrowTiredtObj.SetActive(true);
			if(itemData.effect_value1 >= UP_2_ARROW_WEIGHT)
			{
				secondArrowTiredObj.SetActive(true);
			}
			if(itemData.effect_value1 >= UP_3_ARROW_WEIGHT)
			{
				thirdArrowTiredObj.SetActive(true);
			}
			firstArrowTiredtObj.GetComponent<UITexture>().mainTexture = weightEffectIcons[0];
			secondArrowTiredObj.GetComponent<UITexture>().mainTexture = weightEffectIcons[0];
			thirdArrowTiredObj.GetComponent<UITexture>().mainTexture = weightEffectIcons[0];
		}
		else if(itemData.effect_value1 == 0)
		{
			firstArrowTiredtObj.SetActive(false);
		}
	}

	/// <summary>
	/// Fills the before and after panel for the item. It also stores the target values ConfirmFeed
	/// writes back. The before condition is shown divided by 100, so 7500 reads "75%".
	/// </summary>
	private void ShowInfoItem(int index)
	{
		lblConditionRateBefore.text = conditionBefore / PLUS_AFTER_FEEDING +"%";
		lblWearinessRateBefore.text = tiredBefore+"%";
		numberWearinessRateAfter.SetValue(items[index].tired_after_feed,CommonNumber.CommonNumberColor.Pink,true);
		targetTired = items[index].tired_after_feed;
		numberConditionRateAfter.SetValue(items[index].condition_after_feed,CommonNumber.CommonNumberColor.Blue,true);
		targetCondition = items[index].condition_after_feed;
		// When the weekly value changes, both absolute values are shown. Otherwise only the before
		// value is shown, or nothing when it is zero.
		if(items[index].condition_week_before != items[index].condition_week_after)
		{
			lblConditionWeek.text = Mathf.Abs(items[index].condition_week_before).ToString();
			lblConditionWeekAfter.text = Mathf.Abs(items[index].condition_week_after).ToString();
			lblConditionWeekAfter.gameObject.SetActive(true);
		} else {
			lblConditionWeek.text = items[index].condition_week_before != 0 ? Mathf.Abs(items[index].condition_week_before).ToString() : string.Empty;
			lblConditionWeekAfter.gameObject.SetActive(false);
		}
		lblFoodName.text = items[index].name;
		lblExplanation.text = items[index].explanation;
	}
}
