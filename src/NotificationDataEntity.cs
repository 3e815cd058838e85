/// <summary>
/// Data row for one notification: ids, type, creation string, a title-and-text message object and a
/// data string.
/// </summary>
public class NotificationDataEntity: DataRow
{
    public int user_id;
    public int id;
    public int type;
    public string created;
    public NotificationMessage messageData;

    public string data;
}

public class NotificationMessage
{
    public string title;
    public string text;
}
