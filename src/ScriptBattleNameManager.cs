/*
 * Holds the battle-name label and input; GetValue returns the label's text.
 */
using UnityEngine;

public class ScriptBattleNameManager : MonoBehaviour {
	public UILabel textName;
	public UIInput textInput;

	public string GetValue(){
		return textName.text ;
	}
}
