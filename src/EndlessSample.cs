using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Implement Endless manager
/// </summary>
public class EndlessSample : EndlessManager
{
    #region External data
    /// <summary>
    /// One sample data row, holding its index and a display name.
    /// </summary>
    public class EndlessData
    {
        public int index;
        public string name;

        public EndlessData(int index, string name)
        {
            this.index = index;
            this.name = name;
        }
    }
    #endregion

    /// <summary>
    /// Prefab item will be created
    /// </summary>
    [Tooltip("Prefab item will be created")]
    [SerializeField]
    private GameObject itemPrefab;

    /// <summary>
    /// Data when get from server not paging.
    /// </summary>
    private List<EndlessData> list = new List<EndlessData>();

    private void Awake()
    {
        list = new List<EndlessData>();
        // 99,999 rows exercise pooling. Only about minimunItem + numberItemPreLoad rows, plus the
        // first and last, exist at once.
        for (int i = 0; i < 99999; i++)
        {
            list.Add(new EndlessData(i, "Sample " + i));
        }

        // The data is filled before EndlessStart, because TotalItem is read during start.
        EndlessStart();
    }

    /// <summary>
    /// Create UI for first created item
    /// </summary>
    /// <param name="index"></param>
    /// <param name="obj"></param>
    protected override void AfterCreatedItem(int index, GameObject obj)
    {
        //Here 
        //Control UI with data and index
        obj.GetComponentInChildren<UILabel>().text = "Index " + index;
    }    

    /// <summary>
    /// After created
    /// </summary>
    protected override void AfterGetPool(int index, GameObject obj)
    {        
        //Reload UI after get from pool
        AfterCreatedItem(index, obj);
    }       

    /// <summary>
    /// Insert total data count to library handle generic
    /// </summary>
    protected override int TotalItem
    {
        get 
        {
            return list.Count; 
        }
    }

    protected override GameObject ProviderItem(int index)
    {
        // Falls back to the "Sample" resource when no prefab is set. Every index returns the same
        // prefab, so there is one pool.
        return itemPrefab != null ? itemPrefab : Resources.Load("Sample") as GameObject;
    }
}
