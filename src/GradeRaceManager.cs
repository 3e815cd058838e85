/*
 * Shows the race's grade badge. For a normal race it sets the title and background sprites from
 * the atlas. For a battle or tournament race it shows a single badge resized to a fixed height.
 * SetScale resizes the whole widget and moves its left anchor for portrait screens.
 */
using UnityEngine;

public class GradeRaceManager : MonoBehaviour {

     const string CUP = "title_hdr_Tournament";

    const int iconHeight = 210;
	public static GradeRaceManager Instance;
    [SerializeField]
    private UIAtlas atlast;
    [SerializeField]
    UISprite backRound;
    [SerializeField]
    UISprite raceGrade;
    [SerializeField]
    UISprite ribbon;

    [SerializeField]
    UISprite battleRaceGrade;
    Vector3 originScale;

    Vector3 scaleIcon = new Vector3(1.4f, 1.4f, 1.4f);
	// Use this for initialization
	void Start () {
	
	}

    void Awake()
    {
        Instance = this;

        
        // The scale is saved here so that SetScale works from the original size and repeated calls
        // do not multiply.
        originScale = transform.localScale;
    }
	// Update is called once per frame
	void Update () {
	
	}
    public void Show(RaceEntity selectedRace)
    {
        if (selectedRace != null)
        {
            if (DataManager.isFromBattle == false && DataManager.isFromTournament == false)
            {
                backRound.atlas = atlast;
                raceGrade.atlas = atlast;
                raceGrade.spriteName = selectedRace.raceIconTitleSpriteName;
                raceGrade.MakePixelPerfect();
                raceGrade.transform.localScale = new Vector3(2, 2, 2);
                backRound.spriteName = selectedRace.raceIconBackgroundSpriteName;
                battleRaceGrade.gameObject.SetActive(false);
                


            }
            else
            {
                backRound.gameObject.SetActive(false);
                ribbon.gameObject.SetActive(false);
                raceGrade.gameObject.SetActive(false);
                battleRaceGrade.gameObject.SetActive(true);
                // The sprite depends on the battle mode. Tournaments override it with the cup
                // sprite below.
                battleRaceGrade.spriteName = FENVELIX.Singleton<BattleRaceManager>.Instance.OnChooceModeRace == BattleRaceTopView.MODE_RACE.FREE_BATTLE ? TextDefine.FREE_BATTLE : TextDefine.OFFICIAL_RACE;
                if(DataManager.isFromTournament)
                {
                    battleRaceGrade.spriteName = CUP;
                }
                battleRaceGrade.MakePixelPerfect();
                // Keeps the sprite's aspect at 210 px tall. For example, 300×150 becomes 420×210,
                // and the whole badge is then scaled by 1.4.
                battleRaceGrade.width = Mathf.RoundToInt(battleRaceGrade.width * iconHeight / battleRaceGrade.height);
                battleRaceGrade.height = iconHeight;
                battleRaceGrade.gameObject.transform.localScale = scaleIcon;
                
            }
        }
    }
    public void SetScale(float rate)
    {
        transform.localScale = originScale * rate;
        if(Screen.width < Screen.height)
        {
            // Portrait screens shift the left anchor by -80 px. Landscape screens reset it to 0.
            transform.GetComponent<UIWidget>().leftAnchor.absolute = -80;
            
        }
        else{
            transform.GetComponent<UIWidget>().leftAnchor.absolute = 0;
        }
    }

}
