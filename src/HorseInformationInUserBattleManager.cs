/*
 * Fills a horse detail popup from one HorseEntity: its text labels, rarity stars and skill slots,
 * then binds the back, detail and register buttons. The flag passed to Dipslay chooses whether
 * register reports to UserBattleRegisterManager or to ChooseBattleByHorseSaveManager, so the same
 * popup serves both scenes.
 */
using System.Collections.Generic;
using UnityEngine;

public class HorseInformationInUserBattleManager : MonoBehaviour
{
    public UILabel lblHorseName;
    public UILabel lblHorseSex;
    public UILabel lblHorseAge;
    public UILabel lblHorseBlood;
    public UILabel lblHorseFatherBlood;
    public UILabel lblHorseMotherBlood;
    public UILabel lblHorseGrowthType;
    public UILabel lblHorseDistanceSuitable;
    public UILabel lblHorseFavouriteTactics;
    public UILabel lblHorseTurfSuitable;
    public UILabel lblHorseDirtSuitable;
    public UILabel lblHorseMuddySuitable;

    public List<GameObject> listStars;
    public List<GameObject> listSkills;
    public GUIButton detailButton;
    public GUIButton sellButton;
    public GUIButton enterCageButton;
    public GUIButton registerBattleButton;
    public GUIButton backButton;

    public HorseSkillInfo[] horseSkills;

    HorseEntity currentHorseData;
    /// <summary>
    /// Set on every Dipslay call. It decides which manager receives the register press.
    /// </summary>
    protected bool isFromBattleRegister;

    public void Dipslay(HorseEntity horseData, bool pIsFromBattleRegister)
    {
        isFromBattleRegister = pIsFromBattleRegister;
        currentHorseData = horseData;
        // Single-digit ages get a leading 0 in NGUI color markup, so an age of 7 shows as 07 with
        // a tinted zero. Ages of 10 and over print plainly.
        if (horseData.ageEntities.year < 10)
        {
            lblHorseAge.text = "[c][545454]0[-][/c]" + horseData.ageEntities.year;
        }
        else
        {
            lblHorseAge.text = horseData.ageEntities.year + string.Empty;
        }
        // Appending string.Empty turns a null field into an empty string, so a missing value
        // leaves the label blank.
        lblHorseName.text = horseData.name + string.Empty;
        // A sex value of 1 shows female. Every other value, not only 2, shows male.
        if (horseData.sex == 1)
        {
            lblHorseSex.text = TextDefine.HorseSex.FEMALE;
        }
        else
        {
            lblHorseSex.text = TextDefine.HorseSex.MALE;
        }
        lblHorseBlood.text = horseData.bloodname + string.Empty;
        lblHorseFatherBlood.text = horseData.titi_name + string.Empty;
        lblHorseMotherBlood.text = horseData.haha_name + string.Empty;
        lblHorseGrowthType.text = horseData.print_growth_type + string.Empty;
        lblHorseDistanceSuitable.text = horseData.print_distance + string.Empty;
        lblHorseFavouriteTactics.text = horseData.tactics + string.Empty;
        lblHorseTurfSuitable.text = horseData.print_turf + string.Empty;
        lblHorseDirtSuitable.text = horseData.print_dirt + string.Empty;
        lblHorseMuddySuitable.text = horseData.print_muddy + string.Empty;

        // Example: rarity 3 with 5 star objects turns stars 0 to 2 on and stars 3 and 4 off.
        // Rarity 0 hides every star.
        for (int i = 0; i < listStars.Count; i++)
        {
            if (i < horseData.rarity)
            {
                listStars[i].SetActive(true);
            }
            else
            {
                listStars[i].SetActive(false);
            }
        }

        // Example: 2 skills and 4 slots. Slots 0 and 1 show the skills, and slots 2 and 3 get
        // null. A null skill list passes null to every slot.
        for (int i = 0; i < horseSkills.Length; i++)
        {
            HorseSkillEnity ability = null;
            if (horseData.horseSkills != null && horseData.horseSkills.Count > i)
            {
                ability = horseData.horseSkills[i];
            }
            horseSkills[i].Display(ability);
        }

        // Assigning onClick replaces earlier handlers, so repeated Dipslay calls do not stack.
        backButton.onClick = Hide;
        detailButton.onClick = DetailButtonPress;
        registerBattleButton.onClick = RegisterBattleButtonPress;
    }

    /// <summary>
    /// Turns children 0 to 3 on, then turns child 0 back off. It writes the name into child 2 and
    /// the title into child 3.
    /// </summary>
    void SetActiveSkill(GameObject skillObj, string skillName, string skillTitle)
    {
        for (int i = 0; i < 4; i++)
        {
            skillObj.transform.GetChild(i).gameObject.SetActive(true);
        }
        skillObj.transform.GetChild(0).gameObject.SetActive(false);
        skillObj.transform.GetChild(2).GetComponent<UILabel>().text = skillName;
        skillObj.transform.GetChild(3).GetComponent<UILabel>().text = skillTitle;
    }

    /// <summary>
    /// Does the reverse of SetActiveSkill. Child 0 ends up as the only child shown.
    /// </summary>
    void SetDeactiveSkill(GameObject skillObj)
    {
        for (int i = 0; i < 4; i++)
        {
            skillObj.transform.GetChild(i).gameObject.SetActive(false);
        }
        skillObj.transform.GetChild(0).gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
        ScriptCameraPopup.Instance.BlurOff();
    }

    #region Buttons
    void DetailButtonPress()
    {
        // The horse is stored before the scene change.
        DataManager.selectedHorse = currentHorseData;
        AutoFade.LoadLevel("HorseDetail");
    }

    /// <summary>
    /// Hands the horse to whichever manager the last Dipslay flag chose. That manager then switches
    /// to its race view.
    /// </summary>
    void RegisterBattleButtonPress()
    {
        if (isFromBattleRegister)
        {
            UserBattleRegisterManager.instance.OnReceiveHorseRegisterBattle(currentHorseData);
        }
        else
        {
            ChooseBattleByHorseSaveManager.instance.OnReceiveHorseRegisterBattle(currentHorseData);
        }
    }
    #endregion
}
