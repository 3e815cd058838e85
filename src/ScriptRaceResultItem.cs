/*
 * One row of the race result list, filled either from a HorseResultData or from a GoalEntity
 * matched by gate number against GameModel.listHorse. Each fill sets name, gate colour, times,
 * weight, age, sex and goal rank, then layers on markers. In battle races these are friend or
 * other owner; then come the boss rival and finally the logged-in player's own horse. The player's
 * settings are applied last, so they override the others. The stored horseData lets ShowUserName
 * add owner details later and lets a press open that horse's detail scene.
 */
using System;
using UnityEngine;
using System.Linq;

public class ScriptRaceResultItem : GUIButton
{
    private const string ICON_PLAYER = "icon_You";
    private const string ICON_REAL_HORSE = "icon_Rival";
    private const string ICON_FRIEND = "icon_Friend";
    private const string MINE_SPRITE_NAME = "icon_Mine";
    private const string FRIEND_SPRITE_NAME = "icon_FriendOwner";
    private const string OTHER_SPRITE_NAME = "icon_OtherOwner";
    /// <summary>
    /// These formats wrap an owner name in colour markup. The owner format replaces the friend or
    /// other format when the row belongs to the logged-in user.
    /// </summary>
    private const string OWNER_NAME_COLOR = "[c][0D4FBD]{0}[/c]";
    private const string FRIEND_NAME_COLOR = "[c][077B7C]{0}[/c]";
    private const string ACTIVE_USER_NAME_COLOR = "[c][42250F]{0}[/c]";

    public UISprite background;

    /// <summary>
    /// Both SetResultItemData overloads set this from goal_rank, and the list sorts its rows by it.
    /// </summary>
    public int resultPosition;

    [SerializeField]
    private UISprite marker;

    [SerializeField]
    private UILabel popularityRank;
        
	[SerializeField]
	private UILabel lblName;
	
	[SerializeField]
	private UILabel record; 

	[SerializeField]
	private UILabel gate; 

	[SerializeField]
	private UISprite helmetIcon;

	[SerializeField]
	private UILabel totalTime;

	[SerializeField]
	private UISprite emo;

	[SerializeField]
	private UILabel age;

	[SerializeField]
	private UILabel goalRank;

	[SerializeField]
	private UILabel weight;

	[SerializeField]
	private UISprite[] changeBgColorArr;

    [SerializeField]
    private GameObject firstRankBattleRace;

    [SerializeField]
    private UILabel lblHorseNameInBattleRace;

    [SerializeField]
    private UISprite userKindSprite;

    /// <summary>
    /// ラベル 表示切替 オーナー名
    /// </summary>
    [SerializeField]
    private UILabel lblOwnerName;


    private HorseResultData horseData;

    /// <summary>
    /// Read once when the component is created. The GoalEntity overload looks up horses in its
    /// listHorse.
    /// </summary>
    private GameModel gameModel = GameModel.Instance;

	public void SetResultItemData(HorseResultData data,int totalHorse)
	{
		horseData = data;
		record.text = data.prev_goal_sa;
        gate.text = data.gate_no.ToString();
		// Helmet colour depends on both gate number and field size, so totalHorse must be the
		// number of horses in the race.
		helmetIcon.color = Utils.GetColorByGate(data.gate_no,totalHorse);
		lblName.text = data.name;
        lblHorseNameInBattleRace.text = data.name;
        // In battle races the name appears on the battle label and the plain name label is hidden;
        // otherwise it is the reverse.
        lblHorseNameInBattleRace.gameObject.SetActive(DataManager.isFromBattle);
        lblName.gameObject.SetActive(!DataManager.isFromBattle);
        popularityRank.text = data.popularity_rank.ToString();
		resultPosition = data.goal_rank;

		int sex = Utils.GetMoodByCondition(2);
		emo.spriteName = "" + Utils.SetEmoByFaceIndex(data.face);
		emo.MakePixelPerfect();
		totalTime.text = data.goal_time;
		weight.text = (data.handicap + "kg");
		string sexAge = "";
		string labelGender = "";
		// sex 1 gives the female label and one age colour, and sex 2 gives the male label and
		// another. Any other value leaves both strings empty.
		if (data.sex == 1)
		{
			sexAge = "[c][E14567]" +  data.age + "[-][/c]";
			labelGender = "" + TextDefine.LABEL_FEMALE;
		}
		if (data.sex == 2)
		{
			sexAge = "[c][2D95EE]" +  data.age + "[-][/c]";
			labelGender = "" + TextDefine.LABEL_MALE;
		}

		// An age of 0 shows only the gender label, with no number.
		if (data.age != 0)
		{
			age.text = labelGender + sexAge;
		}
		else
		{
			age.text = labelGender;
		}

		transform.name = "item" + data.goal_rank.ToString();
		goalRank.text = data.goal_rank.ToString();

		if (data.goal_rank == 1 && DataManager.isFromBattle)
		{
			firstRankBattleRace.SetActive(true);
		}

        //Ownerの設定
        if (DataManager.isFromBattle && !String.IsNullOrEmpty(data.user_name))
        {
            userKindSprite.gameObject.SetActive(true);
            // Friends get the friend marker, a tinted background and the friend owner icon.
            // Everyone else gets the other-owner icon.
            if (data.is_friend)
            {
                marker.gameObject.SetActive(true);
                marker.spriteName = ICON_FRIEND;
                background.color = new Color(213 / 255f, 233 / 255f, 209 / 255f);
                userKindSprite.spriteName = FRIEND_SPRITE_NAME;
                lblOwnerName.text = string.Format(FRIEND_NAME_COLOR, data.user_name);
            }
            else
            {
                userKindSprite.spriteName = OTHER_SPRITE_NAME;
                lblOwnerName.text = string.Format(ACTIVE_USER_NAME_COLOR, data.user_name); ;
            }
            // This check runs after the friend test, so in this branch the logged-in user's own
            // name always takes the owner colour.
            if (data.user_id == DataManager.loginUserInfo.id)
            {
                lblOwnerName.text = string.Format(OWNER_NAME_COLOR, data.user_name);
            }
        }
		


		if (data.boss == 1)
		{
			marker.spriteName = ICON_REAL_HORSE;
			marker.gameObject.SetActive(true);
			changeBgColorArr[1].gameObject.SetActive(true);
		}

		// This check runs after the boss check, so on the player's own row the marker ends up as
		// the player icon. The row is also re-activated.
		if (data.user_id == DataManager.loginUserInfo.id)
		{
			changeBgColorArr[0].gameObject.SetActive(true);
			marker.spriteName = ICON_PLAYER;
			marker.gameObject.SetActive(true);
            userKindSprite.spriteName = MINE_SPRITE_NAME;
			gameObject.SetActive(true);
			string lColor;
			// Without age data for the selected horse, the age text is rebuilt from the row data.
			// Otherwise the year and sex of DataManager.selectedHorse are used.
			if (DataManager.selectedHorse == null || DataManager.selectedHorse.ageEntities == null)
			{
				lColor = "[c][E14567]" +  data.age + "[-][/c]";
				if (data.sex == 2)
				{
					lColor = "[c][2D95EE]" +  data.age + "[-][/c]";
				}
				if (data != null)
				{
					age.text = labelGender + lColor;
				}
			}else
			{
				lColor = "[c][E14567]" + DataManager.selectedHorse.ageEntities.year + "[-][/c]";
				if (DataManager.selectedHorse.sex == 2)
				{
					lColor = "[c][2D95EE]" + DataManager.selectedHorse.ageEntities.year + "[-][/c]";
				}
				
				if (DataManager.selectedHorse != null)
				{
					age.text = labelGender + lColor;
				}
			}
			
		}
	}


    public void ShowUserName(bool value)
    {
        // Applies owner details whenever the horse has a user name, without checking
        // DataManager.isFromBattle. It also swaps the plain name label for the battle name label.
        if (horseData != null && !String.IsNullOrEmpty(horseData.user_name))
        {
            lblHorseNameInBattleRace.text = horseData.name;
            userKindSprite.gameObject.SetActive(true);
            lblHorseNameInBattleRace.gameObject.SetActive(true);
            lblName.gameObject.SetActive(false);
            if (horseData.is_friend)
            {
                lblOwnerName.text = string.Format(FRIEND_NAME_COLOR, horseData.user_name);
                marker.gameObject.SetActive(true);
                marker.spriteName = ICON_FRIEND;
                background.color = new Color(213 / 255f, 233 / 255f, 209 / 255f);
                userKindSprite.spriteName = FRIEND_SPRITE_NAME;
            }
            else
            {
                userKindSprite.spriteName = OTHER_SPRITE_NAME;
                lblOwnerName.text = string.Format(ACTIVE_USER_NAME_COLOR, horseData.user_name);
            }
            if (horseData.user_id == DataManager.loginUserInfo.id)
            {
                lblOwnerName.text = string.Format(OWNER_NAME_COLOR, horseData.user_name);
            }
        }
    }

    public void SetResultItemData(GoalEntity data)
	{
		record.text = data.prev_goal_sa;
		gate.text = data.gate_no.ToString();
		helmetIcon.color = Utils.GetColorByGate(data.gate_no,gameModel.listHorse.Count);
		// If no horse has this gate number, only record, gate and helmet are set and horseData
		// keeps its earlier value. If several horses match, the last one wins.
		for (int i = 0; i < gameModel.listHorse.Count; i++)
		{
			if (gameModel.listHorse[i].gate_no == data.gate_no)
			{ 
				horseData = gameModel.listHorse[i];
				lblName.text = gameModel.listHorse[i].name;
                lblHorseNameInBattleRace.text = gameModel.listHorse[i].name;
                lblHorseNameInBattleRace.gameObject.SetActive(DataManager.isFromBattle);
                lblName.gameObject.SetActive(!DataManager.isFromBattle);
                popularityRank.text = gameModel.listHorse[i].popularity_rank.ToString();
				resultPosition = gameModel.listHorse[i].goal_rank;

				emo.spriteName = "" + Utils.SetEmoByFaceIndex(gameModel.listHorse[i].face);
				emo.MakePixelPerfect();
				totalTime.text = gameModel.listHorse[i].goal_time;
				weight.text = (gameModel.listHorse[i].handicap + "kg");
				string sexAge = "";
				string labelGender = "";
				if (gameModel.listHorse[i].sex == 1)
				{
					sexAge = "[c][E14567]" +  gameModel.listHorse[i].age + "[-][/c]";
					labelGender = "" + TextDefine.LABEL_FEMALE;
				}
				if (gameModel.listHorse[i].sex == 2)
				{
					sexAge = "[c][2D95EE]" +  gameModel.listHorse[i].age + "[-][/c]";
					labelGender = "" + TextDefine.LABEL_MALE;
				}

				if (gameModel.listHorse[i].age != 0)
				{
					age.text = labelGender + sexAge;
				}else
				{
					age.text = labelGender;
				}

				//Ownerの設定
				if (DataManager.isFromBattle && !String.IsNullOrEmpty(gameModel.listHorse[i].user_name))
				{
					userKindSprite.gameObject.SetActive(true);
					if (gameModel.listHorse[i].is_friend)
					{
						lblOwnerName.text = string.Format(FRIEND_NAME_COLOR, gameModel.listHorse[i].user_name);
						marker.gameObject.SetActive(true);
						marker.spriteName = ICON_FRIEND;
						background.color = new Color(213 / 255f, 233 / 255f, 209 / 255f);
						userKindSprite.spriteName = FRIEND_SPRITE_NAME;
					}
					else
					{
						userKindSprite.spriteName = OTHER_SPRITE_NAME;
						lblOwnerName.text = string.Format(ACTIVE_USER_NAME_COLOR, gameModel.listHorse[i].user_name);
					}
					if (gameModel.listHorse[i].user_id == DataManager.loginUserInfo.id)
					{
						lblOwnerName.text = string.Format(OWNER_NAME_COLOR, gameModel.listHorse[i].user_name);
					}
				}


				int tempRank = gameModel.listHorse[i].goal_rank;
				transform.name = "item" + tempRank;
				goalRank.text = gameModel.listHorse[i].goal_rank.ToString();

				if (tempRank == 1 && DataManager.isFromBattle)
				{
					firstRankBattleRace.SetActive(true);
				}


				if (gameModel.listHorse[i].boss == 1)
				{
					marker.spriteName = ICON_REAL_HORSE;
					marker.gameObject.SetActive(true);
					changeBgColorArr[1].gameObject.SetActive(true);
				}
				
				if (gameModel.listHorse[i].user_id == DataManager.loginUserInfo.id)
				{
					changeBgColorArr[0].gameObject.SetActive(true);
					// The matched horse's three-furlong value is copied onto
					// GameModel.horsePlayer.
					gameModel.horsePlayer.print_3furlong = gameModel.listHorse[i].print_3furlong;
					marker.spriteName = ICON_PLAYER;
					userKindSprite.spriteName = MINE_SPRITE_NAME;
					marker.gameObject.SetActive(true);
					gameObject.SetActive(true);
					if (DataManager.selectedHorse != null && DataManager.selectedHorse.ageEntities != null)
					{
						string lColor = "[c][E14567]" + DataManager.selectedHorse.ageEntities.year + "[-][/c]";
						if (gameModel.listHorse[i].sex == 2)
						{
							lColor = "[c][2D95EE]" + DataManager.selectedHorse.ageEntities.year + "[-][/c]";
						}
						
						if (DataManager.selectedHorse != null && DataManager.selectedHorse.ageEntities != null)
						{
							age.text = labelGender + lColor;
						}
					}

				}
			}
		}


	}
	
	public override void OnButtonPress()
	{
		base.OnButtonPress();
		
        if (horseData != null)
		{
           // && binds tighter than ||. So the detail scene opens either for a named owner's horse
           // in a battle or tournament context, or for any row while the BattleRace scene is
           // loaded.
           if ((DataManager.isFromBattle || DataManager.isFromTournament )  && !String.IsNullOrEmpty(horseData.user_name) || Application.loadedLevelName == "BattleRace")
            {
                DataManager.selectedHorse = null;
                DataManager.horseSaveBattleID = horseData.horse_id;
                DataManager.showHorseSaveBeforeRace = true;
                // In the BattleRace scene this sets the tournament flag; elsewhere the flag keeps
                // its current value.
                DataManager.isFromTournament = (Application.loadedLevelName == "BattleRace") || DataManager.isFromTournament;
                ScriptLongLoadingManager.Instance.LoadSceneQuick("HorseInformationDetail");
            }
		}
	}
}
