/*
 * Sets up the race result board. Start instantiates the board prefab, gives its eboard to the
 * camera and starts UpdateResult. After two seconds, UpdateResult fills the results and parents
 * the board here with an identity local transform. ShowResultIno needs Start to have run.
 */
using System.Collections;
using UnityEngine;

public class EboardManager : MonoBehaviour
{
	public static EboardManager Instance;
	GoalInfo result; //EBoardに最終結果する物

	private void Awake ()
	{
		Instance = this;
	}

	// Use this for initialization
	private void Start ()
	{
		GameObject prfabJyokisou = (GameObject)GameObject.Instantiate (ResourcesManager.Load ("Prefabs/EPanel", true));
		result = prfabJyokisou.GetComponent<GoalInfo> ();
		CameraObject.Instance.resultBoard = result.eboard;
		StartCoroutine (UpdateResult ());
	}
	
	// Update is called once per frame
	private void Update ()
	{
	
	}

	private IEnumerator UpdateResult ()
	{
		yield return new WaitForSeconds (2.0f);
		result.UpdateResult ();
		result.transform.parent = transform;
		result.transform.localPosition = Vector3.zero;
		result.transform.localScale = new Vector3 (1, 1, 1);
		result.transform.localEulerAngles = Vector3.zero; 
	}

	public void ShowResultIno ()
	{
		result.ShowResult (true);
	}
}
