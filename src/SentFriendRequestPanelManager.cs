/*
 * Shows the user's sent friend requests five per page in a grid of reusable item views, loading
 * server pages as needed and removing an entry when its cancel button is pressed. Server results
 * build up in listFriend through OnGetListFriendRequestCallback. ShowPage slices that list and
 * fills or creates grid children, and UpdateTotalRecords refreshes the counter and page labels. A
 * cancel removes the entity locally at once; the deny callback then hides it, lowers totalRecords
 * and may pull the next entry onto the page. needRefresh marks the list as stale, so the next
 * OnEnable reloads from server page 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SentFriendRequestPanelManager : ScriptPagingPanelBase
{
	#region SubModule extensions

	[SerializeField]
	private UILabel lblNoRequest;

	#endregion

	/// <summary>
	/// Entity of the last cancel request sent; HandleErrorCode reuses it because the error branch
	/// reads no entity from the reply.
	/// </summary>
	private FriendEntity currentFriendDeleting;

	/// <summary>
	/// Reloads from server page 1 when the list was marked stale. ShowPage(0) runs either way, so
	/// the panel draws whatever is already loaded before any request returns.
	/// </summary>
	private void OnEnable()
	{
		if (needRefresh)
		{
			RefreshData();
		}
		ShowPage(0);
	}

	#region SubModule Functions

	public void OnFullFriend()
	{
		// Walks backwards so removing entries does not shift the indices still to be visited.
		for (int i = listFriend.Count - 1; i >= 0; i--)
		{
			FriendEntity _entity = listFriend[i];
			listFriend.Remove(_entity);
			HideItem(_entity);
		}
		totalRecords = 0;
		UpdateTotalRecords();
	}

	#endregion

	#region API

	public void GetPendingList()
	{
		ModuleHandler.API.User.GetListFriendRequest(1, OnGetListFriendRequestCallback);
	}

	private void OnGetListFriendRequestCallback(string code, string error, IDictionary data)
	{
		// Appends only entities not already held, judged by List.Contains equality, so a page
		// fetched twice adds no duplicates.
		if (data["data"] is IList)
		{
			List<FriendEntity> _friendEntities = Utils.GetList<FriendEntity>(data["data"] as IList);
			foreach (var _entity in _friendEntities)
			{
				if (!listFriend.Contains(_entity))
				{
					listFriend.Add(_entity);
				}
			}
		}
		if (data.Contains("total_page"))
		{
			// The value is unboxed as long before narrowing, since a boxed long cannot be cast
			// straight to int.
			totalServerPageCount = (int)(long)data["total_page"];
		}
		if (data.Contains("total_records"))
		{
			totalRecords = (long)data["total_records"];
		}
		// Only the first server page triggers a redraw; later pages just extend listFriend behind
		// the page being viewed.
		if (loadedPages == 1)
		{
			ShowPage(0);
		}
		UpdateTotalRecords();
	}

	private List<FriendEntity> GetPageData(int page)
	{
		List<FriendEntity> _list = new List<FriendEntity>();
		// Takes items page*5 through page*5+4 and stops early at the end of the list; for example,
		// page 2 with 12 entries yields indices 10 and 11.
		for (int i = 0; (((page*5))+i < listFriend.Count) && (i < 5); i++)
		{
			_list.Add(listFriend[(page*5)+i]);
		}

		return _list;
	}

	public override void ShowPage(int page)
	{
		List<FriendEntity> _list = GetPageData(page);
		current = page;
		int i;
		// Reuses existing grid children: the first _list.Count receive data and a fresh cancel
		// handler, and the rest are hidden.
		for (i = 0; i < grid.transform.childCount; i++)
		{
			if (i < _list.Count)
			{
				grid.transform.GetChild(i).gameObject.SetActive(true);
				grid.transform.GetChild(i).GetComponent<ScriptFriendItemManager>().ShowFriendData(_list[i], ScriptFriendItemManager.Type.Invite);
				// The handler is given the child's transform so OnClickDeleteItem can read the
				// entity from its item component; Clear stops a reused child from also firing an
				// older handler.
				EventDelegate onClickDelete = new EventDelegate(this, "OnClickDeleteItem");
				onClickDelete.parameters[0].value = (grid.transform.GetChild(i)).transform;
				grid.transform.GetChild(i).GetComponent<ScriptFriendItemManager>().btnCancelFriend.onClick.Clear();
				grid.transform.GetChild(i).GetComponent<ScriptFriendItemManager>().btnCancelFriend.onClick.Add(onClickDelete);
			}
			else
			{
				grid.transform.GetChild(i).gameObject.SetActive(false);
			}
		}
		// Creates any missing children up to five, so the grid holds at least five slots after
		// this loop.
		for (; i < 5; i++)
		{
			Transform _trans = Instantiate(FriendItemPrefab);
			_trans.parent = grid.transform;
			_trans.localScale = Vector3.one;
			if (i < _list.Count)
			{
				_trans.GetComponent<ScriptFriendItemManager>().ShowFriendData(_list[i], ScriptFriendItemManager.Type.Invite);
				EventDelegate onClickDelete = new EventDelegate(this, "OnClickDeleteItem");
				onClickDelete.parameters[0].value = (grid.transform.GetChild(i)).transform;
				_trans.GetComponent<ScriptFriendItemManager>().btnCancelFriend.onClick.Clear();
				_trans.GetComponent<ScriptFriendItemManager>().btnCancelFriend.onClick.Add(onClickDelete);
			}
			else
			{
				_trans.gameObject.SetActive(false);
			}
		}
		grid.Reposition();

		if (listFriend.Count == 0)
		{
			lblNoRequest.gameObject.SetActive(true);
		}
		else
		{
			lblNoRequest.gameObject.SetActive(false);
		}
		UpdateTotalRecords();
	}

	public void OnClickRight()
	{
		// (Count - 1) / 5 is the last loaded page index; 12 entries give 2, so moving right stops
		// at page 2.
		if (current < ((listFriend.Count - 1) / 5))
		{
			current++;
			ShowPage(current);

			// Requests the next server page when current becomes 1, 4, 7 and so on; LoadServerPage
			// ignores the request if that page is already loaded or past totalServerPageCount.
			if (((current - 1) % 3) == 0)
				LoadServerPage(loadedPages + 1);
		}
	}

	public override void LoadServerPage(int page)
	{
		// loadedPages is set before the reply arrives, so a repeat call for the same page is
		// ignored while the first request is still pending.
		if (loadedPages < page && page <= totalServerPageCount)
		{
			LoadingManager.SetCustomBlackness(0f);
			ModuleHandler.API.User.GetListFriendRequest(page, OnGetListFriendRequestCallback);
			loadedPages = page;
		}
	}

	/// <summary>
	/// Skips the bounds check, so it can fetch a page that has already been loaded again.
	/// </summary>
	public override void LoadServerPageForced(int page)
	{
		LoadingManager.SetCustomBlackness(0f); 
		ModuleHandler.API.User.GetListFriendRequest(page, OnGetListFriendRequestCallback);
		loadedPages = page;
	}

	public void OnClickLeft()
	{
		if (current > 0)
		{
			current--;
			ShowPage(current);
		}
	}

	private void OnClickDeleteItem(Transform item)
	{
		// Ignores clicks until the previous item's tween duration has passed, measured in real
		// time so time scale has no effect.
		if (animationTimer < Time.realtimeSinceStartup)
		{
			LoadingManager.SetCustomBlackness(0f);
			currentFriendDeleting = item.GetComponent<ScriptFriendItemManager>().entity;
			ModuleHandler.API.User.GetDenyRequestFriend(currentFriendDeleting.friend_id, OnDeleteRequestCallback);
			// Removed before the server replies, so the page arithmetic in the deny callback
			// already sees the shortened list.
			listFriend.Remove(item.GetComponent<ScriptFriendItemManager>().entity);
			animationTimer = item.GetComponent<TweenPosition>().duration + Time.realtimeSinceStartup;
		}
	}

	private void OnDeleteRequestCallback(string code, string msg, IDictionary data)
	{
		// A reply without an error key counts as success; a null reply matches neither branch and
		// the item stays shown.
		if (data != null && !data.Contains("error"))
		{
			var entity = Utils.GetObject<FriendEntity>(data["data"] as IDictionary);
			ProcessOnDeleteRequestCallback(entity);
		}

		else if (data != null && data.Contains("error"))
		{
			HandleErrorCode(msg);
		}
	}

	private void ProcessOnDeleteRequestCallback(FriendEntity entity)
	{
		HideItem(entity);
		totalRecords--;
		UpdateTotalRecords();
		needRefresh = true;
		RefreshPage();

		// Index of the entry that now fills the last slot of the current page: with current 0 it
		// is 4, the item that sat at 5 before the removal.
		int index = ((current + 1) * 5) - 1;
		if (index < listFriend.Count && Utils.GetActiveChildCount(grid.transform) < 5)
		{
			Transform trans = AdditionalItem(listFriend[index], ScriptFriendItemManager.Type.Invite);
			EventDelegate onClickDelete = new EventDelegate(this, "OnClickDeleteItem");
			onClickDelete.parameters[0].value = trans;
			trans.GetComponent<ScriptFriendItemManager>().btnCancelFriend.onClick.Clear();
			trans.GetComponent<ScriptFriendItemManager>().btnCancelFriend.onClick.Add(onClickDelete);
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
			ShowPage(0);
		}
	}

	public void RefreshData()
	{
		listFriend.Clear();
		loadedPages = 0;
		needRefresh = false;
		LoadServerPage(1);
	}

	private void UpdateTotalRecords()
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

		currentPage.text = (current + 1).ToString();
		// Page count at five records per page: 12 records give 11/5+1 = 3, and 0 records give
		// -1/5+1 = 1 because integer division truncates toward zero.
		maximumPage.text = ((int)((totalRecords - 1) / 5) + 1).ToString();
	}

	/// <summary>
	/// Acts only when the current page has emptied. It steps back a page if current now lies past
	/// the last page (6 records leave one page, so current 1 moves to 0), recomputes the server
	/// page count at 30 records per page and reloads the last loaded page.
	/// </summary>
	private void RefreshPage()
	{
		int activeChild = 0;
		foreach (Transform child in grid.transform)
		{
			if (child.gameObject.activeSelf)
			{
				activeChild++;
			}
		}

		if (activeChild == 0 && loadedPages != 0)
		{
			if ((current + 1) > (int)((totalRecords - 1) / 5) + 1)
			{
				ShowPage(current - 1);
			}
			else
			{
				ShowPage(current);
			}

			totalServerPageCount = (int)((totalRecords - 1) / 30) + 1;
			LoadServerPage(loadedPages);
			needRefresh = true;
		}
	}

	private void HandleErrorCode(string errorCode)
	{
		// An access-denied reply is treated as a completed deletion and runs the same cleanup for
		// currentFriendDeleting; other codes are ignored.
		switch (errorCode)
		{
		case ERROR_CODE_USER_ACCESS_DENIED:
			ProcessOnDeleteRequestCallback(currentFriendDeleting);
			break;
		}
	}
	#endregion
}
