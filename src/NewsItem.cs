/*
 * A news list button that shows an entry's title with its date in yellow on the next line, and
 * opens the detail view through NewsManager when pressed.
 */
using UnityEngine;

public class NewsItem : GUIButton {
    public NewsEntity newsEntry;

    public void Display(DataRow pData)
    {
        // The cast throws if pData is not a NewsEntity.
        newsEntry = (NewsEntity)pData;
        string caption = newsEntry.title + "\n[c][ffcc00]" + newsEntry.date + "[-]";
        SetCaption(caption);
    }

    public override void OnButtonPress()
    {
        NewsManager.Instance.ShowDetail(newsEntry);
    }
}
