/*
 * Lazily builds a single sort/filter panel, turns its current selections into request parameters,
 * and passes them to the subclass through OnRequestListHorse, both for the first page and for
 * further pages when the list is scrolled to its end. RequestSortFilter registers the panel's init
 * and change callbacks, and both of them lead to DoRequest. The subclass reports each response
 * through SetNumberAfterFilter, which stores the server cache key and the filtered total and
 * pushes that total back to the panel. The stored results are kept separately for each value
 * returned by GetSortFilterType.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class ListDataFilterAbstract : EndlessManager {
	private const int DEFAULT_SORT_FILTER_DEPTH = 235;
	private SortFilterManager sortFilter = null;

	/// <summary>
	/// Keyed by filter scene, so each scene type keeps its own cache key and filtered total on this
	/// instance.
	/// </summary>
	private Dictionary<EnumSortFilterScene, ResponseFilterData> dictData = new Dictionary<EnumSortFilterScene, ResponseFilterData>();
	public SortFilterManager SortFilterObject
	{
		get{
			return sortFilter;
		}
	}

	protected class ResponseFilterData {
		public string cache_key_for_server = null;
		public int total_item_after_filter = 0;

		public ResponseFilterData(string cache_key, int total) {
			cache_key_for_server = cache_key;
			total_item_after_filter = total;
		}
	}

	/// <summary>
	/// The panel is created, parented, positioned and given its depth only on the first call; later
	/// calls reuse it and ignore trans, pos and depth. The stored total is pushed to the panel
	/// before new callbacks are registered.
	/// </summary>
	public void RequestSortFilter(Transform trans, Vector3 pos, int depth = DEFAULT_SORT_FILTER_DEPTH, bool enableFilter = true, bool enableSort = true) {
		if (sortFilter == null) {
			sortFilter = FENVELIX.FactoryPrefab<SortFilterManager>.GetInstance();
			sortFilter.transform.parent = trans;
			sortFilter.SetPosition(pos);
			sortFilter.SetDepth(depth);
			OnAfterInitSortFilter();
		}
		ResetFilterResult();
		sortFilter.SetFilterType(GetSortFilterType(), enableFilter, enableSort, sortFilter_onSortFilterInitCompleted, sortFilter_onSortFilterChanged);
	}

	/// <summary>
	/// Virtual
	/// </summary>
	protected virtual void OnAfterInitSortFilter() {
	}

	protected abstract EnumSortFilterScene GetSortFilterType();

	/// <summary>
	/// Clearing the cache key makes this a fresh first-page query over the range 0 to
	/// NumberItemLoadMore. Without a panel, an empty parameter set is sent.
	/// </summary>
	private void DoRequest() {
		ResponseFilter.cache_key_for_server = string.Empty;
		Dictionary<string, object> postData = new Dictionary<string, object>();
		if (sortFilter != null) {
			postData = sortFilter.GetResult(0, NumberItemLoadMore, string.Empty);
		}
		OnRequestListHorse(postData, false);
	}

	protected virtual void sortFilter_onSortFilterChanged() {
		DoRequest();
	}

	protected virtual void sortFilter_onSortFilterInitCompleted(bool status) {
		DoRequest();
	}

	/// <summary>
	/// Indices are shifted by NumberCardRemoved: with from 20 and 2 removed cards, a is 22. No
	/// request is made when paging is used, when every filtered item is loaded, or when a reaches
	/// the last index; with a total of 30 and a of 29, 29 &lt;= 29 returns.
	/// </summary>
	protected override void OnScrollToEndOfList(int from, int to) {
		int a = from + NumberCardRemoved;
		int b = to + NumberCardRemoved;
		if (true == this.IsUsePaging) return;
		if (TotalItem == ResponseFilter.total_item_after_filter) return;
		if (ResponseFilter.total_item_after_filter - 1 <= a) return;
		// The loading indicator is switched off only around a follow-up request that has a cache
		// key, and is switched back on once OnRequestListHorse returns.
		if (IsHideLoading == true && string.IsNullOrEmpty(ResponseFilter.cache_key_for_server) == false)
			HttpRequest.isShowLoading = false;
		Dictionary<string, object> postData = new Dictionary<string, object>();
		if (sortFilter != null) {
			postData = sortFilter.GetResult(a, b, ResponseFilter.cache_key_for_server);
		}
		OnRequestListHorse(postData, true);
		if (IsHideLoading == true && string.IsNullOrEmpty(ResponseFilter.cache_key_for_server) == false)
			HttpRequest.isShowLoading = true;
	}

	abstract protected void OnRequestListHorse(Dictionary<string, object> postData, bool isLoadMore);

	protected virtual bool IsUsePaging {
		get {
			return false;
		}
	}

	protected virtual bool IsHideLoading
    {
        get
        {
            return true;
        }
    }

    protected virtual int NumberCardRemoved
    {
        get
        {
            return 0;
        }
    }

	/// <summary>
	/// The first read for the current scene type creates an entry with an empty key and a total of
	/// 0, so the getter never returns null.
	/// </summary>
	protected ResponseFilterData ResponseFilter
	{
		get{
			if (dictData.ContainsKey(GetSortFilterType()) == false)
			{
				dictData.Add(GetSortFilterType(), new ResponseFilterData(string.Empty, 0));
			}
			return dictData[GetSortFilterType()];
		}
		set{
			dictData[GetSortFilterType()] = value;
		}
	}

	/// <summary>
	/// Removed cards are subtracted: a server total of 50 with 2 removed stores 48, and the panel
	/// then shows that number.
	/// </summary>
	protected void SetNumberAfterFilter(string cache_key, int value)
	{
		ResponseFilter = new ResponseFilterData(cache_key, value - NumberCardRemoved);
		ResetFilterResult();
	}

	private void ResetFilterResult()
	{
		if (sortFilter != null)
			sortFilter.filterOption.SetNumberAfterFilter(ResponseFilter.total_item_after_filter); 
	}
}
