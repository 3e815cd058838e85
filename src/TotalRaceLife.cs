/*
 * Shows a user's lifetime first-, second- and third-place counts for six race groups (all,
 * important, other, G1, G2 and G3), with one label per count, eighteen in all. ProfileManager
 * reaches it through the static Instance. It calls ClearData before a profile loads and ShowData
 * for each history entry.
 */
using UnityEngine;

public class TotalRaceLife : MonoBehaviour
{

	[SerializeField]
	private UILabel lblFirsth;
	[SerializeField]
	private UILabel lblSecond;
	[SerializeField]
	private UILabel lblThird;
	[SerializeField]
	private UILabel lblFirsthImportant;
	[SerializeField]
	private UILabel lblSecondImportant;
	[SerializeField]
	private UILabel lblThirdImportant;
	[SerializeField]
	private UILabel lblFirsthOther;
	[SerializeField]
	private UILabel lblSecondOther;
	[SerializeField]
	private UILabel lblThirdOther;
	[SerializeField]
	private UILabel lblFirsthG1;
	[SerializeField]
	private UILabel lblSecondG1;
	[SerializeField]
	private UILabel lblThirdG1;
	[SerializeField]
	private UILabel lblFirsthG2;
	[SerializeField]
	private UILabel lblSecondG2;
	[SerializeField]
	private UILabel lblThirdG2;
	[SerializeField]
	private UILabel lblFirsthG3;
	[SerializeField]
	private UILabel lblSecondG3;
	[SerializeField]
	private UILabel lblThirdG3;

	/// <summary>
	/// Assigned only in Start, so it stays null until this component has started, and a
	/// later-started copy takes it over.
	/// </summary>
	public static TotalRaceLife Instance;

	void Start ()
	{
	
		Instance = this;

	}
	// Update is called once per frame
	void Update ()
	{
	
	}

	/// <summary>
	/// Each label is checked before writing, so unassigned inspector slots are skipped instead of
	/// throwing.
	/// </summary>
	public void ClearData() {
		if (lblFirsth != null) {
			lblFirsth.text = string.Empty;
		}
		if (lblSecond != null) {
			lblSecond.text = string.Empty;
		}
		if (lblThird != null) {
			lblThird.text = string.Empty;
		}
		if (lblFirsthImportant != null) {
			lblFirsthImportant.text = string.Empty;
		}
		if (lblSecondImportant != null) {
			lblSecondImportant.text = string.Empty;
		}
		if (lblThirdImportant != null) {
			lblThirdImportant.text = string.Empty;
		}
		if (lblFirsthOther != null) {
			lblFirsthOther.text = string.Empty;
		}
		if (lblSecondOther != null) {
			lblSecondOther.text = string.Empty;
		}
		if (lblThirdOther != null) {
			lblThirdOther.text = string.Empty;
		}
		if (lblFirsthG1 != null) {
			lblFirsthG1.text = string.Empty;
		}
		if (lblSecondG1 != null) {
			lblSecondG1.text = string.Empty;
		}
		if (lblThirdG1 != null) {
			lblThirdG1.text = string.Empty;
		}
		if (lblFirsthG2 != null) {
			lblFirsthG2.text = string.Empty;
		}
		if (lblSecondG2 != null) {
			lblSecondG2.text = string.Empty;
		}
		if (lblThirdG2 != null) {
			lblThirdG2.text = string.Empty;
		}
		if (lblFirsthG3 != null) {
			lblFirsthG3.text = string.Empty;
		}
		if (lblSecondG3 != null) {
			lblSecondG3.text = string.Empty;
		}
		if (lblThirdG3 != null) {
			lblThirdG3.text = string.Empty;
		}
	}

	/// <summary>
	/// Unlike ClearData, this method checks nothing, so all eighteen labels must be assigned and
	/// every allHistory group must be present.
	/// </summary>
	public void ShowData (UserEntity user)
	{
		// Rows follow the group order all, important, other, G1, G2, G3, and within each group the
		// 1rd, 2rd and 3rd fields go to the First, Second and Third labels.
		lblFirsth.text = user.allHistory.all.total_the_1rd_race.ToString ();
		lblSecond.text = user.allHistory.all.total_the_2rd_race.ToString ();
		lblThird.text = user.allHistory.all.total_the_3rd_race.ToString ();
		lblFirsthImportant.text = user.allHistory.important.total_the_1rd_race.ToString ();
		lblSecondImportant.text = user.allHistory.important.total_the_2rd_race.ToString ();
		lblThirdImportant.text = user.allHistory.important.total_the_3rd_race.ToString ();
		lblFirsthOther.text = user.allHistory.other.total_the_1rd_race.ToString ();
		lblSecondOther.text = user.allHistory.other.total_the_2rd_race.ToString ();
		lblThirdOther.text = user.allHistory.other.total_the_3rd_race.ToString ();
		lblFirsthG1.text = user.allHistory.G1.total_the_1rd_race.ToString ();
		lblSecondG1.text = user.allHistory.G1.total_the_2rd_race.ToString ();
		lblThirdG1.text = user.allHistory.G1.total_the_3rd_race.ToString ();
		lblFirsthG2.text = user.allHistory.G2.total_the_1rd_race.ToString ();
		lblSecondG2.text = user.allHistory.G2.total_the_2rd_race.ToString ();
		lblThirdG2.text = user.allHistory.G2.total_the_3rd_race.ToString ();
		lblFirsthG3.text = user.allHistory.G3.total_the_1rd_race.ToString ();
		lblSecondG3.text = user.allHistory.G3.total_the_2rd_race.ToString ();
		lblThirdG3.text = user.allHistory.G3.total_the_3rd_race.ToString ();
	}

}
