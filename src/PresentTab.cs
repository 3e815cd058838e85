/*
 * Shows one tab of the present box, either received presents or history, as a paged list on
 * ListDataFilterAbstract. Each load goes through the base class's RequestSortFilter.
 * OnRequestListHorse asks the server for currentPage, and OnReceivePresentList stores the page,
 * updates the page labels, paging buttons and badge, then rebuilds the rows with EndlessStart. The
 * overrides give the base class the item count, the prefab for each tab and the row setup.
 * currentPage and maxPage are shared by the page buttons, ClearPage, ResetPage and RemovePresent.
 */
using UnityEngine;
using System.Collections.Generic;

public class PresentTab : ListDataFilterAbstract
{
    /// <summary>
    /// Pages are numbered from 1.
    /// </summary>
    const int MIN_PAGE = 1;

    [SerializeField]
    GUIButton btnPrev;

    [SerializeField]
    GUIButton btnNext;

    [SerializeField]
    UILabel lblCurrentPage;

    [SerializeField]
    UILabel lblMaxPage;

    [SerializeField]
    private Vector3 sortFilterPosition;

    [SerializeField]
    private GameObject panelBadgeNumber;

    [SerializeField]
    private UILabel lblBadgeNumber;

    public PresentTabType tabType;
    int currentPage = MIN_PAGE;
    int maxPage = MIN_PAGE;

    ResponsePresentEntity entity;
    System.Action callback;
    /// <summary>
    /// Ensures the sort filter's depth is raised only once, on the first load that has a filter
    /// object.
    /// </summary>
    bool isDepthChanged;

    public enum PresentTabType
    {
        PRESENT = 0,
        HISTORY = 1
    }

    public List<PresentEntity> presentList = new List<PresentEntity>();

    public void Init(System.Action callback = null)
    {
        this.callback = callback;
        // Loads only when the list is empty. ClearPage and ResetPage empty it so that the next
        // Init loads again.
        if(presentList.Count == 0)
        {
            RequestFilter();
        }
    }

    void RequestFilter()
    {
        this.RequestSortFilter(transform, sortFilterPosition, 235, true, true);

        if (!isDepthChanged && SortFilterObject != null)
        {
            AlwaysTopComponent.IncreaseDepth(SortFilterObject.gameObject, PresentBoxManager_New.Instance.depthChanged);
            isDepthChanged = true;
        }
    }

    void Awake()
    {
        // Subscribed in Awake and removed in OnDestroy, so the handlers do not outlive the tab.
        btnNext.onClick += OnClickNextPage;
        btnPrev.onClick += OnClickPrevPage;
    }

    void OnDestroy()
    {
        btnNext.onClick -= OnClickNextPage;
        btnPrev.onClick -= OnClickPrevPage;
    }

    void OnClickNextPage()
    {
        if (PresentBoxManager_New.Instance.IsShowingRarityUp)
        {
            return;
        }
        // For example, on page 3 of 3, Next does nothing.
        if (currentPage < maxPage)
        {
            currentPage++;
            RequestFilter();
        }
    }

    void OnClickPrevPage()
    {
        if (PresentBoxManager_New.Instance.IsShowingRarityUp)
        {
            return;
        }
        // For example, on page 1, Prev does nothing.
        if (currentPage > MIN_PAGE)
        {
            currentPage--;
            RequestFilter();
        }
    }

    #region implemented abstract members of ListDataFilterAbstract

    protected override int TotalItem
    {
        get
        {
            return presentList.Count;
        }
    }

    //Đoạn này dùng chung cho 2 hàm Update và Init
    protected override void AfterCreatedItem(int index, GameObject obj)
    {
        // Shared by new and pooled rows. The history tab fills HistoryItem and the present tab
        // fills PresentItem.
        PresentEntity present = presentList[index];

        if (tabType == PresentTabType.HISTORY)
        {
            HistoryItem item = obj.GetComponent<HistoryItem>();

            if (item != null)
            {
                item.SetData(present, (int)tabType);
            }
        }
        else
        {
            PresentItem item = obj.GetComponent<PresentItem>();

            if (item != null)
            {
                item.SetData(present, (int)tabType);
            }
        }
    }

    protected override bool IsUsePaging {
        get {
            return true;
        }
    }

    protected override void AfterGetPool (int index, GameObject obj)
    {
        //Nên dùng chung đoạn này
        AfterCreatedItem(index, obj);
    }

    protected override EnumSortFilterScene GetSortFilterType ()
	{
        return tabType == PresentTabType.HISTORY ? EnumSortFilterScene.PresentHistory : EnumSortFilterScene.Present;
	}

    protected override void OnRequestListHorse (Dictionary<string, object> postData, bool isLoadMore)
	{
        // tabType is sent as its number, PRESENT as 0 and HISTORY as 1, together with the page and
        // the filter data.
        ModuleHandler.API.Present.GetUserListPresents((int)tabType, currentPage, postData, OnReceivePresentList);
	}

	protected override void sortFilter_onSortFilterChanged ()
	{
		// A filter change always restarts from page 1 before the base class reloads.
		currentPage = 1;
		base.sortFilter_onSortFilterChanged ();
	}

    protected override GameObject ProviderItem (int index)
	{
		if (tabType == PresentTabType.HISTORY) {
			return ResourcesManager.Load ("Prefabs/PresentBox/HistoryItem", true) as GameObject;
		}
		return ResourcesManager.Load ("Prefabs/PresentBox/PresentItem", true) as GameObject;
	}
    //Đoạn này Update dữ liệu
    void OnReceivePresentList(string errorCode, string errorMessage, DataRow data)
    {
        if (string.IsNullOrEmpty(errorCode))
        {
            entity = (ResponsePresentEntity)data;
            presentList = entity.presents;

            SetNumberAfterFilter(entity.cache_key, entity.list_total_count);

            // The server's page values replace the local ones. For example, if page 4 is requested
            // but the reply says page 3 of 3, page 3 is shown.
            currentPage = entity.current_page;
            maxPage = entity.total_page;

            lblCurrentPage.text = currentPage.ToString();
            lblMaxPage.text = maxPage.ToString();

            this.ShowPaging();
            this.ShowBadgeNumber();
            this.EndlessStart();
        }

        // The callback runs after every reply, including failed ones.
        if (callback != null)
        {
            callback();
        }
    }

    #endregion
	
	/// <summary>
	/// Load lại page cũ nếu nhận hết tất cả quà trên page cuối
	/// </summary>
	/// <param name="isReceiveAll">If set to <c>true</c> is receive all.</param>
	public void ClearPage(bool isReceiveAll)
	{
        presentList.Clear();

        // For example, after receiving all presents on page 4 of 4, the next load asks for page 3.
        // On page 1, it stays at page 1.
        if (currentPage == maxPage && isReceiveAll && currentPage > MIN_PAGE)
        {
            currentPage--;
        }
	}

    /// <summary>
    /// Reset lại page trong trường hợp nhận hết quà trên page
    /// Không dùng cho tab History
    /// </summary>
    public void ResetPage()
    {
        presentList.Clear();
        currentPage = 1;
    }

    public void RemovePresent(PresentEntity entity)
    {
        // Matches by id. Remove is then called with the argument rather than with the found item.
        PresentEntity item = presentList.Find((PresentEntity p) => 
        {
            return p.id == entity.id;
        });

        if(item != null)
        {
            this.entity.present_count--;
            this.ShowBadgeNumber();
            presentList.Remove(entity);
            this.EndlessStart();
        }

        // An empty page tries to go back one page and reload. On page 1, or while the rarity-up
        // effect is showing, nothing happens.
        if(presentList.Count == 0)
        {
            OnClickPrevPage();
        }
    }

    void ShowBadgeNumber ()
    {
        // Uses the count from the last reply, which RemovePresent decrements by one for each
        // removal.
        panelBadgeNumber.SetActive(entity.present_count > 0); 
        lblBadgeNumber.text = entity.present_count.ToString();
    }

    void ShowPaging ()
    {
        // For example, page 1 of 3 disables Prev and enables Next, while page 2 of 3 enables both.
        if (maxPage <= 1)
        {
            btnNext.SetEnable(false);
            btnPrev.SetEnable(false);
        }
        else
        {
            btnPrev.SetEnable(currentPage != 1);
            btnNext.SetEnable(maxPage != currentPage);
        }
    }
}
