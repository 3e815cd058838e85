/*
 * Shows paged payment history. Each page is fetched from the server by number. On success, the
 * grid is rebuilt with one row per payment and the page labels are taken from the response. Prev
 * and Next move currentPage within 1..maxPage and fetch again. Awake wires the buttons and sets
 * both pages to 1 before any data arrives.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShopHistoryManager : MonoBehaviour 
{
    private const int MIN_PAGE = 1;

    #region UI Variables

    [SerializeField]
    private UIGrid gridItemList;
    [SerializeField]
    private GUIButton btnPrevPage;
    [SerializeField]
    private GUIButton btnNextPage;
    [SerializeField]
    private UILabel lblCurrentPage;
    [SerializeField]
    private UILabel lblTotalPage;

    #endregion

    List<ItemHistoryEntity> items = new List<ItemHistoryEntity>();
    /// <summary>
    /// Pages are numbered from 1.
    /// </summary>
    int currentPage = MIN_PAGE;
    int maxPage = MIN_PAGE;

    void Awake()
    {
        btnNextPage.onClick = OnClickNextPage;
        btnPrevPage.onClick = OnClickPrevPage;
        SetPage(null);
    }

    public void Show()
    {
        gameObject.SetActive(true);
        GetPaymentLog();
    }

    private void LoadItems()
    {
        Utils.DestroyAllChilren(gridItemList.transform);
        foreach (var item in items)
        {
            GameObject prefabItem = Instantiate(ResourcesManager.Load("Prefabs/Shop/HistoryItem")) as GameObject;
            prefabItem.transform.parent = gridItemList.transform;
            prefabItem.transform.localScale = new Vector3(1, 1, 1);

            ItemShopHistoryObject itemObj = prefabItem.GetComponent<ItemShopHistoryObject>();
            itemObj.Display(item);
        }
        gridItemList.Reposition();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    private void OnClickNextPage()
    {
        // maxPage comes from the last response, e.g. on page 3 of 3, Next does nothing.
        if (currentPage < maxPage)
        {
            // The page is advanced before the request. If the request fails, the field keeps the
            // new value while the labels show the old one.
            currentPage += 1;
            GetPaymentLog();
        }
    }

    private void OnClickPrevPage()
    {
        if (currentPage > MIN_PAGE)
        {
            currentPage -= 1;
            GetPaymentLog();
        }
    }

    private void GetPaymentLog()
    {
        ModuleHandler.API.Shop.GetShopHistory(currentPage, OnGetShopHistory);
    }

    private void OnGetShopHistory(string errCode, string errMessage, DataRow data)
    {
        // On error, the grid and labels stay as they were.
        if (string.IsNullOrEmpty(errCode))
        {
            PaymentHistoryEntity entity = (PaymentHistoryEntity)data;
            items = entity.payments;

            LoadItems();
            SetPage(entity);
        }
    }

    private void SetPage(PaymentHistoryEntity entity)
    {
        // Null resets both values to 1, as Awake does. Otherwise the server's page and page_count
        // are used.
        currentPage = entity == null ? 1 : entity.page;
        maxPage = entity == null ? 1 : entity.page_count;

        lblCurrentPage.text = currentPage.ToString();
        lblTotalPage.text = maxPage.ToString();
    }
}
