/*
 * Drives the race result screen from the race data held in DataManager and GameModel. Start hands
 * AfterStart to ScreenRecord's ShareToSocial as a callback; AfterStart then builds the race and
 * horse panels, the bonus panel, the skill slots and the result list, and schedules LateStart to
 * play the rank animation. From there a chain of completion callbacks runs: rank animation, bingo
 * effect (normal races won outright only), lunch gacha animation, then the recommend-text request.
 * The Next/OK button goes through OnClickNext twice. The first click slides panels and shows
 * bonuses and tournament animations; the second leaves the scene and clears the shared race data.
 */
using Meta.APP.Constants;
using UnityEngine;
using System.Collections.Generic;
using System;

public class RaceResultManager : MonoBehaviour
{
    /// <summary>
    /// Static handle to the current result screen. It is assigned in Start, so until this object's
    /// Start runs it holds whatever was assigned last, or null.
    /// </summary>
    public static RaceResultManager Instance;

    /// <summary>
    /// Parent of the race title prefab that LoadRaceInfo instantiates.
    /// </summary>
    [SerializeField]
    private Transform RaceInfoPanel;
    [SerializeField]
    private ScriptListRaceResultManager listResultManager;
    /// <summary>
    /// Parent of the horse info prefab from LoadHorseInfo; its TweenPosition is switched on by the
    /// first Next click.
    /// </summary>
    [SerializeField]
    private Transform horseInfo;
    [SerializeField]
    private UITable theTable;
    [SerializeField]
    private UIGrid raceHorseGrid;
    [SerializeField]
    private UIScrollView scrollView;
    /// <summary>
    /// Its TweenPosition is enabled together with horseInfo's on the first click, so both panels
    /// move at the same moment.
    /// </summary>
    [SerializeField]
    private Transform tweenResultListObj;
    /// <summary>
    /// Faded in and out through a TweenAlpha by ShowScrollBar and HideScrollBar while the scroll
    /// view is dragged.
    /// </summary>
    [SerializeField]
    private UIPanel scrollBarPanel;
    [SerializeField]
    private UILabel rewardText;
    [SerializeField]
    private UILabel bonusText;
    /// <summary>
    /// Receives the rank triggers in SetVictoryEffect, is hidden by DisableSpecialEffect, and has
    /// its Xffect children reset after the lunch gacha animation.
    /// </summary>
    [SerializeField]
    private Animator victoryEffectAnimator;
    /// <summary>
    /// Filled only for non-battle results; AfterStart hides it for battle results.
    /// </summary>
    [SerializeField]
    private WeekTitleInListRaceManager dateTimePanel;
    [SerializeField]
    private UIButton showMoreButton;
    /// <summary>
    /// Hidden by the first click and shown again by EnableNextButton after its 5 second Invoke.
    /// </summary>
    [SerializeField]
    private UIButton OKButton;
    /// <summary>
    /// Shown by the first click with sprite index 0, 1 or 2, depending on the result type.
    /// </summary>
    [SerializeField]
    private UIButton NextButton;
    /// <summary>
    /// Shown by the first click. For battle results outside tournaments, AfterStart hides it again
    /// right after that click.
    /// </summary>
    [SerializeField]
    private GUIButton ReplayButton;
    [SerializeField]
    private Transform skillGetPanel;
    [SerializeField]
    private Transform skillUsedPanel;
    /// <summary>
    /// Fixed set of slots filled by index from DataManager.listSkillOpen; slots without a matching
    /// open skill are hidden.
    /// </summary>
    [SerializeField]
    private List<HorseSkillManager> listSkillsGetObject;
    [SerializeField]
    private List<HorseSkillManager> listSkillsUsedObject;
    [SerializeField]
    private ScriptEndRaceBonusPanelManager bonusPanel;

    /// <summary>
    /// Exactly one of these two titles is active: the battle one when DataManager.isFromBattle is
    /// set, the normal one otherwise.
    /// </summary>
    [SerializeField]
    private UILabel lblTitleHorseNumberNormal;
    [SerializeField]
    private UILabel lblTitleHorseNumberBattle;

    private int playerPosition;

    /// <summary>
    /// Read once at field initialization, so it refers to the GameModel.Instance that exists when
    /// this component is created.
    /// </summary>
    private GameModel gameModel = GameModel.Instance;

    /// <summary>
    /// Its onClick delegate is replaced in AfterStart, not added to, so any handler set in the
    /// scene is dropped.
    /// </summary>
    public GUIButton btReplay;

    /// <summary>
    /// Splits ClickFirstTime into its first-click and second-click branches. This class only ever
    /// sets it to true.
    /// </summary>
    private bool clickedOnce;

    /// <summary>
    /// Parent of the tournament result animation prefabs created in ShowTournamentResultAnimation.
    /// </summary>
    [SerializeField]
	private Transform animObj;
	
	/// <summary>
	/// Player horse id captured in AfterStart. It is passed later to the recommend-text requests
	/// once the rank and gacha animations finish.
	/// </summary>
	private int recommendTextRaceResultHorseID;

    /// <summary>
    /// Found only in LoadHorseInfo for battle results; for other results it stays null.
    /// </summary>
    private HorseSaveInfoItem horseSaveItemObj;

    /// <summary>
    /// Round type cached by ShowTournamentResultAnimation to choose which animation prefab to
    /// create.
    /// </summary>
    private TournamentRoundEntity.TOURNAMENT_ROUND_TYPE onTournamentRoundMode;

    private void Awake()
    {
        // When the cached response is being restored, the stored before-race response is replayed
        // through OnGetBeforeRaceInformation so the race selection can be rebuilt.
        if (FENVELIX.WelleVik.AbstractDataSerializable<CacheResponseData>.Instance.isRestoring) {
            ModuleHandler.API.Race.OnGetBeforeRaceInformation(
                FENVELIX.WelleVik.AbstractDataSerializable<CacheResponseData>.Instance.jsonResponseBefore,
                delegate(string err, string errMess, DataRow data) {
                    // The parsed row is cast to BeforeRaceEntity; its race and horse become the
                    // DataManager selection that the result panels read.
                    BeforeRaceEntity beforeRace = (BeforeRaceEntity) data;
                    DataManager.selectedRace = beforeRace.race;
                    DataManager.selectedHorse = beforeRace.horse;
                    GameModel.Instance.ReceiveData(FENVELIX.WelleVik.AbstractDataSerializable<CacheResponseData>.Instance.jsonResponse["data"] as System.Collections.IDictionary);
                    // The restore is finished only after GameModel has received the cached
                    // response's "data" entry.
                    FENVELIX.WelleVik.AbstractDataSerializable<CacheResponseData>.Instance.FinishRestore();
                }
            );
        }
    }

    // Use this for initialization
    void Start()
    {
        Instance = this;
        // Screen setup is deferred: nothing is filled until ShareToSocial invokes AfterStart as
        // its callback.
        FENVELIX.Singleton<ScreenRecord>.Instance.ShareToSocial(AfterStart);
        
    }

    private void AfterStart()
    {
        // Tutorial tracking tokens are sent only while the tutorial is still running.
        if (TutorialControl.currentState != TutorialPharse.COMPLETE)
		{
			AdjustWrapper.SendToken(AdjustToken.token.TUTORIAL_RACE_RESULT, null);
            GAWrapper.SendToken (GAToken.token.TUTORIAL_RACE_RESULT, null);
		}
        
        SoundList.stopAll();
        // SetRaceInfomation must run first: its call to LoadHorseInfo sets horseSaveItemObj, which
        // the battle branch below uses.
        SetRaceInfomation();
        SetHorseInfo();
        ScriptLongLoadingManager.Instance.LoadingOff();

        // Invoke calls LateStart by name half a second later. Renaming that method would stop the
        // rank animation without any compile error.
        Invoke("LateStart", 0.5f);
        
        // Time.timeScale is set to 1 so the tweens, WaitForSeconds delays and Invoke timers used
        // on this screen run at normal speed.
        Time.timeScale = 1f;

        btReplay.onClick = OnClickReplay;

        // The scroll bar fades in when a drag starts and fades out after it ends; each run of
        // AfterStart adds these handlers once.
        scrollView.onDragStarted += ShowScrollBar;
        scrollView.onDragFinished += HideScrollBar;

		lblTitleHorseNumberNormal.gameObject.SetActive(!DataManager.isFromBattle);
		lblTitleHorseNumberBattle.gameObject.SetActive(DataManager.isFromBattle);

        recommendTextRaceResultHorseID = gameModel.horsePlayer.horse_id;
        
        if (!DataManager.isFromBattle){
            dateTimePanel.SetData(DataManager.loginUserInfo.turnEntity.week, DataManager.loginUserInfo.turnEntity.month, DataManager.selectedRace.weather, DataManager.selectedRace.weather, true);
        }else{
            dateTimePanel.gameObject.SetActive(false);

            // The saved-horse path applies only when a horse id joined the battle and
            // BattleRaceManager exists.
            if (DataManager.horseSaveIDJoinBattleRace != 0 && null != FENVELIX.Singleton<BattleRaceManager>.Instance){
                //If return to result but not open from horse save detail
                if (FENVELIX.Singleton<SceneManager>.Instance.GetLastScene() != "HorseInformationDetail")
                {
                    // Requests the detail of the player's horse. SetHorseSaveData is the entry
                    // that passes horse data on to the saved-horse panel.
                    FENVELIX.Singleton<BattleRaceManager>.Instance.GetHorseSaveDetailByID(gameModel.horsePlayer.horse_id);

                    // The OK button only appears 5 seconds later, through EnableNextButton.
                    Invoke("EnableNextButton", 5.0f);
                }
                else
                {
                    // On return from the horse detail screen, the panel is hidden and the
                    // first-click step runs at once. OnClickNext is not blocked here because
                    // LateStart, which starts the bingo effect, has not run yet.
                    horseSaveItemObj.gameObject.SetActive(false);
                    OnClickNext();
                }   
            }else{
                horseSaveItemObj.gameObject.SetActive(false);
                // Battle results without a saved horse skip straight to the post-click layout.
                OnClickNext();
                if (!DataManager.isFromTournament){
                    // This runs after OnClickNext, which has just shown Replay, so hiding it here
                    // is what takes effect. Next is then moved to x = 0.
                    ReplayButton.gameObject.SetActive(false);
                    NextButton.transform.localPosition = new Vector3(0, -573, 0);
                }
            }
        }
    }

    public void SetHorseSaveData(HorseEntity horseSaveData){
        if (horseSaveItemObj != null){
            horseSaveItemObj.SetHorseSaveData(horseSaveData);
        }
    }

    /// <summary>
    /// For battle results, the rank animation plays only with a saved horse and BattleRaceManager
    /// present. Without it, the bingo, gacha and recommend-text chain never starts.
    /// </summary>
    private void LateStart(){
        if (!DataManager.isFromBattle){
            SetVictoryEffect(gameModel.listGoalInfo);
        }else{
            if (DataManager.horseSaveIDJoinBattleRace != 0 && null != FENVELIX.Singleton<BattleRaceManager>.Instance){
                SetVictoryEffect(gameModel.listGoalInfo);
            }
        }
    }

    /// <summary>
    /// Get race info from saving in memory and set information to  panels
    /// </summary>
    private void SetRaceInfomation()
    {
        LoadHorseInfo();
        LoadRaceInfo();

        // The bonus panel decides the mode itself: false fills the normal prize and rewards, true
        // shows the official race bonus from DataManager.RankAfterRace.
        if (!bonusPanel.checkShowBonus())
        {
            // bonus
            if (DataManager.selectedRace.listPrizeInt.Count > 0)
            {
                // goal_rank is 1-based. If listPrize has three entries, rank 3 reads index 2 of
                // listPrizeInt, and rank 4 fails the check and wins 0.
                if (gameModel.horsePlayer.goal_rank - 1 < DataManager.selectedRace.listPrize.Count)
                {
                    long prize = DataManager.selectedRace.listPrizeInt[gameModel.horsePlayer.goal_rank - 1];
                    bonusPanel.SetWonMoney(prize);
                }
                else
                {
                    bonusPanel.SetWonMoney(0);
                }
            }

            bonusPanel.SetTotalMoney(DataManager.selectedRace.final_money);

            if (GameModel.listBossReward != null){
                bonusPanel.SetBossReward(GameModel.listBossReward);
                // SetBossName is called once for each horse whose boss field is nonzero.
                for (int i = 0; i < gameModel.listHorse.Count; i++){
                    if (gameModel.listHorse[i].boss != 0)
                    {
                        bonusPanel.SetBossName(gameModel.listHorse[i].name);
                    }
                }
            }

            if (GameModel.listRaceReward != null){
                bonusPanel.SetRaceReward(GameModel.listRaceReward);
            }

            // Layout is refreshed only after all money and reward values are set.
            bonusPanel.RefreshLayoutPosition();
        }
        else
        {
            bonusPanel.ShowBonusOfficialRace(DataManager.RankAfterRace);
        }

        // The result list is filled in both bonus modes.
        listResultManager.PopulateRaceResult(gameModel.listGoalInfo);

        if (DataManager.isFromBattle) {
            // Battle results mark the race viewed by selectedRace.race_id; LoadRaceInfo also marks
            // DataManager.raceID.
            FENVELIX.WelleVik.AbstractDataSerializable<CacheUserData>.Instance.SetBattleRaceViewed(DataManager.selectedRace.race_id);
        }
    }

	private void LoadRaceInfo()
	{
		string resName = "Prefabs/TitleRaceInfo";
        // Normal races use TitleRaceInfo. Battle or tournament results pick the battle or official
        // title prefab by is_official_race.
        if (DataManager.isFromBattle || DataManager.isFromTournament)
        {
            if (DataManager.selectedRace.is_official_race == false) {
                resName = "Prefabs/BattleRace/TitleBattleRaceInfo";
            }else{
                resName = "Prefabs/OfficialRace/TitleBattleRaceInfo";
            }
        }
		GameObject go = (GameObject)GameObject.Instantiate(ResourcesManager.Load<GameObject>(resName, true));
		// Assigning transform.parent keeps the world position, so local position and scale are
		// reset to place the prefab exactly at the panel origin.
		go.transform.parent = RaceInfoPanel;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;

        if (DataManager.selectedRace.is_official_race == false)
        {
            // For non-official races, only a tournament with raceInfo fills the title; other cases
            // keep the prefab's own content.
            if (DataManager.isFromTournament && DataManager.CurrentTournamentTime != null && DataManager.CurrentTournamentTime.raceInfo != null)
            {
                // The info component is expected on the first child of the prefab root.
                BattleRaceInfoItem battleRaceInfo = go.transform.GetChild(0).GetComponent<BattleRaceInfoItem>();
                // This flag is written onto the shared DataManager object before it is passed on,
                // so later readers of that object see it too.
                DataManager.CurrentTournamentTime.raceInfo.isTournament = true;
                battleRaceInfo.SetBattleRaceData(DataManager.CurrentTournamentTime.raceInfo);

                battleRaceInfo.RemoveRaceID();

				battleRaceInfo.RemoveOwnerName();
            }
        }
        else
        {
            OfficialRaceInfoItem battleRaceInfo = go.transform.GetChild(0).GetComponent<OfficialRaceInfoItem>();
            // Official race data comes from BattleRaceManager's chosen official race, not from
            // DataManager.
            battleRaceInfo.SetOfficialRaceData(FENVELIX.Singleton<BattleRaceManager>.Instance.OfficialRaceOnChoose);

			battleRaceInfo.RemoveRaceID();

			battleRaceInfo.RemoveOwnerName();
        }
        FENVELIX.WelleVik.AbstractDataSerializable<CacheUserData>.Instance.SetBattleRaceViewed(DataManager.raceID);
    }

    private void LoadHorseInfo()
    {
        string resName = "Prefabs/HorseRaceInfo";
        if (DataManager.isFromBattle)
        {
            resName = "Prefabs/BattleRace/HorseBattleRaceInfo";
        }
        GameObject go = (GameObject)GameObject.Instantiate(ResourcesManager.Load<GameObject>(resName, true));
        go.transform.parent = horseInfo;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;

        if (DataManager.isFromBattle)
        {
            // Only the battle prefab is searched, so horseSaveItemObj is set for battle results
            // alone.
            horseSaveItemObj = go.transform.GetComponentInChildren<HorseSaveInfoItem>();
        }
    }

    /// <summary>
    /// Hides the button's parent, activates every result row, and repositions the grid.
    /// RearrangePanel then runs 0.2 seconds later, after the grid has laid out the new rows.
    /// </summary>
    public void OnClickMoreButton()
    {
        showMoreButton.transform.parent.gameObject.SetActive(false);

        for (int i = 0; i < listResultManager.Grid.transform.childCount; i++)
        {
            listResultManager.Grid.transform.GetChild(i).gameObject.SetActive(true);
        }
        listResultManager.Grid.Reposition();

        Invoke("RearrangePanel", 0.2f);

    }

    private void SetHorseInfo()
    {
        // An empty or null skill list destroys its panel at once, so it takes no space when the
        // layout is built.
        if (DataManager.listSkillOpen == null || DataManager.listSkillOpen.Count == 0) {
            DestroyImmediate(skillGetPanel.gameObject);
        } else {
            for (int i = 0; i < listSkillsGetObject.Count; i++) {
                // Slot i is filled only if the list has an entry i that is open. With three slots
                // and two skills where the second is closed, only slot 0 shows.
                if (DataManager.listSkillOpen.Count > i && DataManager.listSkillOpen[i].open) {
                    listSkillsGetObject[i].SetSkillData(DataManager.listSkillOpen[i], false);
                } else {
                    listSkillsGetObject[i].gameObject.SetActive(false);
                }
            }
        }

        if (DataManager.listSkillUsed == null || DataManager.listSkillUsed.Count == 0) {
            DestroyImmediate(skillUsedPanel.gameObject);
        } else {
            for (int i = 0; i < listSkillsUsedObject.Count; i++) {
                if (DataManager.listSkillUsed.Count > i && DataManager.listSkillUsed[i].open) {
                    listSkillsUsedObject[i].SetSkillData(DataManager.listSkillUsed[i], false);
                    // Used skills that were also active before the race lose their FadeInOut
                    // component, so they are shown without that fading.
                    if (DataManager.listSkillBeforeRace.Contains(DataManager.listSkillUsed[i].id) && listSkillsUsedObject[i].GetComponent<FadeInOut>() != null)
                    {
                        Destroy(listSkillsUsedObject[i].GetComponent<FadeInOut>());
                    }
                } else {
                    listSkillsUsedObject[i].gameObject.SetActive(false);
                }
            }
        }
    }

    private void SetVictoryEffect(List<GoalEntity> result)
    {
        // Ranks 1 to 5 each have their own trigger. Any other rank gets RankAnimation_Lost in a
        // tournament and RankAnimation6 otherwise.
        switch (gameModel.horsePlayer.goal_rank)
        {
            case 1:
                victoryEffectAnimator.SetTrigger("RankAnimation1");
                break;
            case 2:
                victoryEffectAnimator.SetTrigger("RankAnimation2");
                break;
            case 3:
                victoryEffectAnimator.SetTrigger("RankAnimation3");
                break;
            case 4:
                victoryEffectAnimator.SetTrigger("RankAnimation4");
                break;
            case 5:
                victoryEffectAnimator.SetTrigger("RankAnimation5");
                break;

            default:
                if (DataManager.isFromTournament){
                    victoryEffectAnimator.SetTrigger("RankAnimation_Lost");
                }else{
                    victoryEffectAnimator.SetTrigger("RankAnimation6");
                }
                break;
        }

        // The bingo effect plays only for a normal race won in first place. In every other case
        // the chain continues straight to the lunch gacha step.
        if (IsNormalRace() && gameModel.horsePlayer.goal_rank == 1)
        {
            StartCoroutine(IE_ShowBingoEffect());
        }
        else
        {
            CompletedShowBingoSheet();
        }

        if (gameModel.horsePlayer.goal_rank == 1)
        {
            SoundList.playSe(SoundList.Se.RACE_WIN, false);
        }
        else
        {
            SoundList.playSe(SoundList.Se.RACE_LOSE, false);
        }
    }

	/// <summary>
	/// While true, OnClickNext ignores clicks; CompletedShowBingoSheet clears it.
	/// </summary>
	private bool isShowingBingoEffect = false;
	/// <summary>
	/// Waits one second, then waits as long as PopupManager.ForceMute is set, then requests the
	/// bingo with CompletedShowBingoSheet as its completion callback.
	/// </summary>
	private System.Collections.IEnumerator IE_ShowBingoEffect() {
		isShowingBingoEffect = true;
		yield return new WaitForSeconds (1);
		yield return new WaitWhile (() => PopupManager.ForceMute);
		BingoEffectManager.RequestBingo (BingoEffectManager.BingoMode.race_mode, CompletedShowBingoSheet);
	}
    private GameObject bingoSheetObj = null;
    public void DisableSpecialEffect() {
        victoryEffectAnimator.gameObject.SetActive(false);
    }

    public void RearrangePanel()
    {
        // Rows from index 5 onward get y = -i * cellHeight - 50 with x kept. With a cellHeight of
        // 100, row 5 goes to -550.
        for (int i = 5; i < raceHorseGrid.GetChildList().Count; i++)
        {
            Transform child = raceHorseGrid.GetChild(i).transform;
            child.localPosition = new Vector3(child.localPosition.x, -i * raceHorseGrid.cellHeight - 50);
        }

        theTable.Reposition();
        scrollView.ResetPosition();
        // Turning the grid object off and on runs its disable and enable callbacks again after the
        // rows were moved.
        raceHorseGrid.gameObject.SetActive(false);
        raceHorseGrid.gameObject.SetActive(true);
    }

	/// <summary>
	/// Clicks during the bingo effect are dropped. Each accepted click also restarts the race BGM
	/// after the click step.
	/// </summary>
	public void OnClickNext() {
		if (!isShowingBingoEffect) {
			ClickFirstTime ();
            SoundList.playBgm (SoundList.Bgm.RACE, true, false);
		}
	}

	private void ClickFirstTime()
    {
        if (!clickedOnce) {
            clickedOnce = true;
            // Normal results show the bonus panel and, when an event rank exists, the event
            // ranking popup.
            if (!DataManager.isFromBattle && !DataManager.isFromOfficial)
            {
                ShowBonusRace();
                if (gameModel.eventRank != null)
                {
                    ScriptEndRaceEventRankingPanelManager.Instance.SetEventInfo(gameModel.eventRank);
                    ScriptCameraPopup.Instance.AddToCamera(ScriptEndRaceEventRankingPanelManager.Instance.gameObject);
                }
            }
            else
            {
                // Battle and official results set the view mode BattleRaceManager will use for its
                // top view: free battle or official race menu.
                if (FENVELIX.Singleton<BattleRaceManager>.Instance.OnChooceModeRace == BattleRaceTopView.MODE_RACE.FREE_BATTLE)
                {
                    FENVELIX.Singleton<BattleRaceManager>.Instance.OnChooseModeView = BattleRaceTopView.ON_MODE.TOP_MENU;
                }
                else
                {
                    FENVELIX.Singleton<BattleRaceManager>.Instance.OnChooseModeView = BattleRaceTopView.ON_MODE.TOP_MENU_OFFICIAL_RACE;
                    // Official results show the bonus only when there is a medal bonus or a
                    // non-empty prize_race_rank list.
                    if (DataManager.RankAfterRace.medal_bonus>0 || (DataManager.RankAfterRace.prize_race_rank != null && DataManager.RankAfterRace.prize_race_rank.Count > 0))
                    {
                        ShowBonusRace();
                        bonusPanel.GetComponent<ScriptEndRaceBonusPanelManager>().PlayOfficialRaceBonusAnim();
                    }
                }
            }
            DisableSpecialEffect();
            horseInfo.GetComponent<TweenPosition>().enabled = true;
            tweenResultListObj.GetComponent<TweenPosition>().enabled = true;
            OKButton.gameObject.SetActive(false);
            NextButton.gameObject.SetActive(true);
            if (!DataManager.isFromBattle)
            {
                // Sprite index: 0 for normal results, 1 for battle results, 2 for battle results
                // from a tournament.
                NextButton.GetComponent<ButtonCustomImage>().ActiveSprite(0);
            }
            else
            {
                NextButton.GetComponent<ButtonCustomImage>().ActiveSprite(DataManager.isFromTournament ? 2 : 1);
            }
            ReplayButton.gameObject.SetActive(true);

            // The tournament animation needs the current tournament's race info and the owner's
            // horse among the entrants.
            if (DataManager.isFromTournament && DataManager.CurrentTournamentTime != null && DataManager.CurrentTournamentTime.raceInfo != null && DataManager.isOwnerHorseJoinInCurrentTournamentRace)
            {
                ShowTournamentResultAnimation();
            }
        }
        else {
            // The second click requests the scene change first, then clears the shared race data
            // and resets horseSaveIDJoinBattleRace to 0, the value AfterStart and LateStart treat
            // as no saved horse.
            ClickSecondTime();

            gameModel.listRaceData = null;
            gameModel.commentaries = null;
            gameModel.listLapTime = null;
            gameModel.listRaceData = null;
            gameModel.listGoalInfo = null;
            gameModel.listHorse = null;

            DataManager.selectedRace = null;
            DataManager.horseSaveIDJoinBattleRace = 0;
            DataManager.selectedHorse = null;
            if (GameModel.listRaceReward != null)
                GameModel.listRaceReward.Clear();
            if (GameModel.listBossReward != null)
                GameModel.listBossReward.Clear();
        }
    }

    /// <summary>
    /// Puts the bonus panel on the popup camera at the origin, refreshes its layout, and starts the
    /// push notification check.
    /// </summary>
    private void ShowBonusRace() {
        bonusPanel.gameObject.SetActive(true);
        ScriptCameraPopup.Instance.AddToCamera(bonusPanel.gameObject);
        bonusPanel.transform.localPosition = Vector3.zero;
        bonusPanel.RefreshLayoutPosition();
        StartCoroutine(CheckToShowPushNotification());
    }

    /// <summary>
    /// After 0.2 seconds, checks whether the race rewards include a lucky ticket; only then may the
    /// push recommend text be requested.
    /// </summary>
    System.Collections.IEnumerator CheckToShowPushNotification() {
        yield return new WaitForSeconds(0.2f);
        bool isNeedToGetPushRecommendText = false;
        foreach (var afterRaceEntity in GameModel.listRaceReward) {
            if (afterRaceEntity.Type == ItemType.LUCKY_TICKET) {
                isNeedToGetPushRecommendText = true;
                break;
            }
        }
        // Without native push-setting support, the check compares RomVersionWonFirst with the app
        // version. With support, it also requires push to be off and compares RomVersion, so
        // storing the version limits that request to once per app version.
        if (!ModuleHandler.NativeAPI.IsSupportGetPushSetting()) {
            if (isNeedToGetPushRecommendText && !SaveGameSetting.RomVersionWonFirst.Equals(AppConfig.RomVersion)) {
                SaveGameSetting.RomVersion = AppConfig.RomVersion;
                ModuleHandler.API.RecommendText.GetRecommendTextTurnOnPushNotification(null);
            }
        } else {
            if (isNeedToGetPushRecommendText && !ModuleHandler.NativeAPI.IsEnablePushNotification() 
                && !SaveGameSetting.RomVersion.Equals(AppConfig.RomVersion)) {
                SaveGameSetting.RomVersion = AppConfig.RomVersion;
                ModuleHandler.API.RecommendText.GetRecommendTextTurnOnPushNotification(null);
            }
        }
    }

    /// <summary>
    /// With the tutorial complete, pending Invokes are cancelled and the next scene is chosen.
    /// Battle results return to BattleRace, with isToTournament set when tournamentType is above 0;
    /// other results reset the tournament flags and go to Stables.
    /// </summary>
    private void ClickSecondTime(){
        if (TutorialControl.currentState == TutorialPharse.COMPLETE)
        {
            CancelInvoke();
            if (DataManager.isFromBattle)
            {
                AutoFade.LoadLevel("BattleRace");
                if (DataManager.tournamentType > 0)
                {
                    DataManager.isToTournament = true;
                }
                else
                {
                    DataManager.isToTournament = false;
                }
                DataManager.isFromBattle = false;
            }
            else
            {
                DataManager.tournamentType = 0;
                DataManager.isToTournament = false;
                DataManager.isFromTournament = false;
                AutoFade.LoadLevel ("Stables");
            }

            if (DataManager.isFromOfficial)
            {
                DataManager.isFromOfficial = false;
            }
        }
        else
        {
            // During the tutorial, the phase advances to NEXT_TURN_THIRD and the screen always
            // goes to Stables, without cancelling Invokes.
            TutorialControl.Instance.SetTutorialState(TutorialPharse.NEXT_TURN_THIRD);
            AutoFade.LoadLevel ("Stables");
        }
	}

    private void ShowScrollBar(){

        // The tween is reused if present, otherwise added. ResetToBeginning restarts it from alpha
        // 0, so repeated drags fade in again.
        TweenAlpha tweenAlpha = scrollBarPanel.GetComponent<TweenAlpha>();
        if (tweenAlpha == null)
        {
            tweenAlpha = scrollBarPanel.gameObject.AddComponent<TweenAlpha>();
        }
		
        tweenAlpha.delay = 0;
        tweenAlpha.from = 0;
        tweenAlpha.to = 1;
        tweenAlpha.duration = 0.3f;
        tweenAlpha.ResetToBeginning();
        tweenAlpha.enabled = true;
    }

    private void HideScrollBar(){

        TweenAlpha tweenAlpha = scrollBarPanel.GetComponent<TweenAlpha>();
        if (tweenAlpha == null)
        {
            tweenAlpha = scrollBarPanel.gameObject.AddComponent<TweenAlpha>();
        }

        // The fade-out waits half a second after the drag ends before going from 1 to 0 over 0.3
        // seconds.
        tweenAlpha.delay = 0.5f;
        tweenAlpha.from = 1;
        tweenAlpha.to = 0;
        tweenAlpha.duration = 0.3f;
        tweenAlpha.ResetToBeginning();
        tweenAlpha.enabled = true;
    }

    public void OnClickReplay(){
        GameManager.LoadScene(Scene.GamePlay, null);
    }

    private static DelegateHttpCallback asp;

    private void OnGetRecommendTextRaceResult(string errorCode, string errorMessage, DataRow data)
    {
    }

    /// <summary>
    /// Set when the lunch gacha animation plays; it tells the completion step to reset the Xffect
    /// components.
    /// </summary>
    private bool isResetXEffect = false;
    private void CompletedShowBingoSheet()
    {
        isShowingBingoEffect = false;
        if (IsNormalRace())
        {
            // Lunch gacha plays only for a normal race won in first place, with lunch gacha active
            // and an after-race type from 1 to 3.
            if (DataManager.isLuchGacha && gameModel.horsePlayer.goal_rank == 1 && DataManager.gachaLunch.gachaLunchAfterRaceType < 4 && DataManager.gachaLunch.gachaLunchAfterRaceType > 0) {
                StartCoroutine(IE_ShowGachaLunchTimeAnimationAfterRace());
            }
            else
            {
                CompleteShowGachaLunchTimeAnimationAfterRace();
            }
        }
        else
        {
            CompleteShowGachaLunchTimeAnimationAfterRace();
        }
    }

    private System.Collections.IEnumerator IE_ShowGachaLunchTimeAnimationAfterRace() {

        // After 0.25 seconds, type 1 makes the lunch gacha buyable. The text is BEST for type 1,
        // NORMAL for type 2 and MISS for type 3.
        yield return new WaitForSeconds(0.25f);

        if (DataManager.gachaLunch.gachaLunchAfterRaceType == 1)
        {
            DataManager.lunchGachaEntity.can_buy = true;
        }

        string textForGachaLunchAfterRace = TextDefine.TEXT_LUNCH_GACHA_ANIM_OPEN_AFTER_RACE_BEST;
        if (DataManager.gachaLunch.gachaLunchAfterRaceType == 2)
        {
            textForGachaLunchAfterRace = TextDefine.TEXT_LUNCH_GACHA_ANIM_OPEN_AFTER_RACE_NORMAL;
        }
        else if (DataManager.gachaLunch.gachaLunchAfterRaceType == 3)
        {
            textForGachaLunchAfterRace = TextDefine.TEXT_LUNCH_GACHA_ANIM_OPEN_AFTER_RACE_MISS;
        }

        isResetXEffect = true;//when re-draw xeffect, must call reset edit scene
        DrawLunchGachaAnim.Instance.PlayDrawLunchGachaAfterRaceAnim(DataManager.gachaLunch.gachaLunchAfterRaceType, textForGachaLunchAfterRace, CompleteShowGachaLunchTimeAnimationAfterRace, null, null);
    }

    private void CompleteShowGachaLunchTimeAnimationAfterRace()
    {
        if (isResetXEffect) {
            isResetXEffect = false;
            // Each Xffect under the victory animator is reset, since the gacha animation drew
            // effects again.
            var xffects = victoryEffectAnimator.GetComponentsInChildren<Xft.XffectComponent> ();
            foreach (var x in xffects){
                x.ResetEditScene();
            }
        }
        // A fresh GachaLunchEntity replaces the old one, so its after-race type is not reused by a
        // later result.
        DataManager.gachaLunch = new GachaLunchEntity();

        // Normal races request recommend text by horse id; other results also send
        // DataManager.raceID.
        if (IsNormalRace())
        {
            ModuleHandler.API.RecommendText.GetRecommendTextRaceResult(recommendTextRaceResultHorseID, OnGetRecommendTextRaceResult);
        }
        else
        {
            ModuleHandler.API.RecommendText.GetRecommendTextbattleRaceResult(recommendTextRaceResultHorseID, DataManager.raceID, OnGetRecommendTextRaceResult);
        }


        // For non-battle results, the OK button appears 5 seconds after the chain ends.
        if (!DataManager.isFromBattle)
        {
            Invoke("EnableNextButton", 5.0f);
        }
    }
    
    /// <summary>
    /// True only when none of the battle, tournament or official flags is set.
    /// </summary>
    private bool IsNormalRace()
    {
        return !DataManager.isFromBattle && !DataManager.isFromTournament && !DataManager.isFromOfficial;
    }

    /// <summary>
    /// Shows OKButton, not NextButton; it is called by name through Invoke.
    /// </summary>
    public void EnableNextButton(){
        OKButton.gameObject.SetActive(true);
    }

    private void ShowTournamentResultAnimation()
    {
        // Animations play only when tournament_view_end_time is above 0.
        if (DataManager.CurrentTournamentTime.tournament_view_end_time > 0)
        {
            onTournamentRoundMode = DataManager.onChooseTournamentRoundData.DefineRoundType;
            GameObject temp = null;

            // For a win, each round type maps to the animation of the stage reached next.
            // LastQualifier picks semifinal or quarterfinal depending on notHaveQuarterRound, and
            // Final shows the awards with the race's horses.
            if (DataManager.onChooseTournamentRoundData.is_win && DataManager.isOwnerHorseJoinInCurrentTournamentRace)
            {
                switch (onTournamentRoundMode)
                {
                    case TournamentRoundEntity.TOURNAMENT_ROUND_TYPE.Qualifier:
                        {
                            temp = Instantiate(ResourcesManager.Load("Prefabs/BattleRace/BattleRaceTournamentPreliminariesAnimation", true)) as GameObject;
                            temp.transform.parent = animObj;
                            temp.transform.localPosition = Vector3.zero;
                            temp.transform.localScale = Vector3.one;

                            TournamentPreliminariesAnimationManager re = temp.GetComponent<TournamentPreliminariesAnimationManager>();
                            if (re != null)
                            {
                                // Qualifier animations show which qualifier round was passed.
                                re.SetRoundNumber(DataManager.onChooseTournamentRoundData.currentQualifierRoundNumb);
                            }
                        }
                        break;
                    case TournamentRoundEntity.TOURNAMENT_ROUND_TYPE.LastQualifier:
                        {
                            if (DataManager.CurrentTournamentTime.roundEntity.notHaveQuarterRound)
                            {
                                temp = Instantiate(ResourcesManager.Load("Prefabs/BattleRace/BattleRaceTournamentSemifinalistAnimation", true)) as GameObject;
                            }
                            else
                            {
                                temp = Instantiate(ResourcesManager.Load("Prefabs/BattleRace/BattleRaceTournamentQuarterfinalistAnimation", true)) as GameObject;
                            }
                            temp.transform.parent = animObj;
                            temp.transform.localPosition = Vector3.zero;
                            temp.transform.localScale = Vector3.one;
                            break;
                        }
                    case TournamentRoundEntity.TOURNAMENT_ROUND_TYPE.Quarter:
                        {
                            temp = Instantiate(ResourcesManager.Load("Prefabs/BattleRace/BattleRaceTournamentSemifinalistAnimation", true)) as GameObject;
                            temp.transform.parent = animObj;
                            temp.transform.localPosition = Vector3.zero;
                            temp.transform.localScale = Vector3.one;
                            break;
                        }
                    case TournamentRoundEntity.TOURNAMENT_ROUND_TYPE.Semi:
                        {
                            temp = Instantiate(ResourcesManager.Load("Prefabs/BattleRace/BattleRaceTournamentFinalistAnimation", true)) as GameObject;
                            temp.transform.parent = animObj;
                            temp.transform.localPosition = Vector3.zero;
                            temp.transform.localScale = Vector3.one;
                            break;
                        }
                    case TournamentRoundEntity.TOURNAMENT_ROUND_TYPE.Final:
                        {
                            temp = Instantiate(ResourcesManager.Load("Prefabs/BattleRace/BattleRaceTournamentAwardsAnimation", true)) as GameObject;
                            temp.transform.parent = animObj;
                            temp.transform.localPosition = Vector3.zero;
                            temp.transform.localScale = Vector3.one;

                            TournamentAwardsAnimationManager re = temp.GetComponent<TournamentAwardsAnimationManager>();
                            if (re != null)
                            {
                                re.SetListHorseAwardData(gameModel.listHorse.ToArray());
                            }
                            break;
                        }
                }
            }

            // Any loss by the owner's horse shows the lose animation, whatever the round type.
            if (!DataManager.onChooseTournamentRoundData.is_win  && DataManager.isOwnerHorseJoinInCurrentTournamentRace)
            {
                temp = Instantiate(ResourcesManager.Load("Prefabs/BattleRace/BattleRaceTournamentLoseAnimation", true)) as GameObject;
                temp.transform.parent = animObj;
                temp.transform.localPosition = Vector3.zero;
                temp.transform.localScale = Vector3.one;
            }
        }
    }

    public void ShowTournamentRankUpBonus()
    {
        // The tournament bonus shows only when the owner's horse won the final in first place.
        if (DataManager.onChooseTournamentRoundData.is_win && DataManager.isOwnerHorseJoinInCurrentTournamentRace && DataManager.onChooseTournamentRoundData.DefineRoundType == TournamentRoundEntity.TOURNAMENT_ROUND_TYPE.Final
            && DataManager.onChooseTournamentRoundData.rank == 1)
        {
            bonusPanel.ShowTournamentBonus();
        }
    }
}
