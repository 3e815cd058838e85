using UnityEngine;

/// <summary>
/// Base for every dialog element; layout code reads LocalHeight and Height to stack elements, so
/// subclasses must set both.
/// </summary>
public class NaviGUIBase : MonoBehaviour {

    protected bool isDisable = false;

	///	表示する際、行間の間隔のため、localな値で比較できないため、オフセットを使う
	///	例：吹き出しのオフセットは30など固定値にすれば、前の吹き出しの配置などで狂わない。
	public float LocalHeight
	{
		get { return localHeight; }
		set { localHeight = value; }
	}
	
	///	localな高さ * ルートのスケール
	public float Height
	{
		get { return height; }
		set { height = value; }
	}
	
	protected float localHeight = 0.0f;
	protected float height = 0.0f;
    /// <summary>
    /// Display the specified data.
    /// </summary>
    /// <param name="naviData">Data.</param>
    public virtual void Display(NaviEntity naviData,string characterName) { }

	///	以後の操作を無効にする
	public virtual void Disable() {
	    // Once set, the button handlers in subclasses return early, making an element read-only
	    // after it moves into the log.
	    isDisable = true;
	}
	
	///	親が変わった時、必要な処理は継承先で書く
	public virtual void ChangedParent()
	{
		//	内包しているウィジェットを更新する
		foreach( var widget in gameObject.GetComponentsInChildren<UIWidget>() ) {
			widget.ParentHasChanged();
		}
	}

    /// <summary>
    /// Updates the background.
    /// </summary>
    public virtual void UpdateBackground() { }

    /// <summary>
    /// Replaces parameters.
    /// </summary>
    public virtual void ReplaceParameters() { }

    /// <summary>
    /// No use in this navi
    /// </summary>
    public virtual void HideYesCenterButton() { }
}
