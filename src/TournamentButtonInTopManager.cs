/*
 * Draws the tournament button on the battle race top screen. SetTournamentTopMenuData stores the
 * tournament, picks a TOURNAMENT_TOP_MODE from its time fields and calls CheckRoundState.
 * CheckRoundState shows the coming soon, entry or view panel, starts the countdown and, for VIEW
 * and RESULT, calls SetRoundViewModeState to pick the round ribbon. Pressing the button or either
 * inner button stores the tournament id and level in DataManager and opens the tournament through
 * BattleRaceTopView, except in COMING_SOON mode. The press handlers read tournamentData, so
 * SetTournamentTopMenuData has to run before any press.
 */
using UnityEngine;

public class TournamentButtonInTopManager : GUIButton
{
    #region constant declare
    /// <summary>
    /// Widths for the result title background. The quarterfinal reuses WIDTH_FOR_SEMI.
    /// </summary>
    private const int WIDTH_FOR_FINAL = 200;
    private const int WIDTH_FOR_QUALIFIER = 302;
    private const int WIDTH_FOR_SEMI = 220;
    private const string SPRITE_NAME_ROUND_NUMB = "img_Result_Qualify_Num_";
    /// <summary>
    /// Ribbon backgrounds by round, from 1 for the final down to 4 for qualifiers.
    /// </summary>
    private const string BACKGROUND_FINAL = "base_rib_1";
    private const string BACKGROUND_SEMI_FINAL = "base_rib_2";
    private const string BACKGROUND_QUARTER = "base_rib_3";
    private const string BACKGROUND_QUALIFIER = "base_rib_4";
    /// <summary>
    /// Title sprites: the playing title is used only when a view has no round data, and the confirm
    /// title is the default.
    /// </summary>
    private const string TITLE_ROUND_PLAYING = "img_Round_Playing";
    private const string TITLE_ROUND_FINISH = "img_Result_Confirm";
    #endregion

    #region unity functions
    [SerializeField]
    private GameObject entryObj;

    [SerializeField]
    private GameObject viewObj;

    [SerializeField]
    private GameObject comingSoonObj;

    [SerializeField]
    private UILabel lblTournamentNameEntry;

    [SerializeField]
    private UISprite backgroundViewRound;

    [SerializeField]
    private UISprite registeredSignalInViewRound;

    [SerializeField]
    private UILabel lblTournamentNameView;

    [SerializeField]
    private GameObject finalRoundObj;

    [SerializeField]
    private GameObject qualifierRoundObj;

    [SerializeField]
    private GameObject quarterRoundObj;

    [SerializeField]
    private GameObject semiFinalRoundObj;

    [SerializeField]
    private UISprite titleShowResultBGSprite;

    [SerializeField]
    private UISprite numberRoundQualifier;

    [SerializeField]
    private UISprite titleConfirmRound;
    
    [SerializeField]
    private GUIButton btnViewEntry;
    
    [SerializeField]
    private GUIButton btnViewDetail;

    [SerializeField]
    private GameObject bgTitleEntryTournament;
    #endregion

    #region private parameter
    /// <summary>
    /// Round type last applied by SetRoundViewModeState.
    /// </summary>
    TournamentRoundEntity.TOURNAMENT_ROUND_TYPE currentRound;
    TournamentTimeEntity tournamentData;
    /// <summary>
    /// Mode chosen by SetTournamentTopMenuData. It decides which panel is shown and whether a press
    /// opens the tournament.
    /// </summary>
    public BattleRaceTopView.TOURNAMENT_TOP_MODE modeTour;
    /// <summary>
    /// Value passed to the countdown's SetSecond. Which time field it holds depends on the mode,
    /// and it keeps its previous value in DISABLE_TOURNAMENT_TOP and VIEW_DONE.
    /// </summary>
    private long remainTime;

    /// <summary>
    /// Local positions for bgTitleEntryTournament: the first is used for every mode except
    /// COMING_SOON, the second for COMING_SOON.
    /// </summary>
    private Vector3 PostionBGRemainTime = new Vector3(-46f, -17, 0);
    private Vector3 PostionBGCommingSoon = new Vector3(-4f, -17, 0);
    #endregion

    // Use this for initialization
    void Start()
    {
        // Both inner buttons share ShowTournament, which does the same as a press on this button.
        btnViewEntry.onClick = ShowTournament;
        btnViewDetail.onClick = ShowTournament;
    }

    // Update is called once per frame
    void Update()
    {

    }

    #region private function
    /// <summary>
    /// Sets the type of the round by.
    /// </summary>
    /// <param name="pTournamentRoundData">Round data.</param>
    private void SetRoundViewModeState(TournamentRoundEntity pTournamentRoundData)
    {
        //set all round to false
        qualifierRoundObj.SetActive(false);
        quarterRoundObj.SetActive(false);
        semiFinalRoundObj.SetActive(false);
        finalRoundObj.SetActive(false);

        // Stored before the switch. A type that is not listed leaves all four round objects
        // hidden.
        currentRound = pTournamentRoundData.onTournamentRoundType;
        switch (currentRound)
        {
            case TournamentRoundEntity.TOURNAMENT_ROUND_TYPE.Qualifier:
            case TournamentRoundEntity.TOURNAMENT_ROUND_TYPE.LastQualifier:
                // A qualifier number of 0 or less falls back to round 1. For example, 0 gives
                // "img_Result_Qualify_Num_1" and 2 gives "img_Result_Qualify_Num_2".
                if (pTournamentRoundData.currentQualifierRoundNumb > 0)
                {
                    this.numberRoundQualifier.spriteName = SPRITE_NAME_ROUND_NUMB + pTournamentRoundData.currentQualifierRoundNumb.ToString();
                }
                else
                {
                    this.numberRoundQualifier.spriteName = SPRITE_NAME_ROUND_NUMB + "1";
                }
                this.SetWidthForTitleShowResult(WIDTH_FOR_QUALIFIER);
                qualifierRoundObj.SetActive(true);
                backgroundViewRound.spriteName = BACKGROUND_QUALIFIER;
                break;

            case TournamentRoundEntity.TOURNAMENT_ROUND_TYPE.Quarter:
                // The quarterfinal uses the semifinal width, 220.
                this.SetWidthForTitleShowResult(WIDTH_FOR_SEMI);
                quarterRoundObj.SetActive(true);
                backgroundViewRound.spriteName = BACKGROUND_QUARTER;
                break;
            case TournamentRoundEntity.TOURNAMENT_ROUND_TYPE.Semi:
                this.SetWidthForTitleShowResult(WIDTH_FOR_SEMI);
                semiFinalRoundObj.SetActive(true);
                backgroundViewRound.spriteName = BACKGROUND_SEMI_FINAL;
                break;
            case TournamentRoundEntity.TOURNAMENT_ROUND_TYPE.Final:
                this.SetWidthForTitleShowResult(WIDTH_FOR_FINAL);
                finalRoundObj.SetActive(true);
                backgroundViewRound.spriteName = BACKGROUND_FINAL;
                break;
        }

        // In RESULT mode, the final object and the final ribbon are turned on whatever round the
        // entity reports.
        if (this.modeTour == BattleRaceTopView.TOURNAMENT_TOP_MODE.RESULT && this.tournamentData.roundEntity != null)
        {
            finalRoundObj.SetActive(true);
            this.backgroundViewRound.spriteName = BACKGROUND_FINAL;
        }
    }
    #endregion

    /// <summary>
    /// Runs on a press of this button and does nothing in COMING_SOON. The id and level are stored
    /// before BattleRaceTopView.ShowTournament is called.
    /// </summary>
    public override void OnButtonPress()
    {
        if (this.modeTour != BattleRaceTopView.TOURNAMENT_TOP_MODE.COMING_SOON)
        {
            DataManager.currentTournamentID = this.tournamentData.tournament_id;
            DataManager.currentTournamentLevel = this.tournamentData.tournament_level;
            BattleRaceTopView.Instance.ShowTournament();
        }
    }

    /// <summary>
    /// Same steps as OnButtonPress, used by the two inner buttons.
    /// </summary>
    private void ShowTournament()
    {
        if (this.modeTour != BattleRaceTopView.TOURNAMENT_TOP_MODE.COMING_SOON)
        {
            DataManager.currentTournamentID = this.tournamentData.tournament_id;
            DataManager.currentTournamentLevel = this.tournamentData.tournament_level;
            BattleRaceTopView.Instance.ShowTournament();
        }
    }

    /// <summary>
    /// Picks the mode from the server times. From &lt;= 0 means registration has opened; then a to
    /// time &gt;= 0 gives ENTRY. Otherwise an end time &gt;= 0 gives VIEW, a view end &gt; 0 gives
    /// RESULT, and anything else gives VIEW_DONE. A coming soon flag keeps COMING_SOON.
    /// </summary>
    public void SetTournamentTopMenuData(TournamentTimeEntity pTournamentData) {
        // Worked case: not coming soon, from -10, to -5, end -1 and view end 3600 gives RESULT
        // with remainTime 3600. With end 0 instead, it gives VIEW with remainTime taken from
        // tournament_start_time. A coming soon tournament keeps COMING_SOON even with from 0,
        // because the later block needs is_coming_soon to be false.
        this.tournamentData = pTournamentData;

        if (this.tournamentData.is_coming_soon)
        {
            this.modeTour = BattleRaceTopView.TOURNAMENT_TOP_MODE.COMING_SOON;
            this.remainTime = this.tournamentData.registration_deadline_from_time;
        }
        else
        {
            // Default when the tournament is not coming soon. It stays only when from is above 0,
            // and then CheckRoundState leaves all three panels hidden.
            this.modeTour = BattleRaceTopView.TOURNAMENT_TOP_MODE.DISABLE_TOURNAMENT_TOP;
        }

        if (!this.tournamentData.is_coming_soon && this.tournamentData.registration_deadline_from_time <= 0)
        {
            if (this.tournamentData.registration_deadline_to_time >= 0)
            {
                this.modeTour = BattleRaceTopView.TOURNAMENT_TOP_MODE.ENTRY;
                this.remainTime = this.tournamentData.registration_deadline_to_time;
            }
            else
            {
                this.modeTour = BattleRaceTopView.TOURNAMENT_TOP_MODE.VIEW;
                if (this.tournamentData.tournament_end_time >= 0)
                {
                    this.modeTour = BattleRaceTopView.TOURNAMENT_TOP_MODE.VIEW;
                    this.remainTime = this.tournamentData.tournament_start_time;
                }
                else if (this.tournamentData.tournament_view_end_time > 0)
                {
                    this.remainTime = this.tournamentData.tournament_view_end_time;
                    this.modeTour = BattleRaceTopView.TOURNAMENT_TOP_MODE.RESULT;
                }
                else
                {
                    this.modeTour = BattleRaceTopView.TOURNAMENT_TOP_MODE.VIEW_DONE;
                }
            }
        }

        // Runs after the mode is final, because CheckRoundState reads modeTour and remainTime.
        CheckRoundState();
        this.btnViewEntry.gameObject.SetActive(this.modeTour != BattleRaceTopView.TOURNAMENT_TOP_MODE.COMING_SOON);
        // The entry button is hidden, and the title background moved, only in COMING_SOON.
        this.bgTitleEntryTournament.transform.localPosition = this.modeTour != BattleRaceTopView.TOURNAMENT_TOP_MODE.COMING_SOON ? this.PostionBGRemainTime : this.PostionBGCommingSoon;
    }

    private void CheckRoundState() {
        // entity stays null when the tournament has no round entity, which selects the fallback
        // branch for VIEW and RESULT.
        TournamentRoundEntity entity = null;
        if (this.tournamentData.roundEntity != null)
        {
            entity = this.tournamentData.roundEntity;
        }
                
        // All three panels are hidden first, so only the panel for the current mode is shown.
        // VIEW_DONE and DISABLE_TOURNAMENT_TOP leave all of them hidden.
        this.comingSoonObj.SetActive(false);
        this.entryObj.SetActive(false);
        this.viewObj.SetActive(false);

        // The registered marker is shown when at least one owner horse has joined.
        if (this.tournamentData.listOwnerHorseJoin != null && this.tournamentData.listOwnerHorseJoin.Count > 0)
        {
            this.registeredSignalInViewRound.gameObject.SetActive(true);
                      
        }                

        // Default title, replaced by the playing title only in the branch without round data.
        this.titleConfirmRound.spriteName = TITLE_ROUND_FINISH;
        // The countdown is optional: without a CountDownComponent the panels still update, but no
        // timer is started.
        CountDownComponent cdc = GetComponent<CountDownComponent>();
        switch (this.modeTour)
        {
            case BattleRaceTopView.TOURNAMENT_TOP_MODE.COMING_SOON:
                this.entryObj.SetActive(true);
                this.lblTournamentNameEntry.text = this.tournamentData.name;
                this.comingSoonObj.SetActive(true);
                if (cdc != null)
                {
                    // COMING_SOON and the view modes pass true as the third argument, while ENTRY
                    // uses the default.
                    cdc.SetSecond(CountDownComponent.MODE_COUNTDOUNT.TOURNAMENT_TOP, this.remainTime, true);
                }
                break;
            case BattleRaceTopView.TOURNAMENT_TOP_MODE.ENTRY:
                this.lblTournamentNameEntry.text = this.tournamentData.name;
                this.entryObj.SetActive(true);
                if (cdc != null)
                {
                    cdc.SetSecond(CountDownComponent.MODE_COUNTDOUNT.TOURNAMENT_TOP, this.remainTime);
                }
                break;
            case BattleRaceTopView.TOURNAMENT_TOP_MODE.VIEW:
            case BattleRaceTopView.TOURNAMENT_TOP_MODE.RESULT:
                this.lblTournamentNameView.text = this.tournamentData.name;
                this.viewObj.SetActive(true);
                if (entity != null)
                {
                    SetRoundViewModeState(entity);
                    if (cdc != null)
                    {
                        // A countdown starts only when current_layer is 0. A positive remainTime
                        // is counted down; a negative one switches to next_view_layer_time. For
                        // example, remainTime -1 and next_view_layer_time 300 start at 300, while
                        // remainTime 0 or any other layer starts none.
                        if (this.remainTime > 0 && entity.current_layer == 0)
                        {
                            cdc.SetSecond(CountDownComponent.MODE_COUNTDOUNT.TOURNAMENT_VIEW_INFO, this.remainTime, true);
                        }
                        else if (this.remainTime < 0 && entity.current_layer == 0)
                        {
                            cdc.SetSecond(CountDownComponent.MODE_COUNTDOUNT.TOURNAMENT_VIEW_INFO, entity.next_view_layer_time, true);
                        }
                    }
                }
                else
                {
                    // Without round data, the button shows qualifier round 1 with the playing
                    // title.
                    this.numberRoundQualifier.spriteName = SPRITE_NAME_ROUND_NUMB + "1";
                    this.SetWidthForTitleShowResult(WIDTH_FOR_QUALIFIER);
                    qualifierRoundObj.SetActive(true);
                    finalRoundObj.SetActive(false);
                    this.backgroundViewRound.spriteName = BACKGROUND_QUALIFIER;
                    this.titleConfirmRound.spriteName = TITLE_ROUND_PLAYING;
                }
                break;
            case BattleRaceTopView.TOURNAMENT_TOP_MODE.VIEW_DONE:
                break;
            case BattleRaceTopView.TOURNAMENT_TOP_MODE.DISABLE_TOURNAMENT_TOP:
                break;
        }
    }

    /// <summary>
    /// Does nothing when no title background sprite is assigned.
    /// </summary>
    private void SetWidthForTitleShowResult(int _width) {
        if (this.titleShowResultBGSprite != null) {
            this.titleShowResultBGSprite.width = _width;
        }
    }
   
}
