/*
 * Runs the login-stamp panel. It builds a grid of LoginStampItem cells from a LoginStampEntity,
 * shows rank and reward details, and plays a three-part receive animation for the cell marked
 * RECEIVING. LoadLoginStampData starts the animated flow. ViewLoginStamp asks the server for
 * another rank's data, and CallbackViewLoginStamp redraws the panel without animation. The
 * animation advances on popup button presses: Part1 arms Part2 and Part2 arms Part3 through
 * popupBtn.onClick, with currentShowingStampItem carrying the cell between them. Hide fades the
 * panel out, runs the callbacks and destroys it.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Collections;

[FENVELIX.Resource("Prefabs/LoginStampPanel")]
public class LoginStampPanelManager : FENVELIX.Singleton<LoginStampPanelManager>
{
    [SerializeField]
    private UISprite current_rank_icon = null;

    [SerializeField]
    private UITexture adsIconTex = null;

	[SerializeField]
	private GUIButton nextBtn						= null;

	[SerializeField]
	private GUIButton popupBtn						= null;

	[SerializeField]
	private GameObject loginStampItem				= null;

    [SerializeField]
    private UIGrid itemGrid = null;

    [SerializeField]
    private LoginStampNumber thisTimeLbl = null;

    [SerializeField]
    private LoginStampNumber goldNextRankLabel = null;

    [SerializeField]
    private UISprite iconNextRankSprite = null;

    [SerializeField]
    private UITexture characterImg = null;

    [SerializeField]
    private GameObject popupObj = null;

    [SerializeField]
    private UISprite popupBG = null;

	[SerializeField]
    private UILabel descriptionPopup = null;

    [SerializeField]
    private GameObject[] bgForItemType = null;

    [SerializeField]
    private GameObject noBlurBG = null;

    [SerializeField]
    private GUIButton currentRankBtn = null;
    [SerializeField]
    private GUIButton nRankBtn = null;
    [SerializeField]
    private GUIButton rRankBtn = null;
    [SerializeField]
    private GUIButton srRankBtn = null;
    [SerializeField]
    private GUIButton urRankBtn = null;
    [SerializeField]
    private GUIButton scrRankBtn = null;

    [SerializeField]
    private GameObject nextRankAnimation = null;

    /// <summary>
    /// Set at the start of an animated load and cleared when Part3 ends or when no receiving cell
    /// exists. ClickViewRank ignores clicks while it is set.
    /// </summary>
    private bool isLoadingLoginStampAnimation = false;
    /// <summary>
    /// Runs when the fade in Hide finishes. LoadLoginStampData may chain the news web view onto it.
    /// </summary>
    private Action completedLoginstampCallback = null;

    /// <summary>
    /// Durations in seconds. The coroutine waits reuse them so the next step starts when the
    /// matching tween ends.
    /// </summary>
    private const float ANIM_TIME_ZOOM_IN = 1f;
    private const float ANIM_TIME_ZOOM_OUT = 0.5F;
    private const float ANIM_TIME_CLEAR = 0.25F;

	/// <summary>
	/// The animation reads the character image URL and the next-rank details from this for the
	/// popup.
	/// </summary>
	private LoginStampEntity currentLoginStampData = null;

    /// <summary>
    /// Declaration order gives the integer card keys: none 0, N 1 up to SCR 5. The names also build
    /// sprite names, e.g. "img_Rank_" + SR gives img_Rank_SR.
    /// </summary>
    public enum Stamp_Type
    {
        none,
        N,
        R,
        SR,
        UR,
        SCR,
        ComeBack,
        StartDash
    }

    /// <summary>
    /// Cells in grid order, rebuilt by ShowItemGrid.
    /// </summary>
    private List<LoginStampItem> currentItemList = new List<LoginStampItem>();
    private LoginStampItem currentShowingStampItem = null;
    /// <summary>
    /// Hidden preview cell for the next rank's reward, made once and reused. Part2 and Part3 use it
    /// only when the grid has no next cell.
    /// </summary>
    private LoginStampItem presents_next_item = null;
    void Start()
	{
        nextBtn.onClick     = ClickNextButton;

        InitClickRankDelegate(currentRankBtn, Stamp_Type.none);
        InitClickRankDelegate(nRankBtn, Stamp_Type.N);
        InitClickRankDelegate(srRankBtn, Stamp_Type.SR);
        InitClickRankDelegate(rRankBtn, Stamp_Type.R);
        InitClickRankDelegate(urRankBtn, Stamp_Type.UR);
        InitClickRankDelegate(scrRankBtn, Stamp_Type.SCR);
	}

    /// <summary>
    /// Each button gets its own EventDelegate that calls ClickViewRank by name with the stamp type
    /// as its parameter. Clearing first leaves this delegate as the only handler.
    /// </summary>
    void InitClickRankDelegate(GUIButton viewRankButton, Stamp_Type stampType)
    {
        EventDelegate del = new EventDelegate(this, "ClickViewRank");
        del.parameters[0].value = stampType;
        viewRankButton.onClickWithParams.Clear();
        viewRankButton.onClickWithParams.Add(del);
        
    }

    void OnEnable()
    {
        PopupManager.ForceMute = true;
    }

    void OnDisable()
    {
        PopupManager.ForceMute = false;
    }

    /// <summary>
    /// Runs at the start of every Hide. ClickViewRank passes it on, so a rank switch keeps it.
    /// </summary>
    private Action callback = null;
    /// <summary>
    /// card_key uses Stamp_Type numbers, and only the matching rank button is disabled: key 3
    /// disables srRankBtn, and key 0 leaves all five enabled. On a first load the panel stays
    /// transparent until a successful response sets alpha to 1, or an error closes it.
    /// </summary>
    public void ViewLoginStamp(int card_key, bool isFirstLoad, Action callback = null)
    {
        if (isFirstLoad)
        {
            GetComponent<UIPanel>().alpha = 0;
        }
        
        this.callback = callback;

        nRankBtn.SetEnable(card_key != 1);
        rRankBtn.SetEnable(card_key != 2);
        srRankBtn.SetEnable(card_key != 3);
        urRankBtn.SetEnable(card_key != 4);
        scrRankBtn.SetEnable(card_key != 5);

        ModuleHandler.API.User.ViewLoginStamp(card_key, new DelegateHttpCallback(CallbackViewLoginStamp));
    }
    /// <summary>
    /// Animated entry point. A null or inactive stamp hides the panel at once, and
    /// completedLoginstampCallback still runs after the fade. If news is waiting, the news web view
    /// is chained after the given callback.
    /// </summary>
    public void LoadLoginStampData(LoginStampEntity data , System.Action callback = null)
    {
        completedLoginstampCallback = callback;
        if (DataManager.newsCountOnInitDevice > 0)
        {
            completedLoginstampCallback += () => {
                WebViewManager.Instance.Show(Define.NEWS_URL + DataManager.loginUserInfo.token , true , false, false );
            };
        }

        if (data != null && data.active)
        {
            isLoadingLoginStampAnimation = true;
            SetView(data);
            ShowItemGrid(data.itemList, true);
            if(data.presents_next_card != null)
                GeneratePresentNextItem(data.presents_next_card,true);
            currentLoginStampData = data;
            // Positions are saved only after ShowItemGrid has repositioned the grid.
            foreach (LoginStampItem obj in currentItemList)
            {
                obj.SaveLocalPos();
            }
            LoadingSceneFinished();
        }
        else
        {
            Hide();
        }
    }

    /// <summary>
    /// Replaces completedLoginstampCallback only when a callback is given. A rank switch passes
    /// null, so the callback from the animated load survives it. The next-rank animation and next
    /// button appear straight away.
    /// </summary>
    public void LoadLoginStampDataWithoutAnimation(LoginStampEntity data, System.Action callback)
    {
        if (callback != null)
            completedLoginstampCallback = callback;

        if (data != null && data.active )
        {
            SetView(data);
            ShowItemGrid(data.itemList, false);
            currentLoginStampData = data;
            nextRankAnimation.SetActive(true);
            nextBtn.SetActive(true);

            GetComponent<UIPanel>().alpha = 1;
        }
        else
        {
            Hide();
        }
    }

    /// <summary>
    /// If no cell is RECEIVING, the next button shows at once and the lock clears. Otherwise the
    /// button stays hidden until Part3 finishes.
    /// </summary>
    void LoadingSceneFinished()
    {
        LoginStampItem stampItemReceiving = GetReceivingStampItem();
        if (stampItemReceiving != null)
        {
            stampItemReceiving.SetShowBorderline(true);
        }

        if (stampItemReceiving != null)
        {
            nextBtn.SetActive(false);
            StartCoroutine(IE_ShowReceivingItem_Part1(stampItemReceiving));
            
        }
        else
        {
            isLoadingLoginStampAnimation = false;
            nextBtn.SetActive(true);
        }

    }

    /// <summary>
    /// Waits half a second, writes the receiving message and starts loading the character image,
    /// then waits again. Next it zooms the cell in for ANIM_TIME_ZOOM_IN seconds and drops the
    /// clear stamp. Naming OnCompleteScaleClearIcon as the tween callback keeps the stamp pulsing
    /// while the popup waits for the press that starts Part2.
    /// </summary>
    IEnumerator IE_ShowReceivingItem_Part1(LoginStampItem itemReceiving)
    {
        yield return new WaitForSeconds(0.5f);
        descriptionPopup.text = string.Format(TextDefine.MESSAGE_LOGIN_STAMP_RECEIVING, itemReceiving.GetFullNameItem());
        if (!string.IsNullOrEmpty(currentLoginStampData.char_img_url))
            ModuleHandler.CacheImage.Load(characterImg, currentLoginStampData.char_img_url);

        yield return new WaitForSeconds(0.5f);
        itemReceiving.SetShowBorderline(false);
        itemReceiving.ShowItemOnCharacterPopup();
        itemReceiving.ZoomInContent(ANIM_TIME_ZOOM_IN);
        yield return new WaitForSeconds(ANIM_TIME_ZOOM_IN);
        itemReceiving.StartClearAnimation(ANIM_TIME_CLEAR, "OnCompleteScaleClearIcon");
        yield return new WaitForSeconds(ANIM_TIME_CLEAR);
        currentShowingStampItem = itemReceiving;
        popupBtn.onClick     = ContinueGoToPart2;
       
        popupObj.SetActive(true);
    }

    /// <summary>
    /// Stops the pulse and shows the cell as received, then picks what to preview. The first choice
    /// is the next non-lost grid cell by times. Failing that, it shows the hidden next-rank item
    /// with a taller popup and a message holding the money needed and the rank name. With neither,
    /// the popup keeps the received message. The popup reappears after half a second, and its press
    /// starts Part3.
    /// </summary>
    IEnumerator IE_ShowReceivingItem_Part2(LoginStampItem itemReceiving)
    {
        
        popupObj.SetActive(false);
        descriptionPopup.text = string.Format(TextDefine.MESSAGE_LOGIN_STAMP_RECEIVED, itemReceiving.GetFullNameItem());
        itemReceiving.CompleteShowReceivingItem_Part2();
        LoginStampItem nextItem = GetNextReceiveStampItem(itemReceiving);
        if (nextItem != null)
        {
            itemReceiving.ResetItemDepth();
            nextItem.ShowItemOnCharacterPopup();
            // The next cell's name replaces the received text written above.
            descriptionPopup.text = string.Format(TextDefine.MESSAGE_LOGIN_STAMP_RECEIVED, nextItem.GetFullNameItem());
            itemReceiving.ZoomOutContent(ANIM_TIME_ZOOM_OUT);
            nextItem.ZoomInContent(ANIM_TIME_ZOOM_IN);
            nextItem.SetShowNextItemAnimation(true);
            
        }else if(presents_next_item != null)
        {
            presents_next_item.gameObject.SetActive(true);
            itemReceiving.ResetItemDepth();
            presents_next_item.ShowItemOnCharacterPopup();
            popupBG.height = 330;
            // The Stamp_Type cast formats as its name, so card key 4 prints UR.
            descriptionPopup.text = string.Format(
                TextDefine.MESSAGE_LOGIN_STAMP_PREDICT_RECEIVED, 
                presents_next_item.GetFullNameItem(), 
                currentLoginStampData.nextRank.money_need,
                (Stamp_Type)currentLoginStampData.nextRank.card_key);
            itemReceiving.ZoomOutContent(ANIM_TIME_ZOOM_OUT);
            presents_next_item.ZoomInContent(ANIM_TIME_ZOOM_IN);
            presents_next_item.SetShowNextItemAnimation(true);
        }
        yield return new WaitForSeconds(0.5f);
        popupBtn.onClick     = ContinueGoToPart3;
        popupObj.SetActive(true);
    }

    /// <summary>
    /// Looks up the same next cell as Part2 and zooms whichever cell was previewed back into place.
    /// It stamps the preview item, or the receiving cell if there was no preview, with no callback;
    /// a next cell from the grid gets no stamp. Last, the receiving cell takes its cleared look,
    /// the next button shows and the lock clears.
    /// </summary>
    IEnumerator IE_ShowReceivingItem_Part3(LoginStampItem itemReceiving)
    {
        LoginStampItem nextItem = GetNextReceiveStampItem(itemReceiving);
        yield return new WaitForSeconds(ANIM_TIME_CLEAR);
        
        popupObj.SetActive(false);
        if (nextItem == null)
        {
            if (presents_next_item != null)
            {
                presents_next_item.ResetItemDepth();
                presents_next_item.ZoomOutContent(ANIM_TIME_ZOOM_OUT);
                yield return new WaitForSeconds(ANIM_TIME_CLEAR);
                presents_next_item.StartClearAnimation(ANIM_TIME_CLEAR,string.Empty);
            }
            else
            {
                itemReceiving.ResetItemDepth();
                itemReceiving.ZoomOutContent(ANIM_TIME_ZOOM_OUT);
                yield return new WaitForSeconds(ANIM_TIME_CLEAR);
                itemReceiving.StartClearAnimation(ANIM_TIME_CLEAR, string.Empty);
            }
        }
        else
        {
            nextItem.ResetItemDepth();
            nextItem.SetShowNextItemAnimation(false);
            nextItem.ZoomOutContent(ANIM_TIME_ZOOM_OUT);
            yield return new WaitForSeconds(ANIM_TIME_CLEAR);
        }

        itemReceiving.CompleteShowReceivingItem_Part3();
        nextBtn.onClick     = ClickNextButton;

        nextRankAnimation.SetActive(true);
        nextBtn.SetActive(true);
        if (presents_next_item != null)
        {
            // Undoes Part2's taller popup and hides the preview cell again.
            popupBG.height = 260;
            presents_next_item.gameObject.SetActive(false);
        }

        isLoadingLoginStampAnimation = false;
        
    }
    public void ContinueGoToPart2()
    {
        StartCoroutine(IE_ShowReceivingItem_Part2(currentShowingStampItem));
    }

    public void ContinueGoToPart3()
    {
        StartCoroutine(IE_ShowReceivingItem_Part3(currentShowingStampItem));
    }

    /// <summary>
    /// Stamp_Type.none is sent as card key 0. Clicks are dropped while the receive animation runs.
    /// </summary>
    public void ClickViewRank(Stamp_Type viewRankType)
    {
        if (isLoadingLoginStampAnimation)
            return;
        ViewLoginStamp((int)viewRankType, false, callback);
    }

    public void ClickNextButton()
    {
        Hide();

    }

    /// <summary>
    /// callback runs immediately, before the fade. completedLoginstampCallback runs only after the
    /// half-second fade, then the panel GameObject is deactivated and destroyed.
    /// </summary>
    public void Hide()
    {
        if (callback != null)
            callback();

        TweenAlpha tweenAlpha = GetComponent<TweenAlpha>();
        tweenAlpha.from     = 1.0f;
        tweenAlpha.to       = 0.0f;
        tweenAlpha.duration = 0.5f;
        tweenAlpha.enabled  = true;
        
        tweenAlpha.AddOnFinished((EventDelegate.Callback) (() =>
        {
            if (completedLoginstampCallback != null)
            {
                completedLoginstampCallback();
            }
            this.gameObject.SetActive(false);

            GameObject.Destroy(this.gameObject);
        }));
    }

    /// <summary>
    /// Scans every cell, so if several are RECEIVING, the last one in grid order wins. Returns null
    /// when none is.
    /// </summary>
    LoginStampItem GetReceivingStampItem()
    {
        LoginStampItem itemReceiving = null;
		foreach( LoginStampItem item in currentItemList ){
            if (item.data.status == (int)LoginStampItem.LoginStampItemStatus.RECEIVING)
            {
                itemReceiving = item;
            }
		}
        return itemReceiving;
    }

    /// <summary>
    /// Matches the cell whose times is one higher and skips LOST cells. For example, receiving
    /// times 3 returns the times 4 cell, but if that cell is lost the result is null rather than
    /// times 5.
    /// </summary>
    LoginStampItem GetNextReceiveStampItem(LoginStampItem currentStampItem)
    {
        LoginStampItem nextItem = currentItemList.Find(
            delegate(LoginStampItem x)
            {
                return x.data.times == (currentStampItem.data.times + 1) && !(x.data.status == (int)LoginStampItem.LoginStampItemStatus.LOST);
            });

        return nextItem;
    }

    #region callback api

    /// <summary>
    /// On error the current view stays; a panel still hidden from the first load is closed.
    /// </summary>
    void CallbackViewLoginStamp(string errCode, string errMessage, DataRow data)
    {
        if (string.IsNullOrEmpty(errCode))
        {
            // The row is cast with as, so a response of another type arrives as null and ends in
            // Hide.
            LoadLoginStampDataWithoutAnimation( data as LoginStampEntity , null );
        }
        else if (GetComponent<UIPanel>().alpha == 0)
        {
            Hide();
        }
    }

    #endregion

    /// <summary>
    /// Destroys old cells with DestroyImmediate, working backwards so RemoveAt keeps the indices
    /// valid. A deferred Destroy would leave the old children in place when Reposition runs. New
    /// cells are then made under the grid in list order.
    /// </summary>
    void ShowItemGrid(List<LoginStampItemEntity> _itemList , bool hasAnimation)
    {
        // remove item
        for (int i = currentItemList.Count - 1; i >= 0; i--)
        {
            GameObject deletedObj = currentItemList[i].gameObject;
            currentItemList.RemoveAt(i);
            DestroyImmediate(deletedObj);
        }

        foreach (LoginStampItemEntity item in _itemList)
        {
            GameObject obj = Instantiate(loginStampItem) as GameObject;
            obj.transform.SetParent(itemGrid.transform);
            obj.transform.localScale = Vector3.one;
            LoginStampItem stampItem = obj.GetComponent<LoginStampItem>();
            stampItem.SetData(item, hasAnimation);
            currentItemList.Add(stampItem);
        }
        itemGrid.Reposition();
    }

    /// <summary>
    /// Placed at x 900 in grid space and kept inactive until Part2 shows it. Later calls reuse the
    /// same cell and run SetData on it again.
    /// </summary>
    void GeneratePresentNextItem(LoginStampItemEntity _itemData, bool hasAnimation)
    {
        if (presents_next_item == null)
        {
            GameObject obj = Instantiate(loginStampItem) as GameObject;
            obj.transform.SetParent(itemGrid.transform);
            obj.transform.localScale = Vector3.one;
            obj.transform.localPosition = new Vector3(900,0,0);
            presents_next_item = obj.GetComponent<LoginStampItem>();
        }
        presents_next_item.SetData(_itemData, hasAnimation);
        presents_next_item.gameObject.SetActive(false);
    }

	/// <summary>
	/// current_view sets the ad height: 264 for 1 or 2, 400 for 6 or 7, hidden otherwise. N to SCR
	/// next-rank icons get fixed sizes, and other keys fall back to MakePixelPerfect.
	/// </summary>
	void SetView(LoginStampEntity _data)
	{
        if (!string.IsNullOrEmpty(_data.img_description))
        {
            ModuleHandler.CacheImage.Load(adsIconTex, _data.img_description);
        }
        
        if (adsIconTex != null)
        {
            adsIconTex.gameObject.SetActive(true);
            if (_data.current_view == 1)
            {
                adsIconTex.height = 264;
            }
            else if (_data.current_view == 2)
            {
                adsIconTex.height = 264;
            }
            else if (_data.current_view == 6 || _data.current_view == 7)
            {
                adsIconTex.height = 400;
            }
            else
            {
                adsIconTex.gameObject.SetActive(false);
            }
        }
        
        thisTimeLbl.setNumber( _data.remain_days  );
        goldNextRankLabel.setNumber(_data.nextRank.money_need);
        iconNextRankSprite.spriteName = "img_Rank_" + (Stamp_Type)_data.nextRank.card_key;
        switch ((Stamp_Type)_data.nextRank.card_key)
        {
            case Stamp_Type.N:
                iconNextRankSprite.width = 44;
                iconNextRankSprite.height = 48;
                break;
            case Stamp_Type.R:
                iconNextRankSprite.width = 38;
                iconNextRankSprite.height = 50;
                break;
            case Stamp_Type.SR:
                iconNextRankSprite.width = 72;
                iconNextRankSprite.height = 54;
                break;
            case Stamp_Type.UR:
                iconNextRankSprite.width = 78;
                iconNextRankSprite.height = 54;
                break;
            case Stamp_Type.SCR:
                iconNextRankSprite.width = 79;
                iconNextRankSprite.height = 41;
                break;

            default:
                iconNextRankSprite.MakePixelPerfect();
                break;
        }

        current_rank_icon.spriteName = "img_Rank_"+(Stamp_Type)_data.current_card;
        
        current_rank_icon.MakePixelPerfect();

        // Only index current_view - 1 is shown; view 2 shows bgForItemType[1], and view 0 shows
        // none.
        for (int i = 0; i < bgForItemType.Length; i++)
        {
            if (i == (_data.current_view -1))
            {
                bgForItemType[i].SetActive(true);
            }else{
                bgForItemType[i].SetActive(false);
            }
        }

        // next_card_got moves the next-rank animation along the rank row in steps of 90 to 100
        // units. Other values leave it where it was.
        switch ((Stamp_Type)_data.next_card_got)
        {
            case Stamp_Type.N:
                nextRankAnimation.transform.localPosition = new Vector3(-120,-410,0);
                break;
            case Stamp_Type.R:
                nextRankAnimation.transform.localPosition = new Vector3(-20,-410,0);
                break;
            case Stamp_Type.SR:
                nextRankAnimation.transform.localPosition = new Vector3(70,-410,0);
                break;
            case Stamp_Type.UR:
                nextRankAnimation.transform.localPosition = new Vector3(170,-410,0);
                break;
            case Stamp_Type.SCR:
                nextRankAnimation.transform.localPosition = new Vector3(270,-410,0);
                break;
        }
	}

}
