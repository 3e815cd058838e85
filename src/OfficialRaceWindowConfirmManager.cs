/*
 * Runs one reusable popup for four messages: a copied race code, a race code with no match, an
 * already registered race, and a join confirmation. Each Show method first resets every optional
 * part through DefaultStateObjects, activates the popup and registers it with ScriptCameraPopup.
 * It then turns on its own parts, sets haveChoice, and lets SetButtonsPosition lay out the
 * buttons. Only the join confirmation offers a choice; its OK forwards to ListOffcialRaceView, and
 * every path closes through Hide.
 */
using UnityEngine;

public class OfficialRaceWindowConfirmManager : MonoBehaviour
{
    [SerializeField] private GUIButton okBtn;
    [SerializeField] private GUIButton cancelBtn;
    [SerializeField] private UILabel lblMessageWithCharacterContent;
    [SerializeField] private OfficialRaceInfoItem officialRaceInfo;
    [SerializeField] private UILabel lblMessageConfirm;
    [SerializeField] private UILabel lblRaceCode;
    [SerializeField] private GameObject messageWithCharacterObj;
    [SerializeField] private GUIButton switchInfoBtn;

    /// <summary>
    /// True only for the join confirmation; decides whether cancel is shown and what OK does.
    /// </summary>
    private bool haveChoice;
    /// <summary>
    /// Set only by ShowConfirmJoinBattleRace and read only when OK confirms, which can happen only
    /// after that call, so it reflects the latest confirmation.
    /// </summary>
    private bool isAfterSearch;

    void Start()
    {
        cancelBtn.onClick = Hide;
        switchInfoBtn.onClick = OnSwitchInfo;
    }
    /// <summary>
    /// Chuyen cac object ve trang thai ban dau
    /// </summary>
    private void DefaultStateObjects()
    {
        switchInfoBtn.gameObject.SetActive(false);
        messageWithCharacterObj.SetActive(false);
        lblRaceCode.gameObject.SetActive(false);
        officialRaceInfo.gameObject.SetActive(false);
        lblMessageConfirm.gameObject.SetActive(false);
        // Also returns the embedded race info to page 0, so each popup opens on the same page.
        officialRaceInfo.SwitchInfoByPage(0);
    }
    /// <summary>
    /// Xac nhan multi copy race code
    /// </summary>
    public void ShowConfirmRaceCodeCopied(string raceCode)
    {
        DefaultStateObjects();
        this.gameObject.SetActive(true);
        ScriptCameraPopup.Instance.AddToCamera(this.gameObject);
        lblMessageConfirm.gameObject.SetActive(true);
        lblRaceCode.gameObject.SetActive(true);
        lblMessageConfirm.text = TextDefine.MESSAGE_CONFIRM_RACE_CODE_COPIED;
        lblRaceCode.text = raceCode;
        haveChoice = false;
        SetButtonsPosition();
    }
    /// <summary>
    /// cảnh báo không tìm dc battle race
    /// </summary>
    public void ShowWarningCannotFindBattleRaceByRaceCode()
    {
        DefaultStateObjects();
        this.gameObject.SetActive(true);
        ScriptCameraPopup.Instance.AddToCamera(this.gameObject);
        lblMessageConfirm.gameObject.SetActive(true);
        lblMessageConfirm.text = TextDefine.MESSAGE_CANNOT_FIND_BATTLE_RACE_BY_RACE_CODE;
        haveChoice = false;
        SetButtonsPosition();
    }
    /// <summary>
    /// thông báo đã đăng kí battle race
    /// </summary>
    public void ShowBattleRaceHasAlreadyRegister(OfficialRaceEntity battleRaceData)
    {
        DefaultStateObjects();
        this.gameObject.SetActive(true);
        ScriptCameraPopup.Instance.AddToCamera(this.gameObject);
        messageWithCharacterObj.SetActive(true);
        officialRaceInfo.gameObject.SetActive(true);
        switchInfoBtn.gameObject.SetActive(true);
        officialRaceInfo.SetOfficialRaceData(battleRaceData);
        lblMessageWithCharacterContent.text = TextDefine.MESSAGE_BATTLE_RACE_HAS_ALREADY_REGISTER;
        haveChoice = false;
        SetButtonsPosition();
    }
    /// <summary>
    /// xác nhận đăng ký battle race
    /// </summary>
    public void ShowConfirmJoinBattleRace(OfficialRaceEntity battleRaceData, bool pIsAfterSearch)
    {
        DefaultStateObjects();
        this.gameObject.SetActive(true);
        ScriptCameraPopup.Instance.AddToCamera(this.gameObject);
        isAfterSearch = pIsAfterSearch;
        messageWithCharacterObj.SetActive(true);
        officialRaceInfo.gameObject.SetActive(true);
        switchInfoBtn.gameObject.SetActive(true);
        officialRaceInfo.SetOfficialRaceData(battleRaceData);
        lblMessageWithCharacterContent.text = TextDefine.MESSAGE_CONFIRM_REGISTER_BATTLE_RACE;
        haveChoice = true;
        SetButtonsPosition();
        // Only this popup registers a back-button handler, so back closes it like cancel; Hide
        // removes it under the same key.
        ScriptBackButtonManager.AddHigherPriorityFunction("BattleRaceInfo", Hide);
    }

    private void SetButtonsPosition()
    {
        cancelBtn.gameObject.SetActive(haveChoice);
        if (!haveChoice)
        {
            // Without a choice, OK sits centred at x 0 and just closes; with one, it moves to x
            // 140 beside cancel and confirms.
            okBtn.transform.localPosition = new Vector3(0, -400, 0);
            okBtn.onClick = Hide;
        }
        else
        {
            okBtn.transform.localPosition = new Vector3(140, -400, 0);
            okBtn.onClick = OnConfirmAfterSearch;
        }
    }

    public void Hide()
    {
        ScriptBackButtonManager.Remove("BattleRaceInfo");
        ScriptBackButtonManager.Remove("BattleRaceEditInfo");
        this.gameObject.SetActive(false);
        ScriptCameraPopup.Instance.BlurOffImmediate();
    }
    private void OnConfirmAfterSearch()
    {
        // After a search, the list registers the searched race; otherwise it confirms the race
        // chosen from the list. Hide runs after either call.
        if (isAfterSearch)
        {
            ListOffcialRaceView.Instances.RegisterBattleRaceData();
        }
        else
        {
            ListOffcialRaceView.Instances.ConfirmJoinBattleRace();
        }
        Hide();
    }

    private void OnSwitchInfo()
    {
        // Switching is skipped while the race info is hidden, as in the two race-code messages.
        if (officialRaceInfo.gameObject.activeSelf)
        {
            officialRaceInfo.SwitchBattleRaceInfo();
        }
    }
}
