/*
 * Confirmation dialog with a "remember" toggle, keyed by a caller-chosen type string. The static
 * dict records which keys were confirmed with the toggle on, and Show skips the dialog for those
 * and calls onClickOk at once. One reusable instance is found or created lazily and is only
 * deactivated on close. Button handlers and the back-button handler are rebound on every show.
 */
using UnityEngine;
using System;


public class MessageBoxRemember : MonoBehaviour {
    
    [SerializeField]
    private GUIButton btnOk;
    [SerializeField]
    private GUIButton btnCancel;
    
    [SerializeField]
    private UILabel lblContent;

    [SerializeField]
    private GUIButton btnRemember;
    [SerializeField]
    private UILabel lblRemember;
    [SerializeField]
    private GameObject rememberOn;
    [SerializeField]
    private GameObject rememberOff;

    private string keyType;
    private Action onClickCancel;
    private Action onClickOk;

    private static MessageBoxRemember _instance;

    /// <summary>
    /// A key mapped to true suppresses the dialog from then on; being static, entries persist for
    /// as long as the class is loaded.
    /// </summary>
    public static System.Collections.Generic.Dictionary<string, bool> dict = new System.Collections.Generic.Dictionary<string, bool>();

    /// <summary>
    /// Not reset between shows, so a toggle left on carries over to the next dialog on the same
    /// instance.
    /// </summary>
    private bool isRemember = false;

    /// <summary>
    /// The first access finds the object by name or builds it under UIRoot at z -2000; later
    /// accesses reactivate the cached instance, which Hide only deactivated.
    /// </summary>
    private static MessageBoxRemember Instance
    {
        get
        {
            if (_instance == null )
            {
                GameObject obj = GameObject.Find("MessageBoxRemember");
                if (obj == null)
                {
                    obj = Instantiate(ResourcesManager.Load("Prefabs/MessageBoxRemember")) as GameObject;
                    obj.name = "MessageBoxRemember";
                    obj.transform.parent = UIRoot.Instance.transform;
                    obj.transform.localPosition = new Vector3(0, 0, -2000);
                    obj.transform.localScale = Vector3.one;
                    NGUITools.AddMissingComponent<AttachToCameraPopupComponent>(obj);

                }

                _instance = obj.GetComponent<MessageBoxRemember>();
            }
            else
            {
                _instance.gameObject.SetActive(true);
            }
            
            return _instance;
        }
    }


    //type is key of dictionary.
    public static void Show(string type, string message, string rememberText, Action onClickOk, Action onClickCancel)
    {
        // The dialog opens when the key is absent or stored as false; only a stored true takes the
        // shortcut.
        if (!dict.ContainsKey(type) || !dict[type])
        {
            // Instance is read twice here; the second read reactivates the same cached object.
            Instance.keyType = type;
            Instance._Show(message, rememberText, onClickOk, onClickCancel);
        }
        else
        {
            if (onClickOk != null)
            {
                onClickOk();
            }
        }
    }

    private void _Show(string message, string rememberText, Action onClickOk, Action onClickCancel)
    {
        lblContent.text = message;
        this.lblRemember.text = rememberText;
        this.onClickCancel = onClickCancel;
        this.onClickOk = onClickOk;

        // Plain assignment replaces the handlers from any previous show instead of stacking them.
        btnOk.onClick = OnClickOk;
        btnCancel.onClick = OnClickCancel;
        btnRemember.onClick = OnClickRemmember;

        // Registers cancel as the top-priority back-button action under the class name, so the
        // hardware back key behaves like Cancel.
        ScriptBackButtonManager.AddHighestPriorityFunction(typeof(MessageBoxRemember).Name, OnClickCancel);

    }

	/// <summary>
	/// Cancel never writes to dict, even with the toggle on.
	/// </summary>
	private void OnClickCancel()
	{
		if ( onClickCancel != null)
		{
			onClickCancel();
		}

		this.Hide();
	}

	/// <summary>
	/// The caller's callback runs before the key is remembered and the box hides; if it throws,
	/// neither happens.
	/// </summary>
	private void OnClickOk()
	{
		if (onClickOk != null)
		{
			onClickOk();
		}

		// The entry is set by index, because Show also opens the box for keys that are present
		// with the value false.
		if (isRemember && !string.IsNullOrEmpty(keyType))
		{
            dict[keyType] = true;
		}

		this.Hide();
	}

	/// <summary>
	/// Flips the flag and swaps the on and off visuals to match it.
	/// </summary>
	private void OnClickRemmember()
	{
		this.isRemember = !isRemember;

		if (isRemember)
		{
			rememberOn.SetActive(true);
			rememberOff.SetActive(false);
		}else
		{
			rememberOn.SetActive(false);
			rememberOff.SetActive(true);
		}
	}

	/// <summary>
	/// Deactivates rather than destroys, so Instance can reuse the object.
	/// </summary>
	private void Hide()
	{
		this.gameObject.SetActive(false);
	}
}
