/*
 * Drives one row of the quest list. QuestManager spawns a row for each quest and calls SetData,
 * which binds the quest to the labels, shows one of three state buttons from the numeric status,
 * and toggles the new marker. For LIMIT rows, SetData also attaches a countdown timer whose
 * timeout refetches the limited list. The receive and info buttons pass the work to the
 * QuestManager singleton and hide the new marker locally. After a successful claim, QuestManager
 * calls SetStatusAfterReceiveQuest, which rewrites the status and reruns the button switch.
 */
using UnityEngine;

public class QuestItemManager : MonoBehaviour {

    [SerializeField]
    private UILabel lblQuestName;

    [SerializeField]
    private UILabel lblQuestReward;

    [SerializeField]
    private UILabel lblQuestCondtitionClear;

    [SerializeField]
    private GameObject receivableBtnObj;

    [SerializeField]
    private GameObject receivedBtnObj;

    [SerializeField]
    private GameObject notYetBtnObj;

    /// <summary>
    /// Not serialized; SettingButtonComponent fills it from receivableBtnObj, so SetData calls that
    /// before assigning onClick.
    /// </summary>
    private GUIButton receivableBtn;

    [SerializeField]
    private GUIButton moreInfoBtn;

    [SerializeField]
    private GameObject newIcon; 
    
    public QuestEntity questData;

    private bool wasInitData;



    /// <summary>
    /// Set only for LIMIT rows, so the timer handling in the Receiveds case does nothing for other
    /// kinds.
    /// </summary>
    private GameObject timerObj;
    private Vector3 PositionTimer = new Vector3(250f, 55, 0f);

    void SettingButtonComponent()
    {
        receivableBtn = receivableBtnObj.GetComponent<GUIButton>();
    }

    /// <summary>
    /// Each case activates exactly one of the three button objects. Statuses 2 and 9 both show the
    /// received button, and any code outside the enum falls to default, which looks the same as
    /// NotYet.
    /// </summary>
    void SwitchReceiveButtonActive(int questState)
    {
        switch ((QuestStatus)questState)
        {
            case QuestStatus.Received_Daily:
                receivableBtnObj.SetActive(false);
                receivedBtnObj.SetActive(true);
                notYetBtnObj.SetActive(false);
                break;
            case QuestStatus.NotYet:
                receivableBtnObj.SetActive(false);
                receivedBtnObj.SetActive(false);
                notYetBtnObj.SetActive(true);
                break;
            case QuestStatus.Receiveds:
                receivableBtnObj.SetActive(false);
                receivedBtnObj.SetActive(true);
                notYetBtnObj.SetActive(false);



                //quest리밋 정해진 시간만큼남은시간 갱신 제거
                if (timerObj != null)
                {
                    timerObj.gameObject.SetActive(false);
                    //퀘스트 리스트 중 최소 시간 갱신
                    ModuleHandler.API.Quest.GetAllQuestBaseTimer(null);
                }

                break;
            case QuestStatus.Receivable:
                receivableBtnObj.SetActive(true);
                receivedBtnObj.SetActive(false);
                notYetBtnObj.SetActive(false);
                break;
            default:
                receivableBtnObj.SetActive(false);
                receivedBtnObj.SetActive(false);
                notYetBtnObj.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Runs once per spawned row, right after instantiation. Example: a LIMIT quest with status 10
    /// and new_quest 1 gets the receive button, the new icon and a countdown started from
    /// remain_time.
    /// </summary>
    public void SetData(QuestEntity pQuestData, QuestManager.KIND_QUEST kindQuest)
    {
        SettingButtonComponent();

        questData = pQuestData;
        receivableBtn.onClick = ReceiveQuestReward;
        moreInfoBtn.onClick = ShowQuestInformationDetail;

        if (questData != null)
        {
            lblQuestName.text = questData.quest_name;
            lblQuestReward.text = questData.items;
            lblQuestCondtitionClear.text = questData.quest_condition_clear;
            
            SwitchReceiveButtonActive(questData.status);
            // Only the value 1 shows the marker; 0 or any other value hides it.
            if (questData.new_quest == 1)
            {
                newIcon.SetActive(true);
            }
            else
            {
                newIcon.SetActive(false);
            }

            //튜토리얼 용 이름 커스텀 
            ButtonNameCustom buttonNameCustom = NGUITools.AddMissingComponent<ButtonNameCustom>(gameObject);
            buttonNameCustom.SetNameWithIDItemList(TextDefine.EventItemNaming.questItem + questData.quest_id);

        }
        wasInitData = true;

        if(kindQuest == QuestManager.KIND_QUEST.LIMIT)
        
        {
            // The timer is parented under this row at PositionTimer. Its timeout handler refetches
            // the limited list, and that rebuilds the grid and destroys this row.
            timerObj = ScriptTimerDisplayController.AddTimer(transform, questData.remain_time, PositionTimer, ScriptTimerDisplayController.StdLayout.COUNTDOWN);
            //타임 확인
            if (timerObj != null)
            {
                timerObj.GetComponent<ScriptTimerDisplayController>().OnTimeOut = QuestManager.Instance.getQuestLimit;
                timerObj.AddComponent<UIDept>();
            }
            
        }
    }

    /// <summary>
    /// QuestManager remembers this row so that its reward callback can flip the row to received.
    /// </summary>
    private void ReceiveQuestReward()
    {
        QuestManager.Instance.OpenConfirmSuccessWindowPopup(this, questData.quest_id);
        //퀘스트 수령시 퀘스트 NEW 마크 제거
        if (newIcon.activeSelf)
        {
            newIcon.SetActive(false);
        }
    }

    void ShowQuestInformationDetail()
    {
        QuestManager.Instance.OpenWindowQuestDetailPopup(questData);
        //퀘스트 확인시 퀘스트 NEW 마크 제거
        if (newIcon.activeSelf)
        {
            newIcon.SetActive(false);
        }
    }

    /// <summary>
    /// Instantiating the prefab runs OnEnable before SetData, so the flag keeps this from reading
    /// questData while it is still unset.
    /// </summary>
    void OnEnable()
    {
        //퀘스트 NEW마크 처리
        if (wasInitData)
        {
            newIcon.SetActive(questData.new_quest == 1);
        }
    }

    /// <summary>
    /// Called by QuestManager only after the server reports no error for the claim.
    /// </summary>
    public void SetStatusAfterReceiveQuest()
    {
        questData.status = (int)QuestStatus.Receiveds;
        SwitchReceiveButtonActive(questData.status);
    }

    /// <summary>
    /// Values are the server's numeric status codes; QuestManager compares against 10 directly
    /// instead of using this private enum.
    /// </summary>
    private enum QuestStatus
    {
        Received_Daily = 2,
        NotYet         = 5,
        Receiveds      = 9,
        Receivable     = 10
    }
}
