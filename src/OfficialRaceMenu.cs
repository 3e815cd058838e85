/*
 * Drives the official-race menu: its buttons open the register list, the view list, race creation
 * or the ranking, and each handler sets BattleRaceTopView's mode and requests the matching ticker
 * message. ShowInfoRankStatusUser fills the player's rank panel from a RankingStatusEntity:
 * current and needed wins and medals, rank sprites, order number and its change, and rank-up
 * badges. The remaining needs come from the gap between target and current values, and a maxed-out
 * level hides every progress marker.
 */
using UnityEngine;
public class OfficialRaceMenu : MonoBehaviour {
    public static OfficialRaceMenu                  Instance;
    [SerializeField] private GUIButton              registerBattleBtn;
    [SerializeField] private GUIButton              viewBattleBtn;
    [SerializeField] private GUIButton              createBattleBtn;
    [SerializeField] private GUIButton              backToMainBattleRaceMenuBtn;
    [SerializeField] private GUIButton              viewRankingBtn;
    [SerializeField] private UILabel                lblremainCreateRace;
    [SerializeField] private UILabel                lblNeedMedal;
    [SerializeField] private UILabel                lblNeedWin;
    [SerializeField] private UILabel                lblCurrentdWin;
    [SerializeField] private UILabel                lblCurrentMedal;
    [SerializeField] private CommonNumber           sprPositon;
    [SerializeField] private CommonNumber           lblPositionChange;
    [SerializeField] private UISprite               sprRankName;
    [SerializeField] private UISprite               sprRankingDown;
    [SerializeField] private UILabel                lblLevel;
    [SerializeField] private UILabel                lblNextRankName;
    [SerializeField] private GameObject             badgeIconNextRank;
    [SerializeField] private UILabel                lblCountCreateRace;
    [SerializeField] private UILabel                lblNextRank;
    [SerializeField] private UISprite               sprIconRank;
    [SerializeField] private GameObject             objCanMedalRankUp;
    [SerializeField] private GameObject             objCanWinRankUp;
    [SerializeField] private UILabel                lblNeeddMedals;
    [SerializeField] private UILabel                lblNeeddWin;
    [SerializeField] private GameObject             badgeIconRemainCreateRace;
    [SerializeField] private bool                   showTipWebview;
    private string Icon_Medal_1 = "icon_medal_3";
    private string Icon_Medal_2 = "icon_medal_2";
    private string Icon_Medal_3 = "icon_medal_1";
    private string                 tipUrl;
    public GameObject              badgeIconMenu;
    public UILabel                 lblCountNotVIew;
    public UILabel                 lblNumberOfficialMenu;
    /// <summary>
    /// Binds handlers on start; BattleRaceTopView.Instance must already exist here because the back
    /// button takes its method directly.
    /// </summary>
    void Start()
    {
        registerBattleBtn.onClick               = RegisterBattle;
        viewBattleBtn.onClick                   = ViewBattle;
        createBattleBtn.onClick                 = CreateBattle;
        backToMainBattleRaceMenuBtn.onClick     = BattleRaceTopView.Instance.BackToMainBattleRaceMenu;
        viewRankingBtn.onClick                  = ViewRanking;
    }

    public void RegisterBattle()
    {
        // Shows the list with true for registering, then selects REGISTER_OFFICIAL_RACE, one of
        // the two modes OfficialRaceInfoItem checks when laying out its rows.
        ListOffcialRaceView.Instances.Show(true);
        BattleRaceTopView.Instance.onChooseMode = BattleRaceTopView.ON_MODE.REGISTER_OFFICIAL_RACE;
        FENVELIX.Singleton<TickerMessageManager>.Instance.GetTickerMessage("official_race_register", null);
    }
    public void ViewRanking()
    {
        RankingView.Instance.Show();
        BattleRaceTopView.Instance.onChooseMode = BattleRaceTopView.ON_MODE.OFFICIAL_RANKING_VIEW;
    }
    public void ViewBattle()
    {
        // Same pattern as RegisterBattle, using false and VIEW_OFFICIAL_RACE; it also raises
        // BattleRaceManager's showListOfficeRaceView flag.
        ListOffcialRaceView.Instances.Show(false);
        BattleRaceTopView.Instance.onChooseMode = BattleRaceTopView.ON_MODE.VIEW_OFFICIAL_RACE;
        FENVELIX.Singleton<BattleRaceManager>.Instance.showListOfficeRaceView = true;
        FENVELIX.Singleton<TickerMessageManager>.Instance.GetTickerMessage("official_race_view", null);
    }
    public void CreateBattle()
    {
        CreateBattleRaceView.Instance.Show();
        BattleRaceTopView.Instance.onChooseMode = BattleRaceTopView.ON_MODE.CREATE_OFFICIAL_RACE;
        FENVELIX.Singleton<TickerMessageManager>.Instance.GetTickerMessage("official_race_create", null);
    }
    public void BackToFreeBattleMenu()
    {
        // Returns to the top menu, clears the manager's showBattleRaceAndListHorse flag, then
        // refreshes the free-battle badge and the top ticker.
        BattleRaceTopView.Instance.onChooseMode = BattleRaceTopView.ON_MODE.TOP_MENU;
        FENVELIX.Singleton<BattleRaceManager>.Instance.showBattleRaceAndListHorse = false;
        BattleRaceTopView.Instance.GetBadgeBattleRace("battle_free_top");
        FENVELIX.Singleton<TickerMessageManager>.Instance.GetTickerMessage("battle_race_top", null);
    }

    void Update()
    {
        
    }
    /// <summary>
    /// Hiển thị thông tin VS của User
    /// </summary>
    public void ShowInfoRankStatusUser(RankingStatusEntity rankObj, int totalCreateRace)
    {
        var needMedal = 0;
        var needWin = 0;
        // The [c][hex]…[-] markup is NGUI colour encoding, so current wins and medals render in
        // their own colour while the needed totals after the slash use the label's default.
        lblCurrentdWin.text      = "[c][478bee]"+rankObj.win_in_rank.ToString()+"[-]";
        lblCurrentMedal.text     = "[c][e14642]" + rankObj.medal.ToString() + "[-]";
        lblNeeddMedals.text      = "/" + rankObj.need_medal.ToString();
        lblNeeddWin.text         = "/" + rankObj.need_win.ToString();
        lblremainCreateRace.text = TextDefine.REMAIN_TOTAL_CREATE_RACE;
        lblCountCreateRace.text  = totalCreateRace.ToString();
        lblLevel.text            = rankObj.level.ToString();
        // Primary, Intermediate and Premiem map to their rank sprites; any other rank falls back
        // to the senior one.
        sprRankName.spriteName   = rankObj.Rank == Define.Rank.Primary ? TextDefine.rank_Primary : 
                                   rankObj.Rank == Define.Rank.Intermediate ? TextDefine.rank_Range:
                                   rankObj.Rank == Define.Rank.Premiem ? TextDefine.rank_Senior : TextDefine.rank_Senior;
        // The label shows the magnitude, and the sign picks the prefix and arrow: a change of -3
        // shows 3 with the down prefix and down arrow, and +2 shows 2 with the up ones. Zero hides
        // both.
        if (rankObj.change != 0)
        {
            lblPositionChange.SetValue(Mathf.Abs(rankObj.change), rankObj.change > 0 ? Define.PRE_CHANGEUP_SPRITE_NAME : Define.PRE_CHANGEDOWN_SPRITE_NAME, null);
            sprRankingDown.spriteName = rankObj.change > 0 ? Define.ARROWUP_SPRITE_NAME : Define.ARROWDOWN_SPRITE_NAME;
        }
        else
        {
            lblPositionChange.gameObject.SetActive(false);
            sprRankingDown.gameObject.SetActive(false);
        }
        sprPositon.SetValueIncreasingDepth(rankObj.order_number, Define.PRE_ORDER_SPRITE_NAME);
        
        badgeIconRemainCreateRace.SetActive(totalCreateRace > 0);
        // is_levelup turns the next-rank badge on; is_levelup_max below can still turn it off.
        badgeIconNextRank.SetActive(rankObj.is_levelup);
        lblNextRankName.text = TextDefine.MESSAGE_NEXT_RANK;
        // A higher next_rank means a rank change; an equal or lower one is shown as a level gain
        // within the rank.
        lblNextRank.text = rankObj.next_rank > rankObj.rank ? TextDefine.TEXT_RANK_UP : TextDefine.TEXT_LEVEL_UP;

        // Same rank mapping as the name sprite, here to medal icons; the icon is then resized
        // pixel-perfect with 114 as the second argument.
        sprIconRank.spriteName = rankObj.Rank == Define.Rank.Primary ? Icon_Medal_1 :
                                rankObj.Rank == Define.Rank.Intermediate ? Icon_Medal_2 :
                                rankObj.Rank == Define.Rank.Premiem ? Icon_Medal_3 : Icon_Medal_3;
        Utils.MakePixelPerfect(sprIconRank, 114f);
        // Remaining needs are target minus current. Needing 30 medals with 24 gives 6, shown as
        // the number; with 32 it gives -2, so the number hides and the can-rank-up marker shows
        // instead. The text is written even when hidden.
        needMedal = rankObj.need_medal - rankObj.medal;
        needWin = rankObj.need_win - rankObj.win_in_rank;
        lblNeedWin.gameObject.SetActive(needWin > 0);
        objCanWinRankUp.SetActive(needWin <= 0);
        lblNeedMedal.gameObject.SetActive(needMedal > 0);
        objCanMedalRankUp.SetActive(needMedal <= 0);
        lblNeedMedal.text = needMedal.ToString();
        lblNeedWin.text = needWin.ToString();
        // At the maximum level every progress and rank-up indicator is hidden, overriding the
        // choices above.
        if (rankObj.is_levelup_max)
        {
            badgeIconNextRank.SetActive(false);
            lblNeedWin.gameObject.SetActive(false);
            lblNeedMedal.gameObject.SetActive(false);
            objCanMedalRankUp.gameObject.SetActive(false);
            objCanWinRankUp.gameObject.SetActive(false);
        }
    }
}
