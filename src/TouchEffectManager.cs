/*
 * Defines PerCharacterKerning, a serializable pair of a one-character string and a float, and
 * TouchEffectManager, a persistent object that follows the finger. Awake keeps a single live
 * manager by unhooking and destroying the parent of an earlier one, then marks itself and its
 * camera to survive scene loads. While enabled, the manager listens to FingerGestures tap and drag
 * events and moves to the finger's world position through cameraObj. On a tap it flashes
 * touchEffectObj. On each drag begin and move it spawns a short-lived copy of swipeEffectObj.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class PerCharacterKerning
{
	public string First = string.Empty;

	public float Second;

	public PerCharacterKerning(string character, float kerning)
	{
		this.First = character;
		this.Second = kerning;
	}

	public PerCharacterKerning(char character, float kerning)
	{
		// Concatenating with the empty string turns the char into a one-character string.
		this.First = string.Empty + character;
		this.Second = kerning;
	}

	public char GetChar()
	{
		// First must hold at least one character. The char constructor guarantees this, but the
		// string constructor does not check.
		return this.First[0];
	}

	public float GetKerningValue()
	{
		return this.Second;
	}
}

public class TouchEffectManager : MonoBehaviour
{
	/// <summary>
	/// The handlers assign the literal 11, which has the same value as this constant.
	/// </summary>
	private const int LAYER_OF_OBJECT = 11;

	[SerializeField]
	private GameObject touchEffectObj;

	[SerializeField]
	private GameObject swipeEffectObj;

	private float deltaTime;

	private int currentIndex;

	public UICamera cameraObj;

	private float displayTime;

	private static TouchEffectManager _instance;

	public static TouchEffectManager Instance
	{
		get
		{
			return TouchEffectManager._instance;
		}
	}

	private void Awake()
	{
		TouchEffectManager._instance = (UnityEngine.Object.FindObjectOfType(typeof(TouchEffectManager)) as TouchEffectManager);
		// FindObjectOfType may return this component itself, and the game-object check keeps it
		// from destroying its own parent.
		if (TouchEffectManager._instance != null && TouchEffectManager._instance.gameObject != base.gameObject)
		{
			// This detaches the earlier manager's handlers from the static FingerGestures events
			// before its whole parent hierarchy is destroyed.
			FingerGestures.OnTap -= new FingerGestures.TapEventHandler(TouchEffectManager._instance.OnTap);
			FingerGestures.OnDragBegin -= new FingerGestures.DragBeginEventHandler(TouchEffectManager._instance.OnDragBegin);
			FingerGestures.OnDragMove -= new FingerGestures.DragMoveEventHandler(TouchEffectManager._instance.OnDragMove);
			FingerGestures.OnDragEnd -= new FingerGestures.DragEndEventHandler(TouchEffectManager._instance.OnDragEnd);
			UnityEngine.Object.DestroyImmediate(TouchEffectManager._instance.transform.parent.gameObject);
		}
		TouchEffectManager._instance = this;
		UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
		// The camera used for the coordinate conversion is kept across scene loads too.
		UnityEngine.Object.DontDestroyOnLoad(this.cameraObj);
	}

	private void OnEnable()
	{
		FingerGestures.OnTap += new FingerGestures.TapEventHandler(this.OnTap);
		FingerGestures.OnDragBegin += new FingerGestures.DragBeginEventHandler(this.OnDragBegin);
		FingerGestures.OnDragMove += new FingerGestures.DragMoveEventHandler(this.OnDragMove);
		FingerGestures.OnDragEnd += new FingerGestures.DragEndEventHandler(this.OnDragEnd);
	}

	private void OnDisable()
	{
		FingerGestures.OnTap -= new FingerGestures.TapEventHandler(this.OnTap);
		FingerGestures.OnDragBegin -= new FingerGestures.DragBeginEventHandler(this.OnDragBegin);
		FingerGestures.OnDragMove -= new FingerGestures.DragMoveEventHandler(this.OnDragMove);
		FingerGestures.OnDragEnd -= new FingerGestures.DragEndEventHandler(this.OnDragEnd);
	}

	public void DestroyTouchEffect()
	{
		// Like Awake, this destroys the parent rather than only this object, so the whole
		// hierarchy goes.
		UnityEngine.Object.Destroy(base.transform.parent.gameObject);
	}

	public void OnTap(Vector2 fingerPos)
	{
		Camera component = this.cameraObj.gameObject.GetComponent<Camera>();
		// The Vector2 converts to a Vector3 with z 0 before ScreenToWorldPoint.
		Vector3 position = component.ScreenToWorldPoint(fingerPos);
		base.transform.position = position;
		base.gameObject.layer = 11;
		// Overlapping taps run several OnDisplay coroutines that share displayTime. Each new tap
		// resets it to 0.48, and all running coroutines count it down together.
		base.StartCoroutine(this.OnDisplay());
	}

	public void OnDragBegin(Vector2 fingerPos, Vector2 startPos)
	{
		// A new swipe copy is spawned on every drag-begin and drag-move event.
		this.ShowSwipeEffect();
		Camera component = this.cameraObj.gameObject.GetComponent<Camera>();
		Vector3 position = component.ScreenToWorldPoint(fingerPos);
		base.transform.position = position;
		base.gameObject.layer = 11;
	}

	public void OnDragMove(Vector2 fingerPos, Vector2 delta)
	{
		this.ShowSwipeEffect();
		Camera component = this.cameraObj.gameObject.GetComponent<Camera>();
		Vector3 position = component.ScreenToWorldPoint(fingerPos);
		base.transform.position = position;
		base.gameObject.layer = 11;
	}

	public void OnDragEnd(Vector2 fingerPos)
	{
		Camera component = this.cameraObj.gameObject.GetComponent<Camera>();
		Vector3 position = component.ScreenToWorldPoint(fingerPos);
		base.transform.position = position;
		base.gameObject.layer = 11;
	}

	private IEnumerator OnDisplay()
	{
		if (null != this.touchEffectObj)
		{
			// The coroutine yields once before showing the effect.
			yield return new WaitForSeconds(0f);
			// The countdown runs in 0.08 steps, roughly six of them. Each wait is 0.08 ×
			// Time.timeScale seconds, and the effect is reactivated every step.
			this.displayTime = 0.48f;
			while (this.displayTime > 0f)
			{
				this.deltaTime = 0.08f;
				this.touchEffectObj.gameObject.SetActive(true);
				yield return new WaitForSeconds(this.deltaTime * Time.timeScale);
				this.displayTime -= this.deltaTime;
			}
			this.touchEffectObj.gameObject.SetActive(false);
		}
		yield break;
	}

	private void ShowSwipeEffect()
	{
		if (null != this.swipeEffectObj)
		{
			GameObject gameObject = UnityEngine.Object.Instantiate(this.swipeEffectObj) as GameObject;
			// Copies are parented to this object so they follow the finger, at local z -70.
			gameObject.transform.parent = base.transform;
			gameObject.transform.localPosition = new Vector3(0f, 0f, -70f);
			gameObject.transform.localScale = Vector3.one;
			base.StartCoroutine(this.HideSwipeEffect(gameObject));
		}
	}

	private IEnumerator HideSwipeEffect(GameObject swipeEffObj)
	{
		// Each copy is destroyed 0.3 × Time.timeScale seconds after it was spawned.
		yield return new WaitForSeconds(0.3f * Time.timeScale);
		UnityEngine.Object.DestroyImmediate(swipeEffObj);
		yield break;
	}
}
