/*
 * Drives one row of a tournament result or schedule list, and opens the matching race in the
 * "BeforeRace" scene when clicked. One of the two SetData overloads fills the row from a single
 * race or from a round, and sets `entity` and `raceIDOnShow`. The other public methods read
 * `entity` afterwards, so they must run after SetData. Whether ranks, owner names and replay
 * buttons show depends on whether CacheUserData reports the race as viewed. The click handlers
 * pass the choice to the next scene through static DataManager fields.
 */
using UnityEngine;
using System.Collections.Generic;
using FENVELIX.WelleVik;

public class ScriptTournamentResultItem : MonoBehaviour {

	[SerializeField] private UILabel roundName1;
	[SerializeField] private UISprite roundName2;
	[SerializeField] private Transform roundNameObject;

	[SerializeField] Transform RoundTextObj;
	[SerializeField] UISprite RoundTextSprite;

	[SerializeField] private UILabel date;
	[SerializeField] private UILabel position;
	[SerializeField] private UILabel titlePosition;
	[SerializeField] private UILabel noReplayText;
	[SerializeField] private UILabel ownerName;
	[SerializeField] private UISprite backgroundSprite;

	[SerializeField] GUIButton button1;
	[SerializeField] GUIButton button2;
	[SerializeField] Color textColor1st;
	[SerializeField] Color textColor2nd;
	[SerializeField] Color textColor3rd;
	[SerializeField] Color textColorLost;
	[SerializeField] UILabel semiBranchName;
	[SerializeField] GUIButton viewBtn;

	private const string finalSpriteName = "base_MetalFrame_3";
	private const string sFinalSpriteName = "base_MetalFrame_2";
	private const string normalSpriteName = "base_MetalFrame_1";
	private const string saveLocalDataPath = "TournamentData";
	private const string viewRaceKey = "lastWatchedRace";
	/// <summary>
	/// Set by either SetData overload. Most other methods dereference it, so they assume SetData
	/// has already run.
	/// </summary>
	public TournamentResultItemEntity entity = null;

	private Dictionary<string, object> saveData = new Dictionary<string, object>();

	/// <summary>
	/// Race opened by the click handlers. SetData only writes non-zero ids here, so an earlier
	/// value stays when a later entity has race_id 0. Zero means no race has been chosen.
	/// </summary>
	private int raceIDOnShow;

	const string FinalRoundSpriteName 		= "text_img_final";
	const string SfinalRoundSpriteName 		= "text_img_semifinal";
	const string QuarterRoundSpriteName 	= "text_img_quarterfinals";

	/// <summary>
	/// Both buttons open the same race. EnableViewRace decides which one is visible.
	/// </summary>
	void Start(){
		button1.onClick = OnClickRace;
		button2.onClick = OnClickRace;
	}

	/// <summary>
	/// Prefers raceIDOnShow and falls back to entity.race_id when it is 0. It also stores the whole
	/// entity for the next scene.
	/// </summary>
	private void OnClickRace() {
		DataManager.isFromBattle = true;
		if (raceIDOnShow == 0) {
			DataManager.raceID = this.entity.race_id;
		} else {
			DataManager.raceID = raceIDOnShow;
		}
		DataManager.tournamentType = entity.round_type;
		DataManager.isOwnerHorseJoinInCurrentTournamentRace = entity.owner_joined;
		DataManager.isFromTournament = true;
		DataManager.onChooseTournamentRoundData = entity;
		ScriptLongLoadingManager.Instance.LoadScene("BeforeRace");
	}

	/// <summary>
	/// Sets the same race flags as OnClickRace, but takes selectedRace from the current tournament
	/// time and loads no scene.
	/// </summary>
	private void OnClickSkipRace(){
		DataManager.selectedRace = DataManager.CurrentTournamentTime.raceInfo;
		DataManager.tournamentType = entity.round_type;
		DataManager.isOwnerHorseJoinInCurrentTournamentRace = this.entity.owner_joined;
		DataManager.isFromBattle = true;
		DataManager.isFromTournament = true;
		DataManager.raceID = this.entity.race_id;
	}

	/// <summary>
	/// Shows the owner's horse name plus a suffix; the suffix includes remainHorseJoin when that is
	/// above 0. From layer 2 on, the name is visible only if the owner's first horse was found in a
	/// race of the previous layer and that race was viewed. If no list for the previous layer
	/// exists, the name stays visible. Needs listOwnerHorseSaveJoin to be non-empty.
	/// </summary>
	public void SetOwnerHorseName(string name, int remainHorseJoin)
	{
		if(this.entity != null)
		{
			bool isLayerResultViewed = true;
			if(this.entity.layer_index > 1)
			{
				int prevIndex = -1;
				// Keeps the last list whose layer_index equals this layer minus one. For a layer 3
				// row that is the last layer 2 list.
				for(int i = 0; i < DataManager.CurrentTournamentTime.resultList.Count; i ++)
				{
					if(DataManager.CurrentTournamentTime.resultList[i].layer_index == (this.entity.layer_index - 1))
					{
						prevIndex = i;
					}
				}
				if(prevIndex != -1)
				{
					TournamentResultItemEntity resultItem = DataManager.CurrentTournamentTime.resultList[prevIndex].ListRace.Find(o=> o.listOwnerHorseSaveJoin.Find(o1 => o1.horse_id == this.entity.listOwnerHorseSaveJoin[0].horse_id) != null);
					// If no previous race holds the horse, the name is hidden.
					isLayerResultViewed = (resultItem != null) && AbstractDataSerializable<CacheUserData>.Instance.IsBattleRaceViewed(resultItem.race_id);
				}
			}
			string label = TextDefine.LABEL_HAS_BEEN_RACED;
			if(remainHorseJoin > 0)
			{
				label = string.Format(TextDefine.LABEL_HAS_BEEN_RACED_WITH_REMAIN_HORSE, remainHorseJoin);
			}
			this.ownerName.text = name + label;
			this.ownerName.gameObject.SetActive(isLayerResultViewed);
			// Fixed offsets move the date and rank labels on rows that carry an owner name.
			this.date.transform.localPosition = new Vector3(-37, 10, 0);
			this.position.transform.localPosition = new Vector3(142, 10, 0);
		}
	}

	private void CheckLastRoundViewed()
	{
	}

	/// <summary>
	/// A viewed race shows button1. An unviewed race shows button2 and has its rank texts blanked,
	/// so the result stays hidden until it is watched.
	/// </summary>
	public void EnableViewRace()
	{
		bool isWatchedRace = AbstractDataSerializable<CacheUserData>.Instance.IsBattleRaceViewed(entity.race_id);
		this.button2.SetActive(!isWatchedRace);
		this.button1.SetActive(isWatchedRace);
		if(!isWatchedRace)
		{
			this.position.text = string.Empty;
			this.titlePosition.text = string.Empty;
			this.noReplayText.text = string.Empty;
		}
	}

	/// <summary>
	/// Also gives viewBtn the info-only handler, but only when a race id is known and this row's
	/// layer is the one right after current_layer.
	/// </summary>
	public void RemoveRaceButton()
	{
		noReplayText.text = TextDefine.LABEL_WAITING_RELAY;
		this.noReplayText.gameObject.SetActive(true);
		this.position.text = string.Empty;
		this.titlePosition.text = string.Empty;
		this.button1.SetActive(false);
		this.button2.SetActive(false);
		if (viewBtn != null && raceIDOnShow != 0 && entity.layer_index - 1 == DataManager.CurrentTournamentTime.roundEntity.current_layer) {
			viewBtn.onClick = OnPressScheduleItem;
		}

	}

	public void RemoveResult()
	{
		this.position.text = string.Empty;
		this.titlePosition.text = string.Empty;
		this.noReplayText.text = string.Empty;
		this.button1.SetActive(false);
		this.button2.SetActive(false);
	}

	/// <summary>
	/// Turns both buttons on first; the later steps may turn them off again. The rank text is
	/// BestRankOfHorseJoined followed by "着". The title is the lost label above
	/// WIN_TOURNAMENT_LIMIT, empty for the final, and the pass label otherwise.
	/// </summary>
	public void SetData(TournamentResultItemEntity entity) {
		this.button1.SetActive(true);
		this.button2.SetActive(true);

		this.entity = entity;
		date.text = entity.start_time;
		position.text = entity.BestRankOfHorseJoined + "着";

		if (entity.race_id != 0) {
			raceIDOnShow = entity.race_id;
		}

		// int.Parse throws if the TextDefine value is not an integer.
		int tournamentWinLimit = int.Parse(TextDefine.WIN_TOURNAMENT_LIMIT);

		if(entity.BestRankOfHorseJoined > tournamentWinLimit)
		{
			titlePosition.text = TextDefine.LABEL_RACE_LOST_POSITION;
		} else if(entity.DefineRoundType == TournamentRoundEntity.TOURNAMENT_ROUND_TYPE.Final){
			titlePosition.text = string.Empty;
		}
		else {
			titlePosition.text = TextDefine.LABEL_RACE_PASS_POSITION;
		}

		bool isHorseRacedNonReplay = AbstractDataSerializable<CacheUserData>.Instance.IsBattleRaceViewed(entity.race_id);
		// SetOwnerHorseName, called afterwards, can change this visibility again.
		ownerName.gameObject.SetActive(entity.owner_joined && isHorseRacedNonReplay);

		// Without a race id, or while the countdown is still running, there is no replay button.
		// Otherwise EnableViewRace picks one of the two.
		if (entity.race_id == 0 || entity.start_countdown > 0) {
			this.button1.SetActive(false);
			this.button2.SetActive(false);
		} else{
			EnableViewRace();
		}

		// A rank of 0 blanks both texts. Otherwise the colour follows BestRankOfHorseJoined: 1, 2
		// and 3 get their own colours and anything higher gets the lost colour.
		if (entity.rank == 0) {
			position.text = string.Empty;
			titlePosition.text = string.Empty;
		} else if (entity.BestRankOfHorseJoined == 1)
		{
			position.color 			= textColor1st;
			titlePosition.color 	= textColor1st;
		}
		else if (entity.BestRankOfHorseJoined == 2)
		{
			position.color 			= textColor2nd;
			titlePosition.color 	= textColor2nd;
		}
		else if (entity.BestRankOfHorseJoined == 3)
		{
			position.color 			= textColor3rd;
			titlePosition.color 	= textColor3rd;
		}
		else
		{
			position.color 			= textColorLost;
			titlePosition.color 	= textColorLost;
		}

		// Quarter and Other share the normal frame.
		if (entity.RoundType == TournamentResultListEntity.ROUNDTYPE.Final)
		{
			backgroundSprite.spriteName = finalSpriteName;
		}
		else if(entity.RoundType == TournamentResultListEntity.ROUNDTYPE.Semi)
		{
			backgroundSprite.spriteName = sFinalSpriteName;
		}
		else if(entity.RoundType == TournamentResultListEntity.ROUNDTYPE.Quarter)
		{
			backgroundSprite.spriteName = normalSpriteName;
		}
		else
		{
			backgroundSprite.spriteName = normalSpriteName;
		}

		SetRoundTitle (entity);
	}

	/// <summary>
	/// Marks the row as lost only once the race has been viewed, so an unwatched result stays
	/// hidden.
	/// </summary>
	public void SetLostRound(){
		bool isHorseRaced = AbstractDataSerializable<CacheUserData>.Instance.IsBattleRaceViewed(entity.race_id);
		if (isHorseRaced) {
			position.color 			= textColorLost;
			titlePosition.color 	= textColorLost;
			titlePosition.text		= TextDefine.LABEL_RACE_LOST_POSITION;
		}
	}

	/// <summary>
	/// Writes the title into the rank label in first-place colour, and only for a viewed race.
	/// </summary>
	public void SetPositionTitle(string title){
		bool isHorseRaced = AbstractDataSerializable<CacheUserData>.Instance.IsBattleRaceViewed(entity.race_id);
		if (isHorseRaced){
			position.color 			= textColor1st;
			position.text		= title;
		}
	}

	/// <summary>
	/// raceIDOnShow takes the first race of the round. For a semifinal, the last race the owner
	/// joined replaces it. In schedule mode with current_layer 2, a layer 3 row gets the info-only
	/// handler, rows for layers 1 and 2 open the race, and layer 4 and later get no handler.
	/// </summary>
	public void SetData(TournamentResultListEntity entity, bool isSchedule = false)
	{
		this.entity = entity;
		this.date.text = entity.start_time;
		this.position.text = string.Empty;
		this.button1.SetActive(false);
		this.button2.SetActive(false);
		if((entity.ListRace != null) &&(entity.ListRace.Count>0))
		{
			raceIDOnShow = entity.ListRace[0].race_id;
		}
	
		if (entity.RoundType == TournamentResultListEntity.ROUNDTYPE.Final)
		{
			backgroundSprite.spriteName = finalSpriteName;
		}
		else if(entity.RoundType == TournamentResultListEntity.ROUNDTYPE.Semi)
		{
			backgroundSprite.spriteName = sFinalSpriteName;

			if((entity.ListRace != null))
			{
				foreach(var item in entity.ListRace)
				{
					if(item.owner_joined)
					{
						raceIDOnShow = item.race_id;
					}
				}
			}
		}
		else
		{
			backgroundSprite.spriteName = normalSpriteName;
		}

		SetRoundTitle (entity);

		if(isSchedule && viewBtn != null && raceIDOnShow != 0)
		{
			if(entity.layer_index - 1 == DataManager.CurrentTournamentTime.roundEntity.current_layer)
			{
				this.viewBtn.onClick = OnPressScheduleItem;
			}
			else if(entity.layer_index <= DataManager.CurrentTournamentTime.roundEntity.current_layer)
			{
				this.viewBtn.onClick = OnClickRace;
			}
		}
	}

	/// <summary>
	/// Uses separate ifs rather than an else chain, so all four checks run. semiBranchName is
	/// cleared but never hidden here. Only a semifinal fills it, with sub_race_name. For Other
	/// rounds, layer_index 2 gives the text "第2回戦".
	/// </summary>
	public void SetRoundTitle(TournamentResultItemEntity data){
		semiBranchName.text = string.Empty;

		if (data.RoundType == TournamentResultListEntity.ROUNDTYPE.Final) {
			RoundTextObj.gameObject.SetActive(false);
			roundName2.spriteName = FinalRoundSpriteName;
		}

		if (data.RoundType == TournamentResultListEntity.ROUNDTYPE.Semi) {
			RoundTextObj.gameObject.SetActive(false);
			roundName2.spriteName = SfinalRoundSpriteName;

			semiBranchName.text = data.sub_race_name;
			semiBranchName.gameObject.SetActive(true);
		}

		if (data.RoundType == TournamentResultListEntity.ROUNDTYPE.Quarter) {
			RoundTextObj.gameObject.SetActive(false);
			roundName2.spriteName = QuarterRoundSpriteName;
		}

		if (data.RoundType == TournamentResultListEntity.ROUNDTYPE.Other) {
			RoundTextSprite.spriteName = " ";
			RoundTextObj.gameObject.SetActive(true);
			roundName1.text = "第" + data.layer_index + "回戦";
		}
	}

	/// <summary>
	/// Same round mapping as the other overload, but it leaves semiBranchName untouched.
	/// </summary>
	public void SetRoundTitle(TournamentResultListEntity data){
		if (data.RoundType == TournamentResultListEntity.ROUNDTYPE.Final) {
			RoundTextObj.gameObject.SetActive(false);
			roundName2.spriteName = FinalRoundSpriteName;
		}
		else if (data.RoundType == TournamentResultListEntity.ROUNDTYPE.Semi) {
			RoundTextObj.gameObject.SetActive(false);
			roundName2.spriteName = SfinalRoundSpriteName;
		}
		else if (data.RoundType == TournamentResultListEntity.ROUNDTYPE.Quarter) {
			RoundTextObj.gameObject.SetActive(false);
			roundName2.spriteName = QuarterRoundSpriteName;
		}
		else if (data.RoundType == TournamentResultListEntity.ROUNDTYPE.Other) {
			RoundTextSprite.spriteName = " ";
			RoundTextObj.gameObject.SetActive(true);
			roundName1.text = "第" + data.layer_index + "回戦";
		}
	}

	/// <summary>
	/// Differs from OnClickRace in three ways: it sets the info-only flag, always uses
	/// raceIDOnShow, and leaves onChooseTournamentRoundData unchanged.
	/// </summary>
	private void OnPressScheduleItem()
	{
		DataManager.isOnlyShowBeforeRaceTournamentInfo = true;
		DataManager.isFromBattle = true;
		DataManager.raceID = raceIDOnShow;
		DataManager.tournamentType = entity.round_type;
        DataManager.isOwnerHorseJoinInCurrentTournamentRace = entity.owner_joined;
        DataManager.isFromTournament = true;
		ScriptLongLoadingManager.Instance.LoadScene("BeforeRace");
	}

}
