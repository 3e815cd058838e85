/// <summary>
/// Creates one shared AdjustTokenAndroid the first time token is read, then returns that same
/// instance on every later read.
/// </summary>
public class AdjustToken
{
	private static AbstractAdjustToken _token = null;

	/// <summary>
	/// 広告計測用トークンを取得する.
	/// </summary>
	public static AbstractAdjustToken token
	{
		get
		{
			if (_token == null)
			{
				_token = new AdjustTokenAndroid();
			}
			return _token;
		}
	}
}
