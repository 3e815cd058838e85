/*
 * Lets the player find users to send friend requests to, either from a pool of recommended users
 * or by searching for a name. The inherited listFriend holds the recommended pool: RefreshData
 * clears it and asks the server for users, and OnGetListUserCallback merges the reply and redraws.
 * ShowPage draws up to five random entries from the pool into the grid, while a search shows every
 * match. Clicking a row's request button sends an invite, drops that user from the pool and keeps
 * them in targetEntity until OnFriendInviteCallback handles the reply.
 */
using UnityEngine;
using System.Collections;
using MiniJSON;
using System.Collections.Generic;

public class SearchFriendPanelManager : ScriptPagingPanelBase
{
	[SerializeField]
	private UIInput inputText;
	[SerializeField]
	private UILabel errorCode;
	[SerializeField]
	private UIButton searchButton;
	[SerializeField]
	private UIButton newUsersButton;
	[SerializeField]
	private UILabel notFoundFriend;

	private FriendEntity targetEntity;

	void OnEnable()
	{
		// RefreshData only sends a request, so the ShowPage call below may find an empty pool; the
		// grid is then redrawn when OnGetListUserCallback calls ShowPage.
		if (needRefresh || listFriend.Count == 0) 
		{
			RefreshData ();
		}
		ShowPage ( 0 );
		inputText.value = string.Empty;
	}

	private List<FriendEntity> GetPageData()
	{
		List<FriendEntity> pageData = new List<FriendEntity>();
		List<int> index = new List<int>();
		// Picks up to five distinct random friends: with 8 in the pool, index holds 0 to 7, the
		// loop runs five times, and each pick removes its position so no friend repeats.
		for( int i = 0; i < listFriend.Count; i++)
		{
			index.Add( i );
		}
		for( 
			int i = index.Count > 5 ? 5 : index.Count; i > 0; i--)
		{
			int r = Random.Range( 0, index.Count );
			pageData.Add( listFriend[index[r]] );
			index.RemoveAt( r );
		}
		return pageData;
	}

	public override void ShowPage (int page)
	{
		List<FriendEntity> pageData = GetPageData();
		// With an empty pool the grid keeps whatever it already showed.
		if( pageData.Count > 0)
		{
			ShowData ( pageData );
		}
	}

	public void ShowData( List<FriendEntity> list, int maximumPerPage )
	{
		List<FriendEntity> mList = list;
		int i = 0;
		// Existing rows are reused: rows up to the list length are filled and the rest hidden, and
		// the second loop creates rows only for entries beyond the child count. With 3 rows and 7
		// results, rows 0 to 2 are filled and i runs 3 to 6, creating four rows.
		for( ; i < grid.transform.childCount; i++)
		{
			if( i< mList.Count)
			{
				grid.transform.GetChild(i).gameObject.SetActive(true);
				grid.transform.GetChild(i).GetComponent<ScriptFriendItemManager>().ShowFriendData(mList[i], ScriptFriendItemManager.Type.Search);
				// The row's Transform is bound as the handler's argument so OnClickInviteUser can
				// read that row's entity; clearing onClick first stops reused rows from keeping
				// old handlers.
				var eventDelegate = new EventDelegate (this, "OnClickInviteUser");
				eventDelegate.parameters[0].value = grid.transform.GetChild(i).transform;
				grid.transform.GetChild(i).GetComponent<ScriptFriendItemManager>().btnRequestFriend.onClick.Clear();
				grid.transform.GetChild(i).GetComponent<ScriptFriendItemManager>().btnRequestFriend.onClick.Add(eventDelegate);
			}
			else
			{
				grid.transform.GetChild(i).gameObject.SetActive(false);
			}
		}
       
		for (; i < 5 || i < maximumPerPage; i++)
		{
			if(i < mList.Count)
			{
				Transform item = (Transform)Instantiate (FriendItemPrefab);
				item.parent = grid.transform;
				item.localScale = Vector3.one;
				item.GetComponent<ScriptFriendItemManager>().ShowFriendData(mList[i], ScriptFriendItemManager.Type.Search);
				var eventDelegate = new EventDelegate (this, "OnClickInviteUser");
				eventDelegate.parameters[0].value = grid.transform.GetChild(i).transform;
				grid.transform.GetChild(i).GetComponent<ScriptFriendItemManager>().btnRequestFriend.onClick.Clear();
				grid.transform.GetChild(i).GetComponent<ScriptFriendItemManager>().btnRequestFriend.onClick.Add(eventDelegate);
			}
		}

		grid.Reposition ();
		Invoke ("DelayReposition", 0.05f);
	}

	public void ShowData(List<FriendEntity> list)
	{
		ShowData(list, 5);
	}

	private void OnSearchUserCallback(string code, string msg,  IDictionary data)
	{
		IList result = data ["data"] as IList;
		if (result != null) 
		{
			List<FriendEntity> list = Utils.GetList<FriendEntity>( result );
			
			notFoundFriend.gameObject.SetActive( false );
			grid.gameObject.SetActive( true );
			// Passing the result count lets the grid grow past five rows for search results.
			ShowData( list, list.Count );
		}
		else 
		{
			notFoundFriend.gameObject.SetActive( true );
			grid.gameObject.SetActive( false );
		}
		searchButton.isEnabled = true;
	}

	private void OnGetListUserCallback(string code, string msg,  IDictionary data)
	{
		if( data["data"] != null )
		{
			List<FriendEntity> list = Utils.GetList<FriendEntity>( data ["data"] as IList );
			foreach( FriendEntity f in list)
			{
				// Duplicate users from repeated fetches are skipped; a match depends on
				// FriendEntity equality.
				if( !listFriend.Contains( f ))
				{
					listFriend.Add( f );
				}
			}
		}
		newUsersButton.isEnabled = true;
		notFoundFriend.gameObject.SetActive( false );
		grid.gameObject.SetActive( true );
		ShowPage(0);
	}

	void OnClickInviteUser(Transform item)
	{
		// Further invites are ignored until the last clicked row's tween duration has passed.
		if( animationTimer < Time.realtimeSinceStartup)
		{
			LoadingManager.SetCustomBlackness( 0.0f );
			ModuleHandler.API.User.GetInviteFriendById( item.GetComponent<ScriptFriendItemManager>().entity.friend_id, OnFriendInviteCallback );
			// The user leaves the pool as soon as the request is sent, whatever the reply.
			listFriend.Remove( item.GetComponent<ScriptFriendItemManager>().entity );
			targetEntity = item.GetComponent<ScriptFriendItemManager>().entity;
			item.GetComponent<TweenPosition>().enabled = false;
			animationTimer = item.GetComponent<TweenPosition>().duration + Time.realtimeSinceStartup;
		}
	}

	public override void RefreshData ()
	{
		/* Load Data */
		listFriend.Clear();
		needRefresh = false;
		ModuleHandler.API.User.GetRecommendedUser( OnGetListUserCallback );
	}

	public override void LoadServerPage (int page)
	{
	}

	public override void LoadServerPageForced (int page)
	{
	}

	public void OnClickSearch()
	{
		if (ValiadateInput (inputText.value) == "OK") {
						ModuleHandler.API.User.GetSearchFriend (inputText.value, OnSearchUserCallback); 
						searchButton.isEnabled = false;
						errorCode.text = string.Empty;
		
				} else {
						errorCode.text = ValiadateInput (inputText.value);
				}
	}

	private string ValiadateInput( string value)
	{
		string returnValue = "OK";
		// The same error text is shown for empty input and for input longer than 8 characters.
		if ( inputText.value.Length > 8 ||
		    inputText.value.Length == 0 )
		{
			returnValue = TextDefine.ERROR_TEXT_TOO_LONG;
		}
		return returnValue;
	}

	void OnFriendInviteCallback(string code, string msg,  IDictionary data)
	{
		Debug.Log (Json.Serialize(data));
		// Any reply without an "error" key counts as success and moves the user to the
		// sent-requests panel.
		if ( data != null && !data.Contains("error") ) 
		{
			manager.SentPanel.GetComponent<SentFriendRequestPanelManager>().AddFriendEntity( targetEntity );
			HideItem( targetEntity );
		}
		// When no visible rows remain, a fresh random page is drawn from the pool.
		int num = 0;
		foreach ( Transform t in grid.transform) {
			if( t.gameObject.activeSelf )
			{
				num++;
			}
		}
		if( num == 0 )
		{
			ShowPage (0);
		}
	}

	public void OnClickNewRecommend()
	{
		// Five or fewer users left means a reshuffle would show the same users, so more are
		// fetched.
		if (listFriend.Count <= 5) {
			ModuleHandler.API.User.GetRecommendedUser (OnGetListUserCallback);
				} else {
						ShowPage (0);
				}
	}
	void DelayReposition()
	{
		grid.transform.parent.GetComponent<UIScrollView> ().ResetPosition ();
	}

	public void ClearSearchResult()
	{
		inputText.value = string.Empty;
		inputText.label.text = string.Empty;
		// Rows are destroyed, so the next ShowData instantiates new ones.
		Utils.DestroyAllChilren (grid.transform);
	}
}
