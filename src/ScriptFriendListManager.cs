/*
 * Runs a friends screen with five sub-panels: friend list, search, sent requests, received
 * requests and invite code. When no instance exists yet, Show has the prefab loaded and then calls
 * itself again. The prefab's OnEnable sets the static instance and registers a back-button
 * handler. On first display Show stores the caller's callback, activates the screen and calls
 * RefreshData. RefreshData reloads each request list from its first server page, asks for the
 * invite code and recomputes how many more friends can be added. Hide deactivates every panel,
 * unregisters the back handler and may run the stored callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScriptFriendListManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in OnEnable, not Awake, and Show treats null as "prefab not loaded yet".
    /// </summary>
    public static ScriptFriendListManager instance = null; 

    [SerializeField]
    private UIPanel friendListpanel;
    [SerializeField]
    private UIPanel searchPanel;
    [SerializeField]
    private UIPanel sentPanel;
    [SerializeField]
    private UIPanel receivedPanel;
    [SerializeField]
    private UIPanel codePanel;

    [SerializeField]
    private Transform codePanelTab;

    [SerializeField]
    private string inviteCode;

    /// <summary>
    /// Remaining friend slots, computed by UpdateFriendRequestLimit.
    /// </summary>
    private int possibleToBecomeFriendsNum = 0;

    /// <summary>
    /// Show reloads all panel data whenever this is true; OnEnable and Show both set it.
    /// </summary>
    public static bool needRefresh = false;
    /// <summary>
    /// Keeps Show from replacing the callback while the screen is open, and keeps Hide from tearing
    /// down twice.
    /// </summary>
    public static bool isShow = false;
    /// <summary>
    /// Static, so it survives across instances; each first Show overwrites it, and Hide runs it
    /// only when asked to.
    /// </summary>
    static Action callback;

    float timer;
    bool isLoading = false;

    #region Getter
    public UIPanel FriendListPanel
    {
        get { return friendListpanel; }
    }

    public UIPanel SearchPanel
    {
        get { return searchPanel; }
    }

    public UIPanel SentPanel
    {
        get { return sentPanel; }
    }

    public UIPanel ReceivedPanel
    {
        get { return receivedPanel; }
    }

    public UIPanel CodePanel
    {
        get { return codePanel; }
    }

    #endregion



    #region MonoBehaviour functions
    void Awake()
    {

    }


    void OnEnable()
    {
        // Setting the instance here lets the deferred Show call, made after the prefab loads, take
        // the else branch.
        instance = this;
        needRefresh = true;
        // Registered under the key "FriendList"; Hide and OnClickBack remove it by that same key.
        ScriptBackButtonManager.AddHigherPriorityFunction("FriendList", instance.OnClickBackHaveCallback);

    }
    #endregion

    #region Static functions - 静的な関数
    public static void Show(Action _callback = null)
    {
        if (instance == null)
        {
            // The prefab is loaded first and Show is called again once it is ready, passing the
            // caller's callback along.
            ScriptLongLoadingManager.Instance.LoadPrefabQuick(Define.FRIENDLIST_PREFAB_RESOURCE_URL, () => Show(_callback));
          
        }
        else
        {
            // A repeat Show while the screen is open skips this block and only refreshes, keeping
            // the first callback.
            if(isShow == false)
            {
                callback = _callback;
                instance.gameObject.SetActive(true);
                needRefresh = true;
                isShow = true;
                ScriptLongLoadingManager.Instance.Dissapear();
                ScriptLongLoadingManager.Instance.GetDissapearing = false;
            }

            if (needRefresh == true && instance != null)
            {
                AlwaysTopComponent.Set(instance.gameObject);
                instance.RefreshData();


            }
        }
    }

    public void Hide(bool haveCallback)
    {
        // Hide is a no-op unless the screen is shown and timer is below the current real time.
        if(isShow == true &&  timer < Time.realtimeSinceStartup)
        {
            // The search result is cleared before hiding, so the next open starts with an empty
            // search.
            SearchPanel.GetComponent<SearchFriendPanelManager>().ClearSearchResult();
            FriendListPanel.gameObject.SetActive(false);
            SearchPanel.gameObject.SetActive(false);
            SentPanel.gameObject.SetActive(false);
            ReceivedPanel.gameObject.SetActive(false);
            CodePanel.gameObject.SetActive(false);
            gameObject.SetActive(false);
            ScriptCameraPopup.Instance.BlurOff();
            ScriptLongLoadingManager.Instance.LoadingOff();
            isShow = false;
            ScriptBackButtonManager.Remove("FriendList");
            if (haveCallback == true && callback != null)
            {
                callback();
            }

        }
    }
    #endregion

    #region Helper functions - ヘルパー関数
    /// <summary>
    /// Always returns to the friend-list tab. The invite code arrives later through
    /// OnRequestInviteCode.
    /// </summary>
    void RefreshData()
    {
        OnClickFriendList();
        ModuleHandler.API.User.GetFriendCode(OnRequestInviteCode);
        SentPanel.GetComponent<SentFriendRequestPanelManager>().LoadServerPageForced(1);
        ReceivedPanel.GetComponent<ReceivedRequestPanelManager>().LoadServerPageForced(1);
        FriendListPanel.GetComponent<FriendPanelManager>().LoadServerPageForced(1);
        // Uses CurrentFriendNumber as it stands when this line runs.
        UpdateFriendRequestLimit();
        // The code tab is hidden while the platform's checking flag is true; the editor follows
        // the Android flag, and other platforms leave the tab as it was.
        switch (Application.platform)
        {
            case RuntimePlatform.WindowsEditor:
                codePanelTab.gameObject.SetActive(!DataManager.android_checking);
                break;
            case RuntimePlatform.IPhonePlayer:
                codePanelTab.gameObject.SetActive(!DataManager.apple_checking);
                break;
            case RuntimePlatform.Android:
                codePanelTab.gameObject.SetActive(!DataManager.android_checking);
                break;
            case RuntimePlatform.WP8Player:
                codePanelTab.gameObject.SetActive(!DataManager.windowPhone_checking);
                break;

        }
    }
    #endregion

    #region GUI functions - GUIの関数

    public void OnClickBackHaveCallback()
    {
        OnClickBack(true);
    }

    public void OnClickBackWithoutCallback()
    {
        OnClickBack(false);
    }

    /// <summary>
    /// Remove and LoadingOff run even when Hide does nothing because the screen is not shown.
    /// </summary>
    public void OnClickBack(bool haveCallback)
    {
        instance.Hide(haveCallback);
        ScriptBackButtonManager.Remove("FriendList");
        ScriptLongLoadingManager.Instance.LoadingOff();

    }

    public void OnClickFriendList()
    {
        ShowPanels(true, false, false, false,false);
    }

    public void OnClickSearch()
    {
        ShowPanels(false, true, false, false, false);
    }

    public void OnClickSent()
    {
        ShowPanels(false, false, true, false,false);
    }

    public void OnClickReceived()
    {
        ShowPanels(false, false, false, true, false);
    }

    public void OnClickCode()
    {
        ShowPanels(false, false, false, false, true);
    }

    /// <summary>
    /// Each caller passes exactly one true, so only one tab is visible at a time.
    /// </summary>
    void ShowPanels(bool isShowFriendList, bool isShowSearch, bool isShowSent, bool isShowReceived,bool isShowCode)
    {
        FriendListPanel.gameObject.SetActive(isShowFriendList);
        SearchPanel.gameObject.SetActive(isShowSearch);
        SentPanel.gameObject.SetActive(isShowSent);
        ReceivedPanel.gameObject.SetActive(isShowReceived);
        CodePanel.gameObject.SetActive(isShowCode);
    }



    public void SetInstructionTextAll(string friendNumText)
    {
        SentPanel.GetComponent<SentFriendRequestPanelManager>().SetInstructionText(friendNumText);
        ReceivedPanel.GetComponent<ReceivedRequestPanelManager>().SetInstructionText(friendNumText);
        FriendListPanel.GetComponent<FriendPanelManager>().SetInstructionText(friendNumText);
        SearchPanel.GetComponent<SearchFriendPanelManager>().SetInstructionText(friendNumText);
    }

    public void UpdateFriendRequestLimit()//自分の友達人数から、申請できる人数を算出する
    {
        // With a maximum of 50 friends, 47 friends gives 3 slots, and 52 friends gives -2, which
        // is clamped to 0.
        possibleToBecomeFriendsNum = Mathf.Clamp(DataManager.loginUserInfo.userStatus.owner_friend_max - FriendListPanel.GetComponent<FriendPanelManager>().CurrentFriendNumber, 0, DataManager.loginUserInfo.userStatus.owner_friend_max);
        SetInstructionTextAll(possibleToBecomeFriendsNum.ToString());
              
    }

    public void OnRequestInviteCode(string errorCode, string errorMessage, DataRow data)
    {
        // On an error code or null data, the label keeps its previous invite code.
        if(String.IsNullOrEmpty(errorCode) && data != null)
        {
            FriendEntity friend = (FriendEntity)data;
            Debug.Log("inviteCode=" + friend.invite_code);
            inviteCode = friend.invite_code.ToString();
            CodePanel.GetComponent<FriendCodePanelManager>().userCodeLabel.text = inviteCode;
        }
    }
    #endregion
}
