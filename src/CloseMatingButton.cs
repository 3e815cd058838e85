/// <summary>
/// When pressed, hides the button's parent object and loads the Stables scene through AutoFade.
/// </summary>
public class CloseMatingButton : GUIButton 
{
	#region implemented abstract members of GUIButton	
	public override void OnButtonPress ()
	{
		transform.parent.gameObject.SetActive(false);	
		AutoFade.LoadLevel("Stables");
	}
	#endregion
}
