using UnityEngine;

/// <summary>
/// Paging fields filled from server replies; both start at 0 until a reply arrives.
/// </summary>
public class Page : DataRow {
    //current page
    public int current_page = 0;
    //total page
    public int total_page = 0;
}

public class PageHistory : DataRow
{
	//current page
	public int current_page = 0;
	//total page
	public int total_page = 0;
}
