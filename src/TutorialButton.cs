/*
 * Highlights one button during a tutorial. Show blocks clicks on the other buttons, moves this
 * button into a shared tutorial box placed under the button's old parent, and puts a pointer
 * effect on it. Hide restores clicks, reparents the button, destroys the box and the effect, and
 * then runs the stored callback. The box, effect, showing flag and last shown button are static,
 * so showing another button first hides the previous one. Instance finds buttons in the loaded
 * scene by ID and, optionally, by step.
 */
using UnityEngine;

public class TutorialButton : MonoBehaviour {
    [SerializeField]
    private ButtonID id;

    [SerializeField]
    private int step;

    [SerializeField]
    private string currentScene;

    private UIWidget buttonWidget;
    private Transform originalParent;
    private string effectName = "Prefabs/GUI/SelectIcon";
     
    public static GameObject tutorialBox, selectIcon;
    public static bool isShowing = false;

    /// <summary>
    /// Cached result of the Instance lookups; when nothing matches, the previous result is
    /// returned.
    /// </summary>
    private static TutorialButton instance = null;

    public static TutorialButton Instance(ButtonID buttonID)
    {
        TutorialButton[] buttons = FindObjectsOfType<TutorialButton>();

        // There is no break, so the last matching button found is kept; the step overload stops at
        // the first match.
        foreach (TutorialButton btn in buttons)
        {
            if (btn.currentScene == Application.loadedLevelName && btn.id == buttonID)
            {
                instance = btn;
            }
        }

        return instance;
    }

    public static TutorialButton Instance(ButtonID buttonID,int step)
    {
        TutorialButton[] buttons = FindObjectsOfType<TutorialButton>();

        foreach (TutorialButton btn in buttons)
        {
            if (btn.currentScene == Application.loadedLevelName && btn.id == buttonID&&btn.step==step)
            {
                instance = btn;
                break;
            }
        }

        return instance;
    }

    void Awake () {
        buttonWidget = gameObject.GetComponent<UIWidget>();
        // Overwrites the serialized scene name with the scene loaded at wake time, which is what
        // Instance compares against.
        currentScene = Application.loadedLevelName;
	}

	// Update is called once per frame
	void Update () {
	}

    public void Show()
    {
        Show(null);
    }
    public void ShowSwipe()
    {
        // The effect path stays changed for later Show calls on this button.
        effectName = "Prefabs/GUI/HandSwipe";
        Show(null);
    }
    public void Show(NaviManager.Callback cb)
    {
        Show(cb, UIRoot.Instance.transform);
    }
    static TutorialButton lastInstance;

    NaviManager.Callback callback = null;
    public void Show(NaviManager.Callback cb,Transform cameraParent)
    {
        // Hiding the previous button also runs its callback and destroys the shared box, which is
        // then recreated below.
        if (lastInstance != null && lastInstance != this)
        {
            lastInstance.Hide();
        }
        lastInstance = this;

        UIButton[] btns = GameObject.FindObjectsOfType<UIButton>();
        foreach (UIButton i in btns)
        {
            PopupSelif msgText = i.gameObject.GetComponent<PopupSelif>();
            // This button stays clickable, as do buttons carrying PopupSelif or
            // PopupSelifBranchYN.
            if (i != null && i.gameObject != gameObject)
            {
                PopupSelifBranchYN popup_branch_yn = i.gameObject.GetComponent<PopupSelifBranchYN>();
                if (null == msgText && null == popup_branch_yn)
                {
                    i.clickState = false;
                }
            }
        }

        GUIButton[] btns1 = GameObject.FindObjectsOfType<GUIButton>();
        foreach (GUIButton i in btns1)
        {
            PopupSelif msgText = i.gameObject.GetComponent<PopupSelif>();
            if (i != null && i.gameObject != gameObject)
            {
                PopupSelifBranchYN popup_branch_yn = i.gameObject.GetComponent<PopupSelifBranchYN>();
                if (null == msgText && null == popup_branch_yn)
                {
                    i.clickState = false;
                }
            }
        }
        callback = cb;
        isShowing = true;
        if (tutorialBox == null) {
            tutorialBox = GameObject.Instantiate (ResourcesManager.Load ("Prefabs/GUI/TutorialBox", true)) as GameObject;
        }
        // If Show runs again while the button is already inside the box, originalParent is not
        // overwritten with the box.
        if (transform.parent != tutorialBox.transform) {
            originalParent = transform.parent;
        }
        tutorialBox.transform.parent = originalParent;
        tutorialBox.transform.localPosition = Vector3.zero;
        tutorialBox.transform.localScale = Vector3.one;
        
        // Widgets are told their parent changed after each reparenting so they refresh for the new
        // hierarchy.
        transform.parent = tutorialBox.transform;
        if (buttonWidget != null) {
            buttonWidget.ParentHasChanged ();
        }

        foreach (UIWidget widget in gameObject.GetComponentsInChildren<UIWidget>()) {
            widget.ParentHasChanged ();
        }

        if (selectIcon != null) {
            GameObject.DestroyImmediate (selectIcon);
        }

        selectIcon = GameObject.Instantiate (ResourcesManager.Load (effectName, true)) as GameObject;
        selectIcon.transform.parent = tutorialBox.transform;
        selectIcon.transform.localScale = Vector3.one;
        // The effect is placed at the button's world position.
        selectIcon.transform.position = transform.position;
        selectIcon.GetComponentInChildren<UIWidget> ().ParentHasChanged ();
    }

    public void Hide() {
        UIButton[] btns = GameObject.FindObjectsOfType<UIButton>();
        foreach (UIButton i in btns)
        {
            // Every button is re-enabled, including any whose click state was already false before
            // Show.
            i.clickState = true;
        }

        GUIButton[] btns1 = GameObject.FindObjectsOfType<GUIButton>();
        foreach (GUIButton i in btns1)
        {
            i.clickState = true;
        }
        isShowing = false;
        // The button is moved out before the box is destroyed, because destroying the box also
        // destroys its children.
        gameObject.transform.parent = originalParent;
        if (buttonWidget != null) {
            buttonWidget.ParentHasChanged ();
        }
        foreach (UIWidget widget in gameObject.GetComponentsInChildren<UIWidget>()) {
            widget.ParentHasChanged ();
        }

        if (selectIcon != null) {
            GameObject.DestroyImmediate (selectIcon);
        }
        if (tutorialBox != null) {
            GameObject.DestroyImmediate (tutorialBox);
        }

        if (lastInstance == this)
        {
            lastInstance = null;
        }
        // The callback is cleared before it runs, so a Show called from inside it keeps its new
        // callback.
        NaviManager.Callback cb = callback;
        callback = null;
        if (cb != null)
        {
            cb.Invoke();
        }
    }
}
