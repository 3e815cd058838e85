/*
 * Parses one popup tap action from a dictionary into a command type and a string value.
 */
using System.Collections;
using System.Collections.Generic;

using StringAgk = System.Collections.Generic.Dictionary<string, int>;
using LongAgk = System.Collections.Generic.Dictionary<long, int>;

public class PopupCommand {
	public enum CommandType {
		NEXT = 1				// 次のダイアログを表示
		, CLOSE = 2				// 指定したコードで終了（省略した場合は0）
		, JUMP = 3				// 指定した名前で直ちに遷移（十字キーPのリンクが飛べる画面に順ずる。但し、Shopはcoin / mana_shop固定）
		, OPEN_URL = 4			// ブラウザと立ち上げ、指定したURLを開く
		, OPEN_WEBVIEW = 5		// AppComponent(Webview）を開き、指定したURLを表示する
		, ANOTHER_FUNCTION = -1
	}
	
	
	
	private CommandType	_type;
	private string _value;
	
	/// <summary>
	/// Both keys must be present and dic must not be null; for example command_type 3 with
	/// command_value "Quest" gives JUMP with "Quest". A number outside the enum still casts without
	/// error and falls to the callback's default case.
	/// </summary>
	public PopupCommand(IDictionary dic) {
		_type	= (CommandType)(int.Parse(dic["command_type"].ToString()));
		_value	= dic["command_value"].ToString();
	}

	public CommandType	command_type {
		get {
			return _type;
		}
	}
	
	public string	command_value {
		get {
			return _value;
		}
	}
}
