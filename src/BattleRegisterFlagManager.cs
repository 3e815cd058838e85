/*
 * Fills a battle flag entry: sets the title label, writes the horse count as text and shows the
 * multi icon only when isMulti is true.
 */
using UnityEngine;

public class BattleRegisterFlagManager : MonoBehaviour {
	public UILabel lblTitle;
	
	public GameObject multiIcon;
	public UILabel numberHorseJoinBattle;
	
	public void Display(bool isMulti, string title, int numberHorseJoin) {
		if (isMulti) {
			multiIcon.SetActive(true);
			numberHorseJoinBattle.text = numberHorseJoin.ToString() + "";
			
		} else {
			numberHorseJoinBattle.text = numberHorseJoin.ToString() + "";
			multiIcon.SetActive(false);
		}
		
		lblTitle.text = title;
	}
}
