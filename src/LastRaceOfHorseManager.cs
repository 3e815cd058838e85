/*
 * Fills a race summary panel from either a horse's last finished race or an upcoming race, with
 * one SetRaceInfo overload for each. Both overloads show the panel, switch on the month, week and
 * track parts through SetActiveInfo, fill the shared labels, and pick a grass or dirt track sprite
 * and a nation icon. A null argument to either overload goes to SetNotRegisteredRace. That keeps
 * the panel visible but hides those parts and shows a nothing-registered message.
 */
using UnityEngine;

public class LastRaceOfHorseManager : MonoBehaviour
{
    [SerializeField]
    private UILabel lblMonth;
    [SerializeField]
    private UILabel lblWeek;
    [SerializeField]
    private GameObject monthUnitObject;
    [SerializeField]
    private GameObject weekUnitObject;
    [SerializeField]
    private GameObject trackObject;
    [SerializeField]
    private UILabel lblRaceKind;
    [SerializeField]
    private UILabel lblDistance;
    [SerializeField]
    private UILabel lblRaceGroundCondition;
    [SerializeField]
    private UILabel lblPopularity;
    [SerializeField]
    private UILabel lblPosition;
    [SerializeField]
    private GameObject favouriteObj;
    [SerializeField]
    private GameObject positionObj;
    [SerializeField]
    private UISprite iconNationSprite;

    public void SetRaceInfo(LastRaceEntity lastRace)
    {
        if(lastRace != null)
        {
            this.gameObject.SetActive(true);
            SetActiveInfo(true);

            lblMonth.text = lastRace.month.ToString();
            lblWeek.text = lastRace.week.ToString();
            lblRaceKind.text = lastRace.race_nick;
            lblDistance.text = lastRace.distance.ToString();
            lblRaceGroundCondition.text = lastRace.weather_condition;
            lblPopularity.text = lastRace.popularity_rank.ToString();
            lblPosition.text = lastRace.goal_rank.ToString();

            // The favourite and position objects are optional. A finished race shows them, while
            // the RaceEntity overload hides them.
            if(favouriteObj != null)
            {
                favouriteObj.SetActive(true);
            }

            if(positionObj != null)
            {
                positionObj.SetActive(true);
            }

            // Here the ground is a text label. Anything other than the grass label, null included,
            // gets the dirt sprite.
            if(lastRace.race_ground == TextDefine.LABEL_TRAINING_GRASS_TRACK)
            {
                trackObject.GetComponent<UISprite>().spriteName = TextDefine.SPRITE_NAME_GRASS;
            }
            else
            {
                trackObject.GetComponent<UISprite>().spriteName = TextDefine.SPRITE_NAME_DIRT;
            }

            if(iconNationSprite != null)
            {
                // The nation value is used directly as a sprite name. An empty or null value hides
                // the icon.
                if(string.IsNullOrEmpty(lastRace.icon_nation_url) == false)
                {
                    iconNationSprite.spriteName = lastRace.icon_nation_url;
                    iconNationSprite.gameObject.SetActive(true);
                }
                else
                {
                    iconNationSprite.gameObject.SetActive(false);
                }
            }
        }
        else
        {
            SetNotRegisteredRace();
        }
    }

    public void SetRaceInfo(RaceEntity raceData)
    {
        if (raceData != null)
        {
            this.gameObject.SetActive(true);
            SetActiveInfo(true);

            lblMonth.text = raceData.race_month.ToString();
            lblWeek.text = raceData.race_week.ToString();
            lblRaceKind.text = raceData.race_nick;
            lblDistance.text = raceData.race_distance.ToString();
            // In this overload the ground condition comes from turf_ground instead of
            // weather_condition.
            lblRaceGroundCondition.text = raceData.turf_ground;
            // lblPosition is not written in this overload, so it keeps whatever text it had;
            // positionObj is hidden below.
            lblPopularity.text = raceData.popularity_rank.ToString();

            if (favouriteObj != null)
            {
                favouriteObj.SetActive(false);
            }

            if (positionObj != null)
            {
                positionObj.SetActive(false);
            }

            // Ground values other than grass and dirt leave the track sprite as it was.
            if (raceData.Race_ground == Define.RaceGroundType.grass)
            {
                trackObject.GetComponent<UISprite>().spriteName = TextDefine.SPRITE_NAME_GRASS;
            }
            else if (raceData.Race_ground == Define.RaceGroundType.dirt)
            {
                trackObject.GetComponent<UISprite>().spriteName = TextDefine.SPRITE_NAME_DIRT;
            }

            if (iconNationSprite != null)
            {
                if (string.IsNullOrEmpty(raceData.icon_nation_url) == false)
                {
                    iconNationSprite.spriteName = raceData.icon_nation_url;
                    iconNationSprite.gameObject.SetActive(true);
                }
                else
                {
                    iconNationSprite.gameObject.SetActive(false);
                }
            }
        }
        else
        {
            SetNotRegisteredRace();
        }
    }

    private void SetNotRegisteredRace()
    {
        // The panel stays active so the message is visible. favouriteObj and positionObj are left
        // in their current state.
        this.gameObject.SetActive(true);
        SetActiveInfo(false);

        lblMonth.text = string.Empty;
        lblWeek.text = string.Empty;
        lblRaceKind.text = TextDefine.TEXT_NOTIHING_REGISTERED_RACE;
        lblDistance.text = string.Empty;
        lblRaceGroundCondition.text = string.Empty;
        lblPopularity.text = string.Empty;
        lblPosition.text = string.Empty;
    }

    /// <summary>
    /// Shows or hides the month and week unit objects and the track sprite together.
    /// </summary>
    private void SetActiveInfo(bool isActive)
    {
        monthUnitObject.SetActive(isActive);
        weekUnitObject.SetActive(isActive);
        trackObject.SetActive(isActive);
    }
}
