/*
 * Facade over MessageBoxCommon: a lazily found or created "MessageBox" object registers itself
 * with the popup camera and forwards the message, button callbacks and type. The static isShowing
 * flag is set by Show and cleared by Hide. Hide destroys the object, so the next Instance access
 * builds a new one.
 */
using UnityEngine;
using System;

public class MessageBox : MonoBehaviour
{
    public enum MessageType{
        YES_NO,
        YES,
		MSG_TOP_INFORM,
		MSG_MIDDLE_INFORM
    }

    private static MessageBox instance;

    public static bool isShowing = false;

    #region Public Functions

    /// <summary>
    /// Looks up an existing object named "MessageBox" before loading the prefab, and reactivates
    /// whichever it gets.
    /// </summary>
    public static MessageBox Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject obj = GameObject.Find("MessageBox");
                if (obj == null)
                {
                    obj = Instantiate(ResourcesManager.Load("MessageBox")) as GameObject;
				    obj.name = "MessageBox";
				}
				obj.SetActive(true);
			    instance = obj.GetComponent<MessageBox>();			
            }
            return instance;
        }
    }
    public void Show(MessageType type, string message, Action onNoButton, Action onYesButton, Action onCloseButton)
    {
        // Uses the static instance field rather than this, so Instance must have been read before
        // Show is called.
        ScriptCameraPopup.Instance.AddToCamera(instance.gameObject);
        isShowing = true;
        // MSG_TOP_INFORM and MSG_MIDDLE_INFORM match no case, so for them Show only attaches to
        // the camera and sets isShowing.
        switch (type)
        {
            case MessageType.YES_NO:
                MessageBoxCommon.Instance.Show(MessageBoxCommon.MessageType.YES_NO, message, onNoButton, onYesButton, onCloseButton);
                break;
            case MessageType.YES:
                MessageBoxCommon.Instance.Show(MessageBoxCommon.MessageType.YES, message, onNoButton, onYesButton, onCloseButton);
                break;
        }
    }

    public void Show(MessageType type, string message, Action onNoButton, Action onYesButton, Action onCloseButton, string NoButtonLabel, string YesButtonLabel)
    {
        Show(type, message, onNoButton, onYesButton, onCloseButton);
    }
    public void Show(MessageType type, string message)
    {
        Show(type, message, null, null, null);
    }
    #endregion
    /// <summary>
    /// After DestroyImmediate, Unity's overloaded == makes the static instance compare equal to
    /// null, which is what lets Instance recreate the box.
    /// </summary>
    public void Hide()
    {
        gameObject.SetActive(false);
        isShowing = false;
        MessageBoxCommon.Instance.Hide();
        DestroyImmediate(gameObject);        
    }	
}
