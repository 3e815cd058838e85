/*
 * Shows the player's friend list five per page in a grid, keeps a local list in step with the
 * server, and wires each row's buttons to remove that friend or open their farm. Fetched friends
 * arrive in OnLoadFriendListPageCallback, which merges them into listFriend without duplicates and
 * then calls ShowPage. The page arrows, adding and removal all work through current, listFriend
 * and totalRecords, and UpdateTotalRecords reads these to draw the counters. needRefresh marks the
 * list as stale, so the next OnEnable reloads it from the first page.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FriendPanelManager : ScriptPagingPanelBase
{
	[SerializeField]
	private UILabel noFriendText;

	#region Properties
	/// <summary>
	/// Reads the server-reported total, which the two add methods and a successful removal also
	/// adjust locally, so it can differ from listFriend.Count.
	/// </summary>
	public int CurrentFriendNumber {
		get { return (int)totalRecords; }
		
	}
	#endregion

	#region Methods
	private void OnEnable()
	{
		// A stale list is cleared and reloaded from page 0. ShowPage then draws whatever
		// listFriend holds at that moment, and the load callback draws again when it runs.
		if (needRefresh) {
			current = 0;
			RefreshData();
		}
		ShowPage(current);
	}

	public void ForceRefreshDataImmediately()
	{
		current = 0;
        RefreshData();
	}

	private List<FriendEntity> GetPageData(int page)
	{
		List<FriendEntity> result = new List<FriendEntity>();

		// Takes up to five entries starting at index page*5. For 12 friends, page 2 gives indices
		// 10 and 11, and a page past the end gives an empty list.
		for (int i = 0; (page * 5 + i < listFriend.Count) && (i < 5); i++)
            result.Add(listFriend[page * 5 + i]);
		
		return result;
	}

	public override void ShowPage(int page)
	{
		List<FriendEntity> currentData = GetPageData(page);
    	current = page;
		
		int i = 0;
		// Existing grid children are reused: the first currentData.Count rows are filled and
		// rewired, and the rest are hidden rather than destroyed.
		for (; i < grid.transform.childCount; i++) {
			if (i < currentData.Count) {
				grid.transform.GetChild(i).gameObject.SetActive(true);
            	grid.transform.GetChild(i).GetComponent<ScriptFriendItemManager>().ShowFriendData(currentData[i], ScriptFriendItemManager.Type.Info);
				
				// New delegates are built on every draw, and each button's onClick list is cleared
				// first, so handlers do not pile up when the same row is redrawn. The row's own
				// transform is the handler argument, and the handler reads the friend entity from
				// it.
				EventDelegate item_declineRequest  = new EventDelegate(this, "OnClickDeclineItem");
				EventDelegate item_viewFarmFriend  = new EventDelegate(this, "OnClickViewFarmFriend");
				
				item_declineRequest.parameters[0].value = grid.transform.GetChild(i).transform;
				item_viewFarmFriend.parameters[0].value = grid.transform.GetChild(i).transform;
				grid.transform.GetChild(i).GetComponent<ScriptFriendItemManager>().btnRemoveFriend.onClick.Clear();
				grid.transform.GetChild(i).GetComponent<ScriptFriendItemManager>().btnViewFarmFriend.onClick.Clear();
				grid.transform.GetChild(i).GetComponent<ScriptFriendItemManager>().btnRemoveFriend.onClick.Add(item_declineRequest);
                grid.transform.GetChild(i).GetComponent<ScriptFriendItemManager>().btnItemFriend.onClick.Clear();
                grid.transform.GetChild(i).GetComponent<ScriptFriendItemManager>().btnItemFriend.onClick.Add(item_viewFarmFriend);
                grid.transform.GetChild(i).GetComponent<ScriptFriendItemManager>().btnViewFarmFriend.onClick.Add(item_viewFarmFriend);
			} else {
				grid.transform.GetChild(i).gameObject.SetActive(false);		
			}
		}
		
		// Tops the grid up to five rows by instantiating the prefab. Once five children exist this
		// loop does nothing, so later draws only reuse them.
		for (; i < 5; i++) {
			Transform clone = (GameObject.Instantiate(FriendItemPrefab) as Transform);
            clone.parent = grid.transform;
            clone.localScale = Vector3.one;
			
			if (i < currentData.Count)
            {
				clone.GetComponent<ScriptFriendItemManager>().ShowFriendData(currentData[i], ScriptFriendItemManager.Type.Info);
				EventDelegate item_declineRequest  = new EventDelegate(this, "OnClickDeclineItem");				
				item_declineRequest.parameters[0].value = clone.transform;
				clone.GetComponent<ScriptFriendItemManager>().btnRemoveFriend.onClick.Clear();
				clone.GetComponent<ScriptFriendItemManager>().btnRemoveFriend.onClick.Add(item_declineRequest);
			}
			else
            {
				clone.gameObject.SetActive(false);		
			}
		}
		
		// Lays the rows out now and flags the grid to lay out again, since rows were just
		// activated, hidden or added.
		grid.Reposition();
		grid.repositionNow = true;

        // The empty-list message follows the whole list, not the current page.
        if (listFriend.Count == 0)
        {
            noFriendText.gameObject.SetActive(true);
        }
        else
            noFriendText.gameObject.SetActive(false);
		
		UpdateTotalRecords();
	}

	public void AddFriendEntity(FriendEntity entity)
	{
		// Duplicates are skipped by FriendEntity equality. The grid is not redrawn here; it is
		// only flagged for a full reload on the next OnEnable.
		if (!listFriend.Contains(entity))
		{
            listFriend.Add(entity);
            totalCounterLabel.text = listFriend.Count.ToString();
            totalRecords++;
            UpdateTotalRecords();
            needRefresh = true;
		}
	}
	
	public void AddFriendEntityOffline(FriendEntity entity)
	{
		// Works like AddFriendEntity, but redraws the current page at once instead of flagging a
		// reload.
		if (!listFriend.Contains(entity))
		{
            listFriend.Add(entity);
            totalCounterLabel.text = listFriend.Count.ToString();
            totalRecords++;
            UpdateTotalRecords();
            ShowPage(current);
		}
	}
	
	public void OnClickDeclineItem(Transform item)
	{
		// A click is accepted only after the previous accepted click plus the row's TweenPosition
		// duration has passed. For example, a 0.3 s tween accepted at 10 s blocks further clicks
		// until 10.3 s.
		if (animationTimer < Time.realtimeSinceStartup) {
			LoadingManager.SetCustomBlackness (0f);
			ModuleHandler.API.User.GetDeleteFriend (item.GetComponent<ScriptFriendItemManager> ().entity.friend_id, OnRemoveFriendCallback);
			animationTimer = item.GetComponent<TweenPosition>().duration + Time.realtimeSinceStartup;
		}
	}

    void OnClickViewFarmFriend(Transform item)
    {
		// Clicks are ignored while the long loading overlay is still disappearing.
		if (ScriptLongLoadingManager.Instance.GetDissapearing)
			return;

        DataManager.friendSelected = item.GetComponent<ScriptFriendItemManager>().entity;
        ScriptFriendListManager.instance.OnClickBackWithoutCallback();
        // In the Farm scene the friend's farm is shown in place. Otherwise a flag is set and the
        // Farm scene is loaded.
        if (FENVELIX.Singleton<SceneManager>.Instance.currentScene == "Farm") {
			ScriptLongLoadingManager.Instance.StartGridShowAnimation();
            DataManager.isFromFriendToFarm = true;
            HomeManager.Instance.ViewFarmFriend();
        } else {
            DataManager.isShowFarmBySceneFriend = true;
            AutoFade.LoadLevel("Farm");
        }
		ScriptBackButtonManager.isLocked = true;
    }
	
	void OnRemoveFriendCallback(string code, string msg, IDictionary data)
	{
		// Success means a non-null payload with no "error" key; any other response leaves the list
		// and the counters untouched.
		if (data != null && !data.Contains("error"))
		{
			totalRecords--;
			UpdateTotalRecords();
			needRefresh = true;

			// The friend to drop is parsed from the response, so Remove and HideItem match only if
			// that entity compares equal to the stored one.
			FriendEntity newEntity = Utils.GetObject<FriendEntity>(data["data"] as IDictionary);
			listFriend.Remove(newEntity);
			HideItem (newEntity);
			RefreshPage();
			UpdateTotalRecords();

			manager.UpdateFriendRequestLimit();
			// After a removal, the next friend shifts into this page's last slot. On page 0 with 7
			// friends, removing one leaves 6, and index 4 is the friend to append, added only when
			// fewer than five rows are active.
			int lastItemIndex = (current + 1) * 5 - 1;
			if (lastItemIndex < listFriend.Count
				&& Utils.GetActiveChildCount (grid.transform) < 5) {
				Transform t_ = AdditionalItem (listFriend[lastItemIndex], ScriptFriendItemManager.Type.Info);
				EventDelegate item_declineRequest = new EventDelegate (this, "OnClickDeclineItem");				
				item_declineRequest.parameters [0].value = t_;
				t_.GetComponent<ScriptFriendItemManager> ().btnRemoveFriend.onClick.Clear ();
				t_.GetComponent<ScriptFriendItemManager> ().btnRemoveFriend.onClick.Add (item_declineRequest);
				
			}
		}
	}
	
	public void OnClickRight()
	{
		// (Count - 1) / 5 is the last page index: 11 friends give 2, so pages run 0 to 2. With no
		// friends it is 0 by integer truncation, and the arrow does nothing.
		if (current < (listFriend.Count - 1) / 5)
		{
			current++;
			ShowPage(current);
		}
	}
	
	public void RefreshData()
	{
		// Clearing first means the callback's duplicate check starts from empty, so the result
		// mirrors the server list.
		listFriend.Clear();
		needRefresh = false;
		LoadServerPage(0);
	}
	
	public override void LoadServerPage (int page)
	{
		// The back button stays locked until the callback runs; the callback unlocks it on both
		// the null path and the success path.
		ScriptBackButtonManager.isLocked = true;
		LoadingManager.SetCustomBlackness (0f);
		ModuleHandler.API.User.GetFriendList (OnLoadFriendListPageCallback);
	}

    public override void LoadServerPageForced(int page)
	{
		ScriptBackButtonManager.isLocked = true;
		LoadingManager.SetCustomBlackness (0f);
        // Sends the same request as LoadServerPage but returns to the first page, which the
        // callback then draws.
        current = 0;
		ModuleHandler.API.User.GetFriendList (OnLoadFriendListPageCallback);
	}
	
	void OnLoadFriendListPageCallback(string error, string mgs, IDictionary data)
	{
		#region Push Data Into List
		if (data == null)
		{
			ScriptBackButtonManager.isLocked = false;
			return;
		}
		if (data["data"] is IList)
		{
			List<FriendEntity> newEntities = Utils.GetList<FriendEntity>(data["data"] as IList);

			for (int i = 0; i < newEntities.Count; i++)
			{
				if (!listFriend.Contains(newEntities[i]))
					listFriend.Add(newEntities[i]);
			}
		}
		if (data.Contains("total_page"))
		{
			// The value arrives boxed as a long, and unboxing it straight to int would throw, so
			// it is cast twice.
			totalServerPageCount = (int)(long)data["total_page"];
		}
		if (data.Contains("total_records"))
		{
			totalRecords = (long)data["total_records"];
			if (totalRecords == 0)
            {
                totalCounterLabel.transform.parent.gameObject.SetActive(false);
            }
            else
            {
                totalCounterLabel.transform.parent.gameObject.SetActive(true);
                totalCounterLabel.text = totalRecords.ToString();
            }
			// The page count is (total - 1) / 5 + 1: 11 records give 3 pages, 5 give 1, and 0
			// gives 1 because -1 / 5 truncates to 0.
			maximumPage.text = ((int)((totalRecords - 1) / 5L) + 1) + "" ;
		}
		#endregion
		
		ShowPage(current);
		manager.UpdateFriendRequestLimit();
		ScriptBackButtonManager.isLocked = false;
	}

	public void OnClickLeft()
	{
		if (current > 0)
		{
			current--;
			ShowPage(current);
		}
	}
	
	void UpdateTotalRecords()
	{
		if (totalRecords == 0)
        {
            totalCounterLabel.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            totalCounterLabel.transform.parent.gameObject.SetActive(true);
            totalCounterLabel.text = totalRecords.ToString();
        }

		// Page numbers are shown one-based, so current 0 displays as 1.
		currentPage.text = (current + 1) + "";

		maximumPage.text = ((int)((totalRecords - 1) / 5L) + 1) + "";
	}
	#endregion
}
