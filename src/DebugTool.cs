/*
 * Debug popup that sends test requests through ModuleHandler.API.Horse. It can set the selected
 * horse's condition, weight or tiredness, add horses, fill items and change the turn. Instance
 * finds or builds the popup once, Show wires every button, and each successful request reloads the
 * current scene so the new data appears.
 */
using UnityEngine;

public class DebugTool : MonoBehaviour {

	private static DebugTool instance;
	public UIButton[] conditionButtons;
	public UIButton[] addWeightButtons;
	public UIButton[] tiredButtons;
	public GUIButton closeButton;
	public GUIButton addRaceHorseButton;
	public GUIButton addFoalButton;
	public GUIButton addBreedHorseButton;
	public GUIButton fullItemButton;
	public GUIButton updateTurn;
	public UIInput inputTurn;
	public UIInput inputHorseSex;
	
	private float[] conditions = new float[]{ 0f, 50f, 100f };
	private float[] weights = new float[]{ 10f, 50f, 100f };
	private float[] tireds = new float[]{ 0f, 50f, 100f };

	/// <summary>
	/// Looks for a scene object named DebugTool first and loads the prefab under the Camera object
	/// only when none exists. The component is then cached while it stays non-null.
	/// </summary>
	public static DebugTool Instance {
		get {
			if (instance == null) {
				var gameObj = GameObject.Find ("DebugTool");
				if (gameObj == null) {
					gameObj = Instantiate (ResourcesManager.Load ("Prefabs/GUI/DebugTool", true)) as GameObject;
					gameObj.name = "DebugTool";
					gameObj.transform.parent = GameObject.Find ("Camera").transform;
					gameObj.transform.localPosition = Vector3.zero;
					gameObj.transform.localScale = new Vector3 (1f, 1f, 1f);
				}
				instance = gameObj.GetComponent<DebugTool> ();
			}
			return instance;
		}
	}

	//init 
	public void Show() {
		gameObject.SetActive(true);
		ScriptCameraPopup.Instance.AddToCamera(gameObject);
		// Button i takes entry i of the matching three-value array as its amount and its label.
		// The two parameters fill OnClick's functionName and value in order. EventDelegate.Set
		// replaces earlier handlers, so calling Show again does not stack them.
		for (int i = 0; i < conditionButtons.Length; i++) {
			var onClickConditionEvent = new EventDelegate (this, "OnClick");
			onClickConditionEvent.parameters [0].value = "recover_condition";
			onClickConditionEvent.parameters [1].value = conditions [i];
			conditionButtons [i].GetComponentInChildren<UILabel> ().text = conditions [i] + "%";
			EventDelegate.Set (conditionButtons [i].onClick, onClickConditionEvent);
		}
		for (int i = 0; i < addWeightButtons.Length; i++) {
			var onClickWeightEvent = new EventDelegate (this, "OnClick");
			onClickWeightEvent.parameters [0].value = "recover_weight";
			onClickWeightEvent.parameters [1].value = weights [i];
			addWeightButtons [i].GetComponentInChildren<UILabel> ().text = weights [i] + "kg";
			EventDelegate.Set (addWeightButtons [i].onClick, onClickWeightEvent);
		}
		for (int i = 0; i < tiredButtons.Length; i++) {
			var onClickTiredEvent = new EventDelegate (this, "OnClick");
			onClickTiredEvent.parameters [0].value = "recover_tired";
			onClickTiredEvent.parameters [1].value = tireds [i];
			tiredButtons [i].GetComponentInChildren<UILabel> ().text = tireds [i] + "%";
			EventDelegate.Set (tiredButtons [i].onClick, onClickTiredEvent);
		}

		// The sex field starts at 1. The three add buttons share one parsed value and differ only
		// in the first number they send, and an entry that fails to parse sends nothing.
		inputHorseSex.value = "1";
		int horseSex = 1;
		closeButton.onClick = () => {
			Instance.Hide ();	
		};
		addRaceHorseButton.onClick = () => {
			if(int.TryParse(inputHorseSex.value, out horseSex)){
				Debug.Log("Check sex: " + horseSex);
				ModuleHandler.API.Horse.DebugAddHorse(3, horseSex, new DelegateHttpCallback(CallbackDebug));
			}
		};
		addBreedHorseButton.onClick = () => {
			if(int.TryParse(inputHorseSex.value, out horseSex)){
				Debug.Log("Check sex: " + horseSex);
				ModuleHandler.API.Horse.DebugAddHorse(11, horseSex, new DelegateHttpCallback(CallbackDebug));
			}
		};
		addFoalButton.onClick = () => {
			if(int.TryParse(inputHorseSex.value, out horseSex)){
				Debug.Log("Check sex: " + horseSex);
				ModuleHandler.API.Horse.DebugAddHorse(2, horseSex, new DelegateHttpCallback(CallbackDebug));
			}
		};
		fullItemButton.onClick = () => {
			ModuleHandler.API.Horse.DebugItemFull(new DelegateHttpCallback(CallbackDebug));
		};
		// The turn field is prefilled with the current turn. If it fails to parse, TryParse
		// returns false and no request is made.
		inputTurn.value = DataManager.loginUserInfo.turnEntity.turn+string.Empty;
		updateTurn.onClick = () => {
			int turn = DataManager.loginUserInfo.turnEntity.turn;
			if(int.TryParse(inputTurn.value, out turn))
				ModuleHandler.API.Horse.DebugUpdateTurn (turn, new DelegateHttpCallback(CallbackDebug));
		};
	}
	
	/// <summary>
	/// Called through the EventDelegates set in Show. It applies to whichever horse is in
	/// DataManager.selectedHorse at click time.
	/// </summary>
	void OnClick(string functionName, float value) {
		ModuleHandler.API.Horse.DebugRecoverHorse (functionName, DataManager.selectedHorse.horse_id, value, new DelegateHttpCallback (CallbackDebug));
	}
	
	/// <summary>
	/// A null or empty error code counts as success and reloads the active scene. Errors are
	/// otherwise ignored.
	/// </summary>
	void CallbackDebug(string errorCode, string errorMessage, DataRow data){
		if (string.IsNullOrEmpty (errorCode)) {
			AutoFade.LoadLevel(Application.loadedLevelName);
		}
	}

	public void Hide() {
		gameObject.SetActive(false);
		ScriptCameraPopup.Instance.BlurOff();
	}
}
