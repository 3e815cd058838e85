/*
 * Highlights one of four tactic buttons and records the choice in DataManager.onChooseTactic as a
 * 0-based index. On each button, child 0 is the label and child 1 is a marker that
 * SetRecommendTactic shows on the recommended buttons. The press handlers reset every sprite and
 * label colour before highlighting their own button. Buttons 0 and 3 use the "Menu" sprites, and
 * buttons 1 and 2 use "Menu1".
 */
using UnityEngine;
using System.Collections.Generic;

public class UserBattleChooseTacticManager : MonoBehaviour
{
	/// <summary>
	/// At least four buttons are required, each with a label at child 0 and a marker at child 1.
	/// </summary>
	public List<GameObject> listTacticButton ;
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	/// <summary>
	/// The tactic is 1-based from 1 to 4, or 5. Any other value indexes outside the list and
	/// throws.
	/// </summary>
	public void SetRecommendTactic(int tactic){
		for(int i = 0; i < listTacticButton.Count ; i ++){
			// Clears every recommendation marker before marking the new one.
			listTacticButton[i].transform.GetChild(1).gameObject.SetActive(false);
		}
		SetDefaultTacticLabelColor();
		SetDefaulTacticButtonColor();
		// Tactic 5 marks both buttons 1 and 2 as recommended, but only button 1 is selected and
		// highlighted, with stored value 1.
		if(tactic == 5){
			DataManager.onChooseTactic = 1;
			listTacticButton[1].transform.GetChild(1).gameObject.SetActive(true);
			listTacticButton[2].transform.GetChild(1).gameObject.SetActive(true);
			listTacticButton[1].gameObject.GetComponent<UIButton>().normalSprite = "Menu1blue";
			listTacticButton[1].transform.GetChild(0).GetComponent<UILabel>().color = Utils.GetColorByFrame(0);
		}
		else{
			// Stores the 0-based value, matching what the press handler stores; e.g.
			// tactic 2 stores 1, as Tactic2Press does.
			DataManager.onChooseTactic = tactic - 1 ;
			
			Debug.Log("on tactic : " + DataManager.onChooseTactic);
			listTacticButton[tactic - 1].transform.GetChild(1).gameObject.SetActive(true);
			// Buttons 0 and 3 take "Menublue" and buttons 1 and 2 take "Menu1blue", matching their
			// default sprites.
			if(tactic == 1 || tactic == 4){
				listTacticButton[tactic - 1].gameObject.GetComponent<UIButton>().normalSprite = "Menublue";
				listTacticButton[tactic - 1].transform.GetChild(0).GetComponent<UILabel>().color = Utils.GetColorByFrame(0);
			}
			else{
				listTacticButton[tactic - 1].gameObject.GetComponent<UIButton>().normalSprite = "Menu1blue";
				listTacticButton[tactic - 1].transform.GetChild(0).GetComponent<UILabel>().color = Utils.GetColorByFrame(0);
			}
		}
	}
	
	void SetDefaultTacticLabelColor(){
		for(int i = 0; i < listTacticButton.Count ; i ++){
			// Colour frame 3 is the normal label colour, and frame 0 is the highlighted one.
			listTacticButton[i].transform.GetChild(0).GetComponent<UILabel>().color = Utils.GetColorByFrame(3);
		}
	}
	
	/// <summary>
	/// Leaves the markers untouched, so the press handlers keep the recommendation visible while
	/// moving the highlight.
	/// </summary>
	void SetDefaulTacticButtonColor(){
		listTacticButton[0].transform.GetComponent<UIButton>().normalSprite = "Menu";
		listTacticButton[3].transform.GetComponent<UIButton>().normalSprite = "Menu";
		listTacticButton[1].transform.GetComponent<UIButton>().normalSprite = "Menu1";
		listTacticButton[2].transform.GetComponent<UIButton>().normalSprite = "Menu1";
	}
	
	/// <summary>
	/// Each press handler stores its button's 0-based index and highlights only that button.
	/// </summary>
	public void Tactic1Press(){
		SetDefaulTacticButtonColor();
		SetDefaultTacticLabelColor();
		DataManager.onChooseTactic = 0;
		listTacticButton[0].transform.GetComponent<UIButton>().normalSprite = "Menublue";
		listTacticButton[0].transform.GetChild(0).GetComponent<UILabel>().color = Utils.GetColorByFrame(0);
	}
	
	public void Tactic2Press(){
		SetDefaulTacticButtonColor();
		SetDefaultTacticLabelColor();
		DataManager.onChooseTactic = 1;
		listTacticButton[1].transform.GetComponent<UIButton>().normalSprite = "Menu1blue";
		listTacticButton[1].transform.GetChild(0).GetComponent<UILabel>().color = Utils.GetColorByFrame(0);
	}
	
	public void Tactic3Press(){
		SetDefaulTacticButtonColor();
		SetDefaultTacticLabelColor();
		DataManager.onChooseTactic = 2;
		listTacticButton[2].transform.GetComponent<UIButton>().normalSprite = "Menu1blue";
		listTacticButton[2].transform.GetChild(0).GetComponent<UILabel>().color = Utils.GetColorByFrame(0);
	}
	
	public void Tactic4Press(){
		SetDefaulTacticButtonColor();
		SetDefaultTacticLabelColor();
		DataManager.onChooseTactic = 3;
		listTacticButton[3].transform.GetComponent<UIButton>().normalSprite = "Menublue";
		listTacticButton[3].transform.GetChild(0).GetComponent<UILabel>().color = Utils.GetColorByFrame(0);
	}
}
