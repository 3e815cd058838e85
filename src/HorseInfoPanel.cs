/*
 * Fills a horse details panel from a HorseEntity: name, sex, age, condition and tiredness numbers,
 * track and distance text, race and win counts, grazing or injury state and the next registered
 * race. Start reads DataManager.selectedHorse and either fills the panel or resets every field to
 * the no-value text through SetNull. After filling, it can queue a delayed message when the main
 * menu flags that grazing has ended and the selected horse is neither grazing nor injured. The
 * race button fetches info for the registered race and loads the race detail scene on success.
 * Many labels are optional and are null-checked before use.
 */
using UnityEngine;
using System.Collections;

public class HorseInfoPanel : MonoBehaviour
{
    public static HorseInfoPanel Instance;

    [SerializeField]
    UILabel breedLabel;

    [SerializeField]
    UILabel optimalRaceLabel;

    [SerializeField]
    UILabel lblConditionWeek;

    [SerializeField]
    UILabel nameLabel;

    [SerializeField]
    UILabel grazeLabel;

    [SerializeField]
    UILabel injuryLabel;

    [SerializeField]
    UILabel lblRemainWeek;

    [SerializeField]
    GameObject popupGrazeInjury;

    /// <summary>
    /// displayGraze switches the graze and injury section on. When it is false, SetHorseInfo leaves
    /// those labels and the popup untouched.
    /// </summary>
    [SerializeField]
    bool displayGraze = false;

    public ColorNumber tiredLabel;

    public ColorNumber healthLabel;

    [SerializeField]
    GUIButton showRaceButton;

    [SerializeField]
    UISprite moodIcon;

    [SerializeField]
    UISprite healthIcon;

    [SerializeField]
    UISprite rarity_Start;


    [SerializeField]
    UILabel lblHorseSex;

    [SerializeField]
    UILabel lblHorseAge;

    [SerializeField]
    UILabel lblFavouriteTrack;

    [SerializeField]
    UILabel lblTurf;

    [SerializeField]
    UILabel lblDirt;

    [SerializeField]
    UILabel lblRaceNextValue;

    [SerializeField]
    UILabel lbltime;

    [SerializeField]
    UILabel lblWin;

    [SerializeField]
    GUIButton btnGrazing;

    [SerializeField]
    GUIButton bntHorseDetail;

    [SerializeField]
    UILabel lblTraningName;


    [SerializeField]
    UILabel lblTrainingHorseSex;

    [SerializeField]
    UILabel lblTrainingHorseAge;

    /// <summary>
    /// Holds the last horse passed to SetHorseInfo; ShowRaceInfo and ShowDelayMesseage read it.
    /// Passing null to SetHorseInfo leaves it unchanged.
    /// </summary>
    HorseEntity horseData;

    void Start()
    {
        // Instance is set in Start, not Awake, so code running in another object's Awake can still
        // see null or an earlier panel.
        Instance = this;

        if (DataManager.selectedHorse != null)
        {
            this.SetHorseInfo(DataManager.selectedHorse);
           
            // SetNull hides these objects, so they are turned back on whenever a horse is shown at
            // start.
            grazeLabel.gameObject.SetActive(true);
            injuryLabel.gameObject.SetActive(true);
            moodIcon.gameObject.SetActive(true);
            healthIcon.gameObject.SetActive(true);
        }
        else
        {
            this.SetNull();
        }

        if (showRaceButton != null)
        {
            this.showRaceButton.onClick = this.ShowRaceInfo;
        }
    }

    /// <summary>
    /// Resets each required label to the no-value text, zeroes both colored numbers, and hides both
    /// icons, the rarity sprite and the graze or injury popup. Most labels are used here without
    /// null checks, so they must be assigned.
    /// </summary>
    private void SetNull()
    {

		breedLabel.text = TextDefine.LABEL_NO_VALUE;
		optimalRaceLabel.text = TextDefine.LABEL_NO_VALUE;

        if (this.tiredLabel != null)
        {
            this.tiredLabel.setSimpleColor(Define.ColorHexValue.TIRED_AFTER).setNumber(0);
        }

        if (this.healthLabel != null)
        {
            this.healthLabel.setSimpleColor(Define.ColorHexValue.HEATH_AFTER).setNumber(0);
        }

		lblTraningName.text = nameLabel.text = TextDefine.LABEL_NO_VALUE;
        
		grazeLabel.text = string.Empty;
        injuryLabel.text = string.Empty;
        moodIcon.gameObject.SetActive(false);
        healthIcon.gameObject.SetActive(false);
        
        if (this.rarity_Start != null )
        {
            this.rarity_Start.gameObject.SetActive(false);
        }
        
        lbltime.text = TextDefine.LABEL_NO_VALUE;
        lblWin.text = TextDefine.LABEL_NO_VALUE;
        
        lblFavouriteTrack.text = TextDefine.LABEL_NO_VALUE;
        lblTurf.text = TextDefine.LABEL_NO_VALUE;
        lblDirt.text = TextDefine.LABEL_NO_VALUE;

		lblTrainingHorseAge.text = lblHorseAge.text = TextDefine.LABEL_NO_VALUE;
		lblTrainingHorseSex.text = lblHorseSex.text = TextDefine.LABEL_NO_VALUE;

        popupGrazeInjury.gameObject.SetActive(false);
    }

    public void SetHorseInfo(HorseEntity horse)
    {
        if (horse != null)
        {
            this.horseData = horse;
            
            if (Application.loadedLevelName == "Stables"  && this.rarity_Start != null)
            {
                if (StableManager.Instance.HorseCount >= 1)
                {
                    this.rarity_Start.gameObject.SetActive(true);
                    this.rarity_Start.spriteName = this.horseData.RankSprite;
                    Utils.MakePixelPerfect(rarity_Start, 65f);
                } else {
                    this.rarity_Start.gameObject.SetActive(false);
                }
            }

            if (rarity_Start != null){
                rarity_Start.gameObject.SetActive(false);
            }
            if (this.healthLabel != null) {
                this.healthLabel.setSimpleColor(Define.ColorHexValue.HEATH_AFTER).setNumber(horse.condition / 100);
            }
            healthIcon.gameObject.SetActive(true);
            
            if (lblConditionWeek != null)
            {
                // Mathf.Abs drops the sign, so -3 and 3 both print "3". Zero prints nothing.
                if (horseData.condition_week != 0)
                {
                    lblConditionWeek.text = Mathf.Abs(horseData.condition_week).ToString();
                }
                else
                {
                    lblConditionWeek.text = string.Empty;
                }
            }

			healthIcon.spriteName = horse.ConditionTrendSpriteName;

            if (lblFavouriteTrack != null)
            {
                lblFavouriteTrack.text = horse.tactics;
            }

            if (lblTurf != null)
            {
                lblTurf.text = horse.print_turf;
            }

            if (lblDirt != null)
            {
                lblDirt.text = horse.print_dirt;
            }

            if (this.tiredLabel != null) {
                this.tiredLabel.setSimpleColor(Define.ColorHexValue.TIRED_AFTER).setNumber(horse.tired);
            }

			// Tiredness maps to five mood sprites by strict greater-than tests: above 80 gives
			// Emo4, above 60 Emo3, above 35 Emo2, above 10 Emo1, and anything else Emo0. For
			// example, exactly 60 is not above 60, so it gets Emo2.
			if (horse.tired > 80)
			{
				moodIcon.spriteName = "Emo4";
			}
			else if (horse.tired > 60)
			{
				moodIcon.spriteName = "Emo3";
			}
			else if (horse.tired > 35)
			{
				moodIcon.spriteName = "Emo2";
			}
			else if (horse.tired > 10)
			{
				moodIcon.spriteName = "Emo1";
			}
			else
			{
				moodIcon.spriteName = "Emo0";
			}


            if (lbltime != null && lblWin != null)
            {
                this.lbltime.text = horse.race_count.ToString();
                this.lblWin.text = horse.win_count.ToString();
            }

			var sex = string.Empty;
			// Only a sex value of 1 maps to the female label; any other value, including 0, shows
			// male.
			if (horse.sex == 1)
			{
				// as Female
				sex = TextDefine.LABEL_FEMALE;
			}
			else
			{
				sex = TextDefine.LABEL_MALE;
			}

			// Both branches write name and sex the same way; only age differs. It shows the age
			// year when ageEntities exists, otherwise the fixed text "00".
			if (horse.ageEntities != null)
			{
				nameLabel.text = horse.name;
				if (lblTraningName != null)
				{
					lblTraningName.text = horse.name;
				}
				if (lblHorseSex != null)
				{
					lblHorseSex.text = sex;
				}
				if (lblTrainingHorseSex != null)
				{
					lblTrainingHorseSex.text = sex;
				}

				if (lblHorseAge != null)
				{
					lblHorseAge.text = string.Format("{0}", horse.ageEntities.year);
				}
				if (lblTrainingHorseAge != null)
				{
					lblTrainingHorseAge.text = string.Format("{0}", horse.ageEntities.year);
				}
			} else {
				nameLabel.text = horse.name;
				if (lblTraningName != null)
				{
					lblTraningName.text = horse.name;
				}
				if (lblHorseSex != null)
				{
					lblHorseSex.text = sex;
				}
				if (lblTrainingHorseSex != null)
				{
					lblTrainingHorseSex.text = sex;
				}

				if (lblHorseAge != null)
				{
					lblHorseAge.text = "00";
				}
				if (lblTrainingHorseAge != null)
				{
					lblTrainingHorseAge.text = "00";
				}

			}

            // Grazing takes precedence: when pasturage_week is positive the injury branch is
            // skipped, so the remaining-weeks label shows grazing weeks even if injury_week is
            // also positive.
            if (this.displayGraze && this.grazeLabel != null && this.injuryLabel != null)
            {
                bool grazing = false;
                // grazeLabel is disabled rather than deactivated when there is no grazing.
                // lblRemainWeek has no null check and must be assigned whenever displayGraze is
                // on.
                this.grazeLabel.enabled = (horse.pasturage_week > 0);
                if (horse.pasturage_week > 0)
                {
                    if (popupGrazeInjury != null)
                    {
                        this.popupGrazeInjury.SetActive(true);
                    }
                    this.grazeLabel.text = "放牧中";
                    this.lblRemainWeek.text = horse.pasturage_week + string.Empty;
                    grazing = true;
                }
                else
                {
                    this.grazeLabel.text = string.Empty;
                    if (popupGrazeInjury != null)
                    {
                        this.popupGrazeInjury.SetActive(false);
                    }
                }

                if (grazing == false)
                {
                    if (horse.injury_week > 0)
                    {
                        if (popupGrazeInjury != null)
                        {
                            this.popupGrazeInjury.SetActive(true);
                        }
                        this.injuryLabel.text = "故障中";
                        this.lblRemainWeek.text = horse.injury_week + string.Empty;
                    }
                    else
                    {
                        this.injuryLabel.text = string.Empty;
                        if (popupGrazeInjury != null)
                        {
                            this.popupGrazeInjury.SetActive(false);
                        }
                    }
                }
            }

            // Growth type, distance, next race and the grazing-end message are updated only for
            // horses that do not need feeding. Otherwise those labels keep whatever they showed
            // before.
            if (horse.NeedToFeed() == false)
            {
                if (breedLabel != null)
                {
                    this.breedLabel.text = horse.print_growth_type;
                }

                if (optimalRaceLabel != null)
                {
                    optimalRaceLabel.text = horse.print_distance;
                }

                if (horse.raceRegistered != null)
                {
                    if (lblRaceNextValue != null)
                    {
                        // The weeks-left text is written first, then replaced by the this-week
                        // label when turn_left is 0.
                        this.lblRaceNextValue.text = horse.raceRegistered.turn_left + TextDefine.TEXT_WEEK_AFTER;
                    }

                    if (horse.raceRegistered.turn_left == 0 && this.lblRaceNextValue != null)
                    {
                        this.lblRaceNextValue.text = TextDefine.LABEL_RACE_THIS_WEEK;
                    }
                }
                else if (lblRaceNextValue != null)
                {
                    this.lblRaceNextValue.text = TextDefine.LABEL_NO_VALUE;
                }

                Debug.Log("DataManager.selectedHorse.pasturage_week==" + horseData.name);

                // The grazing-end message shows at most once per flag, because the flag is cleared
                // right after the coroutine starts. It shows only outside TrainingAnimation and
                // only when the selected horse has no grazing or injury weeks left.
                if (Application.loadedLevelName != "TrainingAnimation" && MainMenuManager.Instance.isNextTurnGrazing &&
				   DataManager.selectedHorse != null && DataManager.selectedHorse.pasturage_week <= 0
				   && DataManager.selectedHorse.injury_week <= 0)
                {
                    StartCoroutine(ShowDelayMesseage());

                    MainMenuManager.Instance.isNextTurnGrazing = false;
                }
            }
            else
            {
                Debug.Log("This horse is need to feeding and race!");
            }
        }
        else
        {
            this.SetNull();
        }
    }

    IEnumerator ShowDelayMesseage()
    {
        // Waits two seconds and only then reads horseData, so a horse set during the wait is the
        // one named in the message.
        yield return new WaitForSeconds(2);
        var message = string.Format(TextDefine.MESSAGE_GRAZING_END, horseData.name);
        MessageBoxCommon.Instance.Show(MessageBoxCommon.MessageType.YES, message);
    }

    public void ShowRaceInfo()
    {
        // Runs only in the Stables scene with a registered race. The horse id comes from
        // DataManager.selectedHorse, which must not be null here.
        if (this.horseData != null && this.horseData.raceRegistered != null && Application.loadedLevelName == "Stables")
        {
            LoadingManager.SetCustomBlackness(0f);
            ModuleHandler.API.Race.GetRaceInfo(this.horseData.raceRegistered.race_id, DataManager.selectedHorse.horse_id,
                                     this.OnGetRaceData);
        }
    }

    public void OnGetRaceData(string errorCode, string errorMessage, System.Collections.IDictionary data)
    {
        // A null or empty error code means success; on any error nothing happens and the scene
        // stays.
        if (string.IsNullOrEmpty(errorCode))
        {
            AutoFade.LoadLevel("RaceDetail");
        }
    }

    public HorseEntity GetHorseData
    {
        get
        {
            return horseData;
        }
    }
}
