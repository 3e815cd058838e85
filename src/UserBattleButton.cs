/*
 * Pressing the button loads the UserBattle scene through AutoFade.
 */
using UnityEngine;

public class UserBattleButton : GUIButton {
    public override void OnButtonPress(){
	    AutoFade.LoadLevel("UserBattle") ;
    }
}
