/*
 * Event record with id, pattern, name, comment and a navi entry list that starts empty.
 */
using System.Collections.Generic;

public class EventEntity : DataRow
{
	public int event_id;
	public string pattern;
	public string name;
	public string comment;
	public List<NaviEntity> naviEntities = new List<NaviEntity>();
}
