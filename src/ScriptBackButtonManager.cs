/*
 * Routes the Escape key to back actions that other code registers at runtime. Each action is
 * stored under a string key in one shared static dictionary, and the key is pushed onto one of
 * four priority stacks. On Escape, OnClickBack checks the stacks from highest to lowest priority,
 * popping keys until it finds one whose action is still registered. It runs that one action and
 * stops. If no stack yields an action, it offers to quit in certain scenes. A scene change clears
 * the dictionary but not the stacks, so stale keys are dropped lazily as they are popped.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class ScriptBackButtonManager : MonoBehaviour {
	/// <summary>
	/// Creates the shared static collections. Every static Add and Remove method dereferences them,
	/// so these methods only work after some instance has run Awake, and a second instance waking
	/// would replace them with empty ones.
	/// </summary>
	private void Awake() {
		delegateStack = new Dictionary<string, System.Action>();
		messageBoxKeyStack = new Stack<string>();
		messageNaviKeyStack = new Stack<string>();
		messageSceneKeyFunction = new Stack<string>();
		messageLowestKeyFunction = new Stack<string>();
		DontDestroyOnLoad(gameObject);
		// Uses the fully qualified Unity event. The subscription is undone in OnDestroy, so a
		// destroyed manager stops reacting to scene changes.
		UnityEngine.SceneManagement.SceneManager.activeSceneChanged += SceneManager_activeSceneChanged;
	}
		
	private void OnDestroy() {
		UnityEngine.SceneManagement.SceneManager.activeSceneChanged -= SceneManager_activeSceneChanged;
	}

	private void Start() {

	}

	private void Update()
	{
		// Time.realtimeSinceStartup is used, so the throttle ignores timeScale. For example, a
		// release at 10.0 s sets delay to 10.5 s, and releases before then are ignored. The delay
		// is reset even when IsCanBack refuses the press.
		if (Input.GetKeyUp(KeyCode.Escape) && Time.realtimeSinceStartup > delay)
		{
			OnClickBack();
			delay = Time.realtimeSinceStartup + 0.5f;
			Debug.Log("KEy UP");
		}
	}

	/// <summary>
	/// Drops every registered action and clears the lock on each scene switch. Keys left on the
	/// stacks no longer match a dictionary entry, so OnClickBack pops and discards them.
	/// </summary>
	private void SceneManager_activeSceneChanged (Scene arg0, Scene arg1)
	{
		RemoveAll ();
		isLocked = false;
	}

	public static bool isLocked = false;

	public static bool canBack = true;

	/// <summary>
	/// Back is refused during a loading transition, when canBack is false, when isLocked is set, or
	/// while the tutorial state is earlier than Tutorial_Bot_h1 in enum order.
	/// </summary>
	private bool IsCanBack()
	{
		bool checkForMini = TutorialControl.currentState < TutorialControl.TutorialState.Tutorial_Bot_h1;

		bool output = !ScriptLongLoadingManager.Instance.inTransition && canBack && !checkForMini && !isLocked;
		return output;
	}

	/// <summary>
	/// A popped key is gone from its stack even when its action runs, so each registration fires at
	/// most once. Its delegate stays in the dictionary until Remove, RemoveAll or a scene change
	/// removes it.
	/// </summary>
	private void OnClickBack()
	{
		if (IsCanBack())
		{
			while (messageBoxKeyStack.Count > 0)
			{
				string tempKey = messageBoxKeyStack.Pop();

				if (delegateStack.ContainsKey(tempKey))
				{
					delegateStack[tempKey]();
					Debug.Log(tempKey);
					return;
				}
			}

			while (messageNaviKeyStack.Count > 0)
			{
				string tempKey = messageNaviKeyStack.Pop();

				if (delegateStack.ContainsKey(tempKey))
				{
					Debug.Log(tempKey);
					delegateStack[tempKey]();
					return;
				}
			}

			while (messageSceneKeyFunction.Count > 0)
			{
				string tempKey = messageSceneKeyFunction.Pop();

				if (delegateStack.ContainsKey(tempKey))
				{
					delegateStack[tempKey]();
					Debug.Log(tempKey);
					return;
				}
			}

			while (messageLowestKeyFunction.Count > 0)
			{
				string tempKey = messageLowestKeyFunction.Pop();

				if (delegateStack.ContainsKey(tempKey))
				{
					delegateStack[tempKey]();
					Debug.Log(tempKey);
					return;
				}
			}
			// Only reached when all four stacks are empty of live keys.
			HandleCloseApplication();
		}
	}

	private void HandleCloseApplication()
	{
		// Only these two scenes ask to quit. In any other scene, an unhandled back press does
		// nothing.
		if (SceneManager.Instance.currentScene == "Farm" || SceneManager.Instance.currentScene == "Login")
		{
			MessageBoxCommon.Instance.Show(MessageBoxCommon.MessageType.YES_NO, TextDefine.MESSAGE_QUIT_APP, null,
				delegate {
					Utils.QuitGame();
				},
				null);
		}
	}

	private static float delay = 0;

	/// <summary>
	/// A key already on the stack is not pushed again and keeps its old position. The delegate is
	/// still replaced with func.
	/// </summary>
	public static void AddHighestPriorityFunction(string key ,System.Action func)
	{
		if(!messageBoxKeyStack.Contains(key))
		{
			messageBoxKeyStack.Push(key);

		}
		AddToFunctionStack(key , func);
	}

	private static System.Action acx;
	private static void AddHighestPriorityFunction(System.Action func)
	{
		string key = Random.Range(0,35f).ToString();
		if(!messageBoxKeyStack.Contains(key))
		{
			messageBoxKeyStack.Push(key);

		}
		AddToFunctionStack(key , func);
	}

	public static void AddHigherPriorityFunction(string key , System.Action func)
	{
		if(!messageNaviKeyStack.Contains(key))
		{
			messageNaviKeyStack.Push(key);

		}
		AddToFunctionStack(key , func);
	}

	public static void AddSceneFunction(string key , System.Action func)
	{
		if(!messageSceneKeyFunction.Contains(key))
		{
			messageSceneKeyFunction.Push(key);
		}
		AddToFunctionStack(key , func);
	}

	/// <summary>
	/// Uses the same stack as AddSceneFunction, so both register at the third priority level.
	/// </summary>
	public static void AddBackFunction(string key , System.Action func)
	{
		if(!messageSceneKeyFunction.Contains(key))
		{
			messageSceneKeyFunction.Push(key);
		}
		AddToFunctionStack(key , func);
	}

	public static void AddLowestBackFunction(string key , System.Action func)
	{
		if(!messageLowestKeyFunction.Contains(key))
		{
			messageLowestKeyFunction.Push(key);
		}
		AddToFunctionStack(key,func);
	}

	/// <summary>
	/// Removes only the delegate. The key stays on its stack until a back press pops and skips it.
	/// </summary>
	public static void Remove(string key)
	{
		delegateStack.Remove(key);
	}

	public static void RemoveAll()
	{
		delegateStack.Clear ();
	}

	/// <summary>
	/// The random key is returned so the caller can pass it to Remove later.
	/// </summary>
	public static string AddBackFunctionWithoutKey(System.Action func)
	{
		string key = Random.value.ToString();
		Debug.Log("Added back key :" + key);
		AddBackFunction(key , func);
		return key;
	}

	/// <summary>
	/// Replaces any existing delegate for the key instead of throwing on a duplicate.
	/// </summary>
	private static void AddToFunctionStack(string key , System.Action func)
	{
		Debug.Log("Added key: " + key);
		if(delegateStack.ContainsKey(key))
		{
			delegateStack.Remove(key);
		}

		delegateStack.Add(key,func);
	}
	
	private static Stack<string> messageBoxKeyStack;

	private static Stack<string> messageNaviKeyStack;

	private static Stack<string> messageSceneKeyFunction;

	private static Stack<string> messageLowestKeyFunction;

	/// <summary>
	/// Maps a key to its action. The four stacks above hold only keys and decide the order in which
	/// they are tried.
	/// </summary>
	private static Dictionary<string , System.Action> delegateStack ;
}
