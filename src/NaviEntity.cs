/*
 * Data row naming a navi case, with parameters as a list, a dictionary or a string.
 */
using System.Collections;

public class NaviEntity: DataRow
{
    public string caseName;
    public IList list_parameters;
    public IDictionary parameters;
    public string parameter;
}
