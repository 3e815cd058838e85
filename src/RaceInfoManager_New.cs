/*
 * Controls the screen for the selected horse's registered race. On Start it holds the fade and
 * loading overlay and requests race information. On reply it fills the date panel, the race object
 * and a grid of HorseItemInfo rows, then releases the overlay. It also shows race text, a
 * background chosen by grade and a ground icon, and it cancels registration through a yes/no
 * dialog and an API request; both the back action and a successful cancel load the Stables scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RaceInfoManager_New : MonoBehaviour
{
    [SerializeField]
    private UILabel lblRaceName;                            //レース名
    [SerializeField]
    private UILabel lblRaceDistance;                        //距離
    [SerializeField]
    private UISprite uirace_grade;                          //レースグレード
    [SerializeField]
    private UILabel lblRaceKind;                            //レース種類
    [SerializeField]
    private UILabel lblReward;                              //賞金
    [SerializeField]
    private UISprite groundIcon;							//レース場種類アイコン
    [SerializeField]
    private UILabel lblGround;                              //レース場
    [SerializeField]
    private UIGrid girdRace;// race registered his general view
    /// <summary>
    /// Set to the most recently started instance in Start and never cleared here.
    /// </summary>
    public static RaceInfoManager_New Instance;
    private const string RACE_OBJECT_NAME = "RaceObjectInfo";
    [SerializeField]
    private UISprite raceType;
    [SerializeField]
    private UITexture raceBackground;
    [SerializeField]
    private List<Texture> listBackground;
    [SerializeField]
    private UILabel lblRaceCondition;                       //歳限条
    [SerializeField]
    private UILabel lblBonus;
    [SerializeField]
    private UITable tableView;
    [SerializeField]
    private WeekTitleInListRaceManager dateTimePanel;
    /// <summary>
    /// Assigned in the inspector, or found among the children in Start when left empty.
    /// </summary>
    public RaceObjectManager raceObject;                      //レースのオブジェクトマネージャ
    /// <summary>
    /// True while the cancel dialog is open or a cancel request is pending, so a second click does
    /// not open another dialog.
    /// </summary>
    private bool isClickCancelRace = false;
    private string grassSpriteName = "layer_0053";
    private string dirtSpriteName = "Dirt";

	void Start()
	{
        Instance = this;
        // Fade and loading stay held until GetListHosreRace releases them; if the request fails,
        // OnGetRace releases them.
        AutoFade.Prolong();                                                         //このステートでは一時的にフェードしたくない
        LoadingManager.SetCustomBlackness(1);
        LoadingManager.Instance.StartProlong();

        if (raceObject == null)
        {
            raceObject = gameObject.transform.GetComponentInChildren<RaceObjectManager>();
        }

        // Needs selectedHorse.raceRegistered to be set; the reply arrives in OnGetRace.
        this.OnGetBeforeRaceData(DataManager.selectedHorse.raceRegistered.race_id, DataManager.selectedHorse.horse_id);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void OnSetRaceInfo(RaceEntity race)
    {
        Debug.Log("race.distance=="+race.distance);
        lblRaceName.text = race.race_name;
        lblRaceKind.text = race.race_grade_name;
        // Shown in metres, with the outer-course suffix appended when race_course matches.
        lblRaceDistance.text = race.race_distance + "m";
        if (race.race_course == Define.RACE_COURSE_OUTER_DIRECTION)
        {
            lblRaceDistance.text += TextDefine.LABEL_RACE_COURSE_OUTER_DIRECTION;
        }

        lblGround.text = race.track;

        if (race.listPrize != null && race.listPrize.Count > 0)
        {
            // The first prize is shown blue and the second, if present, purple.
            string PrizeString = Utils.SetColor("3366cc", Utils.ConvertMoneyToOkuAndMan(int.Parse(race.listPrize[0].ToString())));
            if (race.listPrize.Count > 1)
                PrizeString += Utils.SetColor("9966ff", ("," + Utils.ConvertMoneyToOkuAndMan(int.Parse(race.listPrize[1].ToString()))));
            // Prizes from the third one on are uncoloured and comma-prefixed; for example, three
            // prizes give blue first, purple ",second" and plain ",third". Each prize goes through
            // int.Parse on its ToString, so a non-integer value throws a FormatException.
            for (int i = 2; i < race.listPrize.Count; ++i)
            {
                PrizeString += ("," + Utils.ConvertMoneyToOkuAndMan(int.Parse(race.listPrize[i].ToString())));
            }

            lblReward.text = PrizeString;
        }
        else
        {
            // A missing or empty prize list clears the label.
            lblReward.text = string.Empty;
        }

        this.SetRaceType(race);
        SetBackground(race);
        lblRaceCondition.text = race.race_age + "、" + race.race_sex + "、" + race.race_condition;

        // ground icon
        if (race.ground == TextDefine.LABEL_TRAINING_DIRT_TRACK) {
            groundIcon.spriteName = dirtSpriteName;
        } else if (race.ground == TextDefine.LABEL_TRAINING_GRASS_TRACK) {
            groundIcon.spriteName = grassSpriteName;
        }
    }

    public void SetRaceType(RaceEntity raceData)
    {
        uirace_grade.spriteName = raceData.raceIconTitleSpriteName;
        raceType.spriteName = raceData.raceIconBackgroundSpriteName;

        uirace_grade.MakePixelPerfect();
        raceType.MakePixelPerfect();

        uirace_grade.transform.localScale = new Vector3(2f, 2f, 2f);
    }

    //レース情報取得
    void OnGetBeforeRaceData(int raceID, int horseID)
    {
        ModuleHandler.API.Race.GetRaceInformation(raceID, horseID, this.OnGetRace);
    }

    private void OnGetRace(string errorCode, string errorMessage, DataRow data)
    {
        // Both paths register the same "RaceDetail" back action. On success, GetListHosreRace
        // releases the fade and loading; on failure they are released here.
        if (string.IsNullOrEmpty(errorCode) && data != null)
        {
            BeforeRaceEntity BeforeRaceData = (BeforeRaceEntity)data;
            dateTimePanel.remainWeek = DataManager.selectedHorse.raceRegistered.turn_left ;
            // The last argument is true only when no turns are left before the race.
            dateTimePanel.SetData(DataManager.selectedHorse.raceRegistered.race_week, DataManager.selectedHorse.raceRegistered.race_month, DataManager.selectedHorse.raceRegistered.weatherKind,DataManager.selectedHorse.raceRegistered.race_weather , DataManager.selectedHorse.raceRegistered.turn_left == 0);
            this.raceObject.SetRaceData(BeforeRaceData.race);
            GetListHosreRace(BeforeRaceData.listHorses);
            ScriptBackButtonManager.AddLowestBackFunction("RaceDetail",CloseRaceDetail);
        }
        else
        {
            AutoFade.StartFadeOut();
            LoadingManager.Instance.StopProlong();
            ScriptBackButtonManager.AddLowestBackFunction("RaceDetail",CloseRaceDetail);
        }
    }

    // horse race registered lis.
    private void GetListHosreRace(List<HorseEntity> horseList)
    {
        // remove old childeren objects 
        foreach (Transform childeren in girdRace.transform)
        {
            Destroy(childeren.gameObject);
        }
        // push with new child
        for (int i = 0; i < horseList.Count; ++i)
        {
            // Rows get 1-based indices, so their numbering and striping start at 1.
            HorseItemInfo.CreateJoinRaceItem(girdRace.transform, i + 1, horseList[i] , horseList.Count);
            girdRace.repositionNow = true;
        }
        // Waiting even zero seconds resumes the coroutine on a later frame, so the table
        // repositions after the grid has laid out the new rows.
        StartCoroutine(delayUpdateTable());
        AutoFade.StartFadeOut();
        LoadingManager.Instance.StopProlong();
    }

    IEnumerator delayUpdateTable()
    {
        yield return new WaitForSeconds(0f);
        tableView.repositionNow = true;

    }
    // setting for back button event
    public void CloseRaceDetail()
    {
        MessageBoxCommon.Instance.Hide();
        AutoFade.LoadLevelQuick("Stables");
    }

    private void SetBackground(RaceEntity race)
    {
        // listBackground needs at least four textures: G1 uses 0, G2 uses 1, G3 uses 2, and every
        // other grade uses 3.
        this.raceBackground.mainTexture = this.listBackground[3];
        switch (race.raceGrade)
        {
            case Define.RACE_GRADE_TYPE.RACE_GRADE_CLASS_G1:
                this.raceBackground.mainTexture = this.listBackground[0];
                break;
            case Define.RACE_GRADE_TYPE.RACE_GRADE_CLASS_G2:
                this.raceBackground.mainTexture = this.listBackground[1];
                break;
            case Define.RACE_GRADE_TYPE.RACE_GRADE_CLASS_G3:
                this.raceBackground.mainTexture = this.listBackground[2];
                break;
            default:
                this.raceBackground.mainTexture = this.listBackground[3];
                break;
        }
    }

    public void OnClickCancelRace()
    {
        // レース登録キャンセルの確認ポップアップ
        if (isClickCancelRace == false)
        {
            MessageBoxCommon.Instance.SetTitleText(TextDefine.LABEL_CANCEL_RACE_POPUP_TITLE);
            // The first and third actions hide the box and reset the flag; the second sends the
            // cancel request.
            MessageBoxCommon.Instance.Show(MessageBoxCommon.MessageType.YES_NO,
                                                                TextDefine.MESSAGE_CONFIRM_CANCEL_RACE,
                                                                new System.Action(() =>
                                                                {
                                                                    MessageBoxCommon.Instance.Hide();
                                                                    isClickCancelRace = false;
                                                                }),
                                                                new System.Action(OnClickYesToCancel),
                                                                new System.Action(() =>
                                                                {
                                                                    MessageBoxCommon.Instance.Hide();
                                                                    isClickCancelRace = false;
                                                                })
                                                            );
            // The yes path resets the flag only when the cancel request fails.
            isClickCancelRace = true;
        }
    }

    void OnClickYesToCancel()
    {
        // The response is handled in OnRequestCancelRace, which closes the screen or resets the
        // dialog flag.
        ModuleHandler.API.Horse.RequestCancelRace(DataManager.selectedHorse.horse_id, OnRequestCancelRace);
    }

    void OnRequestCancelRace(string errorCode, string errorMess, IDictionary data)
    {
        // The screen closes only when the response has no "error" entry; failures reset the flag.
        if (data != null && data["error"] == null)
        {
            this.CloseRaceDetail();
        }
        else
        {
            isClickCancelRace = false;
        }
    }
}
