/*
 * Drives the awards animation for the top finishers. SetListHorseAwardData gives each winner slot
 * its horse, and the next button hides the animation and then starts the tournament rank-up bonus.
 */
using UnityEngine;
using System;

public class TournamentAwardsAnimationManager : MonoBehaviour {
#region unity function
    private const int winners_num = 3;

    [SerializeField]
    private TournamentAwardsAnim_winnerInformation[] winnerObjArr;

    [SerializeField]
    private GUIButton nextBtn;

    #region create instance
    // Use this for initialization
    void Start () {
        this.nextBtn.onClick = HideAnimation;
	}    

    #endregion

    public void SetListHorseAwardData(HorseResultData[] listHorseSaveAwardData)
    {
        // Slot i gets the entry whose goal_rank is i + 1, not entry i. For example, with two
        // entries slot 2 is skipped, and any slot with no matching rank keeps its old data.
        for (int i = 0; i < winnerObjArr.Length; i++) {
            if (listHorseSaveAwardData.Length > i)
            {
                var tempResultData = Array.Find(listHorseSaveAwardData, p => p.goal_rank == i + 1);
                if (tempResultData != null)
                {
                    this.winnerObjArr[i].SetHorseData(tempResultData);
                }
            }
        }
    }

    /// <summary>
    /// Hides this object first, then hands off to RaceResultManager.
    /// </summary>
    void HideAnimation()
    {
        gameObject.SetActive(false);

        // Tournament FinishAnimation
        RaceResultManager.Instance.ShowTournamentRankUpBonus();
    }
#endregion
}
