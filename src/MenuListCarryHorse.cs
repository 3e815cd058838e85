/*
 * Sets up the carry-horse list in show-only mode on the foal tab, then loads the ListCarryHorse
 * scene with the long fade. The state is set before loading so the new scene reads it.
 */
using UnityEngine;

public class MenuListCarryHorse : GUIButton
{
    public override void OnButtonPress()
    {
        DataManager.genericDictionary = null;
        LoadingManager.SetCustomBlackness(0);
        DataManager.chooseListCarryHorseMode = LIST_CARRY_HORSE_MODE.ONLY_SHOW;
        DataManager.onTabCarryListButton = ListCarryHorseManager.HORSE_KIND_TAB.FOAL;
        AutoFade.LoadLevelLong("ListCarryHorse");
    }
}
