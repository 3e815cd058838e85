/*
 * Sets the round banner of a tournament view. One of the three Show methods picks the background
 * sprite and writes the next round's name, ShowTournamentViewTimeInfo fills the period label, and
 * ActiveCurrentRoundObject toggles the current-round markers. The methods only swap sprite names
 * and active flags on serialized NGUI widgets, so for each widget the last call wins.
 */
using UnityEngine;

public class ShowTournamentRoundViewMode : MonoBehaviour
{
    /// <summary>
    /// Prefix that is completed with a qualifier round number.
    /// </summary>
    private const string SPRITE_NAME_ROUND_NUMB = "img_Result_Qualify_Num_";
    private const string SPRITE_NAME_ONE_ROUND_QUALIFIER = "img_Result_Qualify_1";
    private const string SPRITE_NAME_ROUND_QUALIFIER = "img_Result_Qualify";
    private const string SPRITE_NAME_QUARTER = "img_Result_Qurterfinal";
    private const string SPRITE_NAME_SEMI = "img_Result_Semifinal";
    private const string SPRITE_NAME_FINAL = "img_Result_Final";
    #region unity functions
    [SerializeField]
    private UILabel lblTitleTime;
    [SerializeField]
    private UISprite backgroundRound;
    [SerializeField]
    private UISprite roundNumb;
    [SerializeField]
    private UILabel lblNextRoundName;
    [SerializeField]
    private GameObject currentRoundObj;
    [SerializeField]
    private GameObject currentRoundIconObj;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
    #endregion

    #region public functions

    /// <summary>
    /// Used when qualifying has a single round. The number sprite is hidden and the current-round
    /// icon shown, and the current-round marker stays hidden while isWaitForFirstRound is true.
    /// </summary>
    public void ShowOnlyOneQualifierRound(string nextRoundName, bool isWaitForFirstRound) {
        currentRoundIconObj.SetActive(true);
        roundNumb.gameObject.SetActive(false);
        backgroundRound.spriteName = SPRITE_NAME_ONE_ROUND_QUALIFIER;

        lblNextRoundName.text = nextRoundName;
        currentRoundObj.SetActive(!isWaitForFirstRound);
    }

    public void ShowQualifierRound(int numb, string nextRoundName)
    {
        roundNumb.gameObject.SetActive(true);
        backgroundRound.spriteName = SPRITE_NAME_ROUND_QUALIFIER;

        // For example, numb 3 gives "img_Result_Qualify_Num_3", so the atlas needs a sprite for
        // each number that can be passed.
        roundNumb.spriteName = SPRITE_NAME_ROUND_NUMB + numb.ToString();
        lblNextRoundName.text = nextRoundName;
    }

    public void ShowByType(int currentRoundType, string nextRoundName)
    {
        roundNumb.gameObject.SetActive(false);
        lblNextRoundName.text = nextRoundName;
        // The int is cast straight to the enum. Qualifier, LastQualifier or any value not listed
        // below matches no case and keeps the previous background sprite.
        TournamentRoundEntity.TOURNAMENT_ROUND_TYPE type = (TournamentRoundEntity.TOURNAMENT_ROUND_TYPE)currentRoundType;
        switch (type)
        {
            case TournamentRoundEntity.TOURNAMENT_ROUND_TYPE.Final:
                backgroundRound.spriteName = SPRITE_NAME_FINAL;
                break;
            case TournamentRoundEntity.TOURNAMENT_ROUND_TYPE.Semi:
                backgroundRound.spriteName = SPRITE_NAME_SEMI;
                break;
            case TournamentRoundEntity.TOURNAMENT_ROUND_TYPE.Quarter:
                backgroundRound.spriteName = SPRITE_NAME_QUARTER;
                break;
        }
    }

    public void ShowTournamentViewTimeInfo(string timeStart, string timeEnd)
    {
        // The start and end strings are joined with a full-width tilde, for example "10:00～12:00".
        lblTitleTime.text = timeStart + "～" + timeEnd;
    }

    /// <summary>
    /// The icon and the marker always switch together here, while ShowOnlyOneQualifierRound sets
    /// them separately.
    /// </summary>
    public void ActiveCurrentRoundObject(bool isActive) {
        currentRoundIconObj.SetActive(isActive);
        currentRoundObj.SetActive(isActive);
    }
    #endregion
}
