/*
 * Fills one payment-history row's labels from an ItemHistoryEntity. ShopHistoryManager creates one
 * of these per payment in a page.
 */
using UnityEngine;

public class ItemShopHistoryObject : MonoBehaviour
{
    private ItemHistoryEntity data;
    [SerializeField]
    private UILabel lblTime;
    [SerializeField]
    private UILabel lblPoint;
    [SerializeField]
    private UILabel lblTotalPoint;
    [SerializeField]
    private UILabel lblComment;

    public void Display(DataRow pData)
    {
        // The cast throws if pData is any other DataRow type.
        data = (ItemHistoryEntity)pData;

        lblTime.text = data.created.ToString();
        // Concatenating with string.Empty turns the numeric fields into label text.
        lblPoint.text = string.Empty + data.point;
        lblTotalPoint.text = string.Empty + data.point_total;
        lblComment.text = string.Empty + data.type_name;
    }
}
