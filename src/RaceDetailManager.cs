/*
 * Drives the race detail screen for either a normal race or a battle race, using fields inherited
 * from BeforeRaceManager. For a normal race, SetOnActive clears the horse list, stores the race
 * and ids, and GetData asks the race API for details. The callback casts the reply to
 * BeforeRaceEntity, fills the header from the stored race and builds one HorseJoinRaceManager row
 * per horse. For a battle race, SetBattleRaceDataOnActive clears the list and asks
 * BattleRaceManager for details, and OnSetListHorseJoinRaceBattle builds rows without tactics.
 * isBattleRaceData, set by whichever entry point ran last, decides where OnClickNext goes.
 */
using FENVELIX;
using UnityEngine;
using System.Collections.Generic;

public class RaceDetailManager : BeforeRaceManager
{
    [SerializeField]
    private UISprite          grassSprite;
    [SerializeField]
    private UISprite          dirtSprite;
    [SerializeField]
    private GUIButton         gotoNextButton;
    [SerializeField]
    private GameObject        scrollViewObject;
    [SerializeField]
    private GameObject        raceInfoObj;

    /// <summary>
    /// The race currently shown, stored by either entry point. It is read by the trophy, slope and
    /// turn icons in OnSetRaceInfo and by OnClickNext.
    /// </summary>
    private RaceEntity raceData;
    private bool isBattleRaceData = false;
    /// <summary>
    /// The width iconNation had in Awake, used to restore it after a domestic race has set it to 0.
    /// </summary>
    private int originWidthIconNation = 0;

    public override void Start()
    {
        if(null != backButton)
        {
            // The back button closes the battle race detail through ListBattleRaceView.
            backButton.onClick = ListBattleRaceView.Instance.HideBattleRaceInfoDetail;
        }
    }

    /// <summary>
    /// This override has an empty body, so BeforeRaceManager's Update body does not run for this
    /// screen.
    /// </summary>
    public override void Update()
    {
    
    }

    /// <summary>
    /// Awake runs before Start, so the width is captured before any race can set it to 0.
    /// </summary>
    public void Awake()
    {
        if(iconNation != null)
        {
            originWidthIconNation = iconNation.width;
        }
    }

    public void SetBattleRaceDataOnActive(BattleRaceEntity pBattleRaceData)
    {
        // Old rows are destroyed before new ones are built; Unity destroys them at the end of the
        // frame.
        foreach(Transform child in gridOfListHorseJoinRace.transform)
        {
            GameObject.Destroy(child.gameObject);
        }
        raceData = pBattleRaceData;
        isBattleRaceData = true;

        // Details are requested by race id, and the battle flag makes OnClickNext register a
        // battle race.
        Singleton<BattleRaceManager>.Instance.GetBattleRaceDetailInfo(raceData.race_id);
    }

    public void SetOnActive(RaceEntity raceData)
    {
        // The info block stays hidden until OnSetRaceInfo shows it after the reply. A null race
        // leaves it hidden and loads nothing, but the battle flag is still cleared.
        raceInfoObj.SetActive(false);
        isBattleRaceData = false;
        if(raceData != null)
        {
            this.raceData = raceData;
            raceID = raceData.id;
            // raceID and horseID are BeforeRaceManager fields, and GetData sends them with the
            // request.
            horseID = DataManager.selectedHorse.horse_id;

            foreach (Transform child in gridOfListHorseJoinRace.transform)
            {
                GameObject.Destroy(child.gameObject);
            }

            GetData();
        }
    }

    public void GetData()
    {
        OnGetBeforeRaceData(raceID, horseID);
    }

    public void OnGetBeforeRaceData(int raceID, int horseID)
    {
        ModuleHandler.API.Race.GetRaceDetail(raceID, horseID, new DelegateHttpCallback(OnGetRaceDetail));
    }

    public void OnGetRaceDetail(string erroreCode, string errorMessage, DataRow data)
    {
        // Only an empty error code goes on. On an error, nothing on screen changes.
        if (string.IsNullOrEmpty(erroreCode))
        {
            BeforeRaceEntity beforeRace = (BeforeRaceEntity) data;
            OnSetBeforeRaceInfo(beforeRace);
        }
    }

    public void OnSetBeforeRaceInfo(BeforeRaceEntity beforeRace)
    {
        // The header uses the race stored by SetOnActive, not data from the reply; the reply
        // supplies only the horse list.
        OnSetRaceInfo(raceData);
        OnSetListHorseJoinRace(beforeRace.listHorses);
    }

    public void OnSetRaceInfo(RaceEntity race)
    {
        // Any ground other than the grass label shows the dirt sprite.
        if (race.ground == TextDefine.LABEL_TRAINING_GRASS_TRACK)
        {
            grassSprite.gameObject.SetActive(true);
            dirtSprite.gameObject.SetActive(false);
        }
        else
        {
            grassSprite.gameObject.SetActive(false);
            dirtSprite.gameObject.SetActive(true);
        }

        if (bgForeignRace != null && iconNation != null)
        {
            // EU and AMERICAN tracks show the foreign background and the nation icon at its
            // original width. Other tracks hide the icon and set its width to 0.
            if (race.World == RaceTrackType.EU || race.World == RaceTrackType.AMERICAN)
            {
                bgForeignRace.gameObject.SetActive(true);
                iconNation.width = originWidthIconNation;
                iconNation.gameObject.SetActive(true);
                iconNation.spriteName = race.icon_nation_url;
            }
            else
            {
                bgForeignRace.gameObject.SetActive(false);
                iconNation.width = 0;
                iconNation.gameObject.SetActive(false);
            }
        }
        if (haveRoamingSprite != null)
        {
            if (race.have_roaming)
            {
                haveRoamingSprite.gameObject.SetActive(true);
                // For a roaming race, an unset or LOCAL track shows the to-Japan sprite, and any
                // other track shows the to-overseas sprite.
                if (race.World == default(RaceTrackType) || race.World == RaceTrackType.LOCAL)
                {
                    haveRoamingSprite.spriteName = Define.SPRITE_TO_JAPAN;
                }
                else
                {
                    haveRoamingSprite.spriteName = Define.SPRITE_TO_OVERSEAS;
                }
            }
            else
            {
                haveRoamingSprite.gameObject.SetActive(false);
            }
        }

        lblTrackName.text = race.track;
        lblStatus.text = race.turf_ground;
        lblRaceName.text = race.race_name;
        // A distance of 1600 shows as "1600m". The outer-course label is appended when race_course
        // matches RACE_COURSE_OUTER_DIRECTION.
        lblRaceDistance.text = race.race_distance + "m";
        if (race.race_course == Define.RACE_COURSE_OUTER_DIRECTION)
        {
            lblRaceDistance.text += TextDefine.LABEL_RACE_COURSE_OUTER_DIRECTION;
        }
        lblPrize.text = Utils.GetFormatedMoney(race.prize);
        // Age, sex and condition are joined with the Japanese comma.
        lblRaceCondition.text = race.race_age + "、" + race.race_sex + "、" + race.race_condition;
        SetRaceIcon(race);
        gotoNextButton.gameObject.SetActive(true);

        weatherPanel.remainWeek = race.change_week;
        weatherPanel.SetData(race.week, race.month, race.weatherKind, race.weather, true);

        raceInfoObj.SetActive(true);
        // The name component is added to the object only once.
        if (raceInfoObj.GetComponent<ButtonNameCustom>() == null)
        {
            raceInfoObj.gameObject.AddComponent<ButtonNameCustom>();
            raceInfoObj.GetComponent<ButtonNameCustom>().SetNameWithIDItemList(TextDefine.EventItemNaming.raceDetailItem + race.id);
        }

        if (RaceTrophy != null)
        {
            RaceTrophy.spriteName = raceData.count_won_this_race > 0 ? TextDefine.SPRITE_NAME_TROPHY_ON : TextDefine.SPRITE_NAME_TROPHY_OFF;
            // The trophy sprite shows whether this race has been won before. The icon appears only
            // when the grade's integer value is at least 7.
            RaceTrophy.gameObject.SetActive((int)race.raceGrade >= 7);
        }

        if (RaceSlope != null)
        {
            RaceSlope.spriteName = raceData.is_slope ? TextDefine.SPRITE_NAME_SLOPE_ON : TextDefine.SPRITE_NAME_SLOPE_OFF;
        }

        if (RaceTurn != null)
        {
            // A left turn takes precedence over a right turn; with neither flag set, the straight
            // sprite is used.
            RaceTurn.spriteName = raceData.is_left_turn ? TextDefine.SPRITE_NAME_LEFT : (raceData.is_right_turn ? TextDefine.SPRITE_NAME_RIGHT : TextDefine.SPRITE_NAME_STRAIGHT);
        }
    }

    public void OnSetListHorseJoinRace(List<HorseEntity> listHorses)
    {
        int numHorse = listHorses.Count;
        // The height is 25 plus 100 per row, so 3 horses give 325.
        backgroundOfListHorseJoinRace.height = 25 + 100 * numHorse;
        for (int i = 0; i < numHorse; i++)
        {
            Transform item = Instantiate(horseJoinRacePrefab, Vector3.zero, Quaternion.identity) as Transform;
            item.name = "HorseJoinRaceObject " + i;
            item.parent = gridOfListHorseJoinRace.transform;
            item.localScale = Vector3.one;
            // Rows start 25 below the top and step down 100 each. Rows 0, 1 and 2 sit at y -25,
            // -125 and -225 until the grid repositions them.
            item.localPosition = new Vector3(0f, (-100 * i - 25), 0f);
            HorseJoinRaceManager horseJoinRaceManager = item.GetComponent<HorseJoinRaceManager>();
            horseJoinRaceManager.isRaceDetailView = true;
            int face = listHorses[i].face;
			
            // Faces beyond the texture list fall back to the last texture, as in the battle list.
            if (face >= listEmotionTexture.Count)
            {
                face = listEmotionTexture.Count - 1;
            }
            Texture emotionTexture =  listEmotionTexture[face];
            // Ranks count from 1. The last argument is false here, where the battle list passes
            // true.
            horseJoinRaceManager.SetData(i + 1, listHorses[i], numHorse, emotionTexture, false);
			
            horseJoinRaceManager.Display();
            // The selected horse's row is kept in ownerHorse.
            if(listHorses[i].horse_id == DataManager.selectedHorse.horse_id)
            {
                this.ownerHorse = horseJoinRaceManager;
            }

            // COM戦法をセット
            if (listHorses[i].horse_id != DataManager.selectedHorse.horse_id)
            {
                horseJoinRaceManager.SetOnChooseTactic(listHorses[i].horseCOMTactic);
            }
            else if (PlayerPrefs.HasKey("HORSE_" + DataManager.selectedHorse.horse_id))
            {
                // The player's horse uses a tactic saved in PlayerPrefs under HORSE_ plus its id,
                // for example HORSE_42. Without a saved tactic, the else branch uses
                // SetOnChooseBestTactic.
                int tactic = PlayerPrefs.GetInt("HORSE_" + DataManager.selectedHorse.horse_id);
                horseJoinRaceManager.SetOnChooseTactic(tactic);
            }
            else
            {
                horseJoinRaceManager.SetOnChooseTactic(listHorses[i].SetOnChooseBestTactic);
            }
        }
        // The grid is repositioned and the scroll view reset only after all rows exist, which puts
        // the list back at its start.
        gridOfListHorseJoinRace.GetComponent<UIGrid>().Reposition();
        scrollViewObject.GetComponent<UIScrollView>().ResetPosition();
    }

    public void OnSetListHorseJoinRaceBattle(List<HorseEntity> listHorses)
    {
        // Uses the same layout as OnSetListHorseJoinRace, but rows get true as the last SetData
        // argument, and no tactic or owner row is set.
        int numHorse = listHorses.Count;
        backgroundOfListHorseJoinRace.height = 25 + 100 * numHorse;
        for (int i = 0; i < numHorse; i++)
        {
            Transform item = Instantiate(horseJoinRacePrefab, Vector3.zero, Quaternion.identity) as Transform;
            item.name = "HorseJoinRaceObject " + i;
            item.parent = gridOfListHorseJoinRace.transform;
            item.localScale = Vector3.one;
            item.localPosition = new Vector3(0f, (-100 * i - 25), 0f);
            HorseJoinRaceManager horseJoinRaceManager = item.GetComponent<HorseJoinRaceManager>();
            horseJoinRaceManager.isRaceDetailView = true;
            int face = listHorses[i].face;
            if (face >= listEmotionTexture.Count)
            {
                face = listEmotionTexture.Count - 1;
            }

            Texture emotionTexture = listEmotionTexture[face];
            horseJoinRaceManager.SetData(i + 1, listHorses[i], numHorse, emotionTexture, true);
            horseJoinRaceManager.Display();
        }
        gridOfListHorseJoinRace.GetComponent<UIGrid>().Reposition();
        scrollViewObject.GetComponent<UIScrollView>().ResetPosition();
    }

    public void OnClickNext()
    {
        // Normal races go to jockey selection in RaceRegisterManager; battle races are registered
        // through ListBattleRaceView.
        if (isBattleRaceData == false)
        {
            RaceRegisterManager.Instance.GetJockeyData(raceData);
        }
        else
        {
            ListBattleRaceView.Instance.RegisterBattleRaceData();
        }
    }
}
