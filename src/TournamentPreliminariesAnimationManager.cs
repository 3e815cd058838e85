/*
 * Writes the round number into the preliminaries animation's label.
 */
using UnityEngine;

public class TournamentPreliminariesAnimationManager : MonoBehaviour {
#region unity function

    [SerializeField]
    private UILabel labelRoundNum;

    #region create instance
    // Use this for initialization
    void Start () {
	
	}
#endregion

    public void SetRoundNumber(int roundNumb)
    {
        // Zero or negative numbers keep the label's previous text.
        if (roundNumb > 0)
        {
            this.labelRoundNum.text = roundNumb.ToString();
        }
    }
    
#endregion
}
