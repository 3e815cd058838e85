/*
 * Gives a UI object a name used to look up event icons. If none is serialized, Awake builds one
 * from the loaded scene name and the hierarchy path from the root down to this object. One second
 * after Start it asks EventImageManager to draw icons for that name, passing itself. Icon
 * transforms handed in through SetEventObject are destroyed by SetNameWithIDItemList, which then
 * clears the drawn flag, renames and requests icons again.
 */
using UnityEngine;
using System.Collections;
using FENVELIX;

public class ButtonNameCustom : MonoBehaviour
{
	private const string CLONE_CHAR = "(Clone)";
	/// <summary>
	/// Use for load stage_data_id form server
	/// </summary>
	[SerializeField]
	private string buttonName;

	[SerializeField]
	private string keyword;
	
	/// <summary>
	/// Event Iamge Object for Remove when destroy
	/// </summary>
	private Transform[] eventImages;

	/// <summary>
	/// Use for Draw Event Icon once
	/// </summary>
	private bool hasDrawIcon = false;

	public bool HasDrawIcon 
	{
		get { return (hasDrawIcon); }
		set {hasDrawIcon = value;}
	}

	public string ButtonName
	{
		get{ return buttonName; }
		set{ buttonName = value; }
	}
	
	public string KeyWord
	{
		get{ return keyword; }
		set{ keyword = value; }
	}
	
	void Awake ()
	{
		if(string.IsNullOrEmpty(buttonName))
		{
			// Example: "Btn" under "Panel(Clone)" under root "Root" in scene "Home" yields
			// "Home_Root_Panel_Btn".
			buttonName = Application.loadedLevelName + "_" + SetName(name,transform);	
		}
	}
	
	/// <summary>
	/// Recurses upward, prefixing each parent's trimmed, suffix-stripped name. At the root it
	/// strips the marker once more, which removes a "(Clone)" that ends the whole path, such as the
	/// leaf's own.
	/// </summary>
	private string SetName(string currentName, Transform trans)
	{
		if (trans.parent == null) 
		{
			currentName = RemoveCloneCharacter (currentName);
			return currentName.Trim();
		} else {
			string parentName = trans.parent.name.Trim();
			parentName = RemoveCloneCharacter(parentName);
			return SetName(parentName.Trim() + "_" + currentName.Trim(), trans.parent);
		}	
	}

	/// <summary>
	/// Remove the clone character of readyobject    
	/// </summary>
	private string RemoveCloneCharacter(string pStr){
		if (pStr.Contains (CLONE_CHAR)) {
			// Cuts exactly the marker's length from the end, treating the marker as a suffix.
			pStr = pStr.Remove(pStr.Length-CLONE_CHAR.Length , CLONE_CHAR.Length );
		}
		return pStr;
	}
	
	IEnumerator Start ()
	{
		// Waits one second of scaled time before the first icon request.
		yield return new WaitForSeconds(1f);
		Singleton<EventImageManager>.Instance.DrawIconButton(ButtonName, this);
	}
	
	void Update ()
	{

	}

	public void SetNameWithIDItemList(string name)
	{
		// Old icons and the drawn flag are reset only when icons were registered; otherwise the
		// flag keeps its value.
		if (eventImages != null) 
		{
			for(int i=0;i<eventImages.Length;i++)
			{
				Transform eventImage = eventImages[i];
				if(eventImage != null)
				{
					Destroy(eventImage.gameObject);
				}
			}
			eventImages = null;
			hasDrawIcon = false;
		}
		
		buttonName = name;
		Singleton<EventImageManager>.Instance.DrawIconButton(ButtonName, this);
	}
	
	public void SetEventObject(Transform[] eventIcons)
	{
		this.eventImages = eventIcons;
	}
		
	public void SetKeyWord(string pKeyword)
	{
		keyword = pKeyword;
	}
}
