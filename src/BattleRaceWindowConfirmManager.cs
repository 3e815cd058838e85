/*
 * A shared popup for battle-race messages, with four Show entry points: a copied race code, a
 * not-found warning, an already-registered notice, and a join confirmation. Each Show method
 * resets the optional children, activates the popup, adds it to the popup camera and fills in its
 * content. It then sets haveChoice and calls SetButtonsPosition, which decides whether cancel
 * appears and what OK does. Only the join confirmation offers a choice, and its OK calls into
 * ListBattleRaceView before hiding.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleRaceWindowConfirmManager : MonoBehaviour
{
    [SerializeField]
    GUIButton okBtn;

    [SerializeField]
    GUIButton cancelBtn;

    [SerializeField]
    UILabel lblMessageWithCharacterContent;

    [SerializeField]
    BattleRaceInfoItem battleRaceInfo;

    [SerializeField]
    UILabel lblMessageConfirm;


    [SerializeField]
    UILabel lblRaceCode;

    [SerializeField]
    GameObject messageWithCharacterObj;

    [SerializeField]
    GUIButton switchInfoBtn;


    /// <summary>
    /// Set by every Show method just before SetButtonsPosition reads it; only the join confirmation
    /// sets it true.
    /// </summary>
    bool haveChoice = false;
    /// <summary>
    /// Written only by ShowConfirmJoinBattleRace, and read when OK is pressed in that variant.
    /// </summary>
    bool isAfterSearch;

    // Use this for initialization
    void Start()
    {
        // Cancel always just hides, so it is bound once here; OK's handler depends on the message,
        // so SetButtonsPosition rebinds it on each Show.
        cancelBtn.onClick = Hide;
        switchInfoBtn.onClick = OnSwitchInfo;
    }

    /// <summary>
    /// Hides every optional part and resets the info panel to page 0, so content from the previous
    /// message does not carry over; each Show method then re-enables only what it needs.
    /// </summary>
    private void DefaultStateObjects()
    {
        switchInfoBtn.gameObject.SetActive(false);
        messageWithCharacterObj.SetActive(false);
        lblRaceCode.gameObject.SetActive(false);
        battleRaceInfo.gameObject.SetActive(false);
        lblMessageConfirm.gameObject.SetActive(false);
        
        battleRaceInfo.SwitchInfoByPage(0);
    }

    public void ShowConfirmRaceCodeCopied(string raceCode)
    {
        DefaultStateObjects();
        gameObject.SetActive(true);
        ScriptCameraPopup.Instance.AddToCamera(gameObject);

        lblMessageConfirm.gameObject.SetActive(true);
        lblRaceCode.gameObject.SetActive(true);
        lblMessageConfirm.text = TextDefine.MESSAGE_CONFIRM_RACE_CODE_COPIED;
        lblRaceCode.text = raceCode;
        haveChoice = false;
        SetButtonsPosition();
    }

    public void ShowWarningCannotFindBattleRaceByRaceCode()
    {
        DefaultStateObjects();

        gameObject.SetActive(true);
        ScriptCameraPopup.Instance.AddToCamera(gameObject);

        lblMessageConfirm.gameObject.SetActive(true);
        lblMessageConfirm.text = TextDefine.MESSAGE_CANNOT_FIND_BATTLE_RACE_BY_RACE_CODE;
        haveChoice = false;
        SetButtonsPosition();
    }

    public void ShowBattleRaceHasAlreadyRegister(BattleRaceEntity battleRaceData)
    {
        DefaultStateObjects();

        gameObject.SetActive(true);
        ScriptCameraPopup.Instance.AddToCamera(gameObject);

        messageWithCharacterObj.SetActive(true);
        battleRaceInfo.gameObject.SetActive(true);
        switchInfoBtn.gameObject.SetActive(true);

        battleRaceInfo.SetBattleRaceData(battleRaceData);
        lblMessageWithCharacterContent.text = TextDefine.MESSAGE_BATTLE_RACE_HAS_ALREADY_REGISTER;


        haveChoice = false;
        SetButtonsPosition();
    }

    public void ShowConfirmJoinBattleRace(BattleRaceEntity battleRaceData, bool pIsAfterSearch)
    {
        DefaultStateObjects();

        gameObject.SetActive(true);
        ScriptCameraPopup.Instance.AddToCamera(gameObject);

        isAfterSearch = pIsAfterSearch;
        
        messageWithCharacterObj.SetActive(true);
        battleRaceInfo.gameObject.SetActive(true);
        switchInfoBtn.gameObject.SetActive(true);

        battleRaceInfo.SetBattleRaceData(battleRaceData);
        lblMessageWithCharacterContent.text = TextDefine.MESSAGE_CONFIRM_REGISTER_BATTLE_RACE;
        haveChoice = true;
        SetButtonsPosition();

        // Lets the device back button close this variant under the key "BattleRaceInfo", which
        // Hide removes.
        ScriptBackButtonManager.AddHigherPriorityFunction("BattleRaceInfo", Hide);
    }

    private void SetButtonsPosition()
    {
        cancelBtn.gameObject.SetActive(haveChoice);

        // With no choice, OK is centred at x 0 and only closes; with a choice it moves to x 140,
        // beside the now visible cancel button, and confirms.
        if (haveChoice == false)
        {
            okBtn.transform.localPosition = new Vector3(0f, -400, 0);
            okBtn.onClick = Hide;
        }
        else
        {
            okBtn.transform.localPosition = new Vector3(140, -400, 0);
            okBtn.onClick = OnConfirmAfterSearch;
        }
    }

    /// <summary>
    /// Reached from cancel, from OK and from the back button; it removes both back-button keys,
    /// deactivates the popup and turns off the camera blur at once.
    /// </summary>
    public void Hide()
    {
        ScriptBackButtonManager.Remove("BattleRaceInfo");
        ScriptBackButtonManager.Remove("BattleRaceEditInfo");

        gameObject.SetActive(false);
        ScriptCameraPopup.Instance.BlurOffImmediate();
    }

    /// <summary>
    /// Registers when the popup was opened after a search and confirms a join otherwise, then
    /// always hides.
    /// </summary>
    private void OnConfirmAfterSearch()
    {
        if (isAfterSearch)
        {
            ListBattleRaceView.Instance.RegisterBattleRaceData();
        }
        else
        {
            ListBattleRaceView.Instance.ConfirmJoinBattleRace();
        }
        
        Hide();
    }

    private void OnSwitchInfo()
    {
        // The info panel is active only in the two variants that receive race data, which are also
        // the only ones showing this button.
        if (battleRaceInfo.gameObject.activeSelf)
        {
            battleRaceInfo.SwitchBattleRaceInfo();
        }
    }
}
