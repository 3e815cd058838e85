/*
 * Data row for a receive-all-presents result: counts, full facility flag, card combination and
 * received lists, and an error dictionary.
 */
using System.Collections.Generic;

public class ReceivedAllPresentEntity : DataRow
{
    public int present_retrive;

    public int product_retrive;

    public bool full_facility;

    public int present_count;

    public List<HorseEntity> card_combination_list;

    public List<PresentEntity> retrived_list;

    public System.Collections.IDictionary message_error_dict;
}
