/*
 * Drives the gacha result screen: it sets up the summary view and its buttons after a draw, pages
 * through the drawn horses one card at a time, and plays the omake reveal sequence.
 * CreateListResutlt wires button callbacks, sets visibility according to tutorial phase and
 * restore state, and calls ShowInfoPriceGacha to configure the replay price. It also starts the
 * omake coroutine when the current result has omake entries. Paging keeps a one-based currentIndex
 * and passes currentIndex-1 to ChangeView, which moves the grid, loads the avatar texture and sets
 * DataManager.selectedHorse. The omake coroutine handle is kept in AnimCoroutine so
 * HidebackgroundOmake can cut it short, and most shared state is read from
 * GachaManagerNew.Instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using FENVELIX.WelleVik;
public class GachaResultManagerNew : MonoBehaviour
{		
	/// <summary>
	/// Seconds the "IconOmake" animator state is allowed to play before the animator is disabled
	/// and the first tween group begins.
	/// </summary>
	const float AnimationIconTime = 1.1f;
	const float AnimTimeForFirstTweenGroup = 0.25f;
	/// <summary>
	/// Fade-in duration per entry in TweenAlphaOneByOne; the entries fade one after another, so 3
	/// omake items plus the message label take about 4 × 0.125 = 0.5 s.
	/// </summary>
	const float AnimTimeForTweenEachItem = 0.125f;
	const float WaitingTimeAfterShowItemList = 3.0f;
    const float AnimTimeForLastTweenGroup = 1.0f;

    [SerializeField] private UIGrid listResultNew;
	[SerializeField] private GameObject listHorseNew;
	[SerializeField] private GameObject listHorseOld;
	[SerializeField] private GUIButton btnShowGachaTop;
    [SerializeField] private GUIButton btnNextHorse;
	[SerializeField] private GameObject textGachaTopObj;
	[SerializeField] private GameObject textToMatingObj;
	[SerializeField] private GameObject[] rarityBackgrounds;

	[SerializeField] private GUIButton btnPlayAgain;
    [SerializeField] private GUIButton btnPlayAgain2;
    [SerializeField] private GUIButton btnSwipe;
    [SerializeField] private GUIButton btnConfirm;
    [SerializeField] private GUIButton btnRetry;
    [SerializeField] private UILabel lblNumber;
    [SerializeField] private UILabel lblPrefix;
    [SerializeField] private UILabel lblSubfix;
    [SerializeField] private GameObject buyTimeObj;
    [SerializeField] private Animator displayAnim;

	[SerializeField] private Animator iconAnim;
	[SerializeField] private UISprite iconSprite;
	[SerializeField] private GameObject backgroundOmake;
    [SerializeField] public GUIButton playListOmakeAgain;
	[SerializeField] public UISprite playListOmakeAgainSprite;
	[SerializeField] private GUIButton btnBackGround;
	[SerializeField] private GameObject omakeResultObj;
	[SerializeField] private UIGrid listItemOmakePresent;
    [SerializeField] private UIScrollView listItemOmakePresentScrollView;
    [SerializeField] private GameObject tranparentObj;
    [SerializeField] private UILabel lblTextMessageOmake;
    [SerializeField] private GameObject omakeResultItemPrefab;

	
	/// <summary>
	/// Assigned in Awake, so it refers to the most recently awakened instance.
	/// </summary>
	public static GachaResultManagerNew Instance;
	public List<HorseEntity> listAllHorseResult = new List<HorseEntity>();
	/// <summary>
	/// One-based position of the horse on screen; ChangeView is always given currentIndex - 1, so
	/// the value 1 shows list entry 0.
	/// </summary>
	private int currentIndex = 1;
	/// <summary>
	/// Local x offset per horse card; ChangeView moves the grid to cellWidth × index, so index 2
	/// lands at x = -1500 and brings the third cell into view.
	/// </summary>
	static int cellWidth = -750;

    [SerializeField] private GUIButton btnShowGachaTop2;

	/// <summary>
	/// Home position of the omake replay button, read in Awake before any tween moves it; it is
	/// both the tween target and the value restored when the sequence ends or is skipped.
	/// </summary>
	Vector3 playListOmakeAgainBtnPos;
	/// <summary>
	/// Handle of the running omake coroutine, cleared to null when the sequence finishes or is
	/// stopped by HidebackgroundOmake.
	/// </summary>
	Coroutine AnimCoroutine;

	void Awake ()
    {
        Instance = this;
		
		// Tutorial analytics tokens are sent only while the tutorial is not yet complete.
		if(TutorialControl.currentState!=TutorialPharse.COMPLETE){
			AdjustWrapper.SendToken( AdjustToken.token.TUTORIAL_GACHA_RESULT );
			GAWrapper.SendToken( GAToken.token.TUTORIAL_GACHA_RESULT );
		}
		playListOmakeAgainBtnPos = playListOmakeAgain.transform.localPosition;
    }
	
	void Update ()
	{
	}

	/// <summary>
	/// Also reached from NextHorse after the last horse, which returns the screen from single-card
	/// paging to the summary list.
	/// </summary>
	public void CreateListResutlt(List<HorseEntity> horseData)
	{
        btnPlayAgain.onClick = PlayGachaAgian;
        btnPlayAgain2.onClick = PlayGachaAgian;
		playListOmakeAgain.onClick = PlayAnimationOmake;
		btnBackGround.onClick = HidebackgroundOmake;
		
        // While a cached response is being restored, the top button reloads the "GachaFinal" scene
        // instead of returning to the gacha top.
        if(!CacheResponseData.Instance.isRestoring)
            btnShowGachaTop2.onClick = ShowGachaTop;
        else
            btnShowGachaTop2.onClick = ReloadScene;
		
        btnSwipe.onClick = GachaManagerNew.Instance.GetGachaResultAll.OnClickSwipe;

		if(horseData.Count > 0)
		{
			ModuleHandler.API.RecommendText.GetRecommendTextGacha(horseData, OnGetRecommendTextGacha );
		}
		// Replaces the "GachaResultList" back handler with "TOP" (registered below unless
		// restoring), so the back key leads to ShowGachaTop.
		ScriptBackButtonManager.Remove ("GachaResultList");
		listHorseNew.SetActive (false);
		listHorseOld.SetActive (true);
		GachaManagerNew.Instance.GetGachaResultAll.SetListCarryHorseData(horseData);
		GachaManagerNew.Instance.GetMainMenuObject.SetActive (true);
		GachaManagerNew.Instance.GethorseAvatarResult.gameObject.SetActive (false);
        if (TutorialControl.currentState == TutorialPharse.HORSE_GACHA_FINISH) {
			TutorialButton.Instance(ButtonID.GACHA_FINISH).Show();
			textGachaTopObj.SetActive(false);
			textToMatingObj.SetActive(true);
		} else {
			textGachaTopObj.SetActive(true);
			textToMatingObj.SetActive(false);
		}

		if(!CacheResponseData.Instance.isRestoring)
        	ScriptBackButtonManager.AddBackFunction ("TOP", ShowGachaTop);
        // Before the HORSE_GACHA_FINISH phase, or while restoring, the replay, confirm and retry
        // buttons are hidden. Otherwise replay is shown, the top button moves left beside it, and
        // ShowInfoPriceGacha may hide or re-centre buttons further.
        if ((int)TutorialControl.currentState < (int)TutorialPharse.HORSE_GACHA_FINISH) {
            btnPlayAgain.gameObject.SetActive(false);
            btnConfirm.gameObject.SetActive(false);
            btnRetry.gameObject.SetActive(false);
        } else if(CacheResponseData.Instance.isRestoring) {
            btnPlayAgain.gameObject.SetActive(false);
            btnConfirm.gameObject.SetActive(false);
            btnRetry.gameObject.SetActive(false);
        } else {
            btnPlayAgain.gameObject.SetActive(true);
            btnShowGachaTop2.transform.localPosition = new Vector3(-166, -405, 0);
            ShowInfoPriceGacha(btnPlayAgain);
        }



		// The omake sequence plays automatically only when the current gacha result has at least
		// one omake entry.
		if(GachaManagerNew.Instance.GetGachaResultEntity.omakeResult.Count > 0)
			PlayAnimationOmake();
	}

    void ReloadScene()
    {
        AutoFade.LoadLevel("GachaFinal");
    }

	public void RefreshGachaList()
	{
        ShowGachaTop ();
	}

	void ShowGachaTop()
	{
		GachaManagerNew.Instance.GetMainMenuObject.SetActive (true);
		GachaManagerNew.Instance.GethorseAvatarResult.gameObject.SetActive (false);
		listHorseOld.gameObject.SetActive(false);
		// Puts the grid back at x = 9, its resting position before any ChangeView offset.
		listResultNew.transform.localPosition = new Vector3 (9, 0, 0);
		ScriptBackButtonManager.Remove ("TOP");
        HideAllRarityBackground();
		// Gacha background music is restarted only when there is at most one horse result.
		if (listAllHorseResult.Count <= 1) {
			SoundList.stopAll ();
			SoundList.playBgm (SoundList.Bgm.GACHA, true);
		}

		// In the tutorial's finish phase the tutorial advances to HORSE_BREED and the carry-horse
		// list scene loads; otherwise control returns to the gacha top.
		if (TutorialControl.currentState == TutorialPharse.HORSE_GACHA_FINISH) {
			TutorialControl.Instance.SetTutorialState(TutorialPharse.HORSE_BREED);
			AutoFade.LoadLevel("ListCarryHorse");
		} else {
			GachaManagerNew.Instance.ShowGachaTopFromDrawGacha ();
		}
		GachaManagerNew.Instance.GetGachaResultAll.RemoveAllItem ();
        playListOmakeAgain.gameObject.SetActive(false);
	}
	
	void PlayGachaAgian ()
	{
		// Non-retry gachas go through CheckDrawGacha with handicap 0 when GetCheckPressOnceGacha
		// is true and 1 otherwise. Retry gachas draw again directly with the same gacha id, set
		// and BuyTime.
		if (GachaManagerNew.Instance.currentGacha.SuperGacha != SuperGacha.RETRY) {
            int handicap = (GachaManagerNew.Instance.GetCheckPressOnceGacha) ? 0 : 1;
            GachaManagerNew.Instance.CheckDrawGacha (handicap, GachaManagerNew.Instance.GetIndexGacha);
		} else {
			GachaManagerNew.Instance.DrawGacha(GachaManagerNew.Instance.currentGacha.gacha_id, GachaManagerNew.Instance.currentGachaSet.gacha_set, GachaManagerNew.Instance.BuyTime);
		}
	}

	/// <summary>
	/// Expects at least one horse, because entry 0 is read unconditionally; it rebuilds one card
	/// per horse and then shows the first.
	/// </summary>
	void ShowHorseResult()
	{
		DataManager.HorseGachaResultNew = listAllHorseResult;
		Utils.DestroyAllChilren (listResultNew.transform);

		for (int i = 0; i < listAllHorseResult.Count; i++) {
			GachaResult_New.ShowHorseResult(listResultNew.transform, listAllHorseResult[i]);
			listResultNew.repositionNow = true;
		}
		GachaManagerNew.Instance.GetMainMenuObject.SetActive (false);
		GachaManagerNew.Instance.GethorseAvatarResult.gameObject.SetActive (true);

		// Resetting to 1 before ChangeView(0) keeps currentIndex one ahead of the shown list
		// index, as NextHorse and OnClickBack assume.
		currentIndex = 1;
		ChangeView (0);

		listHorseNew.SetActive (true);
		listHorseOld.SetActive (false);

		DataManager.selectedHorse = listAllHorseResult [0];
		DataManager.horseResultIndex = 0;

	}

	public void ShowHorseDetail()
	{
		// A user_card_id of 0 means no detail scene is opened.
		if (DataManager.selectedHorse.user_card_id != 0) {
			AutoFade.LoadLevel("HorseInformationDetail");
			DataManager.isShowHorseDetail = true;
		}
	}

	/// <summary>
	/// Springs the grid over 0.5 s to x = cellWidth × index (index 1 → -750), loads that horse's
	/// image into the shared avatar material, and makes it the selected horse.
	/// </summary>
	void ChangeView(int index)
	{
		iTween.MoveTo(listResultNew.gameObject, iTween.Hash("x", cellWidth * index, "islocal" , true, 
		                                                           "time",0.5, 
		                                                           "looptype", "none",
		                                                           "easetype", "spring"));
        GachaManagerNew.Instance.LoadImageTexture(GachaManagerNew.Instance.GethorseAvatarResult.material, 
                                                  null, 
                                                  listAllHorseResult[index].img_url, 
                                                  null, 
                                                  true);

        DataManager.selectedHorse = listAllHorseResult[index];
		ShowRarityBackground (DataManager.selectedHorse.rarity);
	}
	
	void ShowRarityBackground (int rarity)
	{
        // All sounds are stopped on every card change. The SR sound effect then plays only for
        // rarity 2 and above, so rarity 1 or 0 stays silent.
        SoundList.stopAll();
		HideAllRarityBackground ();
		// Rarity is one-based: rarity r uses background r-1. Zero, negative values, or values
		// past the array length fall back to the first background. With 5 backgrounds, rarity 5
		// uses the last entry.
		if (rarity <= rarityBackgrounds.Length && rarity > 0) {
			rarityBackgrounds[rarity - 1].SetActive(true);
		} else {
			rarityBackgrounds[0].SetActive(true);
		}
		if (rarity >= 2) {
			SoundList.playSe(SoundList.Se.GACHA_SR, false);
		}
	}
	
	void HideAllRarityBackground ()
	{
		for (int i = 0; i < rarityBackgrounds.Length; i++) {
			rarityBackgrounds[i].SetActive(false);
		}
	}

	/// <summary>
	/// With 3 horses and currentIndex starting at 1, two calls show list entries 1 and 2. The third
	/// call finds currentIndex == 3 and returns to the summary list.
	/// </summary>
	public void NextHorse()
	{
		if(currentIndex < listAllHorseResult.Count)
		{
			currentIndex ++;
			ChangeView(currentIndex - 1);
		}
		else
		{
            SoundList.stopAll();
			CreateListResutlt(listAllHorseResult);
		}
	}

	public void OnClickBack()
	{
		// Stops at the first horse; there is no wrap-around to the last.
		if(currentIndex > 1)
		{
			currentIndex --;
			ChangeView(currentIndex -1);
		}
	}


	public GameObject GetListHorseNew	
	{
		get{return listHorseNew;}
	}


	public UIGrid GetGrid
	{
		get{return listResultNew;}
	}
	
	void OnGetRecommendTextGacha( string errorCode, string errorMessage, DataRow data )
	{
		if(string.IsNullOrEmpty(errorCode))
		{
		}
	}

    /// <summary>
    /// For a non-retry draw, NextPrice &gt; 0 shows the number with its unit and 0 shows the free
    /// text. A negative price hides the replay button and centres both top buttons. RETRY super
    /// gachas also hide replay, and the IsRetry branch shows confirm and retry instead.
    /// </summary>
    void ShowInfoPriceGacha(GUIButton buttonPlayGacha)
	{
		if (GachaManagerNew.Instance.IsRetry == false) {
			ShowCounDownGachaLimited (GachaManagerNew.Instance.RemainBuyTime);
			btnShowGachaTop2.gameObject.SetActive(true);
			CheckPayType (buttonPlayGacha);
			if( GachaManagerNew.Instance.NextPrice > 0)
			{
				buttonPlayGacha.GetComponent<PriceItem>().GetUnit.gameObject.SetActive(true);
				buttonPlayGacha.GetComponent<PriceItem>().GetPrice.text = GachaManagerNew.Instance.NextPrice.ToString();
			}
			else if(GachaManagerNew.Instance.NextPrice ==0)
			{
				buttonPlayGacha.GetComponent<PriceItem>().GetPrice.text = TextDefine.TEXT_FREE;
				buttonPlayGacha.GetComponent<PriceItem>().GetUnit.gameObject.SetActive(false);
			}
			else
			{
				buttonPlayGacha.gameObject.SetActive (false);
                btnShowGachaTop2.transform.localPosition = new Vector3(0, -405, 0);
                btnShowGachaTop.transform.localPosition = new Vector3(0, -556, 0);
			}
			
			btnConfirm.gameObject.SetActive (false);
			btnRetry.gameObject.SetActive (false);
			
			if (GachaManagerNew.Instance.currentGacha != null && GachaManagerNew.Instance.currentGacha.SuperGacha == SuperGacha.RETRY) {
				buttonPlayGacha.gameObject.SetActive (false);
				btnShowGachaTop2.gameObject.SetActive(true);
                btnShowGachaTop2.transform.localPosition = new Vector3(0, -405, 0);
			}
		} else {
			btnConfirm.gameObject.SetActive(true);
			btnRetry.gameObject.SetActive(true);
			buttonPlayGacha.gameObject.SetActive(false);
			btnShowGachaTop2.gameObject.SetActive(false);
			btnConfirm.onClick = OnClickConfirm;
			btnRetry.onClick = OnClickRetryGacha;
		}

		// The pending-times message is shown once, then the flag on the shared gacha set is
		// cleared so later calls skip it.
		if (GachaManagerNew.Instance.currentGachaSet != null && GachaManagerNew.Instance.currentGachaSet.pendding_times == true) {
			MessageBoxCommon.Instance.Show(TextDefine.TEXT_MESSAGE_RETRY_GACHA);
			GachaManagerNew.Instance.currentGachaSet.pendding_times = false;
		}
	}

    /// <summary>
    /// Loads the pay-type icon from the current set's img_item; nothing is loaded when no set is
    /// selected.
    /// </summary>
    void CheckPayType(GUIButton buttonPlayGacha)
	{
		if (GachaManagerNew.Instance.currentGachaSet != null) {
			GachaManagerNew.Instance.LoadImageButton (buttonPlayGacha.GetComponent<PriceItem> ().GetIconPayType, GachaManagerNew.Instance.currentGachaSet.img_item);
		}
	}

    void OnClickConfirm()
    {
        ModuleHandler.API.Gacha.GetPlayGachaBaseConfirm(GachaManagerNew.Instance.currentGacha.gacha_id, GachaManagerNew.Instance.currentGachaSet.gacha_set, GachaManagerNew.Instance.BuyTime, OnGetConfirmGacha);
    }
		
    void OnClickRetryGacha()
    {
		PlayRetry();
    }
	
    /// <summary>
    /// An error code ends the handler with no UI change; success returns to the gacha top through
    /// RefreshGachaList.
    /// </summary>
    void OnGetConfirmGacha(string errCode, string messageError, DataRow data)
    {
		if( !string.IsNullOrEmpty(errCode) )
		{
			return;
		}
		RefreshGachaList();
    }

	/// <summary>
	/// Sets the shared set's current_price to 0 before the confirm popup reads it, so the retry
	/// draw is shown at price 0.
	/// </summary>
	void PlayRetry()
	{
		GachaManagerNew.Instance.currentGachaSet.current_price = 0;
		GachaDrawConfirmPopupManager.Instance.Display (DataManager.loginUserInfo.userStatus, GachaManagerNew.Instance.currentGacha, GachaManagerNew.Instance.currentGachaSet);
	}

    /// <summary>
    /// The counter appears only when purchases remain and the tutorial has reached
    /// HORSE_GACHA_FINISH. It always uses the COUNTDOWN_HOUR trigger.
    /// </summary>
    public void ShowCounDownGachaLimited(int remain_buy_times)
    {
        if (remain_buy_times > 0 && (int)TutorialControl.currentState >= (int)TutorialPharse.HORSE_GACHA_FINISH) {
            buyTimeObj.gameObject.SetActive(true);
            lblNumber.text = remain_buy_times+"";
            lblPrefix.text = TextDefine.TEXT_REMAIN_GACHA;
            lblSubfix.text = TextDefine.TEXT_NUMBER;
            SetDisplayAnimation(ScriptTimerDisplayController.AnimTriggerType.COUNTDOWN_HOUR);
        } else {
            buyTimeObj.gameObject.SetActive(false);
        }
    }

    void SetDisplayAnimation(ScriptTimerDisplayController.AnimTriggerType anim_type)
    {
        // Any trigger type not listed falls back to "SALE".
        switch(anim_type)
        {
        case ScriptTimerDisplayController.AnimTriggerType.SALE:
            displayAnim.SetTrigger("SALE");
            break;
        case ScriptTimerDisplayController.AnimTriggerType.COUNTDOWN_HOUR:
            displayAnim.SetTrigger("COUNTDOWN_HOUR");
            break;
        case ScriptTimerDisplayController.AnimTriggerType.COUNTDOWN_MIN:
            displayAnim.SetTrigger("COUNTDOWN_MIN");
            break;
        default:
            displayAnim.SetTrigger("SALE");
            break;
        }
    }

	public void PlayAnimationOmake()
	{
		AnimCoroutine = StartCoroutine(_PlayAnimationOmake(GachaManagerNew.Instance.GetGachaResultEntity));
	}

	/// <summary>
	/// The sequence resets the overlay, plays the icon for 1.1 s, then scales the background in
	/// while fading the icon over 0.25 s. Next it fades in the items and message one by one, holds
	/// for 3 s, closes the overlay, and flies the replay button from the icon back to its home over
	/// 1 s.
	/// </summary>
	IEnumerator _PlayAnimationOmake(GachaResultEntity gachaData)
	{
		NGUITools.AddMissingComponent<AttachToCameraPopupComponent>(omakeResultObj);
		
		omakeResultObj.SetActive(true);
		iconAnim.gameObject.SetActive(true);
		iconAnim.enabled = true;
		
		iconSprite.alpha = 1.0f;
		iconSprite.transform.localScale = Vector3.one;
		
		backgroundOmake.transform.localScale = Vector3.zero;
		backgroundOmake.SetActive(true);
		
		listItemOmakePresentScrollView.ResetPosition();
		Utils.DestroyAllChilren(listItemOmakePresent.transform);
		
		playListOmakeAgain.gameObject.SetActive(false);
		
		tranparentObj.SetActive(true);
		
		lblTextMessageOmake.alpha = 0.0f;
		
		// Waits one frame after activating the objects before the animator state is played.
		yield return null;
		iconAnim.Play("IconOmake", -1);
		yield return new WaitForSeconds(AnimationIconTime);
		iconAnim.enabled = false;
		
		TweenScale.Begin(backgroundOmake, AnimTimeForFirstTweenGroup, Vector3.one);
		// The target alpha passed is the same constant, so the icon fades to 0.25 over 0.25 s
		// rather than vanishing.
		TweenAlpha.Begin(iconAnim.gameObject, AnimTimeForFirstTweenGroup, AnimTimeForFirstTweenGroup);
		yield return new WaitForSeconds(AnimTimeForFirstTweenGroup);
		
	    List <GameObject> resultItems = new List<GameObject>();
	    for (int i = 0; i < gachaData.omakeResult.Count; i++)
	    {
	        GameObject resultItem = CreateItemOmakePresent(listItemOmakePresent.transform, gachaData.omakeResult[i]);
            resultItems.Add(resultItem);
	        // A widget is added where missing so each item can start at alpha 0 and be faded in by
	        // TweenAlphaOneByOne.
	        UIWidget itemUIWidget = NGUITools.AddMissingComponent<UIWidget>(resultItem);
	        itemUIWidget.alpha = 0.0f;
	    }
		
		listItemOmakePresent.Reposition();
		listItemOmakePresentScrollView.ResetPosition();
		
		lblTextMessageOmake.text = TextDefine.LABLE_OMAKE_PRESENT;
		// The message label is appended last so it fades in after every item. It also guarantees a
		// non-empty array, so the completion callback fires even with no omake entries.
		resultItems.Add(lblTextMessageOmake.gameObject);
		yield return null;
		
		// The completion callback clears this flag, and the loop below polls it once per frame.
		bool playingTweenAlphaOneByOne = true;
		TweenAlphaOneByOne (resultItems.ToArray(), ()=>{
			playingTweenAlphaOneByOne = false;
		});
		
		while (playingTweenAlphaOneByOne)
			yield return new WaitForEndOfFrame();
		
		yield return new WaitForSeconds (WaitingTimeAfterShowItemList);
		
		tranparentObj.SetActive(false);
		backgroundOmake.SetActive(false);
		iconSprite.alpha = 1.0f;
		omakeResultObj.gameObject.SetActive(false);
		ScriptCameraPopup.Instance.BlurOff();
		
		playListOmakeAgain.gameObject.SetActive(true);
		// Placing the replay button on the icon and scaling it to the icon's size makes it appear
		// to grow out of the icon. For example, a 200-wide icon over a 100-wide button gives x
		// scale 2, which then tweens back to 1.
		playListOmakeAgain.transform.localPosition = iconSprite.transform.localPosition;

		Vector3 newScaleVal = Vector3.one;
		newScaleVal.x = (float) iconSprite.width / playListOmakeAgainSprite.width;
		newScaleVal.y  = (float)iconSprite.height / playListOmakeAgainSprite.height;
		playListOmakeAgain.transform.localScale = newScaleVal;
		
		yield return null;
		
		bool lastTweenPosPlaying = true;
		bool lastTweenScalePlaying = true;
		
        TweenPosition.Begin(playListOmakeAgain.gameObject, AnimTimeForLastTweenGroup, playListOmakeAgainBtnPos).SetOnFinished(
            ()=>{lastTweenPosPlaying = false;}
        );
		
        TweenScale.Begin(playListOmakeAgain.gameObject, AnimTimeForLastTweenGroup, Vector3.one).SetOnFinished(
            ()=>{lastTweenScalePlaying = false;}
        );
		
		while( lastTweenPosPlaying || lastTweenScalePlaying )
			yield return new WaitForEndOfFrame();
		
		// Once both tweens report finished, position and scale are set to exact values.
		playListOmakeAgain.transform.localPosition = playListOmakeAgainBtnPos;
		playListOmakeAgain.transform.localScale = Vector3.one;

		AnimCoroutine = null;
	}
	
	/// <summary>
	/// Each fade's finish callback starts the next index, and FinishAnim runs after the last one.
	/// With an empty array no tween starts and FinishAnim is never called.
	/// </summary>
	void TweenAlphaOneByOne(GameObject[] arrays, Action FinishAnim, int index = 0)
	{
		if(index < arrays.Length)
		{
            TweenAlpha.Begin(arrays[index], AnimTimeForTweenEachItem, 1.0f).SetOnFinished(
                ()=>{
                    // check index is not maximum value
                    if(index + 1 < arrays.Length)
                        TweenAlphaOneByOne(arrays, FinishAnim, index + 1);
                    else
                        FinishAnim();
                }
            );
		}
	}

	void OnDisable()
	{
		// Disabling the object stops the omake sequence wherever it is, leaving the overlay
		// objects in their current state.
		StopAllCoroutines();
	}
		
	/// <summary>
	/// The prefab must carry an ItemOmakePresent component, which SetData fills from the entry.
	/// </summary>
	GameObject CreateItemOmakePresent(Transform parents, OmakeEntity omakeData)
	{
		GameObject Item = Instantiate(omakeResultItemPrefab) as GameObject;
		Item.name = "item";
		Item.transform.parent = parents.transform;
		Item.transform.localPosition = new Vector3(0, 0, 0);
		Item.transform.localScale = new Vector3(1, 1, 1);
				
		ItemOmakePresent script = Item.GetComponent<ItemOmakePresent>();
		script.SetData(omakeData);
		return Item;
	}
	
	/// <summary>
	/// Skips the omake sequence: it stops the coroutine if it is running and immediately applies
	/// the same end state the coroutine reaches, with the replay button at home and scale 1.
	/// </summary>
	public void HidebackgroundOmake()
	{
		if(AnimCoroutine != null)
		{
			StopCoroutine(AnimCoroutine);
			AnimCoroutine = null;
		}
		
		omakeResultObj.SetActive(false);
		ScriptCameraPopup.Instance.BlurOff();
		backgroundOmake.SetActive(false);
		tranparentObj.SetActive(false);
		playListOmakeAgain.gameObject.SetActive(true);
		playListOmakeAgain.transform.localPosition = playListOmakeAgainBtnPos;
		playListOmakeAgain.transform.localScale = Vector3.one;
	}

}
