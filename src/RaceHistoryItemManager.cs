/*
 * Fills one row of a race history list from a RaceEntity: SetRaceHistoryData stores it and, when
 * it is non-null, DisplayRaceData sets the date, grade, race name, course info, weather, jockey,
 * popularity and finishing place. Grades 9 to 11 and values 1 to 3 for place and popularity are
 * shown as sprites, other values as text labels, and rows with even indices show the background so
 * alternate rows are striped.
 */
using UnityEngine;

public class RaceHistoryItemManager : MonoBehaviour
{
    private const string ICON_G1_SPRITE_NAME = "icon_userProfile_record_g1";

    private const string ICON_G2_SPRITE_NAME = "icon_userProfile_record_g2";

    private const string ICON_G3_SPRITE_NAME = "icon_userProfile_record_g3";

    private const string POS_1_SPRITE_NAME = "icon_profile_record1";

    private const string POS_2_SPRITE_NAME = "icon_profile_record2";

    private const string POS_3_SPRITE_NAME = "icon_profile_record3";

    [SerializeField]
    GameObject background;

    [SerializeField]
    UILabel lblTime;

    [SerializeField]
    UISprite raceIconSprite;

    [SerializeField]
    UILabel lblRaceKind;

    [SerializeField]
    UILabel lblRaceName;

    [SerializeField]
    UILabel lblRaceInfo;

    [SerializeField]
    UILabel lblWeather;

    [SerializeField]
    UILabel lblJockeyName;

    [SerializeField]
    UILabel lblFavourite;

    [SerializeField]
    UISprite favouriteIconSprite;

    [SerializeField]
    UILabel lblPosition;

    [SerializeField]
    UISprite posIconSprite;

    [SerializeField]
    UISprite iconNation;

    RaceEntity raceData;

    /// <summary>
    /// Set and display all data has got from server
    /// </summary>
    /// <param name="pRaceData"></param>
    public void SetRaceHistoryData(RaceEntity pRaceData, int index)
    {
        raceData = pRaceData;

        // A null entity leaves the row showing its previous content.
        if (raceData != null)
        {
            DisplayRaceData(index);
        }
    }

    /// <summary>
    /// Display all data were received from server and set background of this object
    /// </summary>
    private void DisplayRaceData(int index)
    {
        // Indices 0, 2 and 4 show the background, while 1 and 3 hide it.
        if (index % 2 == 0)
        {
            background.SetActive(true);
        }
        else
        {
            background.SetActive(false);
        }

        lblTime.text = raceData.history_date_display;
        // Grade 11 maps to G1, 10 to G2 and 9 to G3. A grade above 11 shows the icon with its
        // previous sprite name, since the switch has no default case.
        if (raceData.race_grade >= 9)
        {
            raceIconSprite.gameObject.SetActive(true);
            lblRaceKind.gameObject.SetActive(false);
            switch (raceData.race_grade)
            {
                case 11:
                    raceIconSprite.spriteName = ICON_G1_SPRITE_NAME;
                    break;
                case 10:
                    raceIconSprite.spriteName = ICON_G2_SPRITE_NAME;
                    break;
                case 9:
                    raceIconSprite.spriteName = ICON_G3_SPRITE_NAME;
                    break;
            }
            raceIconSprite.MakePixelPerfect();
        }
        else
        {
            raceIconSprite.gameObject.SetActive(false);
            lblRaceKind.gameObject.SetActive(true);
            // Grades 1 to 8 map to text names; grade 0 or a negative grade shows the label with
            // its text unchanged.
            switch (raceData.race_grade)
            {
                case 1:
                    lblRaceKind.text = TextDefine.RACE_GRADE_MAIDEN_NEW_NAME;
                    break;
                case 2:
                    lblRaceKind.text = TextDefine.RACE_GRADE_NOT_WIN_NAME;
                    break;
                case 3:
                    lblRaceKind.text = TextDefine.RACE_GRADE_CLASS_1_NAME;
                    break;
                case 4:
                    lblRaceKind.text = TextDefine.RACE_GRADE_CLASS_2_NAME;
                    break;
                case 5:
                    lblRaceKind.text = TextDefine.RACE_GRADE_CLASS_3_NAME;
                    break;
                case 6:
                    lblRaceKind.text = TextDefine.RACE_GRADE_CLASS_OP_NAME;
                    break;
                case 7:
                    lblRaceKind.text = TextDefine.RACE_GRADE_CLASS_OP_SP_NAME;
                    break;
                case 8:
                    lblRaceKind.text = TextDefine.RACE_GRADE_CLASS_STAKES_NAME;
                    break;
            }
        }

        lblRaceName.text = raceData.race_shortname;
        // Track, ground and distance are joined with spaces, with the meter unit appended directly
        // to the distance.
        lblRaceInfo.text = raceData.track_name + " " + raceData.ground_name + " " + raceData.race_distance + TextDefine.TEXT_METER_UNIT;

        lblJockeyName.text = raceData.jockey_name;

        // A popularity above 3 is shown as a number, so 5 gives "5". Values 1 to 3 use the same
        // place sprites as the finishing position, and 0 or less shows the icon with its sprite
        // unchanged.
        if (raceData.popularity_rank > 3)
        {
            lblFavourite.gameObject.SetActive(true);
            favouriteIconSprite.gameObject.SetActive(false);
            lblFavourite.text = raceData.popularity_rank + "";
        }
        else
        {
            lblFavourite.gameObject.SetActive(false);
            favouriteIconSprite.gameObject.SetActive(true);
            switch (raceData.popularity_rank)
            {
                case 1:
                    favouriteIconSprite.spriteName = POS_1_SPRITE_NAME;
                    break;
                case 2:
                    favouriteIconSprite.spriteName = POS_2_SPRITE_NAME;
                    break;
                case 3:
                    favouriteIconSprite.spriteName = POS_3_SPRITE_NAME;
                    break;
            }
        }

        lblWeather.text = raceData.turf_ground;

        // The finishing rank follows the same rule: above 3 it is shown as text, and 1 to 3 use
        // the place sprites.
        if (raceData.rank > 3)
        {
            lblPosition.gameObject.SetActive(true);
            posIconSprite.gameObject.SetActive(false);
            lblPosition.text = raceData.rank + "";
        }
        else
        {
            lblPosition.gameObject.SetActive(false);
            posIconSprite.gameObject.SetActive(true);
            switch (raceData.rank)
            {
                case 1:
                    posIconSprite.spriteName = POS_1_SPRITE_NAME;
                    break;
                case 2:
                    posIconSprite.spriteName = POS_2_SPRITE_NAME;
                    break;
                case 3:
                    posIconSprite.spriteName = POS_3_SPRITE_NAME;
                    break;
            }
        }
        // The nation icon is optional. Its sprite name is taken straight from icon_nation_url, and
        // the icon is hidden when that field is empty.
        if (iconNation != null)
        {
            if (!string.IsNullOrEmpty(raceData.icon_nation_url))
            {
                iconNation.spriteName = raceData.icon_nation_url;
                iconNation.gameObject.SetActive(true);
            }
            else
                iconNation.gameObject.SetActive(false);
        }
    }
}
