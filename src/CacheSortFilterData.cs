/*
 * Stores, for each screen, the sort index and filter indices the player last chose, and saves them
 * through the base class's Serializable(). OnSortFilterChange writes a choice, and GetData reads
 * it back. A screen with nothing stored gets a fresh default with sort -1 and an empty filter.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using MiniJSON;
using FENVELIX.WelleVik;

[Serializable]
public class CacheSortFilterData :
    AbstractDataSerializable<CacheSortFilterData>
{
    [Serializable]
    public class CacheData
    {
        public List<int> filterOption = new List<int>();
        public int sortOption = -1;

        public CacheData()
        {

        }

        public override string ToString()
        {
            string strS = "SortIndex: " + sortOption;
            string strF = "FilterIndex: " + Json.Serialize(filterOption);

            return strS + "\n" + strF;
        }
    }

    private Dictionary<EnumSortFilterScene, CacheData> _cacheInfo = new Dictionary<EnumSortFilterScene, CacheData>();

    protected override string FileName
    {
        get { return "CacheSortFilterData"; }
    }

    public CacheSortFilterData()
        : base()
    {
        
    }

    public CacheSortFilterData(SerializationInfo info, StreamingContext ctxt)
        : base (info, ctxt)
    {
        
    }

    public void OnSortFilterChange(EnumSortFilterScene scene, int index, List<int> lst)
    {
        // GetData returns the stored instance when one exists, so these assignments change it in
        // place. SetData keeps that instance, adds a new one only for a first-time scene, and then
        // saves.
        CacheData data = GetData(scene);
        data.sortOption = index;
        data.filterOption = lst;
        SetData(scene, data);
    }

    private void SetData(EnumSortFilterScene scene, CacheData data)
    {
        if (data == null) data = new CacheData();
        if (_cacheInfo.ContainsKey(scene))
        {
            data = _cacheInfo[scene];
        }
        _cacheInfo[scene] = data;
        Serializable();
    }

    public CacheData GetData(EnumSortFilterScene scene)
    {
        // This default is returned to the caller but not stored.
        CacheData data = new CacheData();
        if (_cacheInfo.ContainsKey(scene))
        {
            data = _cacheInfo[scene];
        }
        return data;
    }
}
