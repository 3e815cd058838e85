using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TicketSet = System.Collections.Generic.Dictionary<string, int>;

public delegate void PopupCallback( PopupCommand command );

public abstract class AbstractPopup : MonoBehaviour
{
	abstract public void	setData( IDictionary data );
	abstract public void	setCallback( PopupCallback callback );
	abstract public void	close();
	abstract public string	getPopupType();
}

public class PopupManager
{
	private const int				ID_START = 0;
	
	private static int				_csr;
	private static IList			_list = null;
	private static AbstractPopup	_inline_popup;
	private static AbstractPopup	_popup;
	private static TicketSet		agk;
	
	public static Action afterClose;
	
	private static int muteCounter = 0;
	public static float closedTimeStamp;
	private static bool _displayingImportant = false;
	public static bool DisplayingImportant
	{
		get { return _displayingImportant; }
		set { _displayingImportant = value; }
	}

	private static bool _forceMute = false;
	public static bool ForceMute 
	{ 
		get { return _forceMute; } 
		set 
		{
			if (value) 
			{
				muteCounter++;
			} 
			else 
			{
				muteCounter--;
				if (muteCounter < 0) muteCounter = 0;
			}

			Debug.Log (string.Format ("ForceMute: {0} - MuteCounter: {1} - Status: {2}", value, muteCounter, muteCounter > 0)); 

			_forceMute = muteCounter > 0; 
			if(_inline_popup != null) _inline_popup.gameObject.SetActive (!_forceMute);
			if(_popup != null) _popup.gameObject.SetActive (!_forceMute);
		} 
	}

	//  ナビポップアップ開始検知用Event
	public static event System.Action<bool> onNaviPopupChange;

	public static bool isShow
	{
		get
		{
			return _popup != null || 
				(_inline_popup != null && _list != null && _list.Count > 0);
		}
	}

	public static void setInlinePopup(AbstractPopup popup) {
		_inline_popup   = popup;
	}


    /// <summary>
    /// ポップアップ表示開始
    /// </summary>
    /// <param name="list"></param>
	public static void startPopup(IList list) {
		if (DisplayingImportant) return;

        // NAVIでポップアップが開始したことを検知するためのEvent変数
        if (onNaviPopupChange != null)
        {
            onNaviPopupChange(true);
        }
        _list = list;

        if (!displayPopup(ID_START))
        {
            dispatchFinishAllPopup();
            _list.Clear();
        }
	}
	
	private static bool displayPopup(int id) {
		if (_list == null) return false;
		if(_list.Count <= id) return false;
		if (!(_list[id] is IDictionary)) return false;
		foreach(DictionaryEntry pair in (IDictionary)_list[id]) {
			if (!(pair.Value is IDictionary)) continue;
			
			_csr = id;
			createPopup(pair.Key.ToString(), (IDictionary)pair.Value);
			return true;
		}
		return false;

	}

	private static void createPopup( string type, IDictionary data ) {
			_popup = getPopupScript(type);
			_popup.setCallback(popupCallback);
			_popup.setData(data);
			_popup.gameObject.SetActive (!ForceMute);
	}
	
	private static AbstractPopup getPopupScript(string type) {
		if (null != _popup) {
			if (type == _popup.getPopupType()) {
				return _popup;
			} else if (_popup == _inline_popup) {
				_popup.gameObject.SetActive(false);
			} else {
				_popup.close();
			}
		}

		if ("PopupInline" == type) {
			return _inline_popup;
		} else {
			GameObject popupObj   = GameObject.Instantiate(
				ResourcesManager.Load("Prefabs/Popup/" + type)) as GameObject;
            popupObj.transform.position = new Vector3(-1000, -1000); //prefabの位置が(0,0,0)でないことが原因で 背景のパーティクルなどが見えてしまうのをPopupの瞬間だけ回避
			return popupObj.GetComponent<AbstractPopup>();

		}
	}
	
	private static void dispatchPopup() {
		commandNext();

        if (onNaviPopupChange != null)
        {
            onNaviPopupChange(false);
        }
	}

	// 【警告】外部から強制解除
	public static void dispatchFinishAllPopup(int endCode = 0) {
		//コインストアから戻ってきた時に画面が暗い状態にならないように修正．
		if (null != _popup) {
			if (_popup == _inline_popup) {
				_popup.gameObject.SetActive(false);
			} else {
				_popup.close();
			}
			_popup = null;
		}
		if (afterClose != null) {
			afterClose();
			afterClose = null;
		}

		closedTimeStamp = Time.realtimeSinceStartup;

        if (onNaviPopupChange != null)
        {
            onNaviPopupChange(false);
        }
	}
	
	// コールバック中継用ファンクション
	// QuestManagerに代入されて、ダイアログが終了したらコールされる
	private static void popupCallback( PopupCommand command ) {
		switch ( command.command_type ) {
		case PopupCommand.CommandType.NEXT:			// 次のダイアログを表示
			commandNext(command.command_value);
			break;
		case PopupCommand.CommandType.CLOSE:		// 指定したコードで終了（省略した場合は0）
			commandClose(command.command_value);
			break;
		case PopupCommand.CommandType.JUMP:		// 指定した名前で直ちに遷移（十字キーPのリンクが飛べる画面に順ずる。但し、Shopはcoin / mana_shop固定）
			commandJump(command.command_value);
			break;
		case PopupCommand.CommandType.OPEN_URL:		// ブラウザと立ち上げ、指定したURLを開く
			openURL(command.command_value);
			break;
		case PopupCommand.CommandType.OPEN_WEBVIEW:		// AppComponent(Webview）を開き、指定したURLを表示する
			openWebView(command.command_value);
			break;
		default:
			break;
		}
	}
	
	private static void commandNext(string next = null) {
		int nextIndex = (null == next || string.Empty == next) ? _csr + 1 : int.Parse(next);
		if (!displayPopup(nextIndex)) {
			dispatchFinishAllPopup();
		}
	}
	
	private static void commandClose(string endCodeString) {
		int endCode = (string.Empty == endCodeString) ? 0 : int.Parse(endCodeString);
		dispatchFinishAllPopup(endCode);
	}
	
	//  次のシーンへ遷移する
	public static void commandJump(string jumpTo) {

		try
		{
			switch ( jumpTo ) 
			{
			case "Quest":
				QuestManager.Instance.Show();
				break;
			case "FriendList":
				ScriptFriendListManager.Show();
				break;
			case "UserProfileFinal":
				ProfileManager.Instance.ShowProfile();
				break;
			case "PresentBox":
				PresentBoxManager_New.Instance.ShowPresent();
				break;
			case "Shop":
                ItemShopManager.Instance.Show();
				break;
			case "News":
                if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
				    WebViewManager.Instance.Show(Define.NEWS_URL + DataManager.loginUserInfo.token);
                break;
			case "TurnOnPushNotification":
				GameOptionMenuManager.Instance.Show();
				break;
			case "BattleRace":
				TickerMessageManager.Instance.GetAllTickerMessage();
				AutoFade.LoadLevelQuick(jumpTo);
				break;
			default:
				AutoFade.LoadLevelQuick (jumpTo);
				break;
			}

			dispatchPopup();

		}
		catch
		{
			throw new System.Exception("this Scene Not Found");
		}
	}
	
	public static void openURL(string url) {
		Application.OpenURL(url);
		dispatchPopup();
	}

	public static void openWebView(string url) {
		#if UNITY_ANDROID
		WebViewManager.Instance.Show(url);
		#endif
		#if !UNITY_ANDROID
		WebViewManager.Instance.Show(url);
		#endif
		dispatchPopup();
	}
}
