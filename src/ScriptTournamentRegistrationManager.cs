/*
 * Runs the tournament registration screen. It fetches tournament info through the battle race API
 * and stores the reply in `tournamentData` and `DataManager.CurrentTournamentTime`, which the rest
 * of the class treats as the same object. It then rebuilds either the start screen or the detail
 * screen, chosen by the static `LastScreen`. A 10-second repeating `UpdateTimer` works out the
 * phase and layer from countdowns. When either changes, it clears the shared data and fetches
 * again, and that reply redraws the screen. Registration goes from the card list to a confirm box,
 * then `RequestEntryTournament`, then `OnRegTournamentSuccess`, which redraws the start screen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using FENVELIX;
using FENVELIX.WelleVik;
using UnityEngine;

/// <summary>
/// Manager/Controller of registration panel battle race
/// </summary>
public class ScriptTournamentRegistrationManager : TournamentMultiHorse
{
    private const string FinalRoundSpriteName = "text_image_final";
    private const string SfinalRoundSpriteName = "text_image_semifinal";

    private const string EntrySpriteName = "img_text_RaceRegist";
    private const string ReEntrySpriteName = "btn_text_RaceRegistAgain";

    /// <summary>
    /// Stored in the static `LastScreen`. `OnGetTournamentInfo` reads it to decide which screen to
    /// rebuild, and it treats FINAL the same as DETAIL.
    /// </summary>
    public enum ScreenName
    {
        START = 0,
        DETAIL,
        FINAL
    }

    /// <summary>
    /// Values returned by `GetCurrentPhase`. A later milestone that has passed overrides an earlier
    /// one, so the result is the furthest stage reached.
    /// </summary>
    public enum TournamentPhase
    {
        RESGISTRATION = 0,
        RESGISTRATION_END,
        TOURNAMENT_START,
        TOURNAMENT_ROUND1,
        TOURNAMENT_ROUNDS,
        TOURNAMENT_QUARTER,
        TOURNAMENT_SEMI,
        TOURNAMENT_FINAL,
        TOURNAMENT_END,
    }

    [SerializeField]
    private Transform TournamentTimeObj;
    [SerializeField]
    private Transform TournamentDurationObj;
    [SerializeField]
    private UILabel TournamentTimeLabel;
    [SerializeField]
    private UILabel TournamentRegistrationLabel;
    [SerializeField]
    private UILabel TournamentRegistrationTitle;
    [SerializeField]
    private UILabel VictoryText;
    [SerializeField]
    private Transform VictoryBox;
    [SerializeField]
    private ScriptTournamentResultItem NextRoundTime;
    [SerializeField]
    private WindowsConfirmRecoveryManager RecoveryPopup;
    [SerializeField]
    private Transform EpicBanner;
    [SerializeField]
    private UISprite RegButtonText;
    [SerializeField]
    private Transform MainPanel;
    [SerializeField]
    private UITable PanelTable;
    [SerializeField]
    private Transform RaceResultItemPrefab;
    [SerializeField]
    private UIGrid GridResult;
    [SerializeField]
    public UIScrollView MainPanelScrollview;
    [SerializeField]
    private GUIButton RegButton;
    [SerializeField]
    private GUIButton OpenButton;
    [SerializeField]
    private GUIButton BackButton;
    [SerializeField]
    private GUIButton ScheduleButton;
    [SerializeField]
    private GUIButton HorseManageButton;
    [SerializeField]
    private GUIButton ViewFinalButton;
    [SerializeField]
    private GUIButton TipsButton;
    [SerializeField]
    private GUIButton ChangeHorseInfo;
    [SerializeField]
    private GUIButton BonusButton;
    [SerializeField]
    private BattleRaceInfoItem RaceInfo;

    [SerializeField]
    private Transform horseTransform;

    /// <summary>
    /// Snapshot taken at the end of each `OnGetTournamentInfo`. `UpdateTimer` compares a freshly
    /// computed phase against it to decide whether to refetch.
    /// </summary>
    public TournamentPhase currentPhase;
    /// <summary>
    /// Layer snapshot that `UpdateTimer` compares only while the phase is `TOURNAMENT_ROUNDS`.
    /// </summary>
    public int currentLayer;

    /// <summary>
    /// Static, so it outlives this component. `ShowStartScreen` sets START, `ShowMainScreen` sets
    /// DETAIL, and tournament end resets it to START.
    /// </summary>
    public static ScreenName LastScreen = ScreenName.START;

    /// <summary>
    /// Saved by both `GetTournamentInfo` overloads. Reused for the timer refetch, the schedule
    /// request and the entry request.
    /// </summary>
    public int tournamentID;

    public int tournamentLevel;

    [SerializeField]
    private ScriptPopupScheduleManager SchedulePanel;
    [SerializeField]
    private ScriptTournamentVictoryPanel FinalPanel;

    [SerializeField]
    private MessageBoxCommon CustomMessageBox;

    [SerializeField]
    private UILabel CustomMessageBoxBigText;
    [SerializeField]
    private UILabel lblPriceHorseJoinIntoTournament;
    [SerializeField]
    private UILabel lblCurrencyHorseJoinIntoTournament;

    [SerializeField]
    private Transform VictoryPanel;
    [SerializeField]
    private UIGrid ListHorseGrid;
    [SerializeField]
    private Transform HorseItemPrefab;

    private System.Collections.Generic.Dictionary<string, object> saveData = new System.Collections.Generic.Dictionary<string, object>();

    private const string saveLocalDataPath = "TournamentData";
    private const string viewRaceKey = "lastWatchedRace";

    /// <summary>
    /// `UpdateListHorseSave` walks this list after a successful registration. `OnClickRegistration`
    /// drops it when `RequireClearCache` is set.
    /// </summary>
    public BattleRaceHorseSaveEntity listHorseSave;

    /// <summary>
    /// One-shot static flag. The next registration click consumes it: that click nulls
    /// `listHorseSave` and resets the flag to false.
    /// </summary>
    public static bool RequireClearCache;

    /// <summary>
    /// One-shot callback. `OnGetTournamentInfo` invokes it on the first non-null reply and then
    /// clears it; a null reply leaves it pending.
    /// </summary>
    private System.Action OnGetTournamentInfoCallback;

    /// <summary>
    /// Stays null until the first reply arrives. Both screen builders skip their data-driven part
    /// while it is null but still run the layout steps.
    /// </summary>
    private TournamentTimeEntity tournamentData = null;

    private int oldHorseId = 0;
    /// <summary>
    /// Static handle to this manager, assigned in `Start` and again each time the start screen is
    /// built with data.
    /// </summary>
    public static ScriptTournamentRegistrationManager Intance = null;

    /// <summary>
    /// Runs the base setup first, then wires every button to its handler.
    /// `BattleRaceTopView.Instance` must already exist here, because the tips handler is read from
    /// it at this point.
    /// </summary>
    protected override void Start()
    {
        base.Start();
        Intance = this;

        ChangeHorseInfo.onClick = OnClickChangeHorseInfo;
        RegButton.onClick = OnClickRegistration;
        OpenButton.onClick = ShowMainScreen;
        HorseManageButton.onClick = OnClickManageHorse;
        ViewFinalButton.onClick = ShowMainScreen;
        TipsButton.onClick = BattleRaceTopView.Instance.ViewHorseTip;
        ScheduleButton.onClick = OnClickScheduleButton;
        BonusButton.onClick = OnClickBonusButton;

        // Cancels any `UpdateTimer` repeat already scheduled on this component, so only one
        // 10-second poll runs. The first tick comes 10 seconds after start.
        CancelInvoke("UpdateTimer");
        InvokeRepeating("UpdateTimer", 10.0f, 10.0f);
    }

    /// <summary>
    /// Parameterless wrapper so the start screen can be used as a button handler and a back-key
    /// function. It always asks for the banner effect.
    /// </summary>
    private void BackToShowStartScreen()
    {
        ShowStartScreen(true);
    }

    /// <summary>
    /// show start screen
    /// </summary>
    private void ShowStartScreen(bool hasShowEpicBanner)
    {
        // Unregisters the back-key function that `ShowMainScreen` adds under the same key. Back
        // then leaves to the battle race menu instead of returning here.
        ScriptBackButtonManager.Remove("ShowStartScreen");
        BackButton.onClick = BattleRaceTopView.Instance.BackToMainBattleRaceMenu;

        LastScreen = ScreenName.START;

        if (tournamentData != null)
        {
            Intance = this;

            // True only when the current round result holds at least one battle horse. Each link
            // is null-checked in order, so a missing `roundEntity` or `result` yields false.
            bool hasFinalResult = DataManager.CurrentTournamentTime.roundEntity != null
                && DataManager.CurrentTournamentTime.roundEntity.result != null
                && DataManager.CurrentTournamentTime.roundEntity.result.listBattleHorse != null
                && DataManager.CurrentTournamentTime.roundEntity.result.listBattleHorse.Count > 0;

            // Resets every panel and button to a baseline. The branches below then switch on only
            // what the current data calls for.
            gameObject.SetActive(true);
            MainPanel.gameObject.SetActive(true);
            VictoryPanel.gameObject.SetActive(false);
            ChangeHorseInfo.SetEnable(true);
            RegButton.gameObject.SetActive(false);
            OpenButton.gameObject.SetActive(false);
            ViewFinalButton.gameObject.SetActive(false);
            NextRoundTime.gameObject.SetActive(false);
            GridResult.gameObject.SetActive(false);
            TournamentDurationObj.gameObject.SetActive(true);
            HorseManageButton.gameObject.SetActive(true);
            ScheduleButton.gameObject.SetActive(true);

            // The times here behave as countdowns: `GetCurrentPhase` subtracts elapsed seconds
            // from them and treats below zero as passed. So a positive value means the start is
            // still ahead, and the registration and date labels are shown.
            if (tournamentData.tournament_start_time > 0)
            {
                TournamentTimeObj.gameObject.SetActive(true);
                RegButton.SetActive(true);
                OpenButton.SetActive(false);
                ViewFinalButton.SetActive(false);

                TournamentTimeLabel.text = tournamentData.tournament_start + " - " + tournamentData.tournament_end;
                TournamentRegistrationLabel.text = tournamentData.registration_deadline_from + " - " + tournamentData.registration_deadline_to;
            }
            else
            {
                TournamentTimeObj.gameObject.SetActive(false);
                RegButton.SetActive(false);
                OpenButton.SetActive(true);
                ViewFinalButton.SetActive(false);
            }

            bool playerRegisteredHorse = false;

            // `registeredHorses` is read without a null check, so the reply must always carry a
            // list, even if it is empty.
            if (tournamentData.registeredHorses.Count == 0)
            {
                playerRegisteredHorse = false;

                horseTransform.gameObject.SetActive(false);
                RegButtonText.MakePixelPerfect();
            }
            else
            {
                playerRegisteredHorse = true;

                horseTransform.gameObject.SetActive(true);
                // Builds the registered horse items through the base class, from the shared
                // `DataManager` copy of the data.
                GenHorseSave(DataManager.CurrentTournamentTime.registeredHorses);

                RegButtonText.MakePixelPerfect();
            }

            // The banner animates only when the caller asked for it and no horse is registered;
            // otherwise it is hidden here. The final-result block below may still switch it on.
            if (hasShowEpicBanner && !playerRegisteredHorse)
            {
                StartCoroutine(DelayPlayEffect());
            }
            else
            {
                EpicBanner.gameObject.SetActive(false);
            }

            // The horse-info toggle is offered only while horses are registered and no final
            // result exists.
            ChangeHorseInfo.SetActive(tournamentData.registeredHorses.Count > 0 && !hasFinalResult);

            if (tournamentData.raceInfo != null)
            {
                // Marks the race info as a tournament race before handing it to the info item and
                // publishing it as `DataManager.selectedBattleRace`.
                tournamentData.raceInfo.isTournament = true;
                RaceInfo.SetBattleRaceData(tournamentData.raceInfo);
                DataManager.selectedBattleRace = tournamentData.raceInfo;
                RaceInfo.gameObject.SetActive(true);
            }
            else
            {
                RaceInfo.gameObject.SetActive(false);
            }

            // Registration is open when the window start has passed and the window end is still
            // ahead (the same test as `CanJoinRace`). For example, `from` = -30 and `to` = 120
            // enables the button; `to` = -5 disables it.
            if (tournamentData.registration_deadline_to_time > 0 && tournamentData.registration_deadline_from_time < 0)
            {
                RegButton.SetEnable(true);

                FENVELIX.Singleton<TickerMessageManager>.Instance.GetTickerMessage("tournament_entry", null);

            }
            else
            {

                RegButton.SetEnable(false);

                FENVELIX.Singleton<TickerMessageManager>.Instance.GetTickerMessage("tournament_race_waiting", null);

            }

            // The next-round box is considered only when rounds exist and the tournament start
            // countdown has run out.
            if (this.tournamentData.resultList != null && this.tournamentData.resultList.Count > 0 && this.tournamentData.tournament_start_time < 0)
            {
                NextRoundTime.gameObject.SetActive(true);
                TournamentResultListEntity raceResultListToShow = null;

                if (playerRegisteredHorse)
                {
                    // Registered players start from the last round entry and scan backward for the
                    // most recent round that has started, stopping at the first one found.
                    raceResultListToShow = tournamentData.resultList[tournamentData.resultList.Count - 1];
                    for (int i = tournamentData.resultList.Count - 1; i >= 0; i--)
                    {

                        if (this.tournamentData.resultList[i].start_datetime < 0)
                        {
                            if (!playerRegisteredHorse)
                            {
                                if (this.tournamentData.resultList[i].RoundType == TournamentResultListEntity.ROUNDTYPE.Semi
                                    || this.tournamentData.resultList[i].RoundType == TournamentResultListEntity.ROUNDTYPE.Final)
                                {
									if (this.tournamentData.resultList.Count > i + 1 && this.tournamentData.resultList[i].round_type > raceResultListToShow.round_type)
                                    {
                                        raceResultListToShow = this.tournamentData.resultList[i + 1];
                                    }

                                }

                            }
                            else
                            {
                                // Moves to the entry after the started round when that round's
                                // `round_type` exceeds the current candidate's. For example, with
                                // four entries of types 5, 4, 3, 2 and index 1 started, 4 > 2, so
                                // index 2 is chosen.
                                if (this.tournamentData.resultList.Count > i + 1 && this.tournamentData.resultList[i].round_type > raceResultListToShow.round_type)
                                {
                                    raceResultListToShow = this.tournamentData.resultList[i + 1];
                                }
                            }
                            break;
                        }
                    }

					// For ordinary rounds, looks at the entry whose `round_type` is one higher. If
					// any of its races is still unwatched, the candidate becomes null and stays
					// null for this pass. If a race was watched and the owner did not join the
					// candidate, the second-to-last entry is used instead.
					if (raceResultListToShow.RoundType != TournamentResultListEntity.ROUNDTYPE.Semi  
						&& raceResultListToShow.RoundType != TournamentResultListEntity.ROUNDTYPE.Final)
                    {
                        TournamentResultListEntity nextRaceResultList = GetPrevRaceResultList(tournamentData.resultList, raceResultListToShow);
                        if (nextRaceResultList != null)
                        {
							for (int i = 0; i < nextRaceResultList.ListRace.Count; i++)
                            {
                                if (!AbstractDataSerializable<CacheUserData>.Instance.IsBattleRaceViewed(nextRaceResultList.ListRace[i].race_id))
                                {
                                    raceResultListToShow = null;

                                }
                                else
                                {
                                    if (raceResultListToShow != null && !raceResultListToShow.owner_joined)
                                    {
                                        raceResultListToShow = tournamentData.resultList[tournamentData.resultList.Count - 2];

                                    }

                                }
                            }
                        }
                    }
                    else
                    {
                        // For semifinal or final, the box stays only if some race in the last
                        // round the owner joined has been watched, or if the owner joined no round
                        // at all.
                        TournamentResultListEntity raceJoined = GetNearestRaceOwnerJoined();
                        bool canShowNextButton = false;
                        if (raceJoined != null)
                        {
                            for (int i = 0; i < raceJoined.ListRace.Count; i++)
                            {
                                if (AbstractDataSerializable<CacheUserData>.Instance.IsBattleRaceViewed(raceJoined.ListRace[i].race_id))
                                {
                                    canShowNextButton = true;
                                }
                            }
                        }
                        else
                        {
                            canShowNextButton = true;
                        }

                        if (!canShowNextButton)
                        {
                            raceResultListToShow = null;
                        }
                    }
                }
                else
                {
                    // Takes the second-to-last round, or the only round when the list holds one.
                    raceResultListToShow = tournamentData.resultList[Math.Max(tournamentData.resultList.Count - 2, 0)];
                    // Once that round has started, the last entry is shown instead. For example,
                    // with three entries, index 1 is picked first and then index 2 if round 1 has
                    // begun.
                    if (raceResultListToShow.start_datetime < 0)
                    {
                        raceResultListToShow = tournamentData.resultList[tournamentData.resultList.Count - 1];
                    }
                }


                // A null candidate hides the box. A candidate whose round has already started also
                // gets its watch-race control enabled.
                if (raceResultListToShow != null)
                {
                    NextRoundTime.SetData(raceResultListToShow, false);
                    if (raceResultListToShow.start_datetime < 0)
                    {
                        NextRoundTime.EnableViewRace();
                    }
                }
                else
                {
                    NextRoundTime.gameObject.SetActive(false);
                }
            }
            else
            {
                NextRoundTime.gameObject.SetActive(false);
            }

            // Final-result mode overrides the earlier choices. Only the view-final button is
            // shown, the registration label shows the viewing end time, and the victory box shows
            // the tournament order number. The horse list, next-round box and schedule button are
            // hidden.
            if (hasFinalResult)
            {
                RegButton.SetActive(false);
                OpenButton.SetActive(false);
                ViewFinalButton.SetActive(true);
                TournamentRegistrationLabel.text = DataManager.CurrentTournamentTime.tournament_view_end;
                TournamentRegistrationTitle.text = TextDefine.LABEL_VIEW_TIME_TOURNAMENT_TITLE;
                TournamentDurationObj.gameObject.SetActive(false);
                TournamentTimeObj.gameObject.SetActive(true);
                VictoryText.text = string.Format(TextDefine.MESSAGE_TOURNAMENT_FINAL_TEXTBOX, DataManager.CurrentTournamentTime.tournament_order_number);
                VictoryBox.gameObject.SetActive(true);
                horseTransform.gameObject.SetActive(false);
                NextRoundTime.gameObject.SetActive(false);
                ScheduleButton.gameObject.SetActive(false);
                EpicBanner.gameObject.SetActive(true);
            }
            else
            {
                TournamentRegistrationTitle.text = TextDefine.LABEL_REGISTRATION_TOURNAMENT_TITLE;
                VictoryBox.gameObject.SetActive(false);
            }

            // The horse management button appears only when at least one of the three action
            // buttons has its own GameObject active.
            HorseManageButton.SetActive(RegButton.gameObject.activeSelf || OpenButton.gameObject.activeSelf || ViewFinalButton.gameObject.activeSelf);


            // In horse save management mode, the registered list is hidden once the table has
            // settled, through the coroutine below.
            if (playerRegisteredHorse && FENVELIX.Singleton<BattleRaceManager>.Instance.OnChooseModeView == BattleRaceTopView.ON_MODE.HORSE_SAVE_MANAGEMENT)
            {
                StartCoroutine(DelayHideHorseRegisteredList());
            }
        }

        // These layout steps run even without data, so offsets and scroll position are always
        // recomputed after a rebuild.
        PanelTable.Reposition();
        ResetStartPanelPosition();
        RepositionHorse();
        AutoAdjustTable();
    }
    /// <summary>
    /// play anime bắt đâù
    /// </summary>
    private IEnumerator DelayPlayEffect()
    {
        // Activates the banner one frame later, rewinds its scale tween, then waits another frame
        // before playing it forward from the beginning.
        yield return null;
        EpicBanner.gameObject.SetActive(true);
        EpicBanner.GetComponent<TweenScale>().ResetToBeginning();
        yield return null;
        EpicBanner.GetComponent<TweenScale>().PlayForward();
    }
    /// <summary>
    /// cho anime đặng ký tắt hẳn
    /// </summary>
    private IEnumerator DelayHideHorseRegisteredList()
    {
        yield return null;
        // Waits one frame, then keeps waiting while the `PanelTable` component stays enabled, and
        // only then hides the registered horse list.
        yield return new WaitWhile(() => PanelTable.enabled);

        horseTransform.gameObject.SetActive(false);
    }
    /// <summary>
    /// tự điều chỉnh mấy game object
    /// </summary>
    private void AutoAdjustTable()
    {
        // When the base class holds any horse items, shifts the enclosing scroll view down by 80
        // units. Nothing happens without a scroll view in the parents.
        if (horses.Count > 0)
        {
            UIScrollView UIScrollView = PanelTable.GetComponentInParent<UIScrollView>();

            if (UIScrollView != null)
            {
                UIScrollView.MoveRelative(Vector3.down * (80f));
            }
        }
    }

    /// <summary>
    /// màn hình chính in
    /// </summary>
    public void ShowMainScreen()
    {
        // Registers a back-key function under the key that `ShowStartScreen` removes, so the back
        // key and the back button both return to the start screen.
        ScriptBackButtonManager.AddBackFunction("ShowStartScreen", BackToShowStartScreen);
        BackButton.onClick = BackToShowStartScreen;

        OpenButton.gameObject.SetActive(false);
        VictoryBox.gameObject.SetActive(false);

        HorseManageButton.gameObject.SetActive(false);
        ScheduleButton.gameObject.SetActive(true);

        LastScreen = ScreenName.DETAIL;

        if (tournamentData != null)
        {
            bool playerRegisteredHorse = false;

            // With no registered horse, the horse list and the info toggle are hidden and the
            // banner is shown.
            if (tournamentData.registeredHorses.Count == 0)
            {
                playerRegisteredHorse = false;
                horseTransform.gameObject.SetActive(false);
                ChangeHorseInfo.SetActive(false);
                EpicBanner.gameObject.SetActive(true);
            }
            else
            {
                playerRegisteredHorse = true;
                horseTransform.gameObject.SetActive(true);
                ChangeHorseInfo.SetActive(true);
            }

            if (tournamentData.raceInfo != null)
            {
                RaceInfo.gameObject.SetActive(true);
                RaceInfo.SetBattleRaceData(tournamentData.raceInfo);
                DataManager.selectedBattleRace = tournamentData.raceInfo;
            }
            else
            {
                RaceInfo.gameObject.SetActive(false);
            }

            bool hasFinalResult = DataManager.CurrentTournamentTime.roundEntity != null
                && DataManager.CurrentTournamentTime.roundEntity.result != null
                && DataManager.CurrentTournamentTime.roundEntity.result.listBattleHorse != null
                && DataManager.CurrentTournamentTime.roundEntity.result.listBattleHorse.Count > 0;

            // With a final result, the victory panel replaces the main panel. The final ticker is
            // requested first, then the win or lose ticker depending on `roundEntity.is_win`.
            if (hasFinalResult)
            {
                Singleton<TickerMessageManager>.Instance.GetTickerMessage("tournament_final", null);

                EpicBanner.gameObject.SetActive(false);
                if (DataManager.CurrentTournamentTime.roundEntity.result.listBattleHorse != null)
                {
                    VictoryPanel.gameObject.SetActive(true);
                    MainPanel.gameObject.SetActive(false);
                }
                else
                {
                    VictoryPanel.gameObject.SetActive(false);
                    MainPanel.gameObject.SetActive(true);

                }
                if (DataManager.CurrentTournamentTime.roundEntity.is_win)
                {
                    Singleton<TickerMessageManager>.Instance.GetTickerMessage("tournament_race_win", null);
                }
                else
                {

                    Singleton<TickerMessageManager>.Instance.GetTickerMessage("tournament_race_lose", null);
                }
            }
            else
            {
                // The semifinal ticker is requested when any semifinal entry's `layer_index`
                // matches the round's `current_layer`. The waiting ticker is used only when the
                // round or the result list is missing; otherwise no ticker is requested here.
                if (DataManager.CurrentTournamentTime.roundEntity != null
                    && DataManager.CurrentTournamentTime.resultList != null
                    && DataManager.CurrentTournamentTime.resultList.Count > 0)
                    {
                    bool isSFMatch = false;
                    foreach (TournamentResultListEntity item in DataManager.CurrentTournamentTime.resultList)
                    {
                        if (item.RoundType == TournamentResultListEntity.ROUNDTYPE.Semi
                            && item.layer_index == DataManager.CurrentTournamentTime.roundEntity.current_layer)
                        {
                            isSFMatch = true;
                        }
                    }
                    if (isSFMatch)
                    {
                        Singleton<TickerMessageManager>.Instance.GetTickerMessage("tournament_semi_final", null);
                    }
                }
                else
                {
                    Singleton<TickerMessageManager>.Instance.GetTickerMessage("tournament_race_waiting", null);
                }
                // The next-round box gets data here only while `current_layer` is 0 and round
                // entries exist.
                if (DataManager.CurrentTournamentTime.resultList != null
                    && DataManager.CurrentTournamentTime.resultList.Count > 0 
                    && DataManager.CurrentTournamentTime.roundEntity != null
                    && DataManager.CurrentTournamentTime.roundEntity.current_layer == 0)
                    {
                    NextRoundTime.gameObject.SetActive(true);

                    // Unregistered players see the semifinal; Find returns null if there is none,
                    // and the box then gets no data.
                    TournamentResultListEntity firstRaceResult = playerRegisteredHorse ? DataManager.CurrentTournamentTime.resultList[0] : DataManager.CurrentTournamentTime.resultList.Find(item => item.RoundType == TournamentResultListEntity.ROUNDTYPE.Semi);
                    if (firstRaceResult != null)
                    {
                        // Copies just the start time, round type and layer into a fresh item for
                        // the box.
                        TournamentResultItemEntity resultItem = new TournamentResultItemEntity();
                        resultItem.start_time = firstRaceResult.start_time;
                        resultItem.round_type = firstRaceResult.round_type;
                        resultItem.layer_index = firstRaceResult.layer_index;
                        NextRoundTime.SetData(resultItem);
                    }
                }
                else
                {
                    NextRoundTime.gameObject.SetActive(false);
                }
            }

            // When round entries exist, the result grid is built and the next-round box is hidden
            // again, because the grid carries those rows.
            if (DataManager.CurrentTournamentTime.resultList != null
                && DataManager.CurrentTournamentTime.resultList.Count > 0)
            {
                ShowRoundResultList(DataManager.CurrentTournamentTime, playerRegisteredHorse);
                NextRoundTime.gameObject.SetActive(false);
            }
            else
            {
                GridResult.gameObject.SetActive(false);
            }
        }

        PanelTable.Reposition();
        ResetStartPanelPosition();
        RepositionHorse();
        AutoAdjustTable();
    }
    /// <summary>
    /// hiển thị task dữ liệu
    /// </summary>
    private void ShowRoundResultList(TournamentTimeEntity data, bool hasRegisterHorse)
    {
        // Null data leaves the grid untouched.
        if (data == null)
        {
            return;
        }

        // Clears earlier rows so that each call rebuilds the grid from scratch.
        Utils.DestroyAllChilren(GridResult.transform);

        // Rows are named "race" plus a descending number and sorted alphabetically. The 10000
        // offset keeps the digit count equal, so text order matches numeric order. For example,
        // with 3 schedules the first row is race10003 and the second is race10002, which then
        // sorts above it.
        int mIndex = (data.ListSchedule != null ? data.ListSchedule.Count : 0) + 10000;
        if (data.ListSchedule != null)
        {
            GridResult.gameObject.SetActive(true);
            int numRoundShow = 0;
            // Walks only the leading run of started rounds and stops at the first schedule whose
            // countdown is not yet below zero.
            for (int i = 0; i < data.ListSchedule.Count && data.ListSchedule[i].start_countdown < 0; i++)
            {
                TournamentResultItemEntity currTournament = data.ListSchedule[i];
                // The following round is the one with `round_type` + 1, or + 2 when that is
                // missing. Passing true as the registration flag means a row is skipped while that
                // following round's race is unwatched.
                TournamentResultItemEntity nextRoundRace = data.ListSchedule.Find(item => item.round_type == currTournament.round_type + 1);
                if (nextRoundRace == null)
                {
                    nextRoundRace = data.ListSchedule.Find(item => item.round_type == currTournament.round_type + 2);

                }
                if (!HasShowResultItem(data.ListSchedule[i], true, nextRoundRace))
                {
                    continue;
                }

                Transform raceItem = (Transform)Instantiate(RaceResultItemPrefab);
                raceItem.SetParent(GridResult.transform);
                raceItem.localScale = Vector3.one;
                ScriptTournamentResultItem resultItem = raceItem.GetComponent<ScriptTournamentResultItem>();
                resultItem.SetData(data.ListSchedule[i]);
                int limitRank = int.Parse(TextDefine.WIN_TOURNAMENT_LIMIT);
                // In the owner's last layer, a non-final round is marked lost. A final is marked
                // lost only when the best rank exceeds the limit: with a limit of 3, a best rank
                // of 5 is lost and 2 is not.
                if (data.ListSchedule[i].layer_index == data.roundEntity.last_layer && data.ListSchedule[i].owner_joined)
                {
                    if (data.ListSchedule[i].RoundType != TournamentResultListEntity.ROUNDTYPE.Final)
                    {
                        resultItem.SetLostRound();
                    }
                    else if (data.ListSchedule[i].BestRankOfHorseJoined > limitRank)
                    {
                        resultItem.SetLostRound();
                    }
                }

                // Shows the first joined horse's name together with the count of the others. For
                // example, three joined horses give the first name and 2.
                if (data.ListSchedule[i].owner_joined && data.ListSchedule[i].listOwnerHorseSaveJoin.Count > 0)
                {
                    int resMemberNum = data.ListSchedule[i].listOwnerHorseSaveJoin.Count - 1;
                    resultItem.SetOwnerHorseName(data.ListSchedule[i].listOwnerHorseSaveJoin[0].name, resMemberNum);
                }


                raceItem.name = "race" + (mIndex--);
                ++numRoundShow;
            }

            // Adds the first round not listed above as a preview row without a race button or
            // result, but only when some rounds were listed.
            bool previewAdded = numRoundShow > 0 && numRoundShow < data.ListSchedule.Count;
            if (previewAdded)
            {
                Transform raceItem = (Transform)Instantiate(RaceResultItemPrefab);
                raceItem.SetParent(GridResult.transform);
                raceItem.localScale = Vector3.one;
                ScriptTournamentResultItem resultItem = raceItem.GetComponent<ScriptTournamentResultItem>();
                // `numRoundShow` doubles as the schedule index of the next round. For example, 5
                // schedules with 2 rows listed preview schedule 2.
                resultItem.SetData(data.ListSchedule[numRoundShow]);
                resultItem.RemoveRaceButton();
                if (data.ListSchedule[numRoundShow].owner_joined && data.ListSchedule[numRoundShow].listOwnerHorseSaveJoin.Count > 0)
                {
                    int resMemberNum = data.ListSchedule[numRoundShow].listOwnerHorseSaveJoin.Count - 1;
                    resultItem.SetOwnerHorseName(data.ListSchedule[numRoundShow].listOwnerHorseSaveJoin[0].name, resMemberNum);
                }

                raceItem.name = "race" + (mIndex--);
                ++numRoundShow;
            }

            if (numRoundShow > 0)
            {
                // Enables viewing on the latest listed round: the second-to-last row when the
                // preview row was added, otherwise the last row.
                GridResult.transform.GetChild(GridResult.transform.childCount - (previewAdded ? 2 : 1)).GetComponent<ScriptTournamentResultItem>().EnableViewRace();
            }
        }

        // While `current_layer` is 0, one more row without a race button is added: the first round
        // entry for registered players, or the semifinal for others when one exists.
        if (data.roundEntity != null && data.resultList != null && data.roundEntity.current_layer == 0 && data.resultList.Count > 0)
        {
            if (hasRegisterHorse)
            {
                Transform raceItem = (Transform)Instantiate(RaceResultItemPrefab);
                raceItem.SetParent(GridResult.transform);
                raceItem.localScale = Vector3.one;
                ScriptTournamentResultItem resultItem = raceItem.GetComponent<ScriptTournamentResultItem>();
                resultItem.SetData(data.resultList[0], false);
                resultItem.RemoveRaceButton();
            }
            else
            {
                TournamentResultItemEntity sfItem = data.resultList.Find(item => item.RoundType == TournamentResultListEntity.ROUNDTYPE.Semi);
                if (sfItem != null)
                {
                    Transform raceItem = (Transform)Instantiate(RaceResultItemPrefab);
                    raceItem.SetParent(GridResult.transform);
                    raceItem.localScale = Vector3.one;
                    ScriptTournamentResultItem resultItem = raceItem.GetComponent<ScriptTournamentResultItem>();
                    resultItem.SetData(sfItem);
                    resultItem.RemoveRaceButton();
                }
            }

        }
        // Alphabetic sorting by row name sets the final order before the grid lays the rows out.
        GridResult.sorting = UIGrid.Sorting.Alphabetic;
        GridResult.Reposition();


    }
    /// <summary>
    /// có show itries bị đang ký hay không
    /// </summary>
    private bool HasShowResultItem(TournamentResultItemEntity raceItem, bool hasRegisterHorse, TournamentResultItemEntity prevRaceItem)
    {
        // nếu chưa sang round tiếp theo thì k hiển thị kết quả`
        if (!hasRegisterHorse)
        {
            // Unregistered players see only semifinal and final rows.
            if (raceItem.RoundType != TournamentResultListEntity.ROUNDTYPE.Semi
                && raceItem.RoundType != TournamentResultListEntity.ROUNDTYPE.Final)
            {
                return false;
            }
        }
        else
        {
            // Registered players lose a row only when a following round exists and its race has
            // not been watched; otherwise the row is shown.
            if (prevRaceItem != null)
            {
                bool isDone = AbstractDataSerializable<CacheUserData>.Instance.IsBattleRaceViewed(prevRaceItem.race_id);
                if (!isDone)
                    return false; 
            }
        }
        return true;
    }
    /// <summary>
    /// Returns the first entry whose `round_type` is one higher than the given entry's, or null
    /// when there is none.
    /// </summary>
    private TournamentResultListEntity GetPrevRaceResultList(List<TournamentResultListEntity> resultList, TournamentResultListEntity currentItem)
    {
        TournamentResultListEntity prev = resultList.Find(item => item.round_type == currentItem.round_type + 1);

        if (prev != null)
        {
            return prev;
        }
        return null;
    }

    /// <summary>
    /// Scans the whole list and keeps the last entry the owner joined, so the latest such round in
    /// list order wins. Returns null when there is none.
    /// </summary>
    private TournamentResultListEntity GetNearestRaceOwnerJoined()
    {
        TournamentResultListEntity result = null;
        for (int i = 0; i < this.tournamentData.resultList.Count; i++)
        {
            if (tournamentData.resultList[i].owner_joined)
            {
                result = tournamentData.resultList[i];
            }
        }
        return result;

    }

    /// <summary>
    /// Turns the result grid's height into a panel offset. `localPosition` moves down by the offset
    /// and `clipOffset` moves up by the same amount. For example, 5 active rows at a cell height of
    /// 100 give (5-2)*100-64 = 236. An inactive grid gives -64.
    /// </summary>
    private void ResetStartPanelPosition()
    {
        MainPanelScrollview.DisableSpring();
        float gridHeight = (Utils.GetActiveChildCountHierarchy(GridResult.transform) - 2) * GridResult.cellHeight;
        if (!GridResult.gameObject.activeSelf || !GridResult.gameObject.activeInHierarchy)
        {
            gridHeight = 0;
        }
        float panelOffset = gridHeight - 64.0f;

        MainPanel.localPosition = new Vector2(0.0f, -panelOffset);

        MainPanel.GetComponent<UIPanel>().clipOffset = new Vector2(0.0f, panelOffset);
    }

    /// <summary>
    /// Appends one horse item per entry to the final list grid without clearing earlier items, then
    /// lays the grid out.
    /// </summary>
    private void SetListHorseFinal(List<HorseEntity> list)
    {
        for (int i = 0; i < list.Count; i++)
        {
            Transform item = (Transform)Instantiate(HorseItemPrefab);
            item.SetParent(ListHorseGrid.transform);
            item.localScale = Vector3.one;
            HorseSaveInfoItem horseItem = item.GetComponent<HorseSaveInfoItem>();
            horseItem.SetHorseSaveData(list[i]);
        }

        ListHorseGrid.Reposition();
    }

    private void UpdateTimer()
    {
        // Skips the tick while no tournament data is loaded or the screen is hidden. This also
        // means the ticks between the data being cleared below and the reply arriving do nothing.
        if (DataManager.CurrentTournamentTime == null || !gameObject.activeSelf || !gameObject.activeInHierarchy)
        {
            return;
        }

        TournamentTimeEntity data = DataManager.CurrentTournamentTime;
        bool needUpdate = false;

        TournamentPhase phase = GetCurrentPhase(data);
        int layer = GetCurrentLayer(data);

        if (phase != currentPhase)
        {
            // When the tournament has ended, returns to the battle race menu, clears the
            // tournament flag and the data, and resets `LastScreen`, so the next entry opens on
            // the start screen.
            if (phase == TournamentPhase.TOURNAMENT_END && gameObject.activeSelf)
            {
                BattleRaceTopView.Instance.BackToMainBattleRaceMenu();
                DataManager.isToTournament = false;
                DataManager.CurrentTournamentTime = null;
                LastScreen = ScreenName.START;
                return;
            }
            else
            {
                needUpdate = true;
            }
        }
        else
        {
            // When the phase is unchanged, a refetch is needed only in the regular-rounds phase
            // and only when the layer moved.
            if (phase == TournamentPhase.TOURNAMENT_ROUNDS && currentLayer != layer)
            {
                needUpdate = true;
            }
        }

        if (needUpdate)
        {
            // Clears the shared data before fetching again with no callback. The reply to
            // `GetTournamentInfo` restores the data, redraws the current screen and takes new
            // phase and layer snapshots.
            DataManager.CurrentTournamentTime = null;
            GetTournamentInfo(tournamentID, tournamentLevel, null);
        }
    }

    private void DisableHorseInfo()
    {
        // Locks every horse item that the base class holds.
        foreach (HorseSaveInfoItem item in horses)
        {
            item.LockHorseInfo();
        }
    }

    /// <summary>
    /// Same window test as the registration button: the start has passed and the end is still
    /// ahead. It reads the shared data, which must not be null.
    /// </summary>
    private bool CanJoinRace()
    {
        return DataManager.CurrentTournamentTime.registration_deadline_to_time > 0 && DataManager.CurrentTournamentTime.registration_deadline_from_time < 0;
    }

    /// <summary>
    /// Lấy thời gian phase hiện tại
    /// </summary>
    private TournamentPhase GetCurrentPhase(TournamentTimeEntity data)
    {
        // Elapsed seconds since the shared data's `updateMilestone`. A milestone has passed when
        // its countdown minus this value drops below zero. For example, with
        // `registration_deadline_to_time` = 100, `tournament_start_view_time` = 300 and 150
        // seconds elapsed, the result is `RESGISTRATION_END`.
        float curTime = Time.realtimeSinceStartup - DataManager.CurrentTournamentTime.updateMilestone;

        TournamentPhase phase = TournamentPhase.RESGISTRATION;
        if (data.registration_deadline_from_time - curTime < 0.0f)
        {
            phase = TournamentPhase.RESGISTRATION;
        }

        if (data.registration_deadline_to_time - curTime < 0.0f)
        {
            phase = TournamentPhase.RESGISTRATION_END;
        }

        if (data.tournament_start_view_time - curTime < 0.0f)
        {
            phase = TournamentPhase.TOURNAMENT_ROUND1;
        }

        // Each started round sets the phase for its type, and later list entries override earlier
        // ones. The result therefore follows the last started entry in list order. `resultList`
        // must be non-null here.
        foreach (var result in data.resultList)
        {
            if (result.RoundType == TournamentResultListEntity.ROUNDTYPE.Other
                && result.start_datetime - curTime < 0.0f)
            {
                phase = TournamentPhase.TOURNAMENT_ROUNDS;
            }
            if (result.RoundType == TournamentResultListEntity.ROUNDTYPE.Quarter
                && result.start_datetime - curTime < 0.0f)
            {
                phase = TournamentPhase.TOURNAMENT_QUARTER;
            }
            if (result.RoundType == TournamentResultListEntity.ROUNDTYPE.Semi
                && result.start_datetime - curTime < 0.0f)
            {
                phase = TournamentPhase.TOURNAMENT_SEMI;
            }
            if (result.RoundType == TournamentResultListEntity.ROUNDTYPE.Final
                && result.start_datetime - curTime < 0.0f)
            {
                phase = TournamentPhase.TOURNAMENT_FINAL;
            }
        }

        // Once the viewing end has passed, the result is END regardless of every check above.
        if (data.tournament_view_end_time - curTime < 0.0f)
        {
            phase = TournamentPhase.TOURNAMENT_END;
        }


        return phase;
    }

    /// <summary>
    /// Lấy layer hiện tại
    /// </summary>
    private int GetCurrentLayer(TournamentTimeEntity data)
    {
        int layer = 0;
        // Keeps the `layer_index` of the last entry in list order whose start is still ahead, or 0
        // when every round has started. For example, with layers 3, 2, 1, countdowns -10, 50, 200
        // and 0 seconds elapsed, the result is 1.
        float curTime = Time.realtimeSinceStartup - DataManager.CurrentTournamentTime.updateMilestone;

        foreach (var result in data.resultList)
        {
            if (result.start_datetime - curTime > 0.0f)
            {
                layer = result.layer_index;
            }
        }

        return layer;
    }

    HorseEntity ConvertHorseEntityToHorseBattleRaceData(HorseEntity con)
    {
        return Utils.GetObject<HorseEntity>(con);
    }

    private void OnClickScheduleButton()
    {
        // Uses the round list already held in the shared data, passing an empty code so that the
        // panel opens. Without that list, it asks the API for the schedule.
        if (DataManager.CurrentTournamentTime.resultList != null)
        {
            OnReceiveTournamentSchedule(string.Empty, string.Empty, DataManager.CurrentTournamentTime.resultList);
        }
        else
        {
            ModuleHandler.API.BattleRace.GetTournamentSchedule(tournamentID, tournamentLevel, OnReceiveTournamentSchedule);
        }
    }

    protected override void OnSelectToChange(HorseSaveInfoItem sender)
    {
        // Acts only before the tournament starts. The horse id is stored after
        // `OnClickRegistration`, because that call resets `horseSaveToChange` to 0 and would
        // otherwise erase it.
        if (tournamentData.tournament_start_time > 0)
        {
            OnClickRegistration();
            DataManager.horseSaveToChange = sender.horseSaveData.id;
        }
    }

    private void OnClickRegistration()
    {
        DataManager.isFromTournament = true;
        // Consumes the clear-cache flag so the saved horse list is dropped once.
        if (RequireClearCache)
        {
            listHorseSave = null;
            RequireClearCache = false;
        }

        // When registration is open, hides the registered horses, opens the card list for the
        // entry race and restores the horses when the list closes. Assigning `onDestroy` replaces
        // any handler set earlier.
        if (CanJoinRace())
        {
            horseTransform.gameObject.SetActive(false);
            ListCardHorseObjectManager.Instance.Show(true);
            ListCardHorseObjectManager.Instance.GetListHorseSaveForRace(DataManager.CurrentTournamentTime.entry_race_id);
            ListCardHorseObjectManager.Instance.onDestroy = () =>
            {
                horseTransform.gameObject.SetActive(true);
            };
            DataManager.horseSaveToChange = 0;
        }
    }

    public void OnClickBonusButton()
    {
        // Opens the bonus list page in a web view, with the login token appended to the URL.
        WebViewManager.Instance.Show(Define.TOURNAMENT_BONUS_LIST_URL + DataManager.loginUserInfo.token, false, false, false, string.Empty);
    }

    /// <summary>
    /// Dùng khi trong trường hợp Manage horse thì tắt hỉ lịch sử đăng ký
    /// </summary>
    public void DeactiveRegisteredHorse()
    {
        horseTransform.gameObject.SetActive(false);
    }

    public void ActiveRegisteredHorse()
    {
        // In final-result mode, where the view-final button is shown, the registered horses stay
        // hidden.
        if (!ViewFinalButton.gameObject.activeSelf)
        {
            horseTransform.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// quản lý ngựa 
    /// </summary>
    private void OnClickManageHorse()
    {
        // Switches to horse management with the curtain up and the card list hidden. The horse
        // list is hidden once the list has loaded, and restored when it closes unless final-result
        // mode is showing.
        DataManager.isFromTournament = true;
        ListCardHorseObjectManager.Instance.ShowCurtainObject(true);
        ListCardHorseObjectManager.Instance.gameObject.SetActive(false);
        BattleRaceTopView.Instance.ViewHorseManagement();

        ListCardHorseObjectManager.Instance.onLoaded = () =>
        {
            horseTransform.gameObject.SetActive(false);
        };

        ListCardHorseObjectManager.Instance.onDestroy = () =>
        {
            if (!ViewFinalButton.gameObject.activeSelf)
            {
                horseTransform.gameObject.SetActive(true);
            }
        };
    }

    private void OnClickChangeHorseInfo()
    {
        // Toggles the horse items when the main panel is visible and the winner info when the
        // final panel is visible; both can run in one click.
        if (MainPanel.gameObject.activeSelf)
        {
            foreach (HorseSaveInfoItem item in horses)
            {
                item.SwitchHorseSaveInfo();
            }
        }

        if (FinalPanel.gameObject.activeSelf)
        {
            FinalPanel.SwitchWinHorseInfo();
        }
    }

    public void OnSelectHorseItem(GameObject item)
    {
        // The clicked object must carry a `HorseSaveInfoItem`. The tournament's `register_point`
        // is passed to the confirm box as the entry cost.
        HorseEntity horseSelect = item.GetComponent<HorseSaveInfoItem>().horseSaveData;

        ShowConfirmMessageBox(horseSelect.id, DataManager.CurrentTournamentTime.register_point);
    }

    private void RequestEntryRace(int raceID, int tournamentID, int horseId, int tournamentLevel)
    {
        // The reply goes to `OnRegTournamentSuccess`.
        ModuleHandler.API.BattleRace.RequestEntryTournament(raceID, tournamentID, horseId, tournamentLevel, OnRegTournamentSuccess);
    }

    private void ShowConfirmMessageBox(int horseID, int costRP)
    {
        ScriptCameraPopup.Instance.AddToCamera(CustomMessageBox.gameObject);
        // A cost of 0 shows the free text and hides the currency label. Any other cost shows the
        // amount and its currency.
        lblCurrencyHorseJoinIntoTournament.gameObject.SetActive(costRP != 0);
        if (costRP != 0)
        {
            lblPriceHorseJoinIntoTournament.text = costRP.ToString();
            lblCurrencyHorseJoinIntoTournament.text = TextDefine.LABEL_CURRENCY_MAI;
        }
        else
        {
            lblPriceHorseJoinIntoTournament.text = TextDefine.TEXT_FREE;
        }
        // Only the confirm action sends the entry, using the shared data's `entry_race_id` and the
        // stored tournament id and level. Each action closes the box.
        CustomMessageBox.Show(MessageBoxCommon.MessageType.PURCHASE, TextDefine.MESSAGE_REGISTER_HORSE_SAVE_INTO_TOURNAMENT, () => { CustomMessageBox.Hide(); }, () => { RequestEntryRace(DataManager.CurrentTournamentTime.entry_race_id, tournamentID, horseID, tournamentLevel); CustomMessageBox.Hide(); }, () => { CustomMessageBox.Hide(); });
        CustomMessageBox.SetTitleText(TextDefine.LABEL_CONFIRM_JOIN_TOURNAMENT_TITLE);
    }

    private void OnReceiveTournamentSchedule(string code, string error, List<TournamentResultListEntity> data)
    {
        // The schedule panel opens only when the reply has no error code; otherwise nothing
        // happens.
        if (string.IsNullOrEmpty(code))
        {
            SchedulePanel.Show(data);
        }
    }

    public void GetTournamentInfo(int tournamentID, int tournamentLevel, System.Action onGetResponse)
    {
        // Replaces any callback still pending from an earlier request. The reply goes to
        // `OnGetTournamentInfo`.
        OnGetTournamentInfoCallback = onGetResponse;

        this.tournamentID = tournamentID;
        this.tournamentLevel = tournamentLevel;
        ModuleHandler.API.BattleRace.GetTournamentInfo(tournamentID, tournamentLevel, OnGetTournamentInfo);
    }

    public void GetTournamentInfo(TournamentTimeEntity data, System.Action onGetResponse)
    {
        // Renders straight from the given data, which also consumes the callback. When the last
        // chosen event image carries a scene parameter, it fetches again, and that later reply
        // redraws with no callback left.
        OnGetTournamentInfoCallback = onGetResponse;

        this.tournamentID = data.tournament_id;
        this.tournamentLevel = data.tournament_level;
        OnGetTournamentInfo(string.Empty, string.Empty, data);

        if (DataManager.lastChooseEventImage != null && DataManager.lastChooseEventImage.scene_param != null)
        {
            ModuleHandler.API.BattleRace.GetTournamentInfo(tournamentID, data.tournament_level, OnGetTournamentInfo);
        }
        ScriptLongLoadingManager.Instance.LoadingOff();
    }

    public void OnGetTournamentInfo(string errorCode, string errorMessage, DataRow data)
    {
        // A null reply is ignored and leaves the pending callback in place. The error code is not
        // checked.
        if (data == null)
        {
            return;
        }

        // The callback runs before the new data is stored and drawn.
        if (OnGetTournamentInfoCallback != null)
        {
            OnGetTournamentInfoCallback();
            OnGetTournamentInfoCallback = null;
        }

        this.tournamentData = (TournamentTimeEntity)data;

        DataManager.CurrentTournamentTime = this.tournamentData;

        // `ShowStartScreen` sets `LastScreen` to START, so after this branch the checks below see
        // START and do not rebuild a second time.
        if (ScriptTournamentRegistrationManager.LastScreen == ScreenName.START)
        {
            ShowStartScreen(true);
        }

        if (LastScreen == ScreenName.DETAIL)
        {
            // The detail screen is layered on top of a start screen built without the banner.
            // FINAL is rebuilt the same way and ends with `LastScreen` set to DETAIL.
            ShowStartScreen(false);
            ShowMainScreen();
        }
        else if (LastScreen == ScreenName.FINAL)
        {
            ShowStartScreen(false);
            ShowMainScreen();
        }

        // Snapshots taken from the new data become the baseline for the next `UpdateTimer`
        // comparison.
        currentPhase = GetCurrentPhase(this.tournamentData);
        currentLayer = GetCurrentLayer(this.tournamentData);

        // Destroys the tournament list screen when it is still showing.
        if (null != ListMoreTournamentManager.Instance && ListMoreTournamentManager.Instance.gameObject.activeSelf)
        {
            Destroy(ListMoreTournamentManager.Instance.gameObject);
        }
    }

    private void OnRegTournamentSuccess(string errorCode, string errorMessage, DataRow data)
    {
        // On an error code, nothing is refreshed, including the table.
        if (!string.IsNullOrEmpty(errorCode))
        {
            return;
        }
        else
        {
            // On success, the returned data replaces both the local and the shared copy. Then the
            // user status is refreshed, the saved horses are marked, the start screen is redrawn
            // with the banner and the card list is closed.
            this.tournamentData = (TournamentTimeEntity)data;
            DataManager.CurrentTournamentTime = this.tournamentData;

            if (null != MainMenuManager.Instance)
            {
                MainMenuManager.Instance.UpdateUserStatus();
            }

            UpdateListHorseSave();

            ShowStartScreen(true);
            if (string.IsNullOrEmpty(errorCode))
            {
                ListCardHorseObjectManager.Instance.Show(false);
            }
        }

        PanelTable.Reposition();
    }

    private void UpdateListHorseSave()
    {
        // A saved horse whose save id is registered is marked as joined with
        // `exists_in_battle_race` = 1. One that only shares a registered base `horse_id` is
        // blocked with 0. All others are left unchanged.
        foreach (HorseEntity horse in listHorseSave.listHorseSaveForBattleRace)
        {
            if (DataManager.CurrentTournamentTime.registeredHorses.FindIndex(o => o.id == horse.id) >= 0)
            {
                horse.can_join_race = false;
                horse.exists_in_battle_race = 1;
            }
            else if (DataManager.CurrentTournamentTime.registeredHorses.FindIndex(o => o.horse_id == horse.horse_id) >= 0)
            {
                horse.can_join_race = false;
                horse.exists_in_battle_race = 0;
            }

        }
        DataManager.horseSaveToChange = 0;
    }
}
