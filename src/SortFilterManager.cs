/*
 * Loads the sort and filter options for one list scene, shows them, and turns the current choice
 * into request data. SetFilterType stores the callbacks and flags, then takes the options from a
 * static per-scene cache or requests them from the server. InitData marks the user's saved choices
 * as defaults, shows each part only when enabled and non-empty, and reports success to the
 * callback and event. Later changes are forwarded to both listeners and saved in
 * CacheSortFilterData.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

using FENVELIX;
using MiniJSON;

[FactoryPrefab("Prefabs/ListHorse/SortFilterOption", IsChildOfUIRoot = true, Name = "SortFilterOption")]
public class SortFilterManager : FENVELIX.FactoryPrefab<SortFilterManager>
{
    public OptionMultiFilterHorse filterOption;
    public OptionSortHorse sortOption;
    public EnumSortFilterScene type;

    /// <summary>
    /// Callbacks from the latest SetFilterType call; they run alongside the public events.
    /// </summary>
    private Action<bool> _onInitCompleted;
    private Action _onChanged;
    private bool _enableFilter = true, _enableSort = true;

    public event Action<bool> onSortFilterInitCompleted;
    public event Action onSortFilterChanged;

    /// <summary>
    /// A cached entry runs InitData, and so the completion callback, before this method returns,
    /// which is why the callbacks are stored first.
    /// </summary>
    public void SetFilterType(EnumSortFilterScene requestType,
                                bool enableFilter = true,
                                bool enableSort = true,
                                Action<bool> onInitCompleted = null,
                                Action onChange = null
                            )
    {
        _onInitCompleted = onInitCompleted;
        _onChanged = onChange;

        type = requestType;
        _enableFilter = enableFilter;
        _enableSort = enableSort;
        this.sortOption.gameObject.SetActive(enableSort);
        this.filterOption.gameObject.SetActive(enableFilter);

        GetSortFilter();
    }

    public void SetPosition(Vector3 position)
    {
        this.transform.localPosition = position;
    }

    public void SetDepth(int depth)
    {
        this.gameObject.GetComponent<UIPanel>().depth = depth;
    }

    /// <summary>
    /// Listeners are attached only while enabled, so changes made while disabled are neither
    /// forwarded nor saved.
    /// </summary>
    void OnEnable()
    {
        this.filterOption.onChanged += filterOption_onChanged;
        this.sortOption.onChanged += filterOption_onChanged;
    }

    void OnDisable()
    {
        this.filterOption.onChanged -= filterOption_onChanged;
        this.sortOption.onChanged -= filterOption_onChanged;
    }

    private void filterOption_onChanged()
    {
        if (_onChanged != null)
        {
            _onChanged();
        }

        if (this.onSortFilterChanged != null)
        {
            this.onSortFilterChanged();
        }

        CacheSortFilterData.Instance.OnSortFilterChange(this.type,
                                            this.sortOption.GetIndexCurrentOption(),
                                            this.filterOption.GetIndexFilters());
    }

    /// <summary>
    /// Shared by all instances; only successful responses are stored, so a failed load is requested
    /// again next time.
    /// </summary>
    static Dictionary<EnumSortFilterScene, SortFilterEntity> cacheSortFilterData = new Dictionary<EnumSortFilterScene, SortFilterEntity>();
    private void GetSortFilter()
    {
        if (cacheSortFilterData.ContainsKey(type) == true)
        {
            this.InitData(cacheSortFilterData[type]);
            return;
        }

        var _module = ModuleHandler.API.Horse;
        _module.GetOptionSortFilter(OnReceiveSortFilterOption, this.type);
    }

    private void OnReceiveSortFilterOption(string error, string message, DataRow data)
    {
        SortFilterEntity temp = null;
        if (string.IsNullOrEmpty(error) && data != null)
        {
            temp = (SortFilterEntity)data;
            // Keeps the first response when two requests for the same type overlap.
            if (!cacheSortFilterData.ContainsKey(type))
            {
                cacheSortFilterData.Add(type, temp);
            }
        }

        // Runs even on failure, so listeners get false instead of never hearing back.
        this.InitData(temp);
    }

    private void InitData(SortFilterEntity entity)
    {
        // The saved sort index and filter indices set isDefault on the matching entries; a
        // negative sort index or empty filter list keeps the server's defaults. Because the entity
        // can be the cached instance, these flags persist in the static cache.
        if (entity != null)
        {
            var _sortFilterCache = CacheSortFilterData.Instance.GetData(this.type);
            if (_sortFilterCache.sortOption >= 0)
            {
                for (int if01 = 0; if01 < entity.sort_option.Count; if01++)
                {
                    entity.sort_option[if01].isDefault = (if01 == _sortFilterCache.sortOption);
                }
            }

            if (_sortFilterCache.filterOption.Count > 0)
            {
                for (int if01 = 0; if01 < entity.filter_option.Count; if01++)
                {
                    entity.filter_option[if01].isDefault = _sortFilterCache.filterOption.Contains(if01);
                }
            }

            this.sortOption.gameObject.SetActive(_enableSort && entity.sort_option.Count > 0);
            this.sortOption.UpdateOption(entity);

            this.filterOption.SetTextFilter(entity.list_total_label, entity.list_total_unit);
            this.filterOption.gameObject.SetActive(_enableFilter && entity.filter_option.Count > 0);
            this.filterOption.UpdateOption(entity);
        }

        if (_onInitCompleted != null)
        {
            _onInitCompleted(null != entity);
        }
        if (this.onSortFilterInitCompleted != null)
        {
            this.onSortFilterInitCompleted(null != entity);
        }
    }

    public string CurrentSortFilter
    {
        get
        {
            var json = new Dictionary<string, object>
                {
                    { "sort_option", this.sortOption.CurrentSort.keyName },
                    { "filter_option", this.filterOption.GetListFilter() }
                };

            return Json.Serialize(json);
        }
    }

    /// <summary>
    /// Plain JSON of the current choice, with cache_key always included. limit_option is added only
    /// when from &gt;= 0 and to &gt; 0, so the default 0, 0 omits it, while from 0 and to 20 adds
    /// both as strings.
    /// </summary>
    public string GetJsonResult(int from = 0, int to = 0, string cache_key = "")
    {
        Dictionary<string, object> _result = new Dictionary<string, object>();

        _result.Add("sort_option", this.sortOption.CurrentSort.keyName);

        _result.Add("filter_option", this.filterOption.GetListFilter());

        if (from >= 0 && to > 0)
        {
            _result.Add("limit_option", this.CreateOption("from", from.ToString(),
                "to", to.ToString()));
        }

        _result.Add("cache_key", cache_key);

        return Json.Serialize(_result);
    }

    /// <summary>
    /// Same fields as GetJsonResult, but each value is serialized and encoded with
    /// Utils.EncodeSafeBase64 on its own. The plain and encoded forms are logged as one warning.
    /// </summary>
    public Dictionary<string, object> GetResult(int from = 0, int to = 0, string cache_key = "")
    {
        Dictionary<string, object> _result = new Dictionary<string, object>();

        _result.Add("sort_option", Utils.EncodeSafeBase64(Json.Serialize(this.sortOption.CurrentSort.keyName)));

        _result.Add("filter_option", Utils.EncodeSafeBase64(Json.Serialize(this.filterOption.GetListFilter())));

        _result.Add("cache_key", Utils.EncodeSafeBase64(Json.Serialize(cache_key)));

        if (from >= 0 && to > 0)
        {
            _result.Add("limit_option", Utils.EncodeSafeBase64(Json.Serialize(this.CreateOption("from", from.ToString(),
                "to", to.ToString()))));
        }

        String jsonLog = "Json => " + this.GetJsonResult(from, to, cache_key);

        foreach (string _key in _result.Keys)
        {
            jsonLog += "\n" + _key + " => " + _result[_key].ToString();
        }

        Debug.LogWarning(jsonLog);

        return _result;
    }

    /// <summary>
    /// Arguments must come in key, value pairs with distinct keys, since Dictionary.Add throws on a
    /// repeated key.
    /// </summary>
    private Dictionary<string, string> CreateOption(params string[] datas)
    {
        var _result = new Dictionary<string, string>();

        for (int if01 = 0; if01 < datas.Length; if01 += 2)
        {
            _result.Add(datas[if01], datas[if01 + 1]);
        }

        return _result;
    }
}
