/*
 * Toggles a help panel: child 0 is the panel and child 1 carries a UniWebViewClone. On iPhone and
 * Android players the help button loads a page into the web view and shows it with the panel;
 * elsewhere only the panel toggles. The close button, a second help press, or the web view's own
 * close request hide the web view and deactivate child 0.
 */
using UnityEngine;

public class ScriptHelpManager : MonoBehaviour {
	public Transform UniWebViewClone;
	// Use this for initialization
	void Start () {
		// Relies on child order: index 1 is the web view and index 0 is the panel.
		UniWebViewClone = this.transform.GetChild(1);
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
		{
			// The close handler is subscribed only on mobile players.
			UniWebViewClone.GetComponent<UniWebViewClone>().OnWebViewShouldClose += new UniWebView.WebViewShouldCloseDelegate(HandleOnWebViewShouldClose);
		}
	}
	private bool HandleOnWebViewShouldClose(UniWebView webView)
	{
		webView.Hide(false,UniWebViewTransitionEdge.None,0.4f,null);
		this.transform.GetChild(0).gameObject.SetActive(false);
		// Returning false tells UniWebView not to close the view itself; it is hidden instead so
		// it can be shown again.
		return false;
	}
	// Update is called once per frame
	void Update () {
	
	}
	public void onHelpButtonClick()
	{
		// The panel's active state is the toggle; a press while it is open closes everything.
		if(!this.transform.GetChild(0).gameObject.activeSelf)
		{
			if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
			{
				UniWebViewClone.GetComponent<UniWebViewClone>().url = "http://www.google.com";
				UniWebViewClone.GetComponent<UniWebViewClone>().Load();
				UniWebViewClone.GetComponent<UniWebViewClone>().Show(false,UniWebViewTransitionEdge.None,0.4f,null);
			}
			this.transform.GetChild(0).gameObject.SetActive(true);
		}
		else
		{
			CloseAll();
		}
	}
	public void onCloseButtonClick()
	{
		CloseAll();
	}
	public void CloseAll()
	{
		UniWebViewClone.GetComponent<UniWebViewClone>().Hide(false,UniWebViewTransitionEdge.None,0.4f,null);
		this.transform.GetChild(0).gameObject.SetActive(false);
	}
}
/// <summary>
/// The component type looked up on child 1.
/// </summary>
public class UniWebViewClone : UniWebView
{
	// Use this for initialization
	void Start () {
		
	}
	// Update is called once per frame
	void Update () {
		
	}
}
