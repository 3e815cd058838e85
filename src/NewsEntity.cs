/*
 * Data row for one news post with date, title, body, flags and an image list.
 */
using System.Collections.Generic;
public class NewsEntity:DataRow
{
    public int id;
    public string date;
    public string title;
    public string body;
    public int flags;
    public List<string> images = new List<string>();
}
