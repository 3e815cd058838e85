/*
 * Logs out by resetting the horse selection and tab state, deleting every PlayerPrefs key and
 * loading the Login scene.
 */
using UnityEngine;

public class MenuLogout : GUIButton
{

    public override void OnButtonPress()
    {
        DataManager.onSelectedHorse = 0;
        DataManager.onTabCarryListButton = ListCarryHorseManager.HORSE_KIND_TAB.NONE;
        DataManager.selectedHorse = new HorseEntity();
        PlayerPrefs.DeleteAll();
        AutoFade.LoadLevel("Login");
    }
}
