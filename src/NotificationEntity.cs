/*
 * Data row for one page of notifications, with page size, total records and total pages.
 */
using System.Collections.Generic;
public class NotificationEntity:DataRow
{
    public int page;
    public int limit;
    public int totalRecords;
    public int totalPages;

    public List<NotificationDataEntity> listNotification = new List<NotificationDataEntity>();
}
