using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// 画面全体のボタンをここでまとめて管理する<br />
/// Manage whole of buttons on a screen here
/// </summary>
public class GUIButtonManager {
	/// <summary>
	/// Lock All は、すべてのボタン処理を止めるコードです<br />
	/// Lock All code is to stop all of buttons' performance
	/// </summary>
	/// <returns>Boolean</returns>
	private static bool _isLockAll = false;
	public static void lockAll()
	{
		_isLockAll = true;
	}
	public static void unlockAll()
	{
		_isLockAll = false;
	}

	/// <summary>
	/// 指定するボタンたちだけ動けるように制限する<br />
	/// Limit who can perform buttons
 	/// </summary>
	/// <returns>List<GUIButton></returns>
	private static List<GUIButton> _limitedButtons;
	/// <summary>
	/// Adding the first button starts restricting all other buttons; duplicates are ignored.
	/// </summary>
	public static void addLimitedButton( GUIButton button)
	{
		if (_limitedButtons == null)
		{
			_limitedButtons = new List<GUIButton>();
		}

		if ( _limitedButtons.IndexOf( button ) == -1 )
		{
			_limitedButtons.Add( button );
		}
	}
	
	/// <summary>
	/// Clears the restriction entirely, not per button.
	/// </summary>
	public static void unlimitButton()
	{
		_limitedButtons = null;
	}



	
	/// <summary>
	/// Checked on every button press; true only if not locked and, when a limit list exists, the
	/// button is on it.
	/// </summary>
	public static bool enablePerform( GUIButton button )
	{
		if ( _isLockAll ) return false;
		
		if ( ( _limitedButtons != null ) && _limitedButtons.IndexOf( button ) == -1 ) 
		{
			return false;
		}
		
		return true;
	}
}
