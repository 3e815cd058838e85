/*
 * Plays a scripted dialogue sequence by stepping through a list of NaviEntity records and acting
 * on each one according to its caseName. InitData stores the list and starts at step 0, and
 * GotoStep launches the OnGotoStep coroutine for a step. Layer and label records advance on their
 * own, text records advance when their message prefab reports onFinishText, and action and jump
 * records hand control to NaviManager. Character images slide or fade into numbered slots, and
 * each slot remembers a layer number so that a later record can find the slot to hide. Static
 * flags for skip mode, speed and click permission are shared by every instance, and SkipOn and
 * SkipOff switch between speed 1 and speed 20.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NaviPatternBase : MonoBehaviour {
	/// <summary>
	/// Indexed by character slot. Layer records fill it, and text and confirm steps read it as the
	/// speaker name after checking the length.
	/// </summary>
	public string[] characterNames = new string[10];
	/// <summary>
	/// Static, so skip mode stays on for every instance and for later sequences until SkipOff
	/// clears it.
	/// </summary>
	public static bool isSkip = false;
	public bool isSwipe;
	public UILabel title;
	public UITexture[] images;
	public Transform[] positions;
	public Transform[] textPositions;
	public NaviPatternType naviPatternType;
	public GUIButton backBtn;
	public List<NaviEntity> naviEntities = new List<NaviEntity>();
	public List<NaviGUIBase> naviObjects = new List<NaviGUIBase>();
	public int currentStep = 0;
	/// <summary>
	/// Static. It is cleared while a step animates or waits, and set again afterwards.
	/// </summary>
	public static bool canGoNext = true;
	public static bool enableClick = true;
	/// <summary>
	/// 1 in normal mode and 20 in skip mode. It divides waits and show or hide speeds, and it
	/// scales fade increments.
	/// </summary>
	public static int currentSpeed = 1;
	/// <summary>
	/// The slot used by the last text or confirm step. The select step builds its Option prefab
	/// name from it.
	/// </summary>
	protected int currentCharacterPos = 0;

	public UIButton btnSkip;
	public UIPanel panelText;
	public float timeLeft;
	private float stepTime;
	private int countClick = 0;
	/// <summary>
	/// The world position of each image at Awake, in the same order as images. Hide tweens the
	/// images back to these positions.
	/// </summary>
	protected List<Vector3> originalPositions = new List<Vector3>();
	/// <summary>
	/// Maps each slot index to the layer number from a record's no parameter. It starts as slot i
	/// holding layer i.
	/// </summary>
	protected List<int> imageLayers = new List<int>();

	public UILabel lblHelpText;
	public UITexture backgroundRecomentText;

	private void Awake() {
		// Both lists are filled before OnStart runs, so overrides of OnStart see them complete.
		for (int i = 0; i < images.Length; i++) {
			originalPositions.Add(images[i].transform.position);
			imageLayers.Add(i);
		}
		OnStart ();
	}

	private void Start() {
		// Only the button sprite is set here. The static isSkip may still be on from an earlier
		// sequence.
		if (btnSkip != null) {
			if (isSkip) {
				SetSpriteName("Skip-ON");
			} else {
				SetSpriteName("Skip-OFF");
			}
		}
	}

	public void Update () {
		// After a skip toggle this fades panelText in and then out. Alpha is t/1.5, so it is 1 at
		// 1.5 s and the formula gives 2 at 3 s. After 3 s it is 1 - t/6, which is 0.5 at 3 s and 0
		// at 6 s. Past 6 s isSwipe is cleared and the alpha is no longer updated.
		if (panelText != null && isSwipe) {
			timeLeft += Time.deltaTime;
			if (timeLeft <= 3) {
				stepTime = timeLeft / 1.5f;
				panelText.alpha = stepTime;
			} else if (timeLeft <= 6) {
				stepTime = timeLeft / 6;
				panelText.alpha = 1 - stepTime;
			} else {
				isSwipe = false;
			}
		}
	}

	public virtual void OnStart() {
		if (backBtn != null) {
			backBtn.onClick = BackButtonPress;
		}
	}

	public virtual void InitData (List<NaviEntity> naviData, NaviPatternType type, string titleValue) {
		// With no title, the title's parent object is hidden, so the whole bar disappears rather
		// than showing an empty label.
		if (title != null) 
		{
			if (!string.IsNullOrEmpty (titleValue))
			{
				title.transform.parent.gameObject.SetActive(true);
				title.text = titleValue;
			} else {
				title.transform.parent.gameObject.SetActive(false);
			}
		}
		naviEntities = naviData;
		currentStep = 0;
		naviPatternType = type;
		GotoStep(currentStep);
	}

	public virtual void GotoLabel(string labelName) {
		// Matches a record whose caseName is "label" and whose parameter equals labelName.
		// FindIndex returns -1 when nothing matches.
		int index = naviEntities.FindIndex(obj => obj.caseName == "label" && obj.parameter == labelName);
		GotoStep (index);
	}

	public virtual void GotoNextStep () {
		GotoStep (currentStep + 1);
	}

	public virtual void GotoStep(int step) {
		// Both this object and its parent are reactivated, so a hidden sequence shows again on any
		// step.
		transform.parent.gameObject.SetActive (true);
		gameObject.SetActive (true);
		currentStep = step;
		// In skip mode, reaching exactly one past the last record stops here without hiding. The
		// screen stays up and clicks are enabled.
		if (currentStep == naviEntities.Count && isSkip) {
			enableClick = true;
			return;
		}

		// Otherwise, running past the end hides the sequence through NaviManager. Clicks are
		// re-enabled only outside skip mode.
		if (currentStep >= naviEntities.Count) {
			enableClick = (!isSkip) ? true : false;
			NaviManager.Instance.Hide ();
			return;
		}
		StartCoroutine(OnGotoStep(step));
	}

	/// <summary>
	/// Runs the record at step. Confirm and select records create their prefab but do not advance
	/// from here.
	/// </summary>
	public virtual IEnumerator OnGotoStep(int step) {
		NaviEntity currentNavi = naviEntities [step];
		switch (currentNavi.caseName) {
		case "layer":
			canGoNext = false;
			// A layer record with cha_in_effect shows a character. Otherwise, a record with
			// cha_out_effect removes one.
			if (currentNavi.parameters ["cha_in_effect"] != null) {
				int characterPos = 0;
				string characterAppear = currentNavi.parameters ["cha_in_effect"].ToString ();
				int showSpeed = 100;
				string url = currentNavi.parameters ["path"].ToString ();
				if (currentNavi.parameters ["cha_pos"] != null) {
					// cha_pos picks the slot and defaults to 0. int.Parse throws on a non-numeric
					// value.
					characterPos = int.Parse (currentNavi.parameters ["cha_pos"].ToString ());
				}
				if (currentNavi.parameters ["show_speed"] != null) {
					showSpeed = int.Parse (currentNavi.parameters ["show_speed"].ToString ());
				}
				if (currentNavi.parameters ["no"] != null) {
					// Records which layer number now occupies this slot, so a later cha_out_effect
					// with the same no finds it.
					imageLayers [characterPos] = int.Parse (currentNavi.parameters ["no"].ToString ());
				}
				if (isSkip) {
					// This is integer division, so a show_speed of 100 becomes 5 at speed 20.
					showSpeed /= currentSpeed;
				}
				// If use_custom_name is "1", custom_name becomes the slot's name; otherwise name
				// is used.
				if (currentNavi.parameters ["name"] != null && characterPos < characterNames.Length) {
					bool isUseCustomName = false;
					if (currentNavi.parameters["use_custom_name"] != null && currentNavi.parameters["use_custom_name"].ToString() == "1") {
						isUseCustomName = true;
					}
					if (isUseCustomName) {
						characterNames[characterPos] = currentNavi.parameters["custom_name"].ToString();
					} else {
						characterNames[characterPos] = currentNavi.parameters["name"].ToString();
					}
				}
				if (characterPos >= 0 && characterPos < images.Length) {
					// The old texture is cleared before the new one loads from path. Slots above 0
					// pass a max height of 900, and slot 0 passes 0.
					images [characterPos].mainTexture = null;
					float maxHeight = (characterPos > 0) ? 900 : 0;
					ModuleHandler.CacheImage.Load(images [characterPos], url, maxHeight, true);
					switch (characterAppear) {
					case "APPEAR":
						images [characterPos].transform.position = positions [characterPos].position;
						images [characterPos].alpha = 1;
						yield return 0;
						break;
					case "FADE_IN":
						images [characterPos].transform.position = positions [characterPos].position;
						images [characterPos].alpha = 0;
						// Each pass adds 0.01 × currentSpeed to alpha and waits showSpeed/100000
						// s. With show_speed 100 at speed 1, that is 100 passes of 0.001 s. In
						// skip mode it is 5 passes of 0.2.
						while (images [characterPos].alpha < 1) {
							images [characterPos].alpha += 0.01f * currentSpeed;
							yield return new WaitForSeconds (showSpeed / 100000.0f);
						}
						break; 
					case "LEFT_IN":
						// The image starts 1500 local units left of its slot and moves to it over
						// showSpeed/1000 s, for example 0.1 s for show_speed 100. The coroutine
						// waits the same time, so the next step starts after the slide ends.
						images [characterPos].transform.localPosition = positions [characterPos].localPosition + new Vector3 (-1500, 0, 0);
						iTween.MoveTo (images [characterPos].gameObject, positions [characterPos].position, showSpeed / 1000.0f);
						yield return new WaitForSeconds (showSpeed / 1000.0f);
						break;
					case "RIGHT_IN":
						images [characterPos].transform.localPosition = positions [characterPos].localPosition + new Vector3 (1500, 0, 0);
						iTween.MoveTo (images [characterPos].gameObject, positions [characterPos].position, showSpeed / 1000.0f);
						yield return new WaitForSeconds (showSpeed / 1000.0f);
						break;
					case "TOP_IN":
						images [characterPos].transform.localPosition = positions [characterPos].localPosition + new Vector3 (0, 1500, 0);
						iTween.MoveTo (images [characterPos].gameObject, positions [characterPos].position, showSpeed / 1000.0f);
						yield return new WaitForSeconds (showSpeed / 1000.0f);
						break;
					case "BOTTOM_IN":
						images [characterPos].transform.localPosition = positions [characterPos].localPosition + new Vector3 (0, -1500, 0);
						iTween.MoveTo (images [characterPos].gameObject, positions [characterPos].position, showSpeed / 1000.0f);
						yield return new WaitForSeconds (showSpeed / 1000.0f);
						break;
					default:
						// Any other effect moves the image from wherever it is to its slot in a
						// fixed 1 s, but the coroutine waits only showSpeed/1000 s.
						iTween.MoveTo (images [characterPos].gameObject, positions [characterPos].position, 1.0f);
						yield return new WaitForSeconds (showSpeed / 1000.0f);
						break; 
					}		
				}
			} else if (currentNavi.parameters ["cha_out_effect"] != null) {
				int characterPos = 0;
				string effect = "DISAPPEAR";
				int hideSpeed = 100;
				if (currentNavi.parameters ["no"] != null) {
					int layerNum = int.Parse(currentNavi.parameters ["no"].ToString());
					// Finds the slot holding layer no. FindIndex gives -1 when no slot holds it,
					// and the bounds check below then skips the hide. Without no, slot 0 is used.
					characterPos = imageLayers.FindIndex(obj => obj == layerNum);
				}
				if (currentNavi.parameters ["hide_speed"] != null) {
					hideSpeed = int.Parse (currentNavi.parameters ["hide_speed"].ToString ());
				}
				if (isSkip) {
					hideSpeed /= currentSpeed;
				}
				if (characterPos >= 0 && characterPos < images.Length) {
					switch (effect) {
					case "FADE_OUT":
						images [characterPos].alpha = 1;
						while (images[characterPos].alpha > 0) {
							images[characterPos].alpha -= 0.01f * currentSpeed;
							yield return new WaitForSeconds(hideSpeed / 100000.0f);
						}
						break;
					case "LEFT_OUT":
						Vector3 targetPos = positions [characterPos].localPosition + new Vector3 (-1500, 0, 0);
						iTween.MoveTo (images [characterPos].gameObject, targetPos, hideSpeed / 1000.0f);
						yield return new WaitForSeconds (hideSpeed / 1000.0f);
						break;
					case "RIGHT_OUT":
						targetPos = positions [characterPos].localPosition + new Vector3 (1500, 0, 0);
						iTween.MoveTo (images [characterPos].gameObject, targetPos, hideSpeed / 1000.0f);
						yield return new WaitForSeconds (hideSpeed / 1000.0f);
						break;
					case "TOP_OUT":
						targetPos = positions [characterPos].localPosition + new Vector3 (0, 1500, 0);
						iTween.MoveTo (images [characterPos].gameObject, targetPos, hideSpeed / 1000.0f);
						yield return new WaitForSeconds (hideSpeed / 1000.0f);
						break;
					case "BOTTOM_OUT":
						images [characterPos].transform.localPosition = positions [characterPos].localPosition + new Vector3 (0, -1500, 0);
						iTween.MoveTo (images [characterPos].gameObject, positions [characterPos].position, hideSpeed / 1000.0f);
						yield return new WaitForSeconds (hideSpeed / 1000.0f);
						break;
					default:
						images [characterPos].transform.position = new Vector3 (0, -1500, 0);
						yield return 0;
						break;
					}

					// Whichever effect ran, the image ends parked at world position (0, -1500, 0).
					images [characterPos].transform.position = new Vector3 (0, -1500, 0);
				}
			}
			GotoNextStep();
			canGoNext = true;
			break;
		case "label":
			// Labels are only jump targets, so they advance at once.
			GotoStep(step + 1);
			break;
		case "text":
			canGoNext = false;
			{
				// Earlier messages slide down before the new one appears. Outside skip mode the
				// coroutine waits the 0.5 s shift divided by currentSpeed.
				float time = HideLastNaviMessages();
				if (!isSkip) {
					yield return new WaitForSeconds(time / currentSpeed);
				}
			}
			canGoNext = true;
			int textPos = int.Parse(currentNavi.parameters["text_pos"].ToString());
			currentCharacterPos = textPos;
			FocusIn(currentCharacterPos);
			// The path is Prefabs/NaviSerif/Pattern{type value}/Talk{text_pos}, for example
			// Pattern2/Talk1 for type value 2 and text_pos 1. If the prefab is missing, nothing is
			// created and no callback is set to advance.
			string prefabName = "Talk" + textPos.ToString();
			string pattern = "Pattern" + (int)naviPatternType;
			string path = "Prefabs/NaviSerif/" + pattern + "/" + prefabName;
			Object prefab = ResourcesManager.Load(path, true);
			if (prefab != null) {
				GameObject obj = Instantiate(ResourcesManager.Load(path, true)) as GameObject;
				obj.name = prefabName;
				obj.transform.parent = transform;
				obj.transform.localScale = new Vector3(1, 1, 1);
				// If text_pos is beyond the arrays, the message keeps its instantiated position
				// and the name falls back to LABEL_NO_DATA.
				if (textPos < textPositions.Length) {
					obj.transform.position = textPositions[textPos].position;
				}
				string characterName = TextDefine.LABEL_NO_DATA;
				if (characterNames.Length > textPos) {
					characterName = characterNames[textPos];
				}
				NaviMessage naviObject = obj.GetComponent<NaviMessage>();
				naviObjects.Add(naviObject);
				naviObject.DisplayInfo(currentNavi, characterName);
				// A text step advances only through this callback.
				naviObject.onFinishText = () => {
					GotoNextStep();
				};
			}
			break;
		case "confirm":
			canGoNext = false;
			{
				float time = HideLastNaviMessages();
				// Unlike a text step, a confirm step waits for the shift even in skip mode.
				yield return new WaitForSeconds(time / currentSpeed);
			}
			canGoNext = true;
			int confirmPos = int.Parse(currentNavi.parameters["cfm_pos"].ToString());
			// A cfm_pos below 1 is raised to 1, so 0 loads Talk1.
			if (confirmPos < 1) {
				confirmPos = 1;
			}
			currentCharacterPos = confirmPos;
			FocusIn(currentCharacterPos);
			FocusIn(confirmPos);
			string confirmPrefabName = "Talk" + confirmPos.ToString();
			string confirmPattern = "Pattern" + (int)naviPatternType;
			string confirmPath = "Prefabs/NaviSerif/" + confirmPattern + "/" + confirmPrefabName;
			GameObject confirmObj = Instantiate(ResourcesManager.Load(confirmPath, true)) as GameObject;
			confirmObj.name = confirmPrefabName;
			confirmObj.transform.parent = transform;
			confirmObj.transform.localScale = new Vector3(1, 1, 1);
			if (confirmPos < textPositions.Length) {
				confirmObj.transform.position = textPositions[confirmPos].position;
			}
			string confirmCharacterName = TextDefine.LABEL_NO_DATA;
			if (characterNames.Length > confirmPos) {
				confirmCharacterName = characterNames[confirmPos];
			}
			NaviMessage confirmNaviObject = confirmObj.GetComponent<NaviMessage>();
			naviObjects.Add(confirmNaviObject);
			confirmNaviObject.DisplayInfo(currentNavi, confirmCharacterName);
			break;
		case "select":
			canGoNext = false;
			{
				float time = HideLastNaviMessages();
				yield return new WaitForSeconds(time / currentSpeed);
			}
			canGoNext = true;
			// The Option prefab is chosen by the slot of the last text or confirm step, but it is
			// placed at textPositions[0] and named after slot 0's character.
			string selectPrefabName = "Option" + currentCharacterPos.ToString();
			string selectPattern = "Pattern" + (int)naviPatternType;	
			string selectPath = "Prefabs/NaviSerif/" + selectPattern + "/" + selectPrefabName;
			GameObject selectObj = Instantiate(ResourcesManager.Load(selectPath, true)) as GameObject;
			selectObj.name = selectPrefabName;
			selectObj.transform.parent = transform;
			selectObj.transform.localScale = new Vector3(1, 1, 1);
			if (textPositions.Length > 0) {
				selectObj.transform.position = textPositions[0].position;
			}
			string selectCharacterName = TextDefine.LABEL_NO_DATA;
			if (characterNames.Length > 0) {
				selectCharacterName = characterNames[0];
			}
			NaviOption selectNaviObject = selectObj.GetComponent<NaviOption>();
			naviObjects.Add(selectNaviObject);
			selectNaviObject.Display(currentNavi, selectCharacterName);
			break;
		case "action":
			NaviManager.Instance.DoAction(currentNavi);
			break;
		case "jump":
			string jumpTo = currentNavi.parameter;
			// A jump goes through NaviManager rather than through this instance's GotoLabel.
			NaviManager.Instance.GotoLabel(jumpTo);
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Pushes every message in naviObjects down 0.473 world units over 0.5 s, and returns that time
	/// so callers can wait it out. Entries are never removed from the list, so each new step moves
	/// all earlier messages again.
	/// </summary>
	public virtual float HideLastNaviMessages() {
		Vector3 targetPosition = new Vector3(0, -0.473f, 0);
		float shiftTime = 0.5f;
		foreach (NaviGUIBase obj in naviObjects) {
			iTween.MoveAdd(obj.gameObject, targetPosition, shiftTime);
		}
		return shiftTime;
	}

	/// <summary>
	/// Starts 0.25 s tweens back to the Awake positions, then destroys this object immediately and
	/// turns off the popup camera's blur.
	/// </summary>
	public virtual void Hide() {
		float moveBackATime = 0.25f;
		for (int i = 0; i < images.Length; i++) {
			iTween.MoveTo(images[i].gameObject, originalPositions[i], moveBackATime);
		}
		DestroyImmediate(gameObject);
		ScriptCameraPopup.Instance.BlurOff();
	}

	public virtual void UpdateGUI() {
	}

	/// <summary>
	/// The slot at index turns full white, and every other slot from 1 up is dimmed to about 28%
	/// grey. Slot 0 is never recolored.
	/// </summary>
	public virtual void FocusIn(int index) {
		for (int i = 1; i < images.Length; i++) {
			if (i == index) {
				images[i].color = new Color(1, 1, 1, 1);
			} else {
				images[i].color = new Color(0.2784314f, 0.2784314f, 0.2784314f, 1);
			}
		}
	}

	/// <summary>
	/// Works as a toggle. The first call turns skip on. The second call has countClick at 2, and
	/// 2/2 == 1, so it turns skip off, which resets countClick to 0.
	/// </summary>
	public virtual void Skip() {
		countClick++;
		if (countClick == 1)
		{
			SkipOn ();
		} else if (countClick / 2 == 1)
		{
			SkipOff();
		}
	}

	public void SetSpriteName(string spriteName) {
		if (btnSkip != null) {
			btnSkip.normalSprite = spriteName;
			btnSkip.hoverSprite = spriteName;
			btnSkip.pressedSprite = spriteName;
		}
	}

	public virtual void BackButtonPress() {
		Debug.Log ("Back button press");
		NaviManager.Instance.BackToNormalLog ();
	}

	/// <summary>
	/// Advancing at once lets the faster speed apply straight away. If the sequence has already
	/// ended, clicks are re-enabled instead. Setting isSwipe starts the panelText fade in Update.
	/// </summary>
	public void SkipOn() {
		isSwipe = true;
		timeLeft = 0;
		currentSpeed = 20;
		isSkip = true;
		enableClick = false;
		SetSpriteName("Skip-ON");
		if (currentStep < naviEntities.Count) {
			GotoNextStep();
		} else {
			enableClick = true;
		}
		if (lblHelpText != null) {
			lblHelpText.text = TextDefine.SetTextSkip ("ON");
		}
	}

	public void SkipOff() {
		isSwipe = true;
		timeLeft = 0;
		currentSpeed = 1;
		isSkip = false;
		// Resetting the counter makes the next Skip call turn skip on again.
		countClick = 0;
		enableClick = true;
		SetSpriteName("Skip-OFF");
		if (currentStep < naviEntities.Count) {
			GotoNextStep();
		}
		if (lblHelpText != null) {
			lblHelpText.text = TextDefine.SetTextSkip("OFF");
		}
	}

	public virtual void SetBlackBackground(bool blackBackground) {
	}

	/// <summary>
	/// Moves the log up only if its first child has content; the last navi object is moved along
	/// only when it is a NaviMessage.
	/// </summary>
	public virtual void MoveUp() {
		// The scroll object slides to local y 700 over 0.75 s. The last message slides to y 550
		// with OnBackFromLog added to its center button, the first child's panel is made fully
		// visible, and a swipe sound plays. GetChild(0) requires ScrollObj to have at least one
		// child.
		Transform obj = transform.FindChild("ScrollObj");
		if (obj != null && obj.GetChild(0).childCount > 0) {
			Hashtable table = iTween.Hash("y", 700, "islocal", true, "time", 0.75f);
			iTween.MoveTo(obj.gameObject, table);

			if (backBtn != null) 
			{
				backBtn.gameObject.SetActive(true);
			}
			if (naviObjects != null && naviObjects.Count > 0 && naviObjects[naviObjects.Count-1] is NaviMessage) {
				NaviMessage naviMessageObject = (NaviMessage)naviObjects[naviObjects.Count-1];
				naviMessageObject.AddCenterButtonEvent(new EventDelegate(naviMessageObject.OnBackFromLog));
				Hashtable tableNaviMessage = iTween.Hash("y", 550, "islocal", true, "time", 0.75f);
				iTween.MoveTo(naviMessageObject.gameObject, tableNaviMessage);
			}
			obj.GetChild(0).GetComponent<UIPanel>().alpha = 1;
			SoundList.playSe(SoundList.Se.SWIPE);
		}
    }
}
