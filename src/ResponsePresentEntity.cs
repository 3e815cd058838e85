/*
 * Data row for one page of presents with page numbers, counts and a cache key.
 */
using System.Collections.Generic;

public class ResponsePresentEntity : DataRow
{
    public List<PresentEntity> presents;

    public int current_page;

    public int total_page;

    public int present_count;

    public int list_total_count;

    public string cache_key;
}
