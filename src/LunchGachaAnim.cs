/*
 * Plays the lunch gacha opening animation with a message and an OK button, forwarding its stages
 * to optional callbacks. Instance finds or instantiates one object named LunchGachaAnim.
 * PlayOpenLunchGachaAnim sets the text, stores the callbacks, activates the object and fires the
 * animator trigger; OnPlayAnim and OnAnimFinish call the stored start and finish callbacks. Hide
 * runs the hide callback and then destroys the object, so the next Instance access creates a fresh
 * one.
 */
using System;
using UnityEngine;

public class LunchGachaAnim : MonoBehaviour {
    [SerializeField]
    private Animator animator;

    [SerializeField]
    private UILabel lunchGachaMessage;

    [SerializeField]
    private GUIButton oKBtn;

    private System.Action onHide = null;
    private System.Action onAnimStart = null;
    private System.Action onAnimFinish = null;

    private static LunchGachaAnim instance;
    public static LunchGachaAnim Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject obj = GameObject.Find("LunchGachaAnim");
                if (obj == null)
                {
                    obj = Instantiate((GameObject)ResourcesManager.Load("Prefabs/Gacha/LunchGachaAnim"));
                    obj.name = "LunchGachaAnim";
                    obj.transform.localPosition = Vector3.zero;
                    obj.transform.localScale = Vector3.one;
                    obj.transform.localRotation = Quaternion.identity;
                }
                instance = obj.GetComponent<LunchGachaAnim>();
            }
            return instance;
        }
    }

    void Start()
    {
        // Start runs on the first frame the object is active, so the OK button is wired only after
        // PlayOpenLunchGachaAnim activates it.
        oKBtn.onClick = Hide;
    }

    public void PlayOpenLunchGachaAnim(string noteText, System.Action _OnHide = null, System.Action _OnAnimStart = null, System.Action _OnAnimFinish = null)
    {
        lunchGachaMessage.text = noteText;
        Initialize(_OnHide, _OnAnimStart, _OnAnimFinish);

        // Initialize has already activated the object before this trigger is set.
        animator.SetTrigger("OpenLunchGachaAnim");
    }

    /// <summary>
    /// A null argument leaves any callback already stored on this instance in place rather than
    /// clearing it.
    /// </summary>
    private void Initialize(System.Action _OnHide = null, System.Action _OnAnimStart = null, System.Action _OnAnimFinish = null)
    {
        // Adds AttachToCameraPopupComponent only if the object lacks one, so repeated calls keep a
        // single copy.
        NGUITools.AddMissingComponent<AttachToCameraPopupComponent>(this.gameObject);

        if (_OnHide != null)
        {
            onHide = _OnHide;
        }

        if (_OnAnimStart != null)
        {
            onAnimStart = _OnAnimStart;
        }

        if (_OnAnimFinish != null)
        {
            onAnimFinish = _OnAnimFinish;
        }

        this.gameObject.SetActive(true);
    }

    public void Hide()
    {
        if (onHide != null)
        {
            onHide();
        }

        Destroy(this.gameObject);
    }

    public void OnPlayAnim()
    {
        if (onAnimStart != null)
            onAnimStart();
    }

    public void OnAnimFinish()
    {
        if (onAnimFinish != null)
            onAnimFinish();
    }
}
