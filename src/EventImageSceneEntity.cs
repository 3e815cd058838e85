/*
 * Data row for an event image entry, whose type string classifies it as a scene or a button.
 */
using System.Collections.Generic;

public class EventImageSceneEntity : DataRow
{
	public string type;
	public string in_scene;

	public List<string> name = new List<string>(); 				// NX_GetDescriptionCSVが返すタイプ
	public EventImageItemEntity[] icons;	// サーバーからjsonが返すタイプ

	/// <summary>
	/// Any other type, including null, makes both checks false.
	/// </summary>
	public bool IsScene { get { return ( type == "scene" || type == "scene_redirect" ); } }
	public bool IsButton { get { return ( type == "button" || type == "button_list" ); } }
}
