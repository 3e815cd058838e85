/*
 * Runs the slide-in action menu for a selected horse. SwitchHorseSubMenuBtnActivity uses the list
 * type to decide which action buttons are visible. A nested ButtonSetter then packs the visible
 * buttons into four fixed slots in call order and places every other button at btnPosOut. The same
 * call sets the x that the main button's tween moves to for that list type. SwitchHorseSubMenu
 * toggles between ShowHorseSubMenu and HideHorseSubMenu, which play the menu and background tweens
 * forward or backward and switch a collider. Start publishes the static Instance and hides the
 * menu after the first frame.
 */
using UnityEngine;
using System.Collections;


public class HorseSubMenu : MonoBehaviour
{
    #region serializeField

    [SerializeField] GUIButton mainButton;
    [SerializeField] GUIButton btnHorseDetail;

    [SerializeField] GUIButton btnAddMatingTimes;               // 種付回数回復

    [SerializeField] GUIButton btnAddRarity;                    // レアリティアップ

    [SerializeField] GUIButton btnSell;                         // 売却

    [SerializeField] GUIButton btnInStable;                     // 厩舎に入れる

    [SerializeField] GUIButton btnSaveHorse;                    // 預り所に預ける

    [SerializeField] GUIButton btnBestSaveHorse;   //  ベスト200預り所に預る

    [SerializeField] GUIButton btnListItem;                     // アイテム使用用ボタン


    [SerializeField] TweenPosition tweenSubMenu;

    [SerializeField] BoxCollider offOtherBtnColl;
    [SerializeField] TweenAlpha bgFilter;

    [SerializeField] GUIButton btnRemoveHorseRace;
    [SerializeField] GUIButton btnRaceRegister;

    // 位置指定位置 4つ
    [SerializeField] Transform btnPos1;
    [SerializeField] Transform btnPos2;
    [SerializeField] Transform btnPos3;
    [SerializeField] Transform btnPos4;
    /// <summary>
    /// Where inactive buttons go, and also active buttons beyond the fourth.
    /// </summary>
    [SerializeField] Transform btnPosOut;

    /// <summary>
    /// Tween of the main button; SetSubMenuTweenPosX changes only its target x.
    /// </summary>
    [SerializeField] TweenPosition mainBtnTweenPos;

    #region MaintebtnPosX
    // メインボタンのTweenPos
    [SerializeField]  float mainPosX_to_foal;
    [SerializeField]  float mainPosX_to_raceHorse;
    [SerializeField]  float mainPosX_to_saveHorse;
    [SerializeField]  float mainPosX_to_blood;
    [SerializeField]  float mainPosX_to_card_blood;
    
    /// <summary>
    /// Accessors for the per-list target x values that SwitchHorseSubMenuBtnActivity chooses
    /// between.
    /// </summary>
    public float MainPosXToFoal
    {
        set {this.mainPosX_to_foal = value;}
        get {return this.mainPosX_to_foal;}
    }
    
    public float MainPosXToRaceHorse
    {
        set {this.mainPosX_to_raceHorse = value;}
        get {return this.mainPosX_to_raceHorse;}
    }

    public float MainPosXToSaveHorse
    {
        set {this.mainPosX_to_saveHorse = value;}
        get {return this.mainPosX_to_saveHorse;}
    }

    public float MainPosXToBlood
    {
        set {this.mainPosX_to_blood = value;}
        get {return this.mainPosX_to_blood;}
    }
    
    public float MainPosXToCardBlood
    {
        set {this.mainPosX_to_card_blood = value;}
        get {return this.mainPosX_to_card_blood;}
    }
    #endregion
    

    #endregion


    // その親の子
    Transform trHorseDetail = null;         // 馬の詳しい情報を見る
    Transform trAddMatingTimes = null;      // 種付回数回復
    Transform trAddRarity = null;           // レアリティアップ
    Transform trSell = null;                // 売却
    Transform trInStable = null;            // 厩舎に入れる// 預り所に預ける
    Transform trSaveHorse = null;
    
    /// 引数
    HorseEntity horseData = null;

    /// <summary>
    /// Assigned in Start before the first yield, so it is available from the first frame; the
    /// instance that started last overwrites it.
    /// </summary>
    public static HorseSubMenu Instance;

    /// <summary>
    /// Read by SwitchHorseSubMenu to choose between show and hide; only ShowHorseSubMenu and
    /// HideHorseSubMenu write it.
    /// </summary>
    public bool isShowing = false;

	private IEnumerator Start () 
    {
        Instance = this;
        
        // # bug修正
        //  4項目をただ単に表示だけするだけで実現しない事情で
        //  tweenPosition使って、移動させているので
        //  Tweenのみ影響与えている為座標から移動してしまう
        //  だからTween座標を調整し、保護している。
        yield return new WaitForEndOfFrame();
        // The position is read after the first frame has ended, and its x becomes the tween start,
        // so the reverse played by HideHorseSubMenu ends where the object already is.
        tweenSubMenu.from.x=gameObject.transform.localPosition.x;
        
        HideHorseSubMenu();
	}

    // 馬のメニュー開く→閉める→開く
    public void SwitchHorseSubMenu () 
    {
        if (this.isShowing) 
        {
            HideHorseSubMenu();
        }
        else 
        {
            ShowHorseSubMenu();
        }
    }


    /// <summary> タグによりTweenする位置</summary>
    public void SetSubMenuTweenPosX(float btnTweenPosX_to)
    {
        // Replaces only x of the tween target and keeps its y and z.
        mainBtnTweenPos.to.Set(btnTweenPosX_to, this.mainBtnTweenPos.to.y, this.mainBtnTweenPos.to.z);
    }


    // サブメニューボタンのアクティブにする
    public void SwitchHorseSubMenuBtnActivity(HorseEntity.ClientListType list_type, bool fromDetail, bool isShowPartnerInfo)
    {
        // Created on first use, capturing the four slot transforms and the parking transform.
        if ( this.bs == null )
        {
            this.bs
                = new ButtonSetter (
                    new Transform[4] {
                                    this.btnPos1,
                                    this.btnPos2,
                                    this.btnPos3,
                                    this.btnPos4 },
                    this.btnPosOut );
        }

        // Resets the slot counter so each layout starts at slot 1; the order of the SetButton
        // calls below is the order in which buttons fill the slots.
        this.bs.StartButtonSetting() ;

		// Called first, so when shown the detail button always takes slot 1; it is hidden when
		// fromDetail is true.
		this.bs.SetButton(this.btnHorseDetail,  !fromDetail);
		
                                   
		// Example: for FOAL with fromDetail false and the foal item flag true, detail takes slot
		// 1, sell slot 2 and item slot 3, and all others go to btnPosOut. A list type with no case
		// below updates only the detail button and keeps the previous tween x.
		switch ( list_type ) 
        {
            // 仔馬
			case HorseEntity.ClientListType.FOAL:
                {
                    this.bs.SetButton(this.btnInStable, false);
                    this.bs.SetButton(this.btnAddMatingTimes, false);
                    this.bs.SetButton(this.btnAddRarity, false);
                    this.bs.SetButton(this.btnSaveHorse, false);
                    
                    // btnBestSaveHorse and btnListItem may be unassigned and are skipped; every
                    // other button must be set, because SetButton dereferences it.
                    if ( this.btnBestSaveHorse != null )
                    {
			            this.bs.SetButton(this.btnBestSaveHorse, false);
                    }
			        
                    bs.SetButton(this.btnSell, true);                    
                    bs.SetButton(this.btnRaceRegister, false);
                    
		            bs.SetButton(this.btnRemoveHorseRace, false);

                    if ( this.btnListItem != null )
                    {
			            // In each list type, the item button's visibility follows a DataManager
			            // flag for that type.
			            this.bs.SetButton(this.btnListItem, DataManager.activeFoalHorseItem);
                    }
                    
                    this.SetSubMenuTweenPosX(mainPosX_to_foal);
			    }
                break;

            // 繁殖馬
			case HorseEntity.ClientListType.BLOOD:
                {
                    bs.SetButton(this.btnInStable, false);
                    bs.SetButton(this.btnAddMatingTimes, true);
                    bs.SetButton(this.btnAddRarity, false);
                    
                    if ( this.btnBestSaveHorse != null )
                    {
			            this.bs.SetButton(this.btnBestSaveHorse, false);
                    }

                    bs.SetButton(this.btnSaveHorse, false);
                    bs.SetButton(this.btnSell, true);                    
                    
                    bs.SetButton(this.btnRaceRegister, false);
                    bs.SetButton(this.btnRemoveHorseRace, false);

                    if ( this.btnListItem != null )
                    {
			            this.bs.SetButton(this.btnListItem, DataManager.activeRetireHorseItem);
                    }

                    this.SetSubMenuTweenPosX(mainPosX_to_blood);
                }
                break;
            
            
            // ウマ図鑑
            case HorseEntity.ClientListType.CARD_BLOOD:
                {
                    bs.SetButton(this.btnRaceRegister, false);
                    bs.SetButton(this.btnRemoveHorseRace, false);    
                    bs.SetButton(this.btnInStable, false);
                    
                    bs.SetButton(this.btnSaveHorse, false);
                    
                    if ( this.btnBestSaveHorse != null )
                    {
			            this.bs.SetButton(this.btnBestSaveHorse, false);
                    }
                    
                    
                    // With isShowPartnerInfo set, mating, rarity and sell are hidden, and the foal
                    // x is used instead of the card x.
                    bs.SetButton(this.btnAddMatingTimes, !isShowPartnerInfo );
                    bs.SetButton(this.btnAddRarity, !isShowPartnerInfo );
                    bs.SetButton(this.btnSell, !isShowPartnerInfo );
                    
                    
                    if ( this.btnListItem != null )
                    {
			            this.bs.SetButton(this.btnListItem, DataManager.activeRetireHorseItem);
                    }
                    
                    
                    if ( !isShowPartnerInfo )
                    {
                        this.SetSubMenuTweenPosX(mainPosX_to_card_blood);
                    }
                    else
                    {
                        this.SetSubMenuTweenPosX(mainPosX_to_foal);
                    }
			    }
                break;

            // 現役馬
			case HorseEntity.ClientListType.RACING_HORSE:
                {
                    // Racing horses show save, best save when it is assigned, and the item button;
                    // all other buttons are hidden.
                    this.bs.SetButton(this.btnSaveHorse, true);
                    
                    if ( this.btnBestSaveHorse != null )
                    {
			            this.bs.SetButton(this.btnBestSaveHorse, true);
                    }
                    
                    this.bs.SetButton(this.btnRaceRegister, false);
		            this.bs.SetButton(this.btnRemoveHorseRace, false);
                    this.bs.SetButton(this.btnInStable, false);
                    this.bs.SetButton(this.btnAddMatingTimes, false);
                    this.bs.SetButton(this.btnAddRarity, false);
                    this.bs.SetButton(this.btnSell, false);
                    
                    if ( this.btnListItem != null )
                    {
			            this.bs.SetButton(this.btnListItem, DataManager.activeRaceHorseItem);
                    }

                    this.SetSubMenuTweenPosX(mainPosX_to_raceHorse);
                }
                break;


            // 馬保存
			case HorseEntity.ClientListType.RACING_HORSE_SAVE:
                {
                    // Only the two view modes below handle the race register and remove buttons.
                    // Without a BattleRaceManager instance, or in another mode, those two buttons
                    // are not passed to SetButton and keep their earlier state and position.
                    if ( null != FENVELIX.Singleton<BattleRaceManager>.Instance )
                    {
                        if ( BattleRaceTopView.ON_MODE.VIEW_HORSE_SAVE_SIMPLE_DETAIL == FENVELIX.Singleton<BattleRaceManager>.Instance.OnChooseModeView )
                        {
                            this.bs.SetButton(this.btnRaceRegister, false);
                            this.bs.SetButton(this.btnRemoveHorseRace, true);
                        }
                        else if ( BattleRaceTopView.ON_MODE.VIEW_HORSE_SAVE_DETAIL_INFO == FENVELIX.Singleton<BattleRaceManager>.Instance.OnChooseModeView )
                        {
                            this.bs.SetButton(this.btnRaceRegister, true);
                            this.bs.SetButton(this.btnRemoveHorseRace, true);
                        }
                    }
                    
                    this.bs.SetButton(this.btnInStable, false);
                    this.bs.SetButton(this.btnAddMatingTimes, false);
                    this.bs.SetButton(this.btnAddRarity, false);
                    this.bs.SetButton(this.btnSell, false);
                    this.bs.SetButton(this.btnSaveHorse, false);
                    
                    if ( this.btnBestSaveHorse != null )
                    {
			            this.bs.SetButton(this.btnBestSaveHorse, false);
                    }
                    
		            if ( this.btnListItem != null )
                    {
			            this.bs.SetButton(this.btnListItem, DataManager.activeHorseSaveItem);
                    }
		
                    this.SetSubMenuTweenPosX(mainPosX_to_saveHorse);
                }
                break;
        }
    }
    


    private void ShowHorseSubMenu()
    {
        // The collider is enabled only while the menu is shown.
        offOtherBtnColl.enabled = true;
        tweenSubMenu.PlayForward();
        bgFilter.PlayForward();
        tweenSubMenu.enabled = true;
        bgFilter.enabled = true;
        isShowing = true;
    }

    public void HideHorseSubMenu()
    {
        offOtherBtnColl.enabled = false;
        // Both tweens play backward; because Start set from.x, the menu returns to its starting x.
        tweenSubMenu.PlayReverse();
        bgFilter.PlayReverse();
        tweenSubMenu.enabled = true;
        bgFilter.enabled = true;
        isShowing = false;
    }


    // 位置を設定 isActiveがtrueの場合対応した位置へ設定 falseの場合はposOutに固定

    class ButtonSetter
    {
        /// <summary>
        /// Slot transforms filled in order; their positions are read on every SetButton call.
        /// </summary>
        private Transform[]     pos;
        private Transform       posOut;
        /// <summary>
        /// Index of the next free slot; only active buttons advance it.
        /// </summary>
        private int             posIndex = 0;
        
        public ButtonSetter( Transform[] pos, Transform posOut)
        {
            this.pos = pos;
            this.posOut = posOut;
            this.posIndex = 0;
        }

        public void StartButtonSetting()
        {
            this.posIndex = 0;
        }

        public void SetButton(GUIButton button, bool isActive)
        {
            // An inactive button is disabled and parked at posOut; an active button beyond the
            // fourth stays enabled but is also parked there.
            button.gameObject.SetActive(isActive);
            Vector3 pos_t = posOut.position;                          // デフォルト位置
            
            if ( isActive 
              && posIndex < this.pos.Length )
            {
                pos_t = this.pos[posIndex].position;
                ++posIndex;         // 進捗を
            }

            // Sets the world position, so buttons land on the slot transforms whatever their
            // parent is.
            button.transform.position =pos_t ;        // 位置を設定
        }
    }

    private ButtonSetter bs = null;
}
