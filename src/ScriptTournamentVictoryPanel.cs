/*
 * Shows the end-of-tournament panel with three tabs: the top horses, the full final-round field,
 * and tournament info with result rows. Each time the panel is enabled it opens the info tab, then
 * rebuilds that tab and the winner list from DataManager.CurrentTournamentTime. The full field is
 * fetched from the server and cached per tournament id, so repeat visits skip the request. Every
 * tab switch repositions the tables and re-anchors the background through a coroutine. horses,
 * horseList and GenHorseSave are inherited from TournamentMultiHorse.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class ScriptTournamentVictoryPanel : TournamentMultiHorse
{
	[SerializeField] private GameObject horseSaveInfoItemVictoryObj;
	[SerializeField] private ScriptListRaceResultManager listHorseFull;
	[SerializeField] private HorseObject horseModel;
	[SerializeField] private UIScrollView mainScrollview;
	[SerializeField] private Transform HorseItemPrefab;
	[SerializeField] private Transform RoundItemPrefab;
	[SerializeField] private UIGrid gridHorseWin;
	[SerializeField] private UIGrid gridRound;

	[SerializeField] private GUIButton SwitchHorseInfoButton;

	[SerializeField] private GUIButton ViewFinalRaceButton;

	[SerializeField] private GUIButton winPanelButton;
	[SerializeField] private GUIButton fullPanelButton;
	[SerializeField] private GUIButton infoPanelButton;
	[SerializeField] private GUIButton bonusButton;

	[SerializeField] private Transform panelHorseWin;
	[SerializeField] private Transform panelHorseFull;
	[SerializeField] private Transform panelInfo;
	[SerializeField] private Transform blackBackground;

	[SerializeField] private Transform targetAnchorWin;
	[SerializeField] private Transform targetAnchorFull;
	[SerializeField] private Transform targetAnchorInfo;
	[SerializeField] private UISprite resizeBackground;

	[SerializeField] private UITable tableWin;
	[SerializeField] private UITable tableFull;
	[SerializeField] private UITable tableInfo;
	[SerializeField] private Transform rankObjectGroup;

	/// <summary>
	/// Static, so all instances share them. AfterEnable refreshes both on every enable.
	/// </summary>
	private static int tournamentID;
	private static int tournamentLevel;
	private List<HorseResultData> ListHorseFull;
	/// <summary>
	/// Id whose full list was last loaded. OnClickFull skips the server request when it equals
	/// tournamentID.
	/// </summary>
	private int tournamentCache;

	protected override void Start() 
	{
		base.Start ();
		winPanelButton.onClick	= OnClickWin;
		fullPanelButton.onClick	= OnClickFull;
		infoPanelButton.onClick	= OnClickInfo;
		ViewFinalRaceButton.onClick = OnClickFinalRace;
	}

	/// <summary>
	/// The id and level must be read before OnClickFull can run. SetListHorseWin needs a non-empty
	/// battle horse list.
	/// </summary>
	void AfterEnable(){
		tournamentID = ScriptTournamentRegistrationManager.Intance.tournamentID;
		tournamentLevel = ScriptTournamentRegistrationManager.Intance.tournamentLevel;
		SetupInfoPanel(DataManager.CurrentTournamentTime);
		SetListHorseWin(DataManager.CurrentTournamentTime.roundEntity.result.listBattleHorse);
		bonusButton.onClick = ScriptTournamentRegistrationManager.Intance.OnClickBonusButton;
	}

	private void SwitchAnchor(Transform target)
	{
		StartCoroutine(RefreshAnchors(target));
	}

	/// <summary>
	/// OnClickInfo runs before AfterEnable rebuilds the data. SetupInfoPanel then sets the switch
	/// button's visibility again, based on the registered horses.
	/// </summary>
	void OnEnable()
	{
		OnClickInfo();
		foreach (Transform child in gridHorseWin.transform)
		{
			child.GetComponent<HorseSaveInfoItem>().SwitchInfoByPage(0);
		}
		mainScrollview.ResetPosition();
		blackBackground.gameObject.SetActive(true);
		SwitchHorseInfoButton.SetEnable(true);
		ScriptTournamentRegistrationManager.LastScreen = ScriptTournamentRegistrationManager.ScreenName.FINAL;

		AfterEnable();
	}

	void OnDisable()
	{
		blackBackground.gameObject.SetActive(false);
	}

	/// <summary>
	/// Waits briefly and then a frame so layout can settle, and repositions all three tables. After
	/// two more frames it anchors the background's bottom edge to the target, so the background
	/// follows the tables' updated positions.
	/// </summary>
	IEnumerator RefreshAnchors(Transform target)
	{
		yield return new WaitForSeconds(0.01f);
		yield return new WaitForEndOfFrame();

		tableWin.Reposition();
		tableFull.Reposition();
		tableInfo.Reposition();

		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		resizeBackground.bottomAnchor.target = target;
		resizeBackground.ResetAndUpdateAnchors();
	}

	void Update()
	{
	}

	/////////////////////////////////////////////////////////////////////////////

	#region HORSESAVEINFOITEM

	public void SwitchWinHorseInfo()
	{
		// Toggles the saved info on the items of each panel that is currently active.
		if (panelHorseWin.gameObject.activeSelf)
		{
			foreach (Transform child in gridHorseWin.transform)
			{
				child.GetComponent<HorseSaveInfoItem>().SwitchHorseSaveInfo();
			}
		}
		if (panelInfo.gameObject.activeSelf)
		{
			foreach (var horseinfo in horses)
			{
				horseinfo.SwitchHorseSaveInfo();
			}
		}
	}

	/// <summary>
	/// The 3D model shows the first horse, so an empty list throws. At most three winner items are
	/// created, after the old ones are destroyed.
	/// </summary>
	private void SetListHorseWin(List<HorseEntity> list)
	{
		this.horseModel.UpdateSkin(list[0]);
		this.horseModel.UpdateJockey(list[0]);
		Utils.DestroyAllChilren(gridHorseWin.transform);

		for (int i = 0; i < list.Count && i < 3; i++)
		{
			Transform temp = Instantiate(HorseItemPrefab);
			temp.SetParent(gridHorseWin.transform);
			temp.localScale = Vector3.one;
			HorseSaveInfoItem item = temp.GetComponent<HorseSaveInfoItem>();
			item.SetHorseSaveData(list[i]);
			item.SetPressForShowHorseSaveInfo(true);
		}
		gridHorseWin.Reposition();
	}

	#endregion

	/////////////////////////////////////////////////////////////////////////////

	#region PANEL CONTROLS

	private void SetupInfoPanel(TournamentTimeEntity entity)
	{
		#region INIT INFO
		bool flagHorseListActivated = false;

		if (entity.registeredHorses.Count > 0)
		{
			flagHorseListActivated = true;
			horseList.gameObject.SetActive(true);
			GenHorseSave(entity.registeredHorses);
			SwitchHorseInfoButton.SetActive(true);
		}
		else
		{
			flagHorseListActivated = false;
			horseList.gameObject.SetActive(false);
			SwitchHorseInfoButton.SetActive(false);
			Utils.DestroyAllChilren(horseList);
		}

		// Hands the main scroll view to each horse item, so dragging an item scrolls the whole
		// panel.
		if (horseList.transform.childCount > 0)
		{
			foreach (Transform child in horseList.transform)
			{
				if (child.GetComponent<UIDragScrollView>() != null)
				{
					child.GetComponent<UIDragScrollView>().scrollView = mainScrollview;
				}
			}
		}
		horseSaveInfoItemVictoryObj.SetActive(flagHorseListActivated);
		#endregion

		#region INIT RESULT

		Utils.DestroyAllChilren(gridRound.transform);



		List<TournamentResultListEntity> rounddatalist = entity.resultList;
		// Row names count down from ListSchedule.Count + 10000. With 5 schedules the rows become
		// Race10005, Race10004 and so on. Alphabetic sorting then lists later-created rows first.
		// The offset keeps names the same length, so string order matches number order.
		int count = entity.ListSchedule.Count + 10000;

		foreach (var item in rounddatalist) {

			if (item.ListRace != null)
			{

				for (int i = 0; i < item.ListRace.Count; i ++)
				{
					Transform temp = Instantiate(RoundItemPrefab);
					temp.SetParent(gridRound.transform);
					temp.localScale = Vector3.one;
					ScriptTournamentResultItem roundItem = temp.GetComponent<ScriptTournamentResultItem>();
					// The owner name and lost/winner overrides below rely on SetData having filled
					// the row first.
					roundItem.SetData(item.ListRace[i]);

					if (item.ListRace[i].owner_joined)
					{
						if (item.ListRace[i].listOwnerHorseSaveJoin.Count > 0)
						{
							// With three joined horses, the first name is shown with a remaining
							// count of 2.
							int remainHorseJoin = item.ListRace[i].listOwnerHorseSaveJoin.Count - 1;
							roundItem.SetOwnerHorseName(item.ListRace[i].listOwnerHorseSaveJoin[0].name, remainHorseJoin);
						}
					}

					int tournamentWinLimit = int.Parse(TextDefine.WIN_TOURNAMENT_LIMIT);

					// Applies only to the last layer the owner reached. Outside the final that
					// means elimination. In the final, a rank above the limit is a loss and rank 1
					// gets the winner title.
					if(item.ListRace[i].layer_index == entity.roundEntity.last_layer && item.ListRace[i].owner_joined)
					{
						if(item.ListRace[i].RoundType != TournamentResultListEntity.ROUNDTYPE.Final)
						{
							roundItem.SetLostRound();
						}
						else
						{
							if(item.ListRace[i].BestRankOfHorseJoined > tournamentWinLimit)
							{
								roundItem.SetLostRound();
							}
							if(item.ListRace[i].BestRankOfHorseJoined == 1)
							{
								roundItem.SetPositionTitle(TextDefine.LABEL_RACE_WINNER_POSITION);
							}
						}
					}

					temp.name = "Race" + (count--);
				}
			}
		}

		gridRound.sorting = UIGrid.Sorting.Alphabetic;
		gridRound.Reposition();

		#endregion
	}

	/// <summary>
	/// Without a registered horse, Other and Quarter rows are hidden. With one, rows other than
	/// Semi or Final are hidden unless the owner joined.
	/// </summary>
	private bool HasShowResultItem(TournamentResultItemEntity raceItem, bool hasRegisterHorse)
	{
		if( !hasRegisterHorse)
		{
			if(raceItem.RoundType == TournamentResultListEntity.ROUNDTYPE.Other ||
			   raceItem.RoundType == TournamentResultListEntity.ROUNDTYPE.Quarter)
			{
				return false;
			}
		}
		else
		{
			if(raceItem.RoundType != TournamentResultListEntity.ROUNDTYPE.Semi &&
			   raceItem.RoundType != TournamentResultListEntity.ROUNDTYPE.Final &&
			   !raceItem.owner_joined)
			{
				return false;
			}
		}

		return true;
	}

	private void OnClickFinalRace()
	{

		// The final race is taken to be the last entry of ListSchedule. An empty list throws here.
		DataManager.raceID = DataManager.CurrentTournamentTime.ListSchedule [DataManager.CurrentTournamentTime.ListSchedule.Count - 1].race_id;
		DataManager.isFromBattle = true;
		DataManager.isFromTournament = true;
		DataManager.tournamentType = DataManager.CurrentTournamentTime.ListSchedule[
			DataManager.CurrentTournamentTime.ListSchedule.Count - 1].round_type;
		DataManager.isOwnerHorseJoinInCurrentTournamentRace =
			DataManager.CurrentTournamentTime.ListSchedule [DataManager.CurrentTournamentTime.ListSchedule.Count - 1].owner_joined;

		DataManager.onChooseTournamentRoundData = DataManager.CurrentTournamentTime.ListSchedule [DataManager.CurrentTournamentTime.ListSchedule.Count - 1];

		ScriptLongLoadingManager.Instance.LoadScene("BeforeRace");
	}

	private void OnClickWin()
	{
		panelHorseWin.gameObject.SetActive(true);
		panelHorseFull.gameObject.SetActive(false);
		panelInfo.gameObject.SetActive(false);
		tableWin.Reposition();
		SwitchAnchor(targetAnchorWin);
		SwitchHorseInfoButton.SetEnable(true);
		SwitchHorseInfoButton.SetActive(true);
	}

	/// <summary>
	/// Uses the cached list when it belongs to this tournament. Otherwise it requests the list, and
	/// the callback switches to the tab.
	/// </summary>
	public void OnClickFull()
	{
		if(tournamentCache == tournamentID){
			panelHorseWin.gameObject.SetActive(false);
			panelHorseFull.gameObject.SetActive(true);
			panelInfo.gameObject.SetActive(false);
			tableFull.Reposition();
			SwitchHorseInfoButton.SetActive(false);
			SwitchAnchor(targetAnchorFull);
		}else{
			ModuleHandler.API.BattleRace.GetTournamentFinalRoundHorseList(tournamentID, tournamentLevel, OnGetFullFinalListCallback);
		}
	}

	private void OnClickInfo()
	{
		horseModel.PlayAnimation("run_quick_hand_high");
		panelHorseWin.gameObject.SetActive(false);
		panelHorseFull.gameObject.SetActive(false);
		panelInfo.gameObject.SetActive(true);
		tableInfo.Reposition();
		SwitchAnchor(targetAnchorInfo);
		SwitchHorseInfoButton.SetActive(horseList.gameObject.activeSelf);
	}
	#endregion

	/////////////////////////////////////////////////////////////////////////////

	private void OnGetFullFinalListCallback(string code, string msg, List<HorseResultData> list)
	{
		// An empty or null code means success. On any other code the panel stays as it was.
		if (string.IsNullOrEmpty(code))
		{
			listHorseFull.PopulateRaceResultNoHiding(list);
			ListHorseFull = list;
			tournamentCache = tournamentID;
			panelHorseWin.gameObject.SetActive(false);
			panelHorseFull.gameObject.SetActive(true);
			panelInfo.gameObject.SetActive(false);
			SwitchAnchor(targetAnchorFull);
			SwitchHorseInfoButton.SetActive(false);

			// If the logged-in user's horse finished first, the rank group moves down 55 units.
			bool isWinner = false;
			foreach (var item in list) {
				if (item.goal_rank == 1 && item.user_id == DataManager.loginUserInfo.id){
					isWinner = true;
				}
			}
			if (isWinner) {
				rankObjectGroup.localPosition = new Vector3(0,-55,0);
			}else{
				rankObjectGroup.localPosition = Vector3.zero;
			}
		}
	}
}
