/// <summary>
/// Pairs an event id with an array of image scenes for that event.
/// </summary>
public class EventImageEntity : DataRow
{
	public int event_id;
	public EventImageSceneEntity[] data;
}
