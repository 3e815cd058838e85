/*
 * Runs the quest popup, a singleton that is created lazily from a prefab under UIRoot. It has four
 * tabs (normal, daily, weekly, limited), each with its own grid. Show wires the buttons, resets
 * the scroll, selects NORMAL and fires one list request per tab. Each response stores its list in
 * dictQuestInfo, lights that tab's present icon if any quest has status 10, and rebuilds the grid
 * with QuestItemManager rows. Rows call back through Instance to open details or claim rewards. A
 * tab's new quests are marked read on the server when the user leaves it or the popup is
 * destroyed.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class QuestManager : MonoBehaviour {

    /// <summary>
    /// Never cleared explicitly, but Unity's overloaded null check reports a destroyed object as
    /// null. The getter then rebuilds the popup, and late callbacks bail out.
    /// </summary>
    private static QuestManager instance;
    
    #region KindQuest
    [SerializeField]
    private GUIButton showNormalyQuestBtn;

    [SerializeField]
    private GameObject tabOnNormal;

    [SerializeField]
    private GameObject presentNormalIcon;

    [SerializeField]
    private GUIButton showDailyQuestBtn;

    [SerializeField]
    private GameObject tabOnDaily;

    [SerializeField]
    private GameObject presentDailyIcon;

    [SerializeField]
    private GUIButton showWeeklyQuestBtn;

    [SerializeField]
    private GameObject tabOnWeekly;

    [SerializeField]
    private GameObject presentWeeklyIcon;

    [SerializeField]
    private GUIButton showLimitQuestBtn;

    [SerializeField]
    private GameObject tabOnLimit;

    [SerializeField]
    private GameObject presentLimitIcon;

    [SerializeField]
    private GUIButton backButton;

    #endregion
    
    #region ListItem
    [SerializeField]
    private UIScrollView scrollViewOfQuest;

    [SerializeField]
    private UIGrid gridOfListNormalQuest;

    [SerializeField]
    private UIGrid gridOfListWeeklyQuest;

    [SerializeField]
    private UIGrid gridOfListDailyQuest;

    [SerializeField]
    private UIGrid gridOfListLimitQuest;
    #endregion
    
    /// <summary>
    /// Reapplied on every tab switch to bring the list back to its top.
    /// </summary>
    private Vector3 firstPosOfScrollView;

    #region DetailProps
    [SerializeField]
    private GameObject questDetailPopupWindow;

    [SerializeField]
    private GameObject confirmQuestSuccessWindow;

    [SerializeField]
    private GUIButton backButtonQuestDetail;

    [SerializeField]
    private GUIButton okButton;

    [SerializeField]
    private UILabel lblQuestNameInDetail;

    [SerializeField]
    private UILabel lblQuestItem;

    [SerializeField]
    private UILabel lblQuestConditionClear;

    [SerializeField]
    private UILabel lblTimePeriod;

    [SerializeField]
    private UILabel lblTimeQuestLimit;

    /// <summary>
    /// Filled only by the list callbacks, so a tab whose response has not arrived has no entry;
    /// MakeQuestAsRead and SetListQuestByKind depend on that.
    /// </summary>
    private Dictionary<KIND_QUEST, ListQuestEntity> dictQuestInfo = new Dictionary<KIND_QUEST, ListQuestEntity>();
    private KIND_QUEST currentTab = KIND_QUEST.NORMAL;
    /// <summary>
    /// Holds the tab being left so AfterChangeTab can mark its quests read.
    /// </summary>
    private KIND_QUEST lastTab    = KIND_QUEST.NORMAL;

    private string periodDaily;
    private string periodWeekly;
    private string periodLimit;
    #endregion

    /// <summary>
    /// Builds the popup from the prefab on first access, or again after OnClickBack destroyed it,
    /// and places it at the origin of UIRoot with unit scale.
    /// </summary>
    public static QuestManager Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject resource = null;
                resource = Instantiate(ResourcesManager.Load("Prefabs/Quest/QuestPopup", true)) as GameObject;
                resource.name = "QuestPopup";
                resource.transform.parent = UIRoot.Instance.transform;
                resource.transform.localPosition = new Vector3(0f, 0f, 0f);
                resource.transform.localScale = new Vector3(1f, 1f, 1f);
                instance = resource.GetComponent<QuestManager>();
            }

            return instance;
        }
    }

    /// <summary>
    /// The row whose claim is in flight; OnReceiveQuestByID updates it when the server answers.
    /// </summary>
    private QuestItemManager questOnChoose;
    private Action callback;

    /// <summary>
    /// Order matters: the tab is selected before the requests go out, so grids fill in as each
    /// response arrives rather than all at once.
    /// </summary>
    public void Show(Action callback = null)
    {
        gameObject.SetActive(true);

        this.callback = callback;

        scrollViewOfQuest.transform.localPosition = firstPosOfScrollView;
        scrollViewOfQuest.GetComponent<UIPanel>().clipOffset = Vector2.zero;
        scrollViewOfQuest.ResetPosition(); // Rest Pos của Scroll về 0
        dictQuestInfo = new Dictionary<KIND_QUEST, ListQuestEntity>(); // Reset data của Info page

        // Routes the hardware back key to OnClickBack while the popup is open; OnClickBack removes
        // the entry again.
        ScriptBackButtonManager.AddHigherPriorityFunction("QuestList", OnClickBack);
        AlwaysTopComponent.Set(this.gameObject);
        //Button change kind of Quests
        showNormalyQuestBtn.onClick = OnShowNormalyQuestButtonPress;
        showDailyQuestBtn.onClick = OnShowDailyQuestButtonPress;
        showWeeklyQuestBtn.onClick = OnShowWeeklyQuestButtonPress;
        showLimitQuestBtn.onClick = OnShowLimitQuestButtonPress;
        backButton.onClick = OnClickBack;

        firstPosOfScrollView = scrollViewOfQuest.transform.localPosition;
        // The dictionary is empty and currentTab starts as NORMAL, so no quests are marked read
        // here.
        SetEnableQuest(KIND_QUEST.NORMAL);

        GetData(); 
        backButtonQuestDetail.onClick = OnBackDetailQuestButtonPress;
        okButton.onClick = OnOKButtonPress;
    }
    
    /// <summary>
    /// Records the previous tab, resets the scroll, shows only the chosen grid and tab highlight,
    /// then marks the previous tab's quests read. The grids themselves are not rebuilt here.
    /// </summary>
    private void SetEnableQuest(KIND_QUEST kindQuest)
    {
        lastTab = currentTab;
        currentTab = kindQuest;
        scrollViewOfQuest.transform.localPosition = firstPosOfScrollView;
        scrollViewOfQuest.GetComponent<UIPanel>().clipOffset = Vector2.zero;
        scrollViewOfQuest.ResetPosition(); // Rest Pos của Scroll về 0

        gridOfListNormalQuest.gameObject.SetActive(false);
        gridOfListWeeklyQuest.gameObject.SetActive(false);
        gridOfListDailyQuest.gameObject.SetActive(false);
        gridOfListLimitQuest.gameObject.SetActive(false);


        switch (kindQuest)
        {
            case KIND_QUEST.NORMAL:
                gridOfListNormalQuest.gameObject.SetActive(true);
                tabOnNormal.SetActive(true);
                tabOnDaily.SetActive(false);
                tabOnWeekly.SetActive(false);
                tabOnLimit.SetActive(false);
                lblTimePeriod.text = string.Empty;
                break;
            case KIND_QUEST.DAILY:
                gridOfListDailyQuest.gameObject.SetActive(true);
                tabOnNormal.SetActive(false);
                tabOnDaily.SetActive(true);
                tabOnWeekly.SetActive(false);
                tabOnLimit.SetActive(false);
                lblTimePeriod.text = string.Empty;
                break;
            case KIND_QUEST.WEEKLY:
                gridOfListWeeklyQuest.gameObject.SetActive(true);
                tabOnNormal.SetActive(false);
                tabOnDaily.SetActive(false);
                tabOnWeekly.SetActive(true);
                tabOnLimit.SetActive(false);
                lblTimePeriod.text = string.Empty;
                break;
            // Unlike the other tabs, this branch leaves lblTimePeriod as it is.
            case KIND_QUEST.LIMIT:
                gridOfListLimitQuest.gameObject.SetActive(true);
                tabOnNormal.SetActive(false);
                tabOnDaily.SetActive(false);
                tabOnWeekly.SetActive(false);
                tabOnLimit.SetActive(true);
                break;
        }

        AfterChangeTab();
    }

    /// <summary>
    /// Example: switching from NORMAL to DAILY marks NORMAL's new quests read, while pressing
    /// NORMAL again while on NORMAL marks nothing.
    /// </summary>
    void AfterChangeTab()
    {
        if (lastTab != currentTab)
        {
            MakeQuestAsRead(lastTab);
        }
    }

    /// <summary>
    /// Covers the tab still open when the popup closes, because switching tabs only marks the tab
    /// being left.
    /// </summary>
    void OnDestroy()
    {
        MakeQuestAsRead(currentTab);
    }

    /// <summary>
    /// Sends one detail request per quest whose new_quest is 1. The flag is zeroed in the response
    /// handler whatever error code comes back. A tab with no loaded list is skipped.
    /// </summary>
    void MakeQuestAsRead(KIND_QUEST kindQuest)
    {
        if (dictQuestInfo.ContainsKey(kindQuest))
        {
            ListQuestEntity dataQuestOfCurrentKind = dictQuestInfo[kindQuest];

            for (int i = 0; i < dataQuestOfCurrentKind.listQuests.Count; i++)
            {
                QuestEntity quest = dataQuestOfCurrentKind.listQuests[i];
                if (quest.new_quest == 1)
                {
                    ModuleHandler.API.Quest.ReceiveQuestDetailByID(quest.quest_id, (string error, string message, DataRow response) =>
                    {
                        quest.new_quest = 0;
                    });
                }
            }
        }
    }

    /// <summary>
    /// Four independent requests; responses can arrive in any order because each kind has its own
    /// callback and grid.
    /// </summary>
    private void GetData()
    {
        ModuleHandler.API.Quest.GetListQuest((int)KIND_QUEST.NORMAL, OnGetListNormalQuest);
        ModuleHandler.API.Quest.GetListQuest((int)KIND_QUEST.DAILY, OnGetListDailyQuest);
        ModuleHandler.API.Quest.GetListQuest((int)KIND_QUEST.WEEKLY, OnGetListWeeklyQuest);
        ModuleHandler.API.Quest.GetListQuest((int)KIND_QUEST.LIMIT, OnGetListLimitQuest);
    }


    /// <summary>
    /// Public so that limited rows' countdown timers can refetch only the limited list when they
    /// expire.
    /// </summary>
    public void getQuestLimit()
    {
        ModuleHandler.API.Quest.GetListQuest((int)KIND_QUEST.LIMIT, OnGetListLimitQuest);
    }

    private void ReceiveQuestByID(int questID)
    {
        ModuleHandler.API.Quest.ReceiveQuestByID(questID, OnReceiveQuestByID);
    }

    private void ReceiveQuestDetaiByID(int questID)
    {
        ModuleHandler.API.Quest.ReceiveQuestDetailByID(questID, OnReceiveQuestDetailByID);
    }

    /// <summary>
    /// The badge is refreshed before the instance check, so it updates even if the popup was closed
    /// before the reply arrived.
    /// </summary>
    private void OnReceiveQuestByID(string errorCode, string errorMessage, DataRow data)
    {
        MainMenuManager.Instance.UpdateBadgeNumber();
        if (instance == null)
        {
            return;
        }

        if (string.IsNullOrEmpty(errorCode))
        {
            MessageBoxCommon.Instance.Show(MessageBoxCommon.MessageType.YES, TextDefine.MESSAGE_QUEST_REWARD_RECEIVED);
            // Marks the row received, then recounts the tab's claimable rows to decide whether its
            // present icon stays on.
            questOnChoose.SetStatusAfterReceiveQuest();
            ChangePositionQuestItemAfterReceiveReward();

        }
        else
        {
            Debug.Log("Error when receive reward: " + errorCode);
        }
    }

    /// <summary>
    /// The detail window appears only once this response arrives with data; the back handler was
    /// registered when the request went out.
    /// </summary>
    private void OnReceiveQuestDetailByID(string errorCode, string errorMessage, DataRow data)
    {
        if (instance == null)
        {
            return;
        }

        if (string.IsNullOrEmpty(errorCode))
        {
            if (data != null)
            {
                QuestEntity questInfo    = (QuestEntity)data;
                lblQuestNameInDetail.text = questInfo.quest_name;
                lblQuestItem.text         = questInfo.items;
                string conditionCleanAndDesc = questInfo.quest_condition_clear + "\n" + questInfo.quest_desc;
                lblQuestConditionClear.text = conditionCleanAndDesc;
                // The start to end range is shown only while the LIMIT tab is current; other tabs
                // get an empty label.
                lblTimeQuestLimit.text = currentTab == KIND_QUEST.LIMIT ? string.Format("{0} ~ {1}", questInfo.quest_start_time, questInfo.quest_end_time) : string.Empty;
                questDetailPopupWindow.SetActive(true);
            }
            else
            {
                MessageBoxCommon.Instance.Show(MessageBoxCommon.MessageType.YES, TextDefine.DEFAULT_ERROR);
            }
        }
        else
        {
            Debug.Log("Error when get quest detail: " + errorCode);
        }
    }

    /// <summary>
    /// All four list callbacks share this shape and differ only in kind. The instance check drops
    /// replies that arrive after the popup was destroyed.
    /// </summary>
    private void OnGetListNormalQuest(string errorCode, string errorMessage, DataRow data)
    {
        if (instance == null)
        {
            return;
        }
       
        if (string.IsNullOrEmpty(errorCode))
        {
            OnSetStateOfQuest(KIND_QUEST.NORMAL, data);
        }
        else
        {
            Debug.Log("Error when load list normal quest: " + errorCode);
        }
    }

    private void OnGetListDailyQuest(string errorCode, string errorMessage, DataRow data)
    {
        if (instance == null)
        {
            return;
        }
      
        if (string.IsNullOrEmpty(errorCode))
        {
            OnSetStateOfQuest(KIND_QUEST.DAILY, data);
        }
        else
        {
            Debug.Log("Error when load list daily quest: " + errorCode);
        }
    }

    private void OnGetListWeeklyQuest(string errorCode, string errorMessage, DataRow data)
    {
        if (instance == null)
        {
            return;
        }
       
        if (string.IsNullOrEmpty(errorCode))
        {
            OnSetStateOfQuest(KIND_QUEST.WEEKLY, data);
        }
        else
        {
            Debug.Log("Error when load list weekly quest: " + errorCode);
        }
    }

    private void OnGetListLimitQuest(string errorCode, string errorMessage, DataRow data)
    {
        if (instance == null)
        {
            return;
        }
       
        if (string.IsNullOrEmpty(errorCode))
        {
           
            OnSetStateOfQuest(KIND_QUEST.LIMIT, data);
        }
        else
        {
            Debug.Log("Error when load list limit quest: " + errorCode);
        }
    }

    /// <summary>
    /// Status 10 matches Receivable in QuestItemManager's enum. Example: statuses [9, 10, 5] set
    /// hasReceivable and light the icon. An empty list hides the icon and leaves an empty grid.
    /// </summary>
    private void OnSetStateOfQuest(KIND_QUEST kindQuest, DataRow data)
    {
        bool hasReceivable = false;
        ListQuestEntity questList = (ListQuestEntity)data;
        int countQuest = questList.listQuests.Count;
        if (countQuest > 0)
        {
            for (int i = 0; i < countQuest; i++)
            {
                var quest = questList.listQuests[i];
                if (quest.status == 10)
                {
                    hasReceivable = true;
                }
            }
        }

        switch (kindQuest)
        {
            case KIND_QUEST.NORMAL:
                presentNormalIcon.SetActive(hasReceivable);
                break;
            case KIND_QUEST.DAILY:
                presentDailyIcon.SetActive(hasReceivable);
                break;
            case KIND_QUEST.WEEKLY:
                presentWeeklyIcon.SetActive(hasReceivable);
                break;
            case KIND_QUEST.LIMIT:
                presentLimitIcon.SetActive(hasReceivable);
                // Only the limited list stores its duration from the response.
                periodLimit = questList.duration_time;
                break; 
        }

        // An existing entry is replaced, so a limited-list refresh rebuilds the grid from the
        // new data.
        dictQuestInfo[kindQuest] = questList;
        SetListQuestByKind(kindQuest);
    }

    /// <summary>
    /// Falls back to the normal grid for any kind outside the four cases, such as MONEY.
    /// </summary>
    private UIGrid GetGridByQuest(KIND_QUEST kindQuest)
    {
        UIGrid grid = gridOfListNormalQuest;
        switch (kindQuest)
        {
            case KIND_QUEST.NORMAL:
                grid = gridOfListNormalQuest;
                break;
            case KIND_QUEST.DAILY:
                grid = gridOfListDailyQuest;
                break;
            case KIND_QUEST.WEEKLY:
                grid = gridOfListWeeklyQuest;
                break;
            case KIND_QUEST.LIMIT:
                grid = gridOfListLimitQuest;
                break;
        }

        return grid;
    }
    
    /// <summary>
    /// Clears the grid, then spawns one row per quest in list order, named "Quest 0", "Quest 1" and
    /// so on. Reposition lays them out afterwards.
    /// </summary>
    private void SetListQuestByKind(KIND_QUEST kindQuest)
    {
        UIGrid grid = GetGridByQuest(kindQuest);
        Utils.DestroyAllChilren(grid.transform);
        
        List<QuestEntity> listQuestOfCurrentKind = dictQuestInfo[kindQuest].listQuests;
        for (int i = 0; i < listQuestOfCurrentKind.Count; i++)
        {
            var resource = Instantiate(ResourcesManager.Load("Prefabs/Quest/QuestItemObj", true)) as GameObject;
            resource.name = "Quest " + i;
            resource.transform.parent = grid.transform;
            resource.transform.localScale = Vector3.one;

            QuestItemManager questItem = resource.GetComponent<QuestItemManager>();
            questItem.SetData(listQuestOfCurrentKind[i], kindQuest);
        }
        grid.Reposition();
    }

    private void OnShowNormalyQuestButtonPress()
    {
        SetEnableQuest(KIND_QUEST.NORMAL);
    }

    private void OnShowDailyQuestButtonPress()
    {
        SetEnableQuest(KIND_QUEST.DAILY);
    }

    private void OnShowWeeklyQuestButtonPress()
    {
        SetEnableQuest(KIND_QUEST.WEEKLY);
    }

    private void OnShowLimitQuestButtonPress()
    {
        SetEnableQuest(KIND_QUEST.LIMIT);
    }

    /// <summary>
    /// The callback runs before teardown. Destroying the popup triggers OnDestroy, which marks the
    /// current tab's quests read.
    /// </summary>
    private void OnClickBack()
    {
        if (callback != null)
            callback();

        ScriptBackButtonManager.Remove("QuestList");
        ScriptLongLoadingManager.Instance.LoadingOff();

        Destroy(instance.gameObject);
    }

    public void OpenWindowQuestDetailPopup(QuestEntity questData)
    {
        ReceiveQuestDetaiByID(questData.quest_id);
        ScriptBackButtonManager.AddHigherPriorityFunction("QuestDetail", OnBackDetailQuestButtonPress);
    }

    /// <summary>
    /// Records the row so that OnReceiveQuestByID can update it.
    /// </summary>
    public void OpenConfirmSuccessWindowPopup(QuestItemManager pQuestOnChoose, int pQuestID)
    {
        ReceiveQuestByID(pQuestID);
        questOnChoose = pQuestOnChoose;

 
    }

    private void OnBackDetailQuestButtonPress()
    {
        questDetailPopupWindow.SetActive(false);
        ScriptBackButtonManager.Remove("QuestDetail");
    }

    private void OnOKButtonPress()
    {
        confirmQuestSuccessWindow.SetActive(false);
    }

    /// <summary>
    /// Reparenting to the popup and back makes the row the grid's last child, so in a grid laid out
    /// by child order the claimed row moves to the end. The count then decides the tab icon.
    /// </summary>
    private void ChangePositionQuestItemAfterReceiveReward()
    {
        UIGrid grid = GetGridByQuest(currentTab);
        questOnChoose.transform.parent = transform ;
        questOnChoose.transform.parent = grid.transform;

        grid.Reposition();
        int countQuestCanReceive = 0;
        foreach (Transform item in grid.transform)
        {
            QuestItemManager questItem = item.GetComponent<QuestItemManager>();
            if (questItem != null)
            {
                if(questItem.questData.status == 10)
                {
                    countQuestCanReceive ++;
                }
            }
        }

        // The icon is only switched off here, never on; it is turned on only when a list is
        // loaded.
        if (countQuestCanReceive == 0)
        {
            switch (currentTab)
            {
                case KIND_QUEST.NORMAL:
                    presentNormalIcon.SetActive(false);
                    break;
                case KIND_QUEST.DAILY:
                    presentDailyIcon.SetActive(false);
                    break;
                case KIND_QUEST.WEEKLY:
                    presentWeeklyIcon.SetActive(false);
                    break;
                case KIND_QUEST.LIMIT:
                    presentLimitIcon.SetActive(false);
                    break;
            }
        }
    }

    /// <summary>
    /// These numeric values are sent to GetListQuest as the kind identifier.
    /// </summary>
    public enum KIND_QUEST
    {
        NORMAL = 1,
        DAILY  = 2,
        WEEKLY = 3,
        MONEY  = 4,
         //종류 추가//
        LIMIT  = 5
    }
}
