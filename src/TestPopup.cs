using UnityEngine;
using System.Collections;
using FENVELIX.WelleVik.Network.Http;

/// <summary>
/// Test component that requests a page on start and hands the text to HttpHandler.testCode.
/// </summary>
public class TestPopup : MonoBehaviour {

	// Use this for initialization
	void Start () {
		StartCoroutine(request());
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	IEnumerator request() {
		WWW www = new WWW("http://test.example/index.php");
		yield return www;
		
		HttpGlobal.testCode(www.text);
	}
}
