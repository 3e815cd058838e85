/*
 * Draws the countdown badges on the general and gacha menu buttons. It also fires refresh requests
 * for the gacha and quest lists when their timers expire. Every remaining time is in minutes: a
 * stored minute count minus the minutes passed since a stored Time.realtimeSinceStartup stamp.
 * MainMenuManager calls ShowTimer about once a second, and the Start and Update methods here do
 * nothing.
 */
using UnityEngine;

public class HandleTimerDisplay : MonoBehaviour
{
    //////////////////////////////////////////////////////////////////////////
    //Handle Timer menu screen
    //////////////////////////////////////////////////////////////////////////
    private Vector3 postionTimeMenu = new Vector3(0, 50, 0);
    private Vector3 postionTimeGacha = new Vector3(0, 40, 0);

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ShowTimer(Transform generalMenu, Transform gachaMenu)
    {
        if (generalMenu != null && generalMenu.gameObject.activeInHierarchy)
        {
            checkIsShowSale(generalMenu);          
        }

        if (DataManager.moreGachaToUpdate)
        {
            // For example, lastGachaListUpdateMin 5 with the layout updated 300 s ago gives 5 -
            // 300/60 = 0, so the refresh is sent. Clearing the flag means it is sent once until
            // moreGachaToUpdate is set again.
            if ((DataManager.lastGachaListUpdateMin - ((Time.realtimeSinceStartup - DataManager.lastMenuLayoutUpdate) / 60.0f)) <= 0)
            {
                ModuleHandler.API.Gacha.GetAllGachaBaseTimer(null);
                DataManager.moreGachaToUpdate = false;
            }
        }

        if (gachaMenu != null && gachaMenu.gameObject.activeInHierarchy)
        {
            // Lunch layout only when the lunch gacha is active and still buyable; otherwise countdown.
            ScriptTimerDisplayController.StdLayout style = DataManager.isLuchGacha && DataManager.lunchGachaEntity.can_buy ? ScriptTimerDisplayController.StdLayout.LUCH_GACHA : ScriptTimerDisplayController.StdLayout.COUNTDOWN;

            // The remaining minutes are passed as computed, so the value can be zero or negative
            // after expiry.
            ScriptTimerDisplayController.AddTimer(gachaMenu, DataManager.lastGachaListUpdateMin - ((Time.realtimeSinceStartup - DataManager.lastMenuLayoutUpdate) / 60.0f), postionTimeGacha, style);
        }

        checkTimerQuest();

        // The IsInvoking check keeps only one GetGachaRemainTime pending. The delay converts
        // minutes to seconds, so a value of 2 waits 120 s.
        if (DataManager.timeRequestUpdateGacha > 0 && !IsInvoking("GetGachaRemainTime"))
            Invoke("GetGachaRemainTime", DataManager.timeRequestUpdateGacha * 60.0f);
    }

    private void checkIsShowSale(Transform generalMenu)
    {
        float campaignTime = DataManager.campaignTimer - ((Time.realtimeSinceStartup - DataManager.lastUpdateShopList) / 60.0f);
        float shopTime = DataManager.lastShopItemListUpdateMin - ((Time.realtimeSinceStartup - DataManager.lastShopItemLayoutUpdate) / 60.0f);

        if (campaignTime > 0 || shopTime > 0)
        {
            // The longer of the two remaining times wins. With campaign 3 and shop 10, the sale
            // badge shows 10 minutes.
            float timeBox = campaignTime > shopTime ? campaignTime : shopTime;
            ScriptTimerDisplayController.AddTimer(generalMenu, timeBox, postionTimeMenu, ScriptTimerDisplayController.StdLayout.SALE);
        }
        else
        {
            // With no campaign or shop sale running, the menu button shows the quest list
            // countdown instead.
            ScriptTimerDisplayController.AddTimer(generalMenu, DataManager.lastQuestListUpdateMin - ((Time.realtimeSinceStartup - DataManager.lastQuestLayoutUpdate) / 60.0f), postionTimeMenu, ScriptTimerDisplayController.StdLayout.COUNTDOWN);

        }  
    }

    private void checkTimerQuest()
    {
        if (DataManager.moreQuestToUpdate)
        {
            if ((DataManager.lastQuestListUpdateMin - ((Time.realtimeSinceStartup - DataManager.lastQuestLayoutUpdate) / 60.0f)) <= 0)
            {
                ModuleHandler.API.Quest.GetAllQuestBaseTimer(null);
                DataManager.moreQuestToUpdate = false;
            }
        }
        
    }

    void GetGachaRemainTime()
    {
        ModuleHandler.API.Gacha.GetAllGachaBaseTimer(null);
        // Resetting to 0 stops ShowTimer from scheduling another call until a positive value is
        // stored again.
        DataManager.timeRequestUpdateGacha = 0;
    }
}
