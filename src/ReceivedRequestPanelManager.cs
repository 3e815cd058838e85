/*
 * Shows incoming friend requests five per page in a grid. Server pages are fetched on demand and
 * merged into listFriend without duplicates. Server callbacks update loadedPages,
 * totalServerPageCount and totalRecords, which drive the counter and the page labels. Accept and
 * deny send API calls, throttled by animationTimer. Their callbacks remove the entity, hide its
 * row, re-show or backfill the page, and flag this panel and the friend panel for refresh. Accept
 * also passes the new friend to the friend list panel. When the server reports the friend list as
 * full, every pending request is cleared.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ReceivedRequestPanelManager : ScriptPagingPanelBase
{
    [SerializeField]
    private FriendPanelManager friendPanel;

    [SerializeField]
    private UILabel textNoRequest;

    /// <summary>
    /// Holds the entity of the most recent deny, so an access-denied reply can still remove it
    /// locally.
    /// </summary>
    private FriendEntity currentFriendDeleting;

    /// <summary>
    /// RefreshData only starts a request, so ShowPage(0) first draws whatever the list already
    /// holds. The callback redraws page 0 when the first server page arrives.
    /// </summary>
    private void OnEnable()
    {
        if (needRefresh)
        {
            RefreshData();
        }

        ShowPage(0);
    }

    /// <summary>
    /// loadedPages counts every response, even one whose "data" is not a list. New entries are
    /// added only if the list does not already contain them.
    /// </summary>
    private void OnGetPendingRequestCallback(string code, string error, IDictionary data)
    {
        loadedPages++;
        Debug.Log(MiniJSON.Json.Serialize(data));
        if (data["data"] is IList)
        {
            List<FriendEntity> list = Utils.GetList<FriendEntity>(data["data"] as IList);
            for (int i = 0; i < list.Count; i++)
            {
                if (!listFriend.Contains(list[i]))
                {
                    listFriend.Add(list[i]);
                }
            }
        }

        if (data.Contains("total_page"))
        {
            // The value is unboxed as long before narrowing, so it must arrive as a boxed long.
            totalServerPageCount = (int)((long)data["total_page"]);
        }

        if (data.Contains("total_records"))
        {
            totalRecords = (long)data["total_records"];
            UpdateTotalRecords();
        }

        // Only the first loaded page redraws the view. Later pages just extend listFriend for
        // paging.
        if (loadedPages == 1)
        {
            ShowPage(0);
        }

        UpdateTotalRecords();
    }

    /// <summary>
    /// Returns at most five entries starting at page * 5. For example, with 12 entries page 2
    /// yields indices 10 and 11, and any page past the end yields an empty list.
    /// </summary>
    private List<FriendEntity> GetPageData(int page)
    {
        List<FriendEntity> list = new List<FriendEntity>();
        for (int i = 0; page * 5 + i < this.listFriend.Count; i++)
        {
            if (i >= 5)
            {
                break;
            }

            list.Add(this.listFriend[page * 5 + i]);
        }

        return list;
    }

    /// <summary>
    /// Reuses existing grid rows, filling as many as the page has and hiding the rest. It then
    /// creates rows until the grid holds five. Each filled row has its accept and deny handlers
    /// cleared and rebound, so handlers do not stack across page changes.
    /// </summary>
    public override void ShowPage(int page)
    {
        List<FriendEntity> pageData = GetPageData(page);
        current = page;

        int i;
        for (i = 0; i < grid.transform.childCount; i++)
        {
            if (i < pageData.Count)
            {
                grid.transform.GetChild(i).gameObject.SetActive(true);
                grid.transform.GetChild(i).GetComponent<ScriptFriendItemManager>()
                    .ShowFriendData(pageData[i], ScriptFriendItemManager.Type.Request);
                // The handler is bound by method name, with the row's own transform as parameter
                // 0, so the click handler knows which entity was clicked.
                EventDelegate eventDelegate = new EventDelegate(this, "OnClickAcceptItem");
                eventDelegate.parameters[0].value = grid.transform.GetChild(i).transform;
                grid.transform.GetChild(i).GetComponent<ScriptFriendItemManager>().btnPermitFriendRequest.onClick
                    .Clear();
                grid.transform.GetChild(i).GetComponent<ScriptFriendItemManager>().btnPermitFriendRequest.onClick
                    .Add(eventDelegate);
                EventDelegate eventDelegate2 = new EventDelegate(this, "OnClickDenyItem");
                eventDelegate2.parameters[0].value = grid.transform.GetChild(i).transform;
                grid.transform.GetChild(i).GetComponent<ScriptFriendItemManager>().btnDenailFriendRequest.onClick
                    .Clear();
                grid.transform.GetChild(i).GetComponent<ScriptFriendItemManager>().btnDenailFriendRequest.onClick
                    .Add(eventDelegate2);
            }
            else
            {
                grid.transform.GetChild(i).gameObject.SetActive(false);
            }
        }

        // Here i equals the child count before the new row is parented. So GetChild(i) below
        // refers to the row just added.
        while (i < 5)
        {
            Transform transform = UnityEngine.Object.Instantiate(FriendItemPrefab);
            transform.parent = grid.transform;
            transform.localScale = Vector3.one;
            if (i < pageData.Count)
            {
                transform.GetComponent<ScriptFriendItemManager>().ShowFriendData(pageData[i],
                    ScriptFriendItemManager.Type.Request);
                EventDelegate eventDelegate3 = new EventDelegate(this, "OnClickAcceptItem");
                eventDelegate3.parameters[0].value = grid.transform.GetChild(i).transform;
                transform.GetComponent<ScriptFriendItemManager>().btnPermitFriendRequest.onClick.Clear();
                transform.GetComponent<ScriptFriendItemManager>().btnPermitFriendRequest.onClick.Add(eventDelegate3);
                EventDelegate eventDelegate4 = new EventDelegate(this, "OnClickDenyItem");
                eventDelegate4.parameters[0].value = grid.transform.GetChild(i).transform;
                transform.GetComponent<ScriptFriendItemManager>().btnDenailFriendRequest.onClick.Clear();
                transform.GetComponent<ScriptFriendItemManager>().btnDenailFriendRequest.onClick.Add(eventDelegate4);
            }
            else
            {
                transform.gameObject.SetActive(false);
            }

            i++;
        }

        grid.Reposition();
        // The empty-state label follows the whole list, not the current page.
        if (listFriend.Count == 0)
        {
            textNoRequest.gameObject.SetActive(true);
        }
        else
        {
            textNoRequest.gameObject.SetActive(false);
        }

        UpdateTotalRecords();
    }

    /// <summary>
    /// The last page index is (Count - 1) / 5; with 12 entries it is 2. After moving to pages 1, 4,
    /// 7 and so on, the next server page is requested ahead of need.
    /// </summary>
    public void OnClickRight()
    {
        if (current < (listFriend.Count - 1) / 5)
        {
            current++;
            ShowPage(current);
            if ((current - 1) % 3 == 0)
            {
                LoadServerPage(loadedPages + 1);
            }
        }
    }
    
    /// <summary>
    /// Skips the request when the page is already loaded or beyond the known server page count.
    /// </summary>
    public override void LoadServerPage(int page)
    {
        if (loadedPages < page && page <= totalServerPageCount)
        {
            LoadingManager.SetCustomBlackness(0f);
            ModuleHandler.API.User.GetListPending(page, OnGetPendingRequestCallback);
        }
    }

    /// <summary>
    /// Skips both checks and always sends the request.
    /// </summary>
    public override void LoadServerPageForced(int page)
    {
        LoadingManager.SetCustomBlackness(0f);
        ModuleHandler.API.User.GetListPending(page, OnGetPendingRequestCallback);
    }

    public void OnClickLeft()
    {
        if (current > 0)
        {
            current--;
            ShowPage(current);
        }
    }

    /// <summary>
    /// Clicks are ignored until the row tween from the previous action has finished. If the friend
    /// list is already at owner_friend_max, only a message is shown and no request is sent.
    /// </summary>
    public void OnClickAcceptItem(Transform item)
    {
        if (animationTimer < Time.realtimeSinceStartup)
        {
            if (DataManager.loginUserInfo.userStatus.owner_friend_max <= friendPanel.listFriend.Count)
            {
                MessageBoxCommon.Instance.Show(MessageBoxCommon.MessageType.YES,
                    TextDefine.MESSAGE_REACHED_MAXIMUM_FRIEND);
                return;
            }

            LoadingManager.SetCustomBlackness(0f);
            ModuleHandler.API.User.GetAcceptFriend(item.GetComponent<ScriptFriendItemManager>().entity.friend_id,
                OnAcceptFriendCallback);
            animationTimer = item.GetComponent<TweenPosition>().duration + Time.realtimeSinceStartup;
        }
    }

    public void OnClickDenyItem(Transform item)
    {
        if (animationTimer < Time.realtimeSinceStartup)
        {
            LoadingManager.SetCustomBlackness(0f);
            currentFriendDeleting = item.GetComponent<ScriptFriendItemManager>().entity;
            ModuleHandler.API.User.GetDenyRequestFriend(currentFriendDeleting.friend_id, OnDenyFriendCallback);
            animationTimer = item.GetComponent<TweenPosition>().duration + Time.realtimeSinceStartup;
        }
    }

    /// <summary>
    /// Any reply without an "error" key counts as success. Removal, hiding and RefreshPage run
    /// before AddItemUniPage, so the backfill reads the list after the accepted entity has gone.
    /// </summary>
    private void OnAcceptFriendCallback(string code, string msg, IDictionary data)
    {
        if (data != null && !data.Contains("error"))
        {
            totalRecords--;
            UpdateTotalRecords();
            needRefresh = true;
            friendPanel.needRefresh = true;

            FriendEntity friendEntity = Utils.GetObject<FriendEntity>(data["data"] as IDictionary);
            manager.FriendListPanel.GetComponent<FriendPanelManager>()
                .AddFriendEntityOffline(friendEntity);
            listFriend.Remove(friendEntity);

            HideItem(friendEntity);
            RefreshPage();
            UpdateTotalRecords();
            manager.UpdateFriendRequestLimit();

            AddItemUniPage();

            // A true "full_friend" flag means no further requests can be accepted, so all
            // remaining ones are cleared.
            if (data.Contains("full_friend"))
            {
                bool data1 = (bool)data["full_friend"];
                if (data1)
                {
                    OnFullFriend();
                }
            }
        }
    }

    /// <summary>
    /// The loop runs from the end so that removing entries does not shift ones not yet visited. It
    /// then clears the sent-request panel too and forces the friend list to reload.
    /// </summary>
    public void OnFullFriend()
    {
        for (int i = listFriend.Count - 1; i >= 0; i--)
        {
            FriendEntity obj = listFriend[i];
            listFriend.Remove(obj);
            HideItem(obj);
        }

        totalRecords = 0;
        UpdateTotalRecords();

        manager.SentPanel.GetComponent<SentFriendRequestPanelManager>().OnFullFriend();
        manager.FriendListPanel.GetComponent<FriendPanelManager>().ForceRefreshDataImmediately();
    }

    private void OnDenyFriendCallback(string code, string msg, IDictionary data)
    {
        if (data != null && !data.Contains("error"))
        {
            FriendEntity obj = Utils.GetObject<FriendEntity>(data["data"] as IDictionary);
            ProcessOnDeleteRequestCallback(obj);
        }
        else if (data != null && data.Contains("error"))
        {
            HandleErrorCode(msg);
        }
    }

    private void ProcessOnDeleteRequestCallback(FriendEntity friendEntity)
    {
        listFriend.Remove(friendEntity);
        HideItem(friendEntity);
        totalRecords--;
        needRefresh = true;
        RefreshPage();
        UpdateTotalRecords();
        AddItemUniPage();
    }

    /// <summary>
    /// Index (current + 1) * 5 - 1 is the last slot of the current page. After a removal, the next
    /// entry has shifted into it. For example, on page 0 with at least five entries and fewer than
    /// five active rows, a row for listFriend[4] is appended.
    /// </summary>
    private void AddItemUniPage()
    {
        int num = (current + 1) * 5 - 1;
        if (num < listFriend.Count && Utils.GetActiveChildCount(grid.transform) < 5)
        {
            Transform transform = AdditionalItem(listFriend[num], ScriptFriendItemManager.Type.Request);
            EventDelegate eventDelegate = new EventDelegate(this, "OnClickAcceptItem");
            eventDelegate.parameters[0].value = transform;
            transform.GetComponent<ScriptFriendItemManager>().btnPermitFriendRequest.onClick.Clear();
            transform.GetComponent<ScriptFriendItemManager>().btnPermitFriendRequest.onClick.Add(eventDelegate);
            EventDelegate eventDelegate2 = new EventDelegate(this, "OnClickDenyItem");
            eventDelegate2.parameters[0].value = transform;
            transform.GetComponent<ScriptFriendItemManager>().btnDenailFriendRequest.onClick.Clear();
            transform.GetComponent<ScriptFriendItemManager>().btnDenailFriendRequest.onClick.Add(eventDelegate2);
        }
    }

    public void AddFriendEntity(FriendEntity entity)
    {
        if (!listFriend.Contains(entity))
        {
            listFriend.Add(entity);
            totalCounterLabel.text = listFriend.Count.ToString();
            totalRecords++;
            UpdateTotalRecords();
        }
    }

    public void RefreshData()
    {
        listFriend.Clear();
        loadedPages = 0;
        needRefresh = false;
        LoadServerPage(1);
    }

    /// <summary>
    /// The counter's parent is hidden when there are no records. The maximum page is (totalRecords
    /// - 1) / 5 + 1: 12 gives 3, and 0 gives 1 because integer division truncates toward zero.
    /// </summary>
    private void UpdateTotalRecords()
    {
        if (totalRecords == 0)
        {
            this.totalCounterLabel.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            this.totalCounterLabel.transform.parent.gameObject.SetActive(true);
            this.totalCounterLabel.text = totalRecords.ToString();
        }

        currentPage.text = (current + 1).ToString();
        maximumPage.text = ((int)((totalRecords - 1) / 5 + 1)).ToString();
    }

    /// <summary>
    /// Runs only once the grid has no active rows and at least one page has loaded. If the current
    /// page is now past the last one, it steps back. For example, totalRecords 10 with current 2
    /// gives 3 &gt; 2, so page 1 is shown.
    /// </summary>
    private void RefreshPage()
    {
        int activeChildCount = 0;
        foreach (Transform child in grid.transform)
        {
            if (child.gameObject.activeSelf)
            {
                activeChildCount++;
            }
        }
        if (activeChildCount == 0 && loadedPages != 0)
        {
            if (current + 1 > (int)((totalRecords - 1) / 5 + 1))
            {
                ShowPage(current - 1);
            }
            else
            {
                ShowPage(current);
            }

            // Assumes 30 records per server page; for example, 31 records gives 2 pages.
            totalServerPageCount = (int)((totalRecords - 1) / 30 + 1);
            LoadServerPage(loadedPages);
            needRefresh = true;
        }
    }

    /// <summary>
    /// Only access-denied is handled. It is treated like a successful deny for the entity saved in
    /// currentFriendDeleting.
    /// </summary>
    private void HandleErrorCode(string errorCode)
    {
        switch (errorCode)
        {
            case ERROR_CODE_USER_ACCESS_DENIED:
                ProcessOnDeleteRequestCallback(currentFriendDeleting);
                break;
        }
    }
}
