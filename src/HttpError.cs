/*
 * Turns an HTTP response dictionary that reports an error into dialogs and follow-up actions.
 * HandleError checks the status and builds an ErrorEntity from the "error" dictionary. It then
 * shows a MessageBoxCommon dialog whose buttons call that entity's OnClickNo, OnClickYes and
 * OnClickCancel, adjusts the layout for two error codes, and passes the error code to the caller's
 * processData. When "error" is not a dictionary, HttpUnsuccess shows a fixed dialog chosen by the
 * message's leading status digits. Each ErrorEntity button handler raises the static
 * afterHandleError event with the error code, the choice and any extra data.
 */
using System;


using UnityEngine;
using System.Collections;
using System.Collections.Generic;




public class HttpError
{
    #region REFERENCE
    /// <summary>
    /// Counts read from the error's "data_exception" entry; they stay unset on the entity when that
    /// entry is not a dictionary.
    /// </summary>
    public class DataException : DataRow
    {
        public int current;
        public int need;
    }
    /// <summary>
    /// One server error. Its string fields hold the message, the dialog kind and the action name
    /// each button runs, and its click handlers are the callbacks the dialog invokes.
    /// </summary>
    private class ErrorEntity : DataRow
    {
        private const string MESSAGE_TYPE_YES = "yes";
        private const string MESSAGE_TYPE_YES_NO = "yes/no";
        private const string MESSAGE_TYPE_YES_NO_CANCEL = "yes/no/cancel";
        private const string MESSAGE_TYPE_YES_NO_CHARACTER = "yes/no/character";

        private const string ACTION_CHANGE_SCENE = "change_scene";
        private const string ACTION_RELOAD_SCENE = "reload_scene";
        private const string ACTION_REQUEST_AGAIN = "request_again";
        private const string ACTION_GOTO = "goto";

        public string exception_type;
        public string message_error;
        public string message_type;
        public string action_yes;
        public string action_no;
        public string change_scene;
        public string reload_scene;
        public string request_again;
        public string hide;
        public string _goto;
        public string url_banner;
        public string error_code;
        public string  char_img_url;
        public HttpError.DataException dataException;
        public IDictionary extraData;
        /// <summary>
        /// Copied into DataManager.mustAction before any button action runs.
        /// </summary>
        public ScreenActionEntity sceneData;
        /// <summary>
        /// Set through SetData and run only by the request_again action.
        /// </summary>
        private Action actionOnRetry;

        public enum DialogType
        {
            None,
            Yes,
            Yes_No,
            Yes_No_Cancel,
            Yes_No_Character
        }

        public enum ExceptionType
        {
            None,
            Warning,
            Error,
            Information
        }

        /// <summary>
        /// Matches message_type exactly and case-sensitively. Any other value, null included, gives
        /// None, and for None HandleError shows no dialog and skips the error-code cases.
        /// </summary>
        public DialogType Dialog
        {
            get
            {
                if (MESSAGE_TYPE_YES.Equals(this.message_type))
                {
                    return DialogType.Yes;
                }
                else if (MESSAGE_TYPE_YES_NO.Equals(this.message_type))
                {
                    return DialogType.Yes_No;
                }
                else if (MESSAGE_TYPE_YES_NO_CANCEL.Equals(this.message_type))
                {
                    return DialogType.Yes_No_Cancel;
                }
                else if (MESSAGE_TYPE_YES_NO_CHARACTER.Equals(this.message_type))
                {
                    return DialogType.Yes_No_Character;
                }
                else
                {
                    return DialogType.None;
                }
            }
        }

        /// <summary>
        /// Unlike Dialog, this compares while ignoring case under the current culture, so "error"
        /// and "ERROR" both give Error; null or an unmatched value gives None.
        /// </summary>
        public ExceptionType Exception
        {
            get
            {
                if (ExceptionType.Error.ToString().Equals(this.exception_type, StringComparison.CurrentCultureIgnoreCase))
                {
                    return ExceptionType.Error;
                }
                else if (ExceptionType.Information.ToString().Equals(this.exception_type, StringComparison.CurrentCultureIgnoreCase))
                {
                    return ExceptionType.Information;
                }
                else if (ExceptionType.Warning.ToString().Equals(this.exception_type, StringComparison.CurrentCultureIgnoreCase))
                {
                    return ExceptionType.Warning;
                }
                else
                {
                    return ExceptionType.None;
                }
            }
        }

        public void SetData(Action onRetry)
        {
            this.actionOnRetry = onRetry;
        }

        /// <summary>
        /// A null or empty change_scene does nothing.
        /// </summary>
        private void ChangeScene()
        {
            if (!string.IsNullOrEmpty(this.change_scene))
            {
                // Quest opens its list over the current scene instead of loading a scene.
                if (this.change_scene != "Quest")
                {
                    AutoFade.LoadLevel(this.change_scene);
                }
                else
                {
                    QuestManager.Instance.Show();
                }
            }
        }

        /// <summary>
        /// The URL check runs on a lowercased copy, but the original text is what gets opened.
        /// "logout" matches in any case, and any other text is passed unchanged to
        /// PopupManager.commandJump.
        /// </summary>
        private void ExecuteGoto()
        {
            if (!string.IsNullOrEmpty(this._goto))
            {
                if (Utils.IsUrlValid(this._goto.ToLower()))
                {
                    Application.OpenURL(this._goto);
                }
                else if (this._goto.ToLower().Equals("logout"))
                {
                    // LogOut
                    DataManager.Logout();
                }
                else
                {
                    PopupManager.commandJump(this._goto);
                }
            }
        }

        /// <summary>
        /// sceneData is stored first, so it is in place whatever the action does. An unknown
        /// action, or request_again with no retry callback, only closes the dialog, and the dialog
        /// is closed after every action, scene changes included.
        /// </summary>
        private void ExecuteAction(string action)
        {
            if (this.sceneData != null)
            {
                DataManager.mustAction = sceneData;
            }
            
            if (action == ACTION_CHANGE_SCENE)
            {
                ChangeScene();
            }
            else if (action == ACTION_RELOAD_SCENE)
            {
                AutoFade.LoadLevel(Application.loadedLevelName);
            }
            else if (action == ACTION_REQUEST_AGAIN && this.actionOnRetry != null)
            {
                this.actionOnRetry();
            }
            else if (action == ACTION_GOTO)
            {
                this.ExecuteGoto();
            }
      
            MessageBoxCommon.Instance.Hide();
        }

        /// <summary>
        /// With no action_yes this runs OnClickCancel, which raises afterHandleError with null
        /// itself. Listeners then get two calls: first (code, null, extra), then (code, true,
        /// extra).
        /// </summary>
        public void OnClickYes()
        {
            if (!string.IsNullOrEmpty(this.action_yes))
            {
                this.ExecuteAction(this.action_yes);
            }
            else
            {
                this.OnClickCancel();
            }

            if (HttpError.afterHandleError != null)
            {
                HttpError.afterHandleError(error_code, true, extraData);
            }
        }

        /// <summary>
        /// Mirrors OnClickYes using action_no. The final event carries false, preceded by a null
        /// call from OnClickCancel when action_no is empty.
        /// </summary>
        public void OnClickNo()
        {
            if (!string.IsNullOrEmpty(this.action_no))
            {
                this.ExecuteAction(this.action_no);
            }
            else
            {
                this.OnClickCancel();
            }

            if (HttpError.afterHandleError != null)
            {
                HttpError.afterHandleError(error_code, false, extraData);
            }
        }

        /// <summary>
        /// Passes null as the choice, which is how listeners tell a cancel apart from yes or no.
        /// </summary>
        public void OnClickCancel() 
        {
            MessageBoxCommon.Instance.Hide();

            if (HttpError.afterHandleError != null)
            {
                HttpError.afterHandleError(error_code, null, extraData);
            }
        }
    }
    #endregion

    /// <summary>
    /// Arguments are the error code, then true for yes, false for no or null for cancel, then the
    /// error's extra_data or null.
    /// </summary>
    public static event Action<string, bool?, IDictionary> afterHandleError;

    /// <summary>
    /// Does nothing when the status equals SUCCESS or "error" is null. On the dictionary path
    /// processData gets "error" and the error code whether or not a dialog was shown. onRetry
    /// becomes the entity's request_again action, or on the string path the yes button of
    /// HttpUnsuccess.
    /// </summary>
    public static void HandleError(IDictionary json, Action<string, string> processData, Action onRetry = null)
    {
        if (json[TextDefine.HTTP.STATUS].ToString() != TextDefine.HTTP.SUCCESS && null != json["error"] )
        {
            if (json["error"] is IDictionary)
            {
                IDictionary dicError = (IDictionary)json["error"];

                HttpError.ErrorEntity errorEntity = dicError.GetObject<HttpError.ErrorEntity>();

                // Save data
                errorEntity.sceneData = dicError.Contains("data") ? new ScreenActionEntity(dicError["data"] as IDictionary) : null;
                // The "goto" key is read here by hand into _goto, since goto is a C# keyword; a
                // null value becomes an empty string.
                errorEntity._goto = dicError["goto"] == null ? string.Empty : dicError["goto"].ToString();
                errorEntity.SetData(onRetry);

                errorEntity.extraData = dicError.Contains("extra_data") ? dicError["extra_data"] as IDictionary : null;
                // Only a dictionary is converted; otherwise dataException keeps its default.
                if (dicError["data_exception"] is IDictionary)
                {
                    IDictionary dataExceptionRow = (IDictionary)dicError["data_exception"];
                    errorEntity.dataException = dataExceptionRow.GetObject<HttpError.DataException>();
                }
                
              
               
                if (errorEntity.Dialog != HttpError.ErrorEntity.DialogType.None)
                {
                    // Without a character image, Yes maps to the one-button box and every other
                    // kind maps to YES_NO, Yes_No_Character included, and the simple box's
                    // character is hidden.
                    if (string.IsNullOrEmpty(errorEntity.char_img_url))
                    {
                        MessageBoxCommon.Instance.Show(errorEntity.Dialog == HttpError.ErrorEntity.DialogType.Yes ? MessageBoxCommon.MessageType.YES : MessageBoxCommon.MessageType.YES_NO, errorEntity.message_error, errorEntity.OnClickNo, errorEntity.OnClickYes, errorEntity.OnClickCancel);
                        MessageBoxCommon.Instance.messageBoxSimple.HideCharacter();
                    }
                    else
                    {
                        // With an image, only Yes_No_Character gets the character layout; the
                        // other kinds use the plain mapping and also pass the image URL.
                        if (errorEntity.Dialog == HttpError.ErrorEntity.DialogType.Yes_No_Character)
						{
							MessageBoxCommon.Instance.Show(MessageBoxCommon.MessageType.YES_NO_CHARACTER, errorEntity.message_error, errorEntity.OnClickNo, errorEntity.OnClickYes, errorEntity.OnClickCancel, errorEntity.char_img_url);
						}
						else
						{
                        	MessageBoxCommon.Instance.Show(errorEntity.Dialog == HttpError.ErrorEntity.DialogType.Yes ? MessageBoxCommon.MessageType.YES : MessageBoxCommon.MessageType.YES_NO, errorEntity.message_error, errorEntity.OnClickNo, errorEntity.OnClickYes, errorEntity.OnClickCancel, errorEntity.char_img_url);
                    	}
                    }
                    
                    // Only an exact, case-sensitive ErrorCode name reaches the special cases
                    // below; a missing one skips them.
                    if(errorEntity.error_code != null && Enum.IsDefined(typeof(ErrorCode), errorEntity.error_code)){
                    
                        switch ((ErrorCode)Enum.Parse(typeof(ErrorCode), errorEntity.error_code))
                        {
                            
                            // Maintenance hides the simple and yes/no boxes and fills the
                            // full-screen box. Clicking its background runs OnClickYes, and its
                            // two buttons call Utils.OpenFacebookPage and Utils.OpenTwitterPage;
                            // the long loading overlay is turned off at once.
                            case ErrorCode.SYS_APP_IN_MAINTAINANCE:
                                MessageBoxCommon.Instance.messageBoxSimple.gameObject.SetActive(false);
                                MessageBoxCommon.Instance.messageBoxYesNo.gameObject.SetActive(false);
                                MessageBoxCommon.Instance.messageBoxFullScreen.SetContentText(errorEntity.message_error);
                                MessageBoxCommon.Instance.messageBoxFullScreen.onClickBackground = errorEntity.OnClickYes;
                                ScriptLongLoadingManager.Instance.LoadingOffImmediate();
                                MessageBoxCommon.Instance.messageBoxFullScreen.onClickButton1 = () =>
                                {
                                    Utils.OpenFacebookPage();
                                };
                                MessageBoxCommon.Instance.messageBoxFullScreen.onClickButton2 = () =>
                                {
                                    Utils.OpenTwitterPage();
                                };
                                break;
                             // Without url_banner the banner button is hidden and the character
                             // panel moves down to y = -100. With one, the banner loads that image
                             // and the panel sits at the origin.
                             case ErrorCode.CUS_CP_PAID_COIN_NOT_ENOUGH:

                                if(string.IsNullOrEmpty(errorEntity.url_banner))
                                {
                                    MessageBoxCommon.Instance.messageBoxYesNoCharacter.SetButtonBanner(false);
                                    MessageBoxCommon.Instance.messageBoxYesNoCharacter.characterPanel.transform.localPosition = new Vector3(0, -100, 0);
                                    
                                }
                                else
                                {
                                    MessageBoxCommon.Instance.messageBoxYesNoCharacter.SetButtonBanner(true);
                                    MessageBoxCommon.Instance.messageBoxYesNoCharacter.SetButtonBannerUrlImage(errorEntity.url_banner);
                                    MessageBoxCommon.Instance.messageBoxYesNoCharacter.characterPanel.transform.localPosition = new Vector3(0, 0, -0);
                                }
                                ScriptLongLoadingManager.Instance.LoadingOffImmediate();
                                break;
                        }
                    }
                }

                // Process
                processData("error", errorEntity.error_code);
            }
            else
            {
                // A non-dictionary error is treated as a raw message whose text is matched by its
                // leading status digits.
                HttpError.HttpUnsuccess(json["error"].ToString(), onRetry);
            }
        }
    }

  
    /// <summary>
    /// Plays the error sound, then picks a dialog by prefix: "404 Not Found" takes the first
    /// branch, "500 Internal" the second, and any other text the third. The callback slots follow
    /// the same no, yes, cancel order that HandleError fills.
    /// </summary>
    public static void HttpUnsuccess(string errorMessage, Action onRetry = null)
    {
        SoundList.playSe(SoundList.Se.ERROR, false);
        if (errorMessage.StartsWith("404"))
        {
            // Every button on this box hides MessageBox.Instance.
            MessageBoxCommon.Instance.Show(MessageBoxCommon.MessageType.YES,
                                     TextDefine.MESSAGE_404_NOT_FOUND,
                                     () => MessageBox.Instance.Hide(),
                                     () => MessageBox.Instance.Hide(),
                                     () => MessageBox.Instance.Hide());
        }
        else if (errorMessage.StartsWith("500"))
        {
            // No reloads the current scene through Application.LoadLevel rather than AutoFade, yes
            // retries when onRetry is set, and cancel has no callback.
            MessageBoxCommon.Instance.Show(MessageBoxCommon.MessageType.YES_NO,
                                     TextDefine.MESSAGE_INTERNAL_SERVER_ERROR,
                                     () => Application.LoadLevel(Application.loadedLevelName),
                                     () => { if (onRetry != null) { onRetry(); } },
                                     null);
        }
        else
        {
            // No and cancel both load the Login scene; yes retries when a callback was given and
            // otherwise does nothing.
            MessageBoxCommon.Instance.Show(MessageBoxCommon.MessageType.YES_NO,
                                     TextDefine.MESSAGE_CONNECT_TIME_OUT,
                                     () => AutoFade.LoadLevel("Login"),
                                     () => { if (onRetry != null) { onRetry(); } },
                                     () => AutoFade.LoadLevel("Login"));
        }
        // Runs after whichever branch was taken, so none of these boxes shows the character.
        MessageBoxCommon.Instance.messageBoxSimple.HideCharacter();
    }
}
