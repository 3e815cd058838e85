/*
 * Shows one week of a race calendar: a month and week label, plus race slots, each with a name and
 * a grade badge whose colour and text depend on the grade.
 */
using UnityEngine;

public class ScriptWeekRaceItemManager : MonoBehaviour
{
    [SerializeField]
    private UILabel time;

    [SerializeField]
    private GameObject[] raceInformationObj;
    [SerializeField]
    private UISprite[] raceGradeSprite;
    [SerializeField]
    private UILabel[] raceGradeLabel;
    [SerializeField]
    private UILabel[] raceNameLabel;

    public void SetDate(int week, int month)
    {
        // Month comes first and then the week; for example, month 4 week 2 gives "4月 第2週".
        time.text = month + "月 第" + week + "週";
    }

    public void SetRaceData(int raceNum, int grade, string raceName)
    {
        // An index past the last slot is clamped to the last slot, which overwrites it; for
        // example, 5 with 3 slots writes slot 2. Negative indexes are not clamped.
        if(raceNum >= raceInformationObj.Length)
        {
            raceNum = raceInformationObj.Length - 1;
        }
        raceInformationObj[raceNum].SetActive(true);
        raceNameLabel[raceNum].text = raceName;
        switch(grade)
        {
            case (int)Define.RACE_GRADE_TYPE.RACE_GRADE_CLASS_G3:
                raceGradeSprite[raceNum].color = new Color(72f/255f, 164f/255f, 146f/255f);
                raceGradeLabel[raceNum].text = "G3";
            break;
            case (int)Define.RACE_GRADE_TYPE.RACE_GRADE_CLASS_G2:
                raceGradeSprite[raceNum].color = new Color(223f/255f, 71f/255f, 105f/255f);
                raceGradeLabel[raceNum].text = "G2";
            break;
            case (int)Define.RACE_GRADE_TYPE.RACE_GRADE_CLASS_G1:
                raceGradeSprite[raceNum].color = new Color(53f/255f, 151f/255f, 235f/255f);
                raceGradeLabel[raceNum].text = "G1";
            break;
            // Any grade other than G1, G2 or G3 is shown as G3 with the G3 colour.
            default:
                raceGradeSprite[raceNum].color = new Color(72f/255f, 164f/255f, 146f/255f);
                raceGradeLabel[raceNum].text = "G3";
            break;
        }
    }
}
