/*
 * Drives the farm home screen: it binds menu buttons to scene loads, the present box, quests, news
 * and a GUI state switch, and it slides button groups in and out. UpdateNoticeLayout shows or
 * hides the present, news and quest buttons from DataManager.menuLayout and rebuilds listTweenLeft
 * from the buttons left visible. It runs on Awake and again whenever onUserMenuChange fires while
 * the popup is enabled. Display and Hide switch the home camera and start two coroutines: one
 * slides the left list one button at a time, and the other slides the mating button and two
 * sub-menus on the right.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HomePopup : PopupBase
{
    [SerializeField]
    UIPanel subMenuStable;
    [SerializeField]
    UIPanel subMenuFoal;
    [SerializeField]
    GUIButton btnMating;
    [SerializeField]
    GUIButton btnSwitch;
    [SerializeField]
    GUIButton btnNews;
    [SerializeField]
    GUIButton btnQuest;
    [SerializeField]
    GUIButton btnPresent;
    [SerializeField]
    GUIButton btnListHorseSave;
    /// <summary>
    /// Assigned in Start rather than Awake, so instance stays null until this object's first Start
    /// has run.
    /// </summary>
    private static HomePopup Instance;
    public static HomePopup instance { get { return Instance; } }
    List<GameObject> listTweenLeft = new List<GameObject>();

    void OnEnable()
    {
        btnMating.onClick       = OnMatingClick;
        btnSwitch.onClick       = OnSwitchClick;
        btnPresent.onClick      = OnClickPresent;
        btnQuest.onClick        = OnClickQuest;
        btnNews.onClick         = OnClickNews;
        btnListHorseSave.onClick= OnClickListSaveHorse;

        // Subscribed here and removed in OnDisable, so a disabled popup ignores layout changes and
        // leaves no handler behind.
        ModuleHandler.API.Resource.onUserMenuChange += UpdateNoticeLayout;
    }

    void OnDisable()
    {
        ModuleHandler.API.Resource.onUserMenuChange -= UpdateNoticeLayout;
    }

    void UpdateNoticeLayout()
    {
        listTweenLeft.Clear();

        MenuItemEntity item = null;

        item = DataManager.menuLayout.GetItem(MenuItemType.present);
        // When the layout has no entry for the item, the button keeps whatever active state it
        // already had.
        if (item != null)
            btnPresent.gameObject.SetActive(item.visible);

        item = DataManager.menuLayout.GetItem(MenuItemType.news);
        if (item != null)
            btnNews.gameObject.SetActive(item.visible);

        item = DataManager.menuLayout.GetItem(MenuItemType.quest);
        if (item != null)
            btnQuest.gameObject.SetActive(item.visible);

        // Only active buttons are listed, in the order present, quest, news, so an index in
        // OnTweenLeft is a slot in the visible stack rather than a fixed button.
        if (btnPresent.gameObject.activeSelf)
            listTweenLeft.Add(btnPresent.gameObject);
        
        if (btnQuest.gameObject.activeSelf)
            listTweenLeft.Add(btnQuest.gameObject);
        if (btnNews.gameObject.activeSelf)
            listTweenLeft.Add(btnNews.gameObject);
    }

    void Awake()
    {
        UpdateNoticeLayout();
    }

    void Start()
    {
        Instance = this;
    }

    /// <summary>
    /// Reports false for every call, denying the back-button check for the home screen.
    /// </summary>
    public override bool CanPressButtonBack()
    {
        return false;
    }

    void OnClickListSaveHorse()
    {
        AutoFade.LoadLevelQuick("BattleRace");
    }

    void OnClickPresent()
    {
        PresentBoxManager_New.Instance.ShowPresent(null);
    }

    void OnClickQuest()
    {
        QuestManager.Instance.Show(null);
    }

    void OnClickNews()
    {
        WebViewManager.Instance.Show(Define.NEWS_URL + DataManager.loginUserInfo.token, true, false, false, string.Empty);
    }

    void OnMatingClick()
    {
        ScriptLongLoadingManager.Instance.LoadScene("Mating_New");
        DataManager.selectedHorse = null;
        DataManager.horseList = null;
    }

    void OnSwitchClick()
    {
        HomeGUIManager.Instance.ChangeToState(FARM_GUI_STATE.Farm);
    }

    public override float Hide()
    {
        float sumTime = 0.5f, deltaTime = 0.15f;
        StartCoroutine(OnHide(sumTime, deltaTime));
        return sumTime;
    }

    IEnumerator OnHide(float moveTime, float deltaTime)
    {
        // Hiding switches the camera to the farm view only when the GUI's current state is Home or
        // ViewFarmFriend.
        if (HomeGUIManager.Instance.CurrentState == FARM_GUI_STATE.Home
             || HomeGUIManager.Instance.CurrentState == FARM_GUI_STATE.ViewFarmFriend)
        {
            HomeCamera.Instance.ChangeToFarm();
        }

        StartCoroutine(OnTweenRight(moveTime, deltaTime, true));
        StartCoroutine(OnTweenLeft(moveTime, deltaTime, true));
        // Deactivation waits one stagger per visible left button; with three buttons that is 3 ×
        // 0.15 = 0.45 s.
        yield return new WaitForSeconds(deltaTime * listTweenLeft.Count);

        gameObject.SetActive(false);
    }

    public override float Display()
    {
        float sumTime = 0.5f, deltaTime = 0.15f;
        float totalTimeDelay = base.Display();
        StartCoroutine(OnDisplay(sumTime, deltaTime));
        // Allows for two staggers on top of the move: base delay + 0.5 + 0.3 s, since the three
        // right-side moves start 0.15 s apart and the last one ends 0.8 s after the first starts.
        return totalTimeDelay + sumTime + deltaTime * 2;
    }

    IEnumerator OnDisplay(float moveTime, float deltaTime)
    {
        HomeCamera.Instance.ChangeToHome();
        HomeGUIManager.Instance.SetShowInformation(0);

        StartCoroutine(OnTweenRight(moveTime, deltaTime, false));
        StartCoroutine(OnTweenLeft(moveTime, deltaTime, false));

        yield return null;
    }

    IEnumerator OnTweenLeft(float moveTime, float deltaTime, bool isHide)
    {
        // Walks the list from its end, so the highest slot moves first; slot i sits at y = 370 +
        // 80·i, so the third visible button lands at 530.
        for (int index = listTweenLeft.Count - 1; index >= 0; index--)
        {
            // Stops any tween already running on the button, so a hide started during a display
            // does not compete with the earlier move.
            iTween.Stop(listTweenLeft[index]);
            // An x of -100 moves the button off to the left when hiding, and 48 brings it back in
            // when showing.
            iTween.MoveTo(listTweenLeft[index], iTween.Hash("time", moveTime, "position", new Vector3(isHide ? -100f : 48f, 370f + 80f * index, 0f), "isLocal", true));
            yield return new WaitForSeconds(deltaTime);
        }
    }

    IEnumerator OnTweenRight(float moveTime, float deltaTime, bool isHide)
    {
        // Moves the mating button, then the stable sub-menu, then the foal sub-menu, each
        // deltaTime apart; hiding pushes each one to a larger x.
        iTween.MoveTo(btnMating.gameObject, iTween.Hash("time", moveTime, "position", isHide ? new Vector3(100f, 526f, 0f)
                                                                                               : new Vector3(-35f, 526f, 0f), "isLocal", true));
        yield return new WaitForSeconds(deltaTime);

        // properties menu
        iTween.MoveTo(subMenuStable.gameObject, iTween.Hash("time", moveTime, "position", isHide ? new Vector3(400f, 401f, 0f)
                                                                                                 : new Vector3(200f, 401f, 0f), "isLocal", true));
        yield return new WaitForSeconds(deltaTime);

        iTween.MoveTo(subMenuFoal.gameObject, iTween.Hash("time", moveTime, "position", isHide ? new Vector3(400f, 289f, 0f)
                                                                                                : new Vector3(200f, 289f, 0f), "isLocal", true));
    }
}
