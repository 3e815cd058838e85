/*
 * Fills one prize row: rank 0 shows the winner label, and any other rank shows rank + 1 with the
 * position suffix, so rank 1 shows "2". The prize value gets the man-unit text appended.
 */
using UnityEngine;

public class ScriptRacePrizeItem : MonoBehaviour {

    public UILabel position;
    public UILabel prize;

    public void SetData(string value , int rank)
    {
        if (rank == 0)
        {
            position.text = TextDefine.LABEL_RACE_WINNER_POSITION;
        }
        else
        {
            position.text = (rank + 1) + TextDefine.LABEL_RACE_POSITION;
        }
        prize.text = value + TextDefine.TEXT_MAN;
    }
}
