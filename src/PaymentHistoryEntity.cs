/*
 * Data row for one page of payment history entries with counts.
 */
using System.Collections.Generic;

public class PaymentHistoryEntity:DataRow
{
    public List<ItemHistoryEntity> payments;
    public int page;
    public int page_count;
    public int payment_count;
}
