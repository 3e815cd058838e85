/*
 * A stable submenu built on SubMenu's slide toggle, with horse list, sell, mating-count and rarity
 * buttons. Init runs on every enable: it wires the buttons from the logged-in user's status and
 * subscribes to user status changes so the buttons refresh. OnDisable unsubscribes, so there is
 * one subscription per enabled period. Each action loads the ListCarryHorse scene and records the
 * horse tab and a list mode in DataManager.
 */
using UnityEngine;

public class StableSubMenu : SubMenu
{

    #region serializeField

    [SerializeField]
    private GUIButton   btnHorseList;

    [SerializeField]
    private GUIButton   btnAddMatingTimes;               // 種付回数回復

    [SerializeField]
    private GUIButton   btnAddRarity;                    // レアリティアップ

    [SerializeField]
    private GUIButton   btnSell;                         // 売却
    #endregion


	public override void Init()
	{
		base.Init();
        
        this.SetButtonStatus();
        // Subscribed after SetButtonStatus, so the buttons are already correct before any change
        // arrives; the matching -= is in OnDisable.
        ModuleHandler.API.User.onUserStatusChanged += this.User_onUserStatusChanged;
    }


    protected override void OnDisable()
    {
        ModuleHandler.API.User.onUserStatusChanged -= this.User_onUserStatusChanged;
    }

    
    // User関係変更
    private void User_onUserStatusChanged( UserEntity obj)
    {
        this.SetButtonStatus();
    }


    // ボタンの状態を決定
    private void SetButtonStatus()
    {
        // 馬一覧
        this.btnHorseList.onClick = this.OnHorseListClick;

        // Three outcomes. With no horses, sell, mating and rarity are greyed and disabled. With
        // horses but neither a female nor a male card, only sell and the list are usable.
        // Otherwise all four are usable.
        if ( 0 < DataManager.loginUserInfo.userStatus.owner_horse_total )
        {
            this.btnSell.onClick = OnSellClick;
            Utils.ChangeWidgetColor( this.btnSell.transform, Color.white, false);
            this.btnSell.GetComponent<UIButton>().enabled = true;

            // 種付馬を持っているか
            if (    0 < DataManager.loginUserInfo.userStatus.owner_card_female
                 || 0 < DataManager.loginUserInfo.userStatus.owner_card_male )
            {
                // Mating and rarity handlers are attached only in this branch; the other branches
                // leave any earlier handlers in place.
                this.SetChoiseHorse( true );
                
                btnAddMatingTimes.onClick = OnAddMatingTimesClick;
                btnAddRarity.onClick = OnAddRarityClick;
            }
            else
            {
                this.SetChoiseHorse( false );
            }
        }
        else
        {
            this.SetChoiseHorse( false );
            Utils.ChangeWidgetColor( this.btnSell.transform, Color.gray, false);
            this.btnSell.GetComponent<UIButton>().enabled = false;
            return;
        }
    }


    private void SetChoiseHorse(bool active)
    {
        // Changes the widget color and the UIButton component only; GUIButton's own isEnable stays
        // as it is.
        Utils.ChangeWidgetColor( this.btnAddMatingTimes.transform, active ? Color.white : Color.gray, false);
        Utils.ChangeWidgetColor( this.btnAddRarity.transform, active ? Color.white : Color.gray, false);

        this.btnAddMatingTimes.GetComponent<UIButton>().enabled 
            = active;
        this.btnAddRarity.GetComponent<UIButton>().enabled
            = active;
    }


    void OnHorseListClick()
    {
        // This handler sets the mode before the scene load call; the other handlers set it after.
        DataManager.chooseListCarryHorseMode = LIST_CARRY_HORSE_MODE.ONLY_SHOW;
        ScriptLongLoadingManager.Instance.LoadScene( "ListCarryHorse");
        DataManager.onTabCarryListButton = ListCarryHorseManager.HORSE_KIND_TAB.HORSE_BREED;
    }

    void OnAddMatingTimesClick()
    {
        ScriptLongLoadingManager.Instance.LoadScene( "ListCarryHorse");
        DataManager.onTabCarryListButton = ListCarryHorseManager.HORSE_KIND_TAB.HORSE_BREED;
        DataManager.chooseListCarryHorseMode = LIST_CARRY_HORSE_MODE.RECOVER_MATING_COUNT;
    }

    void OnAddRarityClick()
    {
        ScriptLongLoadingManager.Instance.LoadScene( "ListCarryHorse");
        DataManager.onTabCarryListButton = ListCarryHorseManager.HORSE_KIND_TAB.HORSE_BREED;
        DataManager.chooseListCarryHorseMode = LIST_CARRY_HORSE_MODE.UPGRADE_RARITY;
    }

    void OnSellClick()
    {
        //売る時は主馬固定にします。
        ScriptLongLoadingManager.Instance.LoadScene( "ListCarryHorse");
        DataManager.onTabCarryListButton = ListCarryHorseManager.HORSE_KIND_TAB.HORSE_BREED;
        DataManager.chooseListCarryHorseMode = LIST_CARRY_HORSE_MODE.SELL;
    }
}
