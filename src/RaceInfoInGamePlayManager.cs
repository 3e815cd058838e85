/*
 * Shows a race information panel during gameplay: race name, track, distance, ground, nation icon,
 * and slope and turn sprites. It places the panel along the top edge in portrait or the bottom
 * edge in landscape. Start fills the panel from DataManager.selectedRace and then deactivates the
 * object. Show later reactivates it and either slides it with iTween in portrait or places it
 * directly in landscape. In portrait, Show also shifts the camera view rect and the radar by the
 * panel's share of the screen height. Awake publishes the component through the static Instance so
 * other managers can call it.
 */
using UnityEngine;

public class RaceInfoInGamePlayManager : MonoBehaviour
{
    public static RaceInfoInGamePlayManager Instance;
    [SerializeField]
    private GameObject single;
    [SerializeField]
    private GameObject multi;
    [SerializeField]
    private UILabel lblRaceName;
    [SerializeField]
    private UILabel lblRaceDistance;
    [SerializeField]
    private UILabel lblRaceGround;
    [SerializeField]
    private UILabel lblTrackName;
    [SerializeField]
    private UISprite backGround;
    [SerializeField]
    private UISprite grassIcon;
    [SerializeField]
    private UISprite dirtIcon;
    [SerializeField]
    private UISprite raceSlope;
    [SerializeField]
    private UISprite raceTurn;
    [SerializeField]
    private UISprite iconNation;
    private Camera uiCam;
    /// <summary>
    /// Nation icon width as set in the scene, captured in Awake so it can be restored after SetData
    /// shrinks the icon to zero for races in other worlds.
    /// </summary>
    private int originWidthIconNation;
    /// <summary>
    /// Replaced in Start by the background's scene height; it is the landscape height and the
    /// reference that GradeRaceManager's scale is measured against.
    /// </summary>
    private float heightSize = 180f;
    /// <summary>
    /// Background height in portrait, and the numerator of the screen-height ratio handed to the
    /// radar.
    /// </summary>
    private float heightPortrait = 120f;
    private int screenWidth = 800;

    private void Awake()
    {
        Instance = this;
        if (iconNation != null)
        {
            originWidthIconNation = iconNation.width;
        }
    }

    // Use this for initialization
    void Start()
    {
        uiCam = transform.root.GetComponentInChildren<Camera>();
        // Must be read before any AdjustSize call, because AdjustSize overwrites backGround.height
        // and a later read could capture the portrait height instead.
        heightSize = backGround.height;

        screenWidth = (int)Utils.GetSizeOfScreen(uiCam).x;
        // Ten units wider than the screen width that Utils reports for the UI camera.
        backGround.width = screenWidth + 10;

        single.SetActive(true);
        multi.SetActive(false);

        if (DataManager.selectedRace != null)
        {
            SetData(DataManager.selectedRace);
        }

        // Left filled but hidden until Show activates it again.
        gameObject.SetActive(false);
    }

    private void SetData(RaceEntity race)
    {
        // Passes DataManager.selectedRace rather than the race argument; the only shown caller
        // passes that same object.
        GradeRaceManager.Instance.Show(DataManager.selectedRace);
        
        /* Set race info */
        lblRaceName.text = race.race_nick;
        lblTrackName.text = race.track;
        lblRaceDistance.text = race.race_distance.ToString() + "m";
        lblRaceGround.text = race.turf_ground;
        if (iconNation != null)
        {
            if (race.World == RaceTrackType.EU || race.World == RaceTrackType.AMERICAN)
            {
                iconNation.spriteName = race.icon_nation_url;
                // Restores the width in case an earlier call zeroed it.
                iconNation.width = originWidthIconNation; 
                iconNation.gameObject.SetActive(true);
            }
            else
            {
                iconNation.width = 0;
                iconNation.gameObject.SetActive(false);
            }
        }

        // The ground icon follows DataManager.groundType, not the turf_ground text shown in the
        // label.
        if (DataManager.groundType == PathParams.GroundType.Grass)
        {
            grassIcon.gameObject.SetActive(true);
            dirtIcon.gameObject.SetActive(false);
        }
        else
        {
            grassIcon.gameObject.SetActive(false);
            dirtIcon.gameObject.SetActive(true);
        }
        raceSlope.spriteName = race.is_slope ? TextDefine.SPRITE_NAME_SLOPE_ON : TextDefine.SPRITE_NAME_SLOPE_OFF;
        // Checks left first, then right, then straight; a race with no turn flag set also gets the
        // straight sprite.
        raceTurn.spriteName = race.is_left_turn ? TextDefine.SPRITE_NAME_LEFT : race.is_right_turn ? TextDefine.SPRITE_NAME_RIGHT : race.is_straight_turn ? TextDefine.SPRITE_NAME_STRAIGHT : TextDefine.SPRITE_NAME_STRAIGHT;
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void Show(bool show)
    {
        // The menu flag is updated before any movement starts.
        MenuGamePlayManager.Instance.ShowRaceInfo = show;

        gameObject.SetActive(true);

        //portrait mode
        if (Screen.width < Screen.height)
        {
            if (show)
            {
                // Places the panel in its hidden spot above the top edge, then slides it down by
                // one panel height over one second times timeScale. With height 120 the centre
                // starts 60 above the top and ends 60 below it, plus one unit.
                UsePortraitLayout(true, false);
                iTween.MoveTo(gameObject,
                    iTween.Hash("position", new Vector3(0, transform.localPosition.y - backGround.height, 0),
                    "time", 1f * Time.timeScale,
                    "islocal", true));
            }
            else
            {
                iTween.MoveTo(gameObject,
                    iTween.Hash("position", new Vector3(0, transform.localPosition.y + backGround.height, 0),
                    "time", 1f * Time.timeScale,
                    "islocal", true));
            }
        }
        else //landscape mode
        {
            // Landscape has no tween; the panel jumps straight to its shown or hidden position.
            UsePortraitLayout(false, show);
        }


        if (Screen.width < Screen.height)
        {
            // The camera and radar move by the portrait panel's fraction of the screen height, so
            // the radar shifts by about one panel height.
            CameraObject.Instance.AdjustViewRect(show);
            RadaManager.Instance.AdjustPosition(show, GetHeightRateOnScreenPorttrait());
        }

        ShowBackGround(show);
    }

    public void UsePortraitLayout(bool portrait, bool show)
    {
        /* Adjust size of some items */
        AdjustSize(portrait);
        SetFontSize(portrait);

        /* Adjust BackGround */
        screenWidth = (int)Utils.GetSizeOfScreen(uiCam).x;
        backGround.width = screenWidth + 10;

        /* Reset position */
        float offset = backGround.height / 2;
        if (portrait)
        {
            Vector3 origin = uiCam.ScreenToWorldPoint(new Vector3(Screen.width / 2, Screen.height, 0));
            transform.position = origin;
            transform.localPosition += new Vector3(0, show ? -offset : offset, 0) + new Vector3(0, 1f, 0);
        }
        else
        {
            Vector3 origin = uiCam.ScreenToWorldPoint(new Vector3(Screen.width / 2, 0, 0));
            transform.position = origin;
            // Anchored at the bottom centre: shown raises the centre by half the height so the
            // panel sits on the bottom edge, and hidden lowers it below the screen.
            transform.localPosition += new Vector3(0, show ? offset : -offset, 0);

            // Commentary is moved only in landscape, and only while it is enabled.
            if (MenuGamePlayManager.Instance.ShowCommentaries)
            {
                CommentaryManager.Instance.AdjustPosition(show);
            }
        }
    }

    public void ShowBackGround(bool show)
    {
        if (!show)
            backGround.gameObject.SetActive(false);
        else if (Screen.width > Screen.height && MenuGamePlayManager.Instance.ShowCommentaries)
            backGround.gameObject.SetActive(false);
        else
            backGround.gameObject.SetActive(true);
    }

    public float GetHeightRateOnScreenPorttrait()
    {
        float screenHeight = Utils.GetSizeOfScreen(uiCam).y;
        // Example: 120 / 1280 = 0.09375 of the screen height. RadaManager multiplies this by the
        // same screen height to get back the pixel offset.
        return heightPortrait / screenHeight;
    }

    public void AdjustSize(bool portrait)
    {
        if (portrait)
        {
            backGround.height = (int)heightPortrait;
        }
        else
        {
            backGround.height = (int)heightSize;
        }

        // Float division because heightSize is a float: 120 / 180 ≈ 0.67 in portrait and 1 in
        // landscape.
        GradeRaceManager.Instance.SetScale(backGround.height / heightSize);
    }

    private void SetFontSize(bool portrait)
    {
        // Portrait uses 32 and 42; landscape uses 42 and 60. The race name always gets the larger
        // size.
        int nearFontSize = 32;
        int farFontSize = 42;

        if (!portrait)
        {
            nearFontSize = 42;
            farFontSize = 60;
        }
        lblRaceName.fontSize = farFontSize;
        lblTrackName.fontSize = nearFontSize;
        lblRaceGround.fontSize = nearFontSize;
        lblRaceDistance.fontSize = nearFontSize;
    }
}
