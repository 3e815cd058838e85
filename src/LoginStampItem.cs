/*
 * Renders one login-stamp reward cell and plays its receive animations when the panel manager
 * asks. SetData fills the title, icon and amount label from a LoginStampItemEntity and sets an
 * overlay and icon for its status. It keeps the entity in data for later lookups such as
 * GetFullNameItem. The panel drives a receiving cell through ZoomInContent, StartClearAnimation,
 * CompleteShowReceivingItem_Part2, ZoomOutContent and CompleteShowReceivingItem_Part3, in that
 * order. Around the zoom it swaps the cell between popup depths and grid depths. The clear icon's
 * scale tween and punch loop are iTween state on that icon, and FinishClearIconPunch stops them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoginStampItem : DialogDescriptionItem
{
    [SerializeField]
    private UISprite	titleBG				= null;
	[SerializeField]
	private UILabel		titleName			= null;
    [SerializeField] 
	private UITexture	iconTex				= null;
    [SerializeField]
    private UISprite borderLineTex = null;

	[SerializeField]
	private UISprite	lostIcon			= null;

	[SerializeField]
	private UISprite	clearIcon			= null;

    [SerializeField] 
	private GameObject	effectRotateLeftObj	= null;

    [SerializeField] 
	private GameObject	effectRotateRightObj= null;

    [SerializeField]
    private GameObject nextItemAnimation = null;

    [SerializeField]
    private GameObject firstNumberObj = null;
    [SerializeField]
    private UILabel numberLabel = null;

    /// <summary>
    /// Number sprites made by GenerateNumberGameobjet and reused by index. ShowItemOnCharacterPopup
    /// and ResetItemDepth set each entry's depth, so every entry must carry a UISprite.
    /// </summary>
    private List<GameObject> numberObjArr = new List<GameObject>();

    [SerializeField]
    private GameObject titleObj = null;
    [SerializeField]
    private GameObject contentObj = null;

    [SerializeField]
    private UISprite hideBGSprite = null;

	/// <summary>
	/// Assigned at the end of SetData. GetFullNameItem and the panel's status and times lookups
	/// read it, so SetData must run before any of them.
	/// </summary>
	public LoginStampItemEntity data = null;
    /// <summary>
    /// Filled by SaveLocalPos, which the panel calls after the grid has laid the cells out.
    /// </summary>
    public Vector3 localPosSaved = new Vector3();

	void Update()
	{
	    
	}

    /// <summary>
    /// The values match the integer status in LoginStampItemEntity.status, and the casts here and
    /// in the panel depend on these exact numbers.
    /// </summary>
    public enum LoginStampItemStatus
    {
        CLEAR = 0,
        RECEIVING = 1,
        NOT_RECEIVE = 2,
        LOST = 3
    }

	/// <summary>
	/// Only switches overlay, icons and label on (the label is switched off just for LOST), so it
	/// expects a cell whose parts are still in their instantiated state. With hasAnimation true, a
	/// RECEIVING cell keeps its unreceived look so the panel can animate it; with false it is drawn
	/// already cleared.
	/// </summary>
	public void SetData(LoginStampItemEntity _data, bool hasAnimation)
	{
		titleName.text	= _data.times + TextDefine.TEXT_TIME;

        if(!string.IsNullOrEmpty( _data.img_url ))
            ModuleHandler.CacheImage.Load(iconTex, _data.img_url);

        // Money items always show a converted amount. Other items show "xN" only when the amount
        // is above 1: amount 3 gives "x3", and amount 1 leaves the label as it was.
        if (_data.is_money_item)
        {
            numberLabel.text = Utils.ConvertMoneyToOkuAndMan(_data.amount);
            numberLabel.fontSize = 16;
            numberLabel.gameObject.SetActive(true);
        }
        else if( _data.amount > 1 )
        {
            numberLabel.text = "x" + _data.amount;
            numberLabel.fontSize = 24;
            numberLabel.gameObject.SetActive(true);
        }

        // LOST hides the amount under a dark overlay with the lost icon. CLEAR dims the amount
        // under a light overlay with the clear stamp. NOT_RECEIVE changes nothing, and a status
        // outside the enum matches no case.
        switch((LoginStampItem.LoginStampItemStatus) _data.status)
		{
			case  LoginStampItem.LoginStampItemStatus.LOST:
                hideBGSprite.color = new Color(0, 0, 0, 0.78431374f);
                hideBGSprite.gameObject.SetActive(true);
                numberLabel.gameObject.SetActive(false);
				lostIcon.gameObject.SetActive(true);
                break;
			case LoginStampItem.LoginStampItemStatus.CLEAR:
				hideBGSprite.color = new Color(1, 1, 1, 0.7058824f);
                hideBGSprite.gameObject.SetActive(true);
				clearIcon.gameObject.SetActive(true);
				numberLabel.alpha = 0.5f;
                break;
            case LoginStampItem.LoginStampItemStatus.NOT_RECEIVE:
                break;
            case LoginStampItem.LoginStampItemStatus.RECEIVING:
                // With animation, the cleared look comes later from StartClearAnimation and
                // CompleteShowReceivingItem_Part3.
                if (!hasAnimation)
                {
                    hideBGSprite.color = new Color(1, 1, 1, 0.7058824f);
                    hideBGSprite.gameObject.SetActive(true);
                    clearIcon.gameObject.SetActive(true);
                    numberLabel.alpha = 0.5f;
                }
                break;
		}
        data = _data;
     }

    public void SaveLocalPos()
    {
        localPosSaved = gameObject.transform.localPosition;
    }

    /// <summary>
    /// Ends the clear stamp's punch loop at normal scale, restores the full icon opacity that
    /// OnCompleteScaleClearIcon lowered, and hides the rotating effects that StartClearAnimation
    /// turned on.
    /// </summary>
    public void CompleteShowReceivingItem_Part2()
    {
        iconTex.alpha = 1f;
        clearIcon.transform.localScale = Vector3.one;
        FinishClearIconPunch();
        effectRotateLeftObj.SetActive(false);
        effectRotateRightObj.SetActive(false);
    }

    /// <summary>
    /// Applies the same light overlay and label dimming that SetData gives a CLEAR cell, so a cell
    /// received through the animation ends up matching a cleared one.
    /// </summary>
    public void CompleteShowReceivingItem_Part3()
    {
        hideBGSprite.color = new Color(1, 1, 1, 0.7058824f);
        hideBGSprite.gameObject.SetActive(true);
        numberLabel.alpha = 0.5f;
        FinishClearIconPunch();
    }

    /// <summary>
    /// iTween.Stop halts every tween on the clear icon, including the looping punch, and resetting
    /// the scale undoes any size it had mid-punch.
    /// </summary>
    public void FinishClearIconPunch()
    {
        iTween.Stop(clearIcon.gameObject);
        clearIcon.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Shrinks the clear stamp from three times its size to normal over time seconds, then iTween
    /// sends the message named by callBackName to this GameObject. The panel passes
    /// "OnCompleteScaleClearIcon" for the receiving cell and an empty name for the final stamp. The
    /// rotating effects only turn on when a name is given.
    /// </summary>
    public void StartClearAnimation(float time, string callBackName)
    {
        clearIcon.transform.localScale = new Vector3(3, 3, 3);
        clearIcon.gameObject.SetActive(true);
        iTween.ScaleTo(clearIcon.gameObject, new Hashtable()
        {
            {"scale", Vector3.one},
            {"time", time},
            {"oncomplete", callBackName},
            {"oncompletetarget", this.gameObject}
        });

        if( !string.IsNullOrEmpty( callBackName ) )
        {
           effectRotateLeftObj.SetActive(true);
           effectRotateRightObj.SetActive(true);
        }
    }

    public void SetShowTitleName( bool isShow )
    {
        titleObj.SetActive(isShow);
    }

    /// <summary>
    /// Reached only through the oncomplete message of StartClearAnimation. It dims the icon
    /// slightly and starts a ping-pong looping punch on the clear stamp, which runs until
    /// FinishClearIconPunch stops it.
    /// </summary>
    private void OnCompleteScaleClearIcon()
    {
        iconTex.alpha = 0.88235295f;
        iTween.PunchScale(
            clearIcon.gameObject,
            new Hashtable()
            {
                {"amount", new Vector3(0.5f,0.5f,0)},
                {"time",0.5f},
                {"looptype", iTween.LoopType.pingPong}
            }
            );

    }
    /// <summary>
    /// Raises the cell's widgets to depths 29 to 31, above the grid values of 24 to 28 that
    /// ResetItemDepth restores.
    /// </summary>
    public void ShowItemOnCharacterPopup()
    {
        iconTex.depth       = 29;
        clearIcon.depth     = 31;
        lostIcon.depth      = 31;
        numberLabel.depth   = 30;
        foreach( GameObject obj in numberObjArr )
        {
            obj.GetComponent<UISprite>().depth = 30;
            
        }
    }

    public void ResetItemDepth()
    {
        iconTex.depth = 24;
        hideBGSprite.depth = 26;
        clearIcon.depth = 27;
        lostIcon.depth = 28;
        numberLabel.depth = 25;
        foreach (GameObject obj in numberObjArr)
        {
            obj.GetComponent<UISprite>().depth = 25;

        }

    }

    public void SetShowNextItemAnimation( bool isShow )
    {
        nextItemAnimation.SetActive(isShow);
    }

    /// <summary>
    /// Puts the border one depth below the icon at its current depth. The panel turns it on while
    /// the icon still has its grid depth, before ShowItemOnCharacterPopup.
    /// </summary>
    public void SetShowBorderline(bool isShow)
    {
        borderLineTex.depth = iconTex.depth-1;
        borderLineTex.gameObject.SetActive(isShow);
    }

    /// <summary>
    /// Returns the sprite at orderNumber, cloning firstNumberObj under contentObj when the list is
    /// too short. Each clone sits 11 units left of the one before: order 0 at x 30, order 2 at x 8.
    /// A clone is always appended at the end, so callers must ask for order numbers in sequence.
    /// </summary>
    private UISprite GenerateNumberGameobjet( int orderNumber )
    {
        UISprite usingNumber = null;
        if (orderNumber < numberObjArr.Count)
        {
            usingNumber = numberObjArr[orderNumber].GetComponent<UISprite>();
        }
        else
        {
            GameObject numObj = Instantiate(firstNumberObj) as GameObject;
            numObj.transform.SetParent(contentObj.transform);
            numObj.transform.localPosition = new Vector3(30 - (11 * orderNumber), -95f, 0);
            numObj.transform.localScale = Vector3.one;
            numberObjArr.Add(numObj);
            usingNumber = numObj.GetComponent<UISprite>();
        }
        return usingNumber;
    }

    /// <summary>
    /// Moves the content under the cell's parent so the move target (430, -120) is in the parent's
    /// space, not relative to this cell. It also doubles the content's size. ignoretimescale keeps
    /// both tweens running when Time.timeScale is changed.
    /// </summary>
    public void ZoomInContent( float time )
    {
        contentObj.transform.SetParent(this.gameObject.transform.parent);
        iTween.MoveTo(contentObj, new Hashtable()
        {
            {"position", new Vector3(430f,-120f,0f)},
            {"islocal", true},
            {"time", time},
            {"ignoretimescale", true},
            {"easetype", iTween.EaseType.easeOutBounce}
        });
        iTween.ScaleTo(contentObj, new Hashtable()
        {
            {"scale", Vector3.one*2},
            {"time", time},
            {"ignoretimescale", true}
        });

    }

    /// <summary>
    /// Reverses ZoomInContent: the content returns under this cell, back to local origin at normal
    /// scale.
    /// </summary>
    public void ZoomOutContent( float time )
    {
        contentObj.transform.SetParent(this.gameObject.transform);
        
        iTween.MoveTo(contentObj, new Hashtable()
        {
            {"position", Vector3.zero},
            {"islocal", true},
            {"time", time},
            {"ignoretimescale", true},
            {"easetype", iTween.EaseType.easeInOutCirc}
        });
        iTween.ScaleTo(contentObj, new Hashtable()
        {
            {"scale", Vector3.one},
            {"time",time},
            {"ignoretimescale", true}
        });

    }

    /// <summary>
    /// Money items read as the converted amount followed by the name. Other items read as the name
    /// then " xN", so amount 1 still gives " x1", unlike the grid label.
    /// </summary>
    public string GetFullNameItem()
    {
        if (data.is_money_item)
            return Utils.ConvertMoneyToOkuAndMan(data.amount) + data.item_name;
        else
            return data.item_name +" x"+ data.amount;
    }
}
