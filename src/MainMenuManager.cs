/*
 * The main menu bar. It shows the player's name, race points, maximum points, money and charge
 * points, and runs a one-second tick. Each tick counts down to the next point bonus, refreshes the
 * labels and drives HandleTimerDisplay. Server callbacks load the point and bonus values, and user
 * status change events copy new data into DataManager.loginUserInfo. When a status change moves
 * the turn from month 6 to 7 or from 12 to 1, it requests a half-year report for every horse and
 * opens it once all the replies are in.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MainMenuManager : MonoBehaviour
{
    /// <summary>
    /// This is shown instead of a countdown while points are at their maximum.
    /// </summary>
    private const string DEFAULT_TIMER = "0:0";
    private const int SECONDS = 60;
    private const int TURN_MID_YEAR=26;
    private const int END_OF_YEAR=52;

    private static MainMenuManager instance;
    [SerializeField]
    private GameObject bottomMenu;
    [SerializeField]
    private GameObject userInfoObj;
    [SerializeField]
    private UILabel userName;
    [SerializeField]
    private UILabel turnPoint;
    [SerializeField]
    private UILabel maxTurnPoint;
    [SerializeField]
    private UILabel timeWaitTurnPoint;
    [SerializeField]
    private UILabel userMoney;

    [SerializeField]
    private UILabel userCP;

    [SerializeField]
    private Transform generalMenu;
    [SerializeField]
    private Transform gachaMenu;


    [SerializeField]
    private GUIButton autoTurnButton;
    [SerializeField]
    private bool enableAutoTurnButton = false;
    [SerializeField]
    private bool isRequestUserPoint = true;
    [SerializeField]
    private bool isRequestUserStatus = true;
    /// <summary>
    /// Seconds left until the next bonus point. It is loaded from next_bonus and decremented once
    /// per tick.
    /// </summary>
    [SerializeField]
    private int bonusCounter = 0;
    /// <summary>
    /// Loaded from bonus_period. The counter reloads to this minus one because the decrement runs
    /// after the value is displayed.
    /// </summary>
    private int bonusInterval;
    /// <summary>
    /// Static, so it is shared by every instance: the seconds left until the next one-second tick.
    /// </summary>
    public static float timeCount = 1;
    [SerializeField]
    private HandleTimerDisplay timerDisplay;
    public bool isNextTurnGrazing = false;

    /// <summary>
    /// Counts the report callbacks received, whether they succeeded or failed.
    /// </summary>
    private int dataCount = 0;

    public static MainMenuManager Instance
    {
        get
        {
            // Lazily finds the object named MainMenu. Failing that, it instantiates the MainMenu
            // prefab under UIRoot with zero position and unit scale.
            if (instance == null)
            {
                GameObject menu = GameObject.Find("MainMenu");
                if (menu == null)
                {
                    menu = Instantiate(ResourcesManager.Load("MainMenu", true)) as GameObject;
                    menu.name = "MainMenu";
                    menu.transform.parent = UIRoot.Instance.gameObject.transform;
                    menu.transform.localPosition = Vector3.zero;
                    menu.transform.localScale = new Vector3(1, 1, 1);
                }
                instance = menu.GetComponent<MainMenuManager>();
            }
            return instance;
        }
    }

    public int BonusCounter
    {
        get { return bonusCounter; }
    }

    public string TurnPointValue
    {
        set
        {
            turnPoint.text = value;
        }
        get
        {
            return turnPoint.text;
        }
    }

    public string TimeWaitRecoverTurnPoint
    {
        set
        {
            timeWaitTurnPoint.text = value;
        }
        get
        {
            return timeWaitTurnPoint.text;
        }
    }

    // Use this for initialization
    private void Start()
    {
        // Setting instance here lets later Instance reads skip the scene search.
        instance = this;
        InitAutoTurnButton();
        UpdateStatus();
        RefreshUserInfo();
        // The handler is removed in OnDestroy so that a destroyed menu does not keep receiving
        // events.
        ModuleHandler.API.User.onUserStatusChanged += User_onUserStatusChanged;
    }

    private void OnDestroy()
    {
        ModuleHandler.API.User.onUserStatusChanged -= User_onUserStatusChanged;
    }

    public void UpdateStatus()
    {
        // The current value is saved and set to false while the two requests below are issued,
        // then restored.
        bool temp = HttpRequest.isShowLoading;
        HttpRequest.isShowLoading = false;

        if (isRequestUserPoint)
        {
            UpdateUserPoint();
        }
        if (isRequestUserStatus)
        {
            UpdateUserStatus();
        }

        HttpRequest.isShowLoading = temp;
    }

    public void UpdateUserStatus()
    {
        ModuleHandler.API.User.GetUserStatus((DelegateHttpCallback)null);
    }

    public void UpdateUserPoint()
    {
        ModuleHandler.API.User.RefreshUserPointTimer(OnRefreshUserPointTimerCallback);
    }

    public void UpdateBadgeNumber()
    {
        ModuleHandler.API.Resource.UpdateUserMenu(null);
    }

    // Update is called once per frame
    private void Update()
    {
        // Counts frame time down from 1. Once it reaches zero or less, it resets to 1 and runs the
        // tick. Any overshoot is discarded, so each tick lasts slightly more than a second.
        if (timeCount > 0)
        {
            timeCount -= Time.deltaTime;
        }
        else
        {
            timeCount = 1.0f;
            UpdateTimer();
            RefreshUserInfo();

            if (timerDisplay != null)
            {
                timerDisplay.ShowTimer(generalMenu, gachaMenu);
            }
        }
    }

    void User_onUserStatusChanged(UserEntity user)
    {
        if (DataManager.loginUserInfo == null)
            return;

        UserEntity newUser = user;

        if (newUser == null)
            return;

        // Only the parts of the event's user that are non-null replace the stored ones.
        if (newUser.userStatus != null)
            DataManager.loginUserInfo.userStatus = newUser.userStatus;
        if (newUser.racePoint != null)
            DataManager.loginUserInfo.racePoint = newUser.racePoint;

        RefreshUserInfo();

        //cap nhat DataManager.lastTurn = null khi play finish;
        //play finish tu turn 12 len 1
        if ((DataManager.lastTurn != null) &&
            ((DataManager.lastTurn.month == 6 && DataManager.loginUserInfo.turnEntity.month == 7) ||
            (DataManager.lastTurn.month == 12 && DataManager.loginUserInfo.turnEntity.month == 1)))
        {
            // Reached only for a turn change from month 6 to 7 or from 12 to 1. Every other change
            // clears generalList01 instead.
            StartCoroutine(DelayGrowReport());
        }
        else
        {
            if (DataManager.generalList01 != null)
                DataManager.generalList01.Clear();
        }
    }

    IEnumerator DelayGrowReport()
    {
        // After the 2 s wait, the reports are requested and stable mode is switched on. Clearing
        // lastTurn keeps the same month crossing from triggering the report again.
        yield return new WaitForSeconds(2f);
        ShowQuarterReport(DataManager.horseList);
        StableManager.Instance.SwitchToStableMode(null);
        DataManager.lastTurn = null;
    }

    public void ShowBottomMenu()
    {
        bottomMenu.SetActive(true);
    }

    public void HideBottonMenu()
    {
        bottomMenu.SetActive(false);
    }

    public void ShowUserInfo()
    {
        userInfoObj.SetActive(true);
    }

    public void HideUserInfo()
    {
        userInfoObj.SetActive(false);
    }

    private void UpdateTimer()
    {
        if (DataManager.loginUserInfo == null)
            return;

        // For example, bonusCounter 125 gives min 2 and secs 5, which displays as 02:05.
        int secs = bonusCounter % SECONDS;
        int min = bonusCounter / SECONDS;

        if (DataManager.loginUserInfo.racePoint.point < DataManager.loginUserInfo.racePoint.point_max)
        {
            timeWaitTurnPoint.text = string.Format("{0:D2}:{1:D2}", min, secs);
        }
        else
        {
            timeWaitTurnPoint.text = DEFAULT_TIMER;
        }

        bonusCounter--;

        // With an interval of 300, a counter that just showed 00:00 drops to -1, reloads to 299
        // and grants one local point if below the maximum. The next tick then shows 04:59.
        if (bonusCounter < 0)
        {
            bonusCounter = bonusInterval - 1;

            if (DataManager.loginUserInfo.racePoint.point < DataManager.loginUserInfo.racePoint.point_max)
            {
                DataManager.loginUserInfo.racePoint.point++;
            }
        }
    }

    public void RefreshUserInfo()
    {
        if (DataManager.loginUserInfo == null)
            return;

        if (userName != null)
        {
            userName.text = DataManager.loginUserInfo.nickname;
        }
        if (turnPoint != null)
        {
            turnPoint.text = DataManager.loginUserInfo.racePoint.point.ToString();
        }
        if (maxTurnPoint != null)
        {
            maxTurnPoint.text = "/" + DataManager.loginUserInfo.racePoint.point_max.ToString();
        }

        // Unlike the three labels above, these two labels are written without a null check, and
        // userStatus must already exist.
        userMoney.text = DataManager.loginUserInfo.UserMoney;
        // The "#,0" pattern adds group separators, so 1234567 becomes 1,234,567.
        userCP.text = string.Format("{0:#,0}", DataManager.loginUserInfo.userStatus.charge_point);
    }

    public void RefreshChargePoint()
    {
        userCP.text = string.Format("{0:#,0}", DataManager.loginUserInfo.userStatus.charge_point);
    }

    private void InitAutoTurnButton()
    {
        if (autoTurnButton != null)
        {
            autoTurnButton.gameObject.SetActive(enableAutoTurnButton);
            autoTurnButton.onClick = () => CheckNextTurn();
        }
    }

    public void CheckNextTurn()
    {
        if (StableManager.Instance != null)
        {
            // The button stays disabled until the next-turn request calls back, which stops a
            // second request while one is running.
            autoTurnButton.SetEnable(false);
            StableManager.Instance.RequestNextTurn(()=> autoTurnButton.SetEnable(true));
        }
    }

    private void OnRefreshUserPointTimerCallback(string errorCode, string errorMessage, IDictionary data)
    {
        if (DataManager.loginUserInfo == null)
            return;

        // The fields only update when there is no error code and data is present. Each key under
        // "turn" is optional. Values are parsed with int.Parse on their string form, so a
        // non-integer value throws.
        if (errorCode == null && data != null)
        {
            if (DataManager.loginUserInfo.userStatus == null)
                DataManager.loginUserInfo.userStatus = new UserStatusEntity();
 
            data = (IDictionary)data["turn"];

            if (data["point"] != null)
            {
                DataManager.loginUserInfo.racePoint.point = int.Parse(data["point"].ToString());
            }

            if (data["point_max"] != null)
            {
                DataManager.loginUserInfo.racePoint.point_max = int.Parse(data["point_max"].ToString());
            }

            if (data["next_bonus"] != null)
            {
                // This resynchronises the local countdown with the server, overriding whatever
                // UpdateTimer had reached.
                bonusCounter = int.Parse(data["next_bonus"].ToString());
            }

            if (data["bonus_period"] != null)
            {
                bonusInterval = int.Parse(data["bonus_period"].ToString());
            }

        }
    }

    public void ShowMenu()
    {
        PopupMenuManager.Instance.Show();
    }

    public void ShowQuarterReport(List<HorseEntity> listHorse, bool isDebug = false)
    {
        // A fresh list and a zero count start each round. One request goes out per horse, with 1
        // sent in debug mode and 2 otherwise.
        DataManager.generalList01 = new List<IDictionary>();
        dataCount = 0;

        foreach (var item in listHorse)
        {
            ModuleHandler.API.Horse.GetHorseHalfYearReport(item.horse_id, isDebug ? 1 : 2, this.GetReportCallBack);
        }
    }
    private void GetReportCallBack(string code, string msg, IDictionary data)
    {
        // Replies holding an "error" key are dropped but still counted. The report therefore opens
        // once every horse has replied, though possibly with fewer entries. The completion test
        // uses DataManager.horseList.Count, and with an empty list no callback ever arrives, so
        // the report never loads.
        if (!data.Contains("error"))
            DataManager.generalList01.Add(data);

        dataCount++;

        if (dataCount == DataManager.horseList.Count)
        {
            ScriptGrowReportManager.Instance.LoadReportData(DataManager.generalList01 as List<IDictionary>);
        }
    }
    
    public void OnClickAddMoreGold()
    {
        ItemShopManager.Instance.Show(null);
    }  
}
