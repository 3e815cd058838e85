/// <summary>
/// Record of a request context: user, action, request URI and method, token, app version and
/// confirm key.
/// </summary>
public class CrashEntity : DataRow
{  
	public int user_id;
	public int id;
	public string action;
	public string request_uri;
	public string request_method;
	public string token;
	public string app_version;
	public string confirm_key;
}
