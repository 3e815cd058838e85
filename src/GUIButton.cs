/*
 * Extends an NGUI button with click, double-click and long-press delegate lists, a click sound and
 * a popup lock shared by every instance. While any button flagged as a popup is enabled, a static
 * flag is set. Every other GUIButton then switches off its UIButton's clickState in Update and
 * refuses actions in enableAction, and it restores the saved state once the flag clears. A click
 * plays the sound, runs the onClick action, runs the onClickWithParams delegates and then calls
 * the virtual OnButtonPress hook. A release held longer than durationThreshold counts as a long
 * press and blocks OnClick until the next press.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// NGUIのボタンにemitterアニメーション機能を追加するクラス
/// </summary>
[RequireComponent(typeof (UIButton))]
public class GUIButton : MonoBehaviour
{
	public int buttonID;		// ボタンを識別したい時使用

    public System.Action onClick;
   
    [SerializeField] private bool isPopup = false;

    /// <summary>
    /// Shared by all instances and written only by buttons with isPopup set: true on Awake and
    /// OnEnable, false on OnDisable and OnDestroy.
    /// </summary>
    private static bool _isPopupAppear = false;
    public static bool isPopupAppear
    {
		get{ return _isPopupAppear; }
	}
    /// <summary>
    /// True while this button is holding the UIButton's clickState off because of a popup, so
    /// Update saves the original value only once and does not overwrite it with false on later
    /// frames.
    /// </summary>
    private bool UIButton_suspend = false;
    /// <summary>
    /// The UIButton clickState saved when suspension starts and written back when the popup flag
    /// clears.
    /// </summary>
    private bool UIButton_clickState = true;

    [SerializeField] private bool isEnable = true;

    public bool clickState = true;

    // 個別の長押し判定
    private bool isLongPress = false;
    /// <summary>
    /// Real time of the last press, so Time.timeScale does not affect long-press timing.
    /// </summary>
    private float _lastPressTime = 0;
    /// <summary>
    /// Seconds a press must last, strictly longer, to count as a long press.
    /// </summary>
    public float durationThreshold = 1f;

	// 個別のクリック音指定　デフォルトは
    [SerializeField]private SoundList.Se seClick = SoundList.Se.SELECT;

    public List <EventDelegate> onClickWithParams = new List<EventDelegate>();
    public List<EventDelegate> onHover = new List<EventDelegate>();
    public List<EventDelegate> onDoubleClick = new List<EventDelegate>();
    public List<EventDelegate> onLongPress = new List<EventDelegate>();
    
    void Awake()
    {
        // Pushes the serialized isEnable onto the UIButton so both agree from the start.
        this.SetEnable( isEnable);

        if ( this.isPopup )
        {
            GUIButton._isPopupAppear = true;
        }

        // Ensures a ButtonNameCustom exists; SetButtonNameCustom also adds one when it is missing.
        if (null == GetComponent<ButtonNameCustom>())
        {
            gameObject.AddComponent<ButtonNameCustom>();
        }
    }



    void OnDestroy()
    {
        if (isPopup)
        {
			GUIButton._isPopupAppear = false;
        }
    }
    
    void OnEnable()
    {
        if (isPopup)
        {
			GUIButton._isPopupAppear = true;
        }
    }

    void OnDisable()
    {
        if (isPopup)
        {
			GUIButton._isPopupAppear = false;
        }
    }

    void Update()
    {
        // Popup buttons never lock themselves; only the other buttons are suspended while a popup
        // is up.
        if ( isPopup)
        {
            return;
        }

        if (GUIButton.isPopupAppear)
        {
			if (!UIButton_suspend)
            {
				UIButton_suspend = true;
                UIButton uiBtn = this.gameObject.GetComponent<UIButton>();

                if (null != uiBtn)
                {
                    UIButton_clickState = uiBtn.clickState;  // 保持
                    uiBtn.clickState = false;
                }
            }
        }
        else if (UIButton_suspend)
        {
            UIButton_suspend = false;
            UIButton uiBtn = this.gameObject.GetComponent<UIButton>();
            if ( null != uiBtn )
            {
                uiBtn.clickState = UIButton_clickState;  // 保持した値に戻している
            }
        }
    }

    /// <summary>
    /// 動かすか動かさないか
    /// </summary>
    /// <returns></returns>
    bool enableAction()
    {
        // A non-popup button is blocked while any popup is shown. The clickState checked below is
        // this component's public field, not the UIButton's.
        if (isPopupAppear && !isPopup)
        {
            return false;
        }

        if (!isEnable)
        {
            return false;
        }

        if (!clickState)
        {
            return false;
        }

        return true;
    }


    void OnHover()
    {

    }

    void OnDoubleClick()
    {
        if (!enableAction())
        {
            return;
        }
			
        SoundList.playSe(seClick, false); // クリック音

        if (onDoubleClick != null && onDoubleClick.Count > 0)
        {
            EventDelegate.Execute(onDoubleClick);
        }
    }


    void OnClick()
    {
        // isLongPress is reset only by the next press, so a click reported after a long release is
        // ignored.
        if (isLongPress)
        {
            return;
        }

        if (!enableAction())
        {
            return;
        }

		SoundList.playSe(seClick, false);	// クリック音

        if (onClick != null)
        {
            onClick();
        }

        if (onClickWithParams != null && onClickWithParams.Count > 0)
        {
            EventDelegate.Execute(onClickWithParams);
        }

        // Subclass hook, reached only when every check above has passed.
        OnButtonPress();
    }


    void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            isLongPress = false;
            _lastPressTime = Time.realtimeSinceStartup;
        }
        else
        {
            // Example: pressed at 10.0 s and released at 11.2 s gives 1.2 > 1 with the default
            // threshold, so it is a long press; a release at exactly 11.0 s is not.
            if (Time.realtimeSinceStartup - _lastPressTime > durationThreshold)
            {
                // Set before the enable check, so a long press that is blocked still suppresses
                // the click.
                isLongPress = true;
                if (!enableAction())
                {
                    return;
                }
                // The onLongPress delegates run before the OnLongPress override.
                EventDelegate.Execute(onLongPress);
                OnLongPress();
            }
        }
    }

    protected virtual void OnLongPress() { }
    

    public virtual void OnButtonPress() 
    {

    }


    /// <summary>
    /// 画面再描画
    /// </summary>
    public virtual void Display() 
    {

    }


    public virtual void SetEnable(bool bEnable) 
    {
        // Keeps this component's flag, which enableAction reads, in step with NGUI's isEnabled.
        isEnable = bEnable;
        UIButton uiButton = this.gameObject.GetComponent<UIButton>();

        if (uiButton != null) 
        {
            uiButton.isEnabled = bEnable;
        }
    }


    private void ChangeChildrenColor() 
    {
        // ボタン操作の可不可をOutLine(白くする部分)やlabelで知らせる
        UISprite [] sprites = this.gameObject.GetComponentsInChildren<UISprite>();

        if (sprites != null && sprites.Length > 0) 
        {
            for (int i = 0; i < sprites.Length; i++) 
            {
                if (this.GetComponent<UISprite>() != null)
                {
                    sprites[i].color = this.GetComponent<UISprite>().color;
                }
            }
        }
    }

    //見える見えないの切り替え
    public virtual void SetActive(bool bActive) 
    {
        if (this.gameObject != null)
        {
            this.gameObject.SetActive(bActive);
        }
    }

    public virtual void SetCaption(string name) 
    {
        // Uses the first UILabel found on this object or its children; if there is none, the call
        // does nothing.
        UILabel label = this.gameObject.GetComponentInChildren<UILabel>();

        if (label != null)
        {
            label.text = name;
        }
    }

    public virtual void SetButtonNameCustom(string name)
    {
        ButtonNameCustom part = NGUITools.AddMissingComponent<ButtonNameCustom>(gameObject);
        part.ButtonName = name;
    }
}
