/*
 * Fills a horse's basic stats panel from a HorseEntity: race and win counts, condition with a
 * trend arrow, and tiredness with its mood sprite. SetHorseInfo does all the work; Start and
 * Update are empty.
 */
using UnityEngine;

public class HorseBasicStatsManager : MonoBehaviour
{
    private const string SPRITE_UP = "upicon";
    private const string SPRITE_DOWN = "downicon";

    [SerializeField]
    private UILabel lblTotalTimeRace;
    [SerializeField]
    private UILabel lblWinTimeRace;
    [SerializeField]
    private UILabel lblHealth;
    [SerializeField]
    private UILabel lblTired;
    [SerializeField]
    private UISprite healthIcon;
    [SerializeField]
    private UISprite moodIcon;

    // Use this for initialization
    private void Start ()
    {

    }
	
    // Update is called once per frame
    private void Update ()
    {
	
    }

    public void SetHorseInfo(HorseEntity horseData)
    {
        // The race and win labels are optional and are written only when both are assigned. The
        // other labels and icons must be set.
        if(lblTotalTimeRace != null && lblWinTimeRace != null)
        {
            lblTotalTimeRace.text = horseData.race_count.ToString();
            lblWinTimeRace.text = horseData.win_count.ToString();
        }

        // Condition is divided by 100 before rounding, so a condition of 7500 shows as 75.
        lblHealth.text = Mathf.RoundToInt(horseData.condition / 100).ToString();

        healthIcon.gameObject.SetActive(true);
        // Trends 1 and 2 both show the up arrow and 3 shows the down arrow. Any other value keeps
        // the sprite the icon already had, but the icon is still switched on above.
        if(horseData.condition_trend == 1)
        {
            healthIcon.spriteName = SPRITE_UP;
        }
        if(horseData.condition_trend == 2)
        {
            healthIcon.spriteName = SPRITE_UP;
        }
        if (horseData.condition_trend == 3)
        {
            healthIcon.spriteName = SPRITE_DOWN;
        }

        lblTired.text = horseData.tired.ToString();
        moodIcon.spriteName = horseData.tiredSprite;
    }

}
