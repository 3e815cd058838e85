/*
 * One entry of the tournament list. SetTournamentData stores the tournament, picks a
 * TOURNAMENT_TOP_MODE from its time fields and calls SetTournamentInfo. SetTournamentInfo shows
 * the coming soon, entry or view panel, starts a countdown, sets the round ribbon through
 * SetRoundViewModeState and ends by filling the joined-horse text through
 * CheckListOwnerHorseJoinInTournament. A press outside COMING_SOON stores the tournament id and
 * level in DataManager and opens the tournament through BattleRaceTopView. The mode rules are the
 * same as in TournamentButtonInTopManager.SetTournamentTopMenuData.
 */
using UnityEngine;

public class TournamentInfoItemManager : GUIButton
{
    #region constant declare
    /// <summary>
    /// Ribbon backgrounds, each paired by round with one of the round title sprites below.
    /// </summary>
    private const string BACKGROUND_FINAL = "base_rib_1";
    private const string BACKGROUND_SEMI_FINAL = "base_rib_2";
    private const string BACKGROUND_QUARTER = "base_rib_3";
    private const string BACKGROUND_QUALIFIER = "base_rib_4";
    private const string ROUND_NAME_FINAL = "text_img_final";
    private const string ROUND_NAME_SEMI_FINAL = "text_img_semifinal";
    private const string ROUND_NAME_QUARTER = "text_img_quarterfinals";
    private const string ROUND_NAME_QUALIFIER = "text_img_qualify";
    #endregion

    #region unity functions

    [SerializeField]
    private GameObject comingSoonObj;
    [SerializeField]
    private GameObject entryObj;
    [SerializeField]
    private GameObject viewRoundObj;

    [SerializeField]
    private UILabel lblTournamentEntryName;
    [SerializeField]
    private UILabel lblTournamentEntryTime;
    [SerializeField]
    private UILabel lblTournamentViewName;
    [SerializeField]
    private UILabel lblTournamentViewContent;

    [SerializeField]
    private UILabel lblTournamentViewContentMoreHorsePrefix;

    [SerializeField]
    private UILabel lblTournamentViewContentMoreHorse;

    [SerializeField]
    private UILabel lblTournamentViewContentMoreHorseSuffix;

    [SerializeField]
    private UISprite viewroundBG;

    [SerializeField]
    private UISprite viewRoundTournament;

    [SerializeField]
    private UISprite entrySprite;

    #endregion

    #region private parameters

    /// <summary>
    /// Round type last applied by SetRoundViewModeState.
    /// </summary>
    TournamentRoundEntity.TOURNAMENT_ROUND_TYPE currentRound;    
    TournamentTimeEntity tournamentData;
    /// <summary>
    /// Mode chosen by SetTournamentData. It decides which panel is shown and whether a press opens
    /// the tournament.
    /// </summary>
    public BattleRaceTopView.TOURNAMENT_TOP_MODE modeTour;
    /// <summary>
    /// Value passed to the countdown. It is not updated in DISABLE_TOURNAMENT_TOP or VIEW_DONE.
    /// </summary>
    private long remainTime;

    #endregion

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Reads tournamentData, so SetTournamentData has to run before the item can be pressed.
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
    /// Sets the tournament data.
    /// </summary>
    /// <param name="pTournamentData">P tournament data.</param>
    public void SetTournamentData(TournamentTimeEntity pTournamentData) {
        // Worked cases, none coming soon: from 0 and to 120 give ENTRY with remainTime 120. From
        // -5, to -1 and end 30 give VIEW with remainTime taken from tournament_start_time, not the
        // end time. End -1 and view end 0 give VIEW_DONE.
        this.tournamentData = pTournamentData;

        if (this.tournamentData.is_coming_soon)
        {
            this.modeTour = BattleRaceTopView.TOURNAMENT_TOP_MODE.COMING_SOON;
            this.remainTime = this.tournamentData.registration_deadline_from_time;
        }
        else {
            // Stays only when from is above 0, and then SetTournamentInfo shows no panel.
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
                
        SetTournamentInfo();
    }

    /// <summary>
    /// Sets the tournament info for the current mode.
    /// </summary>
    private void SetTournamentInfo()
    {
        // Stays null without round data, which selects the qualifier fallback for VIEW and RESULT.
        TournamentRoundEntity entity = null;
        if (this.tournamentData.roundEntity != null)
        {
            entity = this.tournamentData.roundEntity;
        }

        // All panels are hidden first, so only the panel for the current mode is shown.
        this.comingSoonObj.SetActive(false);
        this.entryObj.SetActive(false);
        this.viewRoundObj.SetActive(false);
        
        CountDownComponent cdc = GetComponent<CountDownComponent>();
        // The alpha is reset to full on every call, so a half-transparent entry sprite from an
        // earlier COMING_SOON call does not carry over to another mode.
        this.entrySprite.color = new Color(1f, 1f, 1f, 1f);
        switch (this.modeTour)
        {
            case BattleRaceTopView.TOURNAMENT_TOP_MODE.COMING_SOON:
                this.comingSoonObj.SetActive(true);
                this.entryObj.SetActive(true);
                this.lblTournamentEntryName.text = this.tournamentData.name;
                // A coming soon entry is shown at half alpha.
                this.entrySprite.color = new Color(1f, 1f, 1f, 0.5f);
                if (cdc != null)
                {
                    // COMING_SOON and the view modes pass true as the third argument, while ENTRY
                    // uses the default.
                    cdc.SetSecond(CountDownComponent.MODE_COUNTDOUNT.TOURNAMENT_TOP, this.remainTime, true);
                }
                break;
            case BattleRaceTopView.TOURNAMENT_TOP_MODE.ENTRY:
                this.lblTournamentEntryName.text = this.tournamentData.name;
                this.entryObj.SetActive(true);
                if (cdc != null)
                {
                    cdc.SetSecond(CountDownComponent.MODE_COUNTDOUNT.TOURNAMENT_TOP, this.remainTime);
                }
                break;
            case BattleRaceTopView.TOURNAMENT_TOP_MODE.VIEW:
            case BattleRaceTopView.TOURNAMENT_TOP_MODE.RESULT:
                this.lblTournamentViewName.text = this.tournamentData.name;
                this.viewRoundObj.SetActive(true);


                if (entity != null)
                {
                    SetRoundViewModeState(entity);                    
                    if (cdc != null)
                    {
                        // A countdown starts only when current_layer is 0. A positive remainTime
                        // is counted down and a negative one uses next_view_layer_time. A
                        // remainTime of 0 or any other layer starts none.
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
                    // Without round data, the qualifier ribbon and title are shown.
                    this.viewroundBG.spriteName = BACKGROUND_QUALIFIER;
                    this.viewRoundTournament.spriteName = ROUND_NAME_QUALIFIER;
                }
                break;
            case BattleRaceTopView.TOURNAMENT_TOP_MODE.VIEW_DONE:
                break;
            case BattleRaceTopView.TOURNAMENT_TOP_MODE.DISABLE_TOURNAMENT_TOP:
                break;
        }

        // Runs for every mode, including VIEW_DONE and DISABLE_TOURNAMENT_TOP, so the content
        // label is always rewritten.
        CheckListOwnerHorseJoinInTournament();
    }    

    /// <summary>
    /// Sets the type of the round by.
    /// </summary>
    /// <param name="pTournamentRoundData">Round data.</param>
    private void SetRoundViewModeState(TournamentRoundEntity pTournamentRoundData)
    {
        // No sprite is reset first, so an unlisted round type leaves both sprites as they were.
        currentRound = pTournamentRoundData.onTournamentRoundType;
        switch (currentRound)
        {
            case TournamentRoundEntity.TOURNAMENT_ROUND_TYPE.Qualifier:
            case TournamentRoundEntity.TOURNAMENT_ROUND_TYPE.LastQualifier:

                this.viewroundBG.spriteName = BACKGROUND_QUALIFIER;
                viewRoundTournament.spriteName = ROUND_NAME_QUALIFIER;
                break;

            case TournamentRoundEntity.TOURNAMENT_ROUND_TYPE.Quarter:                
                this.viewroundBG.spriteName = BACKGROUND_QUARTER;
                viewRoundTournament.spriteName = ROUND_NAME_QUARTER;
                break;

            case TournamentRoundEntity.TOURNAMENT_ROUND_TYPE.Semi:
                this.viewroundBG.spriteName = BACKGROUND_SEMI_FINAL;
                viewRoundTournament.spriteName = ROUND_NAME_SEMI_FINAL;
                break;

            case TournamentRoundEntity.TOURNAMENT_ROUND_TYPE.Final:
                this.viewroundBG.spriteName = BACKGROUND_FINAL;
                viewRoundTournament.spriteName = ROUND_NAME_FINAL;
                break;
        }

        // In RESULT mode, the final ribbon and title replace whatever round was reported.
        if (this.modeTour == BattleRaceTopView.TOURNAMENT_TOP_MODE.RESULT && pTournamentRoundData != null)
        {
            this.viewroundBG.spriteName = BACKGROUND_FINAL;
            viewRoundTournament.spriteName = ROUND_NAME_FINAL;
        }
    }

    private void CheckListOwnerHorseJoinInTournament() {
        // The extra labels are hidden first. Only the case with two or more horses turns them back
        // on.
        this.lblTournamentViewContentMoreHorsePrefix.gameObject.SetActive(false);
        this.lblTournamentViewContentMoreHorse.gameObject.SetActive(false);
        this.lblTournamentViewContentMoreHorseSuffix.gameObject.SetActive(false);
        if (this.tournamentData.roundEntity != null)
        {
            // When roundEntity is set, listOwnerHorseJoin must not be null, because Count is read
            // directly.
            if (this.tournamentData.listOwnerHorseJoin.Count > 0)
            {
                int lastListIndex = this.tournamentData.listOwnerHorseJoin.Count - 1;

                // At layer 0, horse names are not shown, whatever the number of horses.
                if (this.tournamentData.roundEntity.current_layer == 0)
                {
                    this.lblTournamentViewContent.text = TextDefine.LABEL_NOT_SHOW_HORSE_NAME_TOURNAMENT;
                }
                else
                {
                    if (this.tournamentData.listOwnerHorseJoin.Count == 1)
                    {
                        this.lblTournamentViewContent.text = this.tournamentData.listOwnerHorseJoin[lastListIndex].name;
                    }
                    else
                    {
                        // Shows the last horse's name and the count of the others. For example,
                        // with 3 horses the count label reads "2".
                        this.lblTournamentViewContent.text = this.tournamentData.listOwnerHorseJoin[lastListIndex].name;
                        this.lblTournamentViewContentMoreHorsePrefix.gameObject.SetActive(true);
                        this.lblTournamentViewContentMoreHorse.gameObject.SetActive(true);
                        this.lblTournamentViewContentMoreHorseSuffix.gameObject.SetActive(true);
                        this.lblTournamentViewContentMoreHorse.text = (this.tournamentData.listOwnerHorseJoin.Count - 1).ToString();
                    }
                }
            }
            else
            {
                this.lblTournamentViewContent.text = TextDefine.LABEL_NO_HORSE_JOIN_TOURNAMENT;
            }
        }
        else
        {
            // Without round data, the no-horse text is shown even if horses are listed.
            this.lblTournamentViewContent.text = TextDefine.LABEL_NO_HORSE_JOIN_TOURNAMENT;
        }
    }

}
