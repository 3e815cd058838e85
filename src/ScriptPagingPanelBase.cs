/*
 * Provides shared paging for a friend list panel. Friends build up in listFriend and are shown
 * five per page, while subclasses supply ShowPage and the server loads. The local page index
 * `current` is zero-based, and server pages start at 1 (RefreshData requests page 1), with
 * loadedPages passed back into LoadServerPage. Hiding a row tweens the rows below it up by one
 * cell. When the grid runs out of active rows, RefreshPage shows a page that still exists and asks
 * for more server data, and UpdateTotalRecords keeps the counter and page labels in step.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public abstract class ScriptPagingPanelBase : MonoBehaviour {

    /// <summary>
    /// Rows per local page; every page index calculation multiplies or divides by this.
    /// </summary>
    protected const int MAXIMUM_PER_PAGE = 5;
    protected const string ERROR_CODE_USER_ACCESS_DENIED = "USER_ACCESS_DENIED";
    /// <summary>
    /// Set whenever the data changes so a redraw is pending; RefreshData clears it.
    /// </summary>
    public bool needRefresh = false;

    [SerializeField]
    protected UIGrid grid;
    [SerializeField]
    protected UIButton pagingLeft;
    [SerializeField]
    protected UIButton pagingRight;
    [SerializeField]
    protected UILabel currentPage;
    [SerializeField]
    protected UILabel maximumPage;

    [SerializeField]
    protected Transform FriendItemPrefab;

    [SerializeField]
    protected UILabel totalCounterLabel;
    [SerializeField]
    protected UILabel friendNumLabel;
    [SerializeField]
    protected ScriptFriendListManager manager;

    /// <summary>
    /// Zero-based index of the page on screen; the page label shows current + 1.
    /// </summary>
    protected int current = 0;
    /// <summary>
    /// Server page counter handed to LoadServerPage; RefreshPage acts only when it is nonzero, and
    /// RefreshData resets it to 0.
    /// </summary>
    protected int loadedPages = 0;
    protected float animationTimer = 0f;
    public List<FriendEntity> listFriend = new List<FriendEntity>();
    /// <summary>
    /// Record count used for the page totals. AddFriendEntity increments it, and it is kept apart
    /// from listFriend.Count.
    /// </summary>
    protected long totalRecords = 0;
    /// <summary>
    /// Server page count, recomputed in RefreshPage at thirty records (six local pages of five) per
    /// server page.
    /// </summary>
    protected int totalServerPageCount = 1;

    public abstract void ShowPage(int page);
    public abstract void LoadServerPage(int page);
    public abstract void LoadServerPageForced(int page);

    /// <summary>
    /// Returns the slice of listFriend for a local page. For example, page 2 with 12 entries yields
    /// indices 10 and 11, and a page past the end yields an empty list.
    /// </summary>
    List<FriendEntity> GetPageData(int page)
    {
        List<FriendEntity> temp = new List<FriendEntity>();
        for (int i = 0; page * MAXIMUM_PER_PAGE + i < listFriend.Count && i < MAXIMUM_PER_PAGE; i++)
        {
            temp.Add(listFriend[page * MAXIMUM_PER_PAGE + i]);
        }
        return temp;
    }
    /// <summary>
    /// Adds only entities not already present, as judged by the entity's equality in Contains, then
    /// updates the counters and flags a refresh.
    /// </summary>
    public virtual void AddFriendEntity(FriendEntity entity)
    {
        if (!listFriend.Contains(entity))
        {
            listFriend.Add(entity);
            totalCounterLabel.text = listFriend.Count.ToString();
            totalRecords++;
            UpdateTotalRecords();
            needRefresh = true;
        }
    }
    /// <summary>
    /// Collects the active rows in sibling order and tweens each row after item up by one cell
    /// before deactivating item. For example, hiding the row at index 1 moves row 2 from y = -2h to
    /// -h and row 3 from -3h to -2h.
    /// </summary>
    public void HideItem(Transform item)
    {
        List<Transform> toSorted = new List<Transform>();
        for(int i = 0;i<grid.transform.childCount;i++)
        {
            if(grid.transform.GetChild(i).gameObject.activeSelf)
                toSorted.Add(grid.transform.GetChild(i));
        }
        for (int i = toSorted.IndexOf(item); i < MAXIMUM_PER_PAGE; i++)
        {
            if (i + 1 < toSorted.Count)
            {
                toSorted[i + 1].GetComponent<TweenPosition>().to = new Vector3(0, -grid.cellHeight * i);
                toSorted[i + 1].GetComponent<TweenPosition>().from = new Vector3(0, -grid.cellHeight * (i + 1));
                toSorted[i + 1].GetComponent<TweenPosition>().ResetToBeginning();
                toSorted[i + 1].GetComponent<TweenPosition>().enabled = true;
            }
        }
        item.gameObject.SetActive(false);
    }
    /// <summary>
    /// Creates a row for entity and slides it from one cell below the last slot into the last slot
    /// (y from -5h to -4h), so it fills the bottom after a row above it is hidden.
    /// </summary>
    public Transform AdditionalItem(FriendEntity entity, ScriptFriendItemManager.Type type)
    {
        Transform ot = Instantiate(FriendItemPrefab) as Transform;
        ot.SetParent(grid.transform);
        ot.transform.localScale = Vector3.one;
        ot.transform.localPosition = new Vector3(0, grid.cellHeight * MAXIMUM_PER_PAGE);
        ot.GetComponent<ScriptFriendItemManager>().ShowFriendData(entity, type);
        ot.GetComponent<TweenPosition>().to = new Vector3(0, -grid.cellHeight * (MAXIMUM_PER_PAGE - 1));
        ot.GetComponent<TweenPosition>().from = new Vector3(0, -grid.cellHeight * (MAXIMUM_PER_PAGE));
        ot.GetComponent<TweenPosition>().ResetToBeginning();
        ot.GetComponent<TweenPosition>().enabled = true;
        return ot;
    }
    /// <summary>
    /// Does the same shift-and-hide as the Transform overload, but first finds the active row whose
    /// item entity Equals the given one. It returns with nothing changed when no row matches, and
    /// its loop covers every active row.
    /// </summary>
    public void HideItem(FriendEntity entity)
    {
        Transform toHide = null;
        List<Transform> toSorted = new List<Transform>();
        for (int i = 0; i < grid.transform.childCount; i++)
        {
            if (grid.transform.GetChild(i).gameObject.activeSelf)
            {
                toSorted.Add(grid.transform.GetChild(i));
                Debug.Log(grid.transform.GetChild(i).GetComponent<ScriptFriendItemManager>().entity.friend_id + " " + entity.friend_id);
                if (grid.transform.GetChild(i).GetComponent<ScriptFriendItemManager>().entity.Equals(entity))
                    toHide = grid.transform.GetChild(i);
            }
        }
        if (toHide == null)
            return;
        for (int i = toSorted.IndexOf(toHide); i < toSorted.Count; i++)
        {
            if (i + 1 < toSorted.Count)
            {
                toSorted[i + 1].GetComponent<TweenPosition>().to = new Vector3(0, -grid.cellHeight * i);
                toSorted[i + 1].GetComponent<TweenPosition>().from = new Vector3(0, -grid.cellHeight * (i + 1));
                toSorted[i + 1].GetComponent<TweenPosition>().ResetToBeginning();
                toSorted[i + 1].GetComponent<TweenPosition>().enabled = true;
            }
        }
        toHide.gameObject.SetActive(false);
    }
    /// <summary>
    /// Acts only when no grid row is active and at least one server page has been loaded. It
    /// re-shows the current page, or the previous one if the current page is past the last, then
    /// recomputes the server page count and reloads.
    /// </summary>
    protected virtual void RefreshPage()
    {
        int obj = 0;
        foreach (Transform t in grid.transform)
        {
            if (t.gameObject.activeSelf)
                obj++;
        }
        if (obj == 0 && loadedPages != 0)
        {
            // Zero-based index of the last page. For example, 10 records give 9 / 5 = 1, so pages
            // 0 and 1, and 0 records give -1 / 5, which truncates to 0.
            int maximumpage = (int)((totalRecords - 1) / MAXIMUM_PER_PAGE);
            // Same test as current > maximumpage, meaning the current page no longer exists after
            // rows were removed.
            if (current + 1 > maximumpage + 1)
            {
                ShowPage(current - 1);
            }
            else
                ShowPage(current);
            // For example, 31 records give 30 / 30 + 1 = 2 server pages.
            totalServerPageCount = (int)((totalRecords - 1) / (MAXIMUM_PER_PAGE * 6)) + 1;
            LoadServerPage(loadedPages);
            needRefresh = true;
        }
    }
    public void SetInstructionText(string friendNumText)
    {
        if(friendNumLabel != null)
            friendNumLabel.text = friendNumText;
    }
    /// <summary>
    /// Moves forward only while a later page exists in listFriend. For example, 12 entries give a
    /// last index of 11 / 5 = 2.
    /// </summary>
    public virtual void OnClickRight()
    {
        if (current < (listFriend.Count - 1) / MAXIMUM_PER_PAGE)
        {
            current++;
            ShowPage(current);
            // Requests the next server page when the new page index is 1, 4, 7 and so on.
            if ((current - 1) % 3 == 0)
                LoadServerPage(loadedPages + 1);
        }
    }
    /// <summary>
    /// Drops the local data and starts again from server page 1; totalRecords and current are not
    /// reset here.
    /// </summary>
    public virtual void RefreshData()
    {
        listFriend.Clear();
        loadedPages = 0;
        needRefresh = false;
        LoadServerPage(1);
    }
    /// <summary>
    /// Moves back only, and requests no server load.
    /// </summary>
    public virtual void OnClickLeft()
    {
        if (current > 0)
        {
            current--;
            ShowPage(current);
        }
    }

    /// <summary>
    /// Hides the counter's parent object when there are no records. Page labels are one-based; for
    /// example, 11 records show a maximum of 10 / 5 + 1 = 3, and 0 records show 1.
    /// </summary>
    protected virtual void UpdateTotalRecords() {
        if (totalRecords == 0)
        {
            totalCounterLabel.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            totalCounterLabel.transform.parent.gameObject.SetActive(true);
            totalCounterLabel.text = totalRecords.ToString();
        }
        currentPage.text = (current + 1).ToString();
        maximumPage.text = ((int)((totalRecords - 1) / MAXIMUM_PER_PAGE) + 1).ToString();
    }
}
