/*
 * Shows a user's weekly race summary from user.weekHistory: finishing-rank counts, total races, a
 * rounded win rate and G1 to G3 race counts.
 */
using UnityEngine;

public class TotalRaceWeek : MonoBehaviour {

	[SerializeField]
	private UILabel lblFirsth;
	[SerializeField]
	private UILabel lblSecond;
	[SerializeField]
	private UILabel lblThird;
	[SerializeField]
	private UILabel lblFour;
	[SerializeField]
	private UILabel lblFive;
	[SerializeField]
	private UILabel lblRate;
	[SerializeField]
	private UILabel lblTotalG1;
	[SerializeField]
	private UILabel lblTotalG2;
	[SerializeField]
	private UILabel lblTotalG3;


	/// <summary>
	/// Set in Start and null before then.
	/// </summary>
	public static TotalRaceWeek Instance;

	// Use this for initialization
	void Start () {

		Instance = this;

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void ShowData(UserEntity user) {
		lblFirsth.text = user.weekHistory.goalrank1.ToString();
		lblSecond.text = user.weekHistory.goalrank2.ToString();
		lblThird.text = user.weekHistory.goalrank3.ToString();
		// goalrank_ge_3 goes to the fourth label and all_races to the fifth.
		lblFour.text = user.weekHistory.goalrank_ge_3.ToString();
		lblFive.text = user.weekHistory.all_races.ToString();
		// Rounded to three decimals with Math.Round's default round-half-to-even rule; for
		// example, 0.33333 shows as 0.333.
		lblRate.text = System.Math.Round(user.weekHistory.win_percentage, 3).ToString(); 		 
		lblTotalG1.text = user.weekHistory.g1_race.ToString();
		lblTotalG2.text = user.weekHistory.g2_race.ToString();
		lblTotalG3.text = user.weekHistory.g3_race.ToString();
	}
}
