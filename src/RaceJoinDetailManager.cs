/*
 * Fills a race detail panel from one RaceEntity: name, grade, distance with an outer-course
 * suffix, ground label and icon, prize list, entry conditions, a grade-based background and one
 * row per registered horse. Callers reach it through the static Instance, which is set only once
 * Start has run. CloseRaceDetail hands the closing back to RaceRegisterManager.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class RaceJoinDetailManager : MonoBehaviour {
    [SerializeField]
    private UILabel lblRaceName;
    [SerializeField]
    private UILabel lblRaceDistance;
    [SerializeField]
    private UISprite uirace_grade;
    [SerializeField]
    private UILabel lblRaceKind;
    [SerializeField]
    private UILabel lblReward;
    [SerializeField]
    private UISprite groundIcon;
    [SerializeField]
    private UILabel lblGround;
    [SerializeField]
    private UIGrid girdRace;
    [SerializeField]
    private GameObject RaceDetail;
    [SerializeField]
    private UISprite raceType;
    [SerializeField]
    private UITexture raceBackground;
    [SerializeField]
    private List<Texture> listBackground;
    [SerializeField]
    private UILabel lblRaceCondition;

    /// <summary>
    /// Set in Start, so it stays null until this component has started.
    /// </summary>
    public static RaceJoinDetailManager Instance;

    /// <summary>
    /// Sprite names for the ground icon, chosen in OnSetRaceInfo by comparing race.ground with the
    /// training track labels.
    /// </summary>
    private string grassSpriteName = "layer_0053";
    private string dirtSpriteName = "Dirt";
    // Use this for initialization
    void Start () {
        Instance = this;
	}
	// Update is called once per frame
	void Update () {

    }

    public void OnSetRaceInfo(RaceEntity race)
    {
        Debug.Log("race.distance==" + race.distance);
        lblRaceName.text = race.race_name;
        lblRaceKind.text = race.race_grade_name;
        lblRaceDistance.text = race.race_distance + "m";
        if (race.race_course == Define.RACE_COURSE_OUTER_DIRECTION) {
            lblRaceDistance.text += TextDefine.LABEL_RACE_COURSE_OUTER_DIRECTION;
        }
        lblGround.text = race.track;
        GetListHosreRace(race);
        // Prizes are joined with commas, each followed by TEXT_MAN; e.g. [500, 200] gives "500" +
        // TEXT_MAN + ",200" + TEXT_MAN. A null or empty list clears the label.
        if (race.listPrize != null && race.listPrize.Count > 0)
        {
            string strPrize = race.listPrize[0].ToString() + TextDefine.TEXT_MAN;
            for (int i = 1; i < race.listPrize.Count; i++)
            {
                strPrize += "," + (race.listPrize[i].ToString() + TextDefine.TEXT_MAN);
            }
            lblReward.text = strPrize;
        }
        else
        {
            lblReward.text = string.Empty;
        }
        SetRaceType(race);
        SetBackground(race.race_grade);
        lblRaceCondition.text = race.race_age + "、" + race.race_sex + "、" + race.race_condition;
        // A ground that matches neither label leaves the icon sprite as it was.
        if (race.ground == TextDefine.LABEL_TRAINING_DIRT_TRACK)
        {
            groundIcon.spriteName = dirtSpriteName;
        }
        else if(race.ground == TextDefine.LABEL_TRAINING_GRASS_TRACK)
        {
            groundIcon.spriteName = grassSpriteName;
        }
    }

    void SetRaceType(RaceEntity raceData)
    {
        uirace_grade.spriteName = raceData.raceIconTitleSpriteName;
        raceType.spriteName = raceData.raceIconBackgroundSpriteName;

        // Sprites are first resized to their native pixel size and then given fixed scales, so
        // their final size follows each sprite's own dimensions.
        uirace_grade.MakePixelPerfect();
        raceType.MakePixelPerfect();
        raceType.transform.localScale =new Vector3(0.6f, 0.6f, 0.6f);
        uirace_grade.transform.localScale = new Vector3(2, 2, 2);
    }

    void GetListHosreRace(RaceEntity race)
    {
        // listHorseRegisterRace must be non-null, because its Count is read here before the loop.
        Debug.Log("race_fullgate==" + race.fullgate + " | " + race.listHorseRegisterRace.Count);
        Utils.DestroyAllChilren(girdRace.transform);
        for (int i = 0; i < race.listHorseRegisterRace.Count; i++)
        {
            // Rows are numbered from 1, and each one gets the race's fullgate value.
            HorseJoinRaceItem.CreateJoinRaceItem(girdRace.transform, i + 1, race.fullgate, race.listHorseRegisterRace[i]);
            // With no horses the grid is cleared but not flagged for reposition.
            girdRace.repositionNow = true;
        }
    }

    public void CloseRaceDetail()
    {
        Debug.Log("CloseRaceDetail");
        RaceRegisterManager.Instance.SetRaceJoinDetailActive(false);
    }

    void SetBackground(int race_grade)
    {
        // Index 3 is the default for any grade other than 11, 10 or 9, which use indices 0, 1 and
        // 2, so listBackground needs at least four textures.
        raceBackground.mainTexture = listBackground[3];
        switch (race_grade)
        {
            case 11:
                raceBackground.mainTexture = listBackground[0];
                break;
            case 10:
                raceBackground.mainTexture = listBackground[1];
                break;
            case 9:
                raceBackground.mainTexture = listBackground[2];
                break;
        }
    }
}
