/*
 * Builds request dictionaries for user, account, turn, friend and profile calls and hands them to
 * the inherited Request or RequestWithConfirmkey methods. Each dictionary names a "controller" and
 * a "function", and its arguments go in by position as "param1", "param2" and so on. Some calls
 * pass the caller's dictionary callback straight through. The others route the response json
 * through a private handler, which maps it into entity objects, may update shared DataManager
 * state, and then invokes the caller's callback. The turn_key read from DataManager.loginUserInfo
 * by the turn, bonus and suggestion calls is replaced by the turn handlers after each reply, so
 * loginUserInfo must be set before any of those calls.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using FENVELIX.WelleVik.AdvertisingID;
using FENVELIX.WelleVik.API;
using UnityEngine;

namespace FENVELIX.WelleVik.API
{
	/// <summary>
	/// UserAPI
	/// </summary>
    public sealed class UserAPI : AbstractAPI
	{
		//---------------------------------------------------------------------------
		public event Action<UserEntity> onUserStatusChanged;

        //------------------------------------------------------------------------------
        /// <summary>
        /// CheckLoggedIn
        /// </summary>
        public Boolean CheckLoggedIn()
        {
            // Reports logged-in only when DataManager.loginUserInfo holds a user. Several methods
            // below read loginUserInfo.turn_key without checking it for null, so callers can use
            // this check before calling them. Nothing in this class assigns loginUserInfo as a
            // whole. The login and register handlers only pass their UserEntity to the callback.
            if (DataManager.loginUserInfo == null) return false;
            return true;
        }

		//---------------------------------------------------------------------------
		public void Register(string userEmail, string nickName, string password, string birthDate, string deviceId, int osId, DelegateHttpCallback callback)
		{
			// The arguments are identified only by their position key. Here email is param1,
			// nickname param2, password param3, device id param4 and OS id param5. Reordering
			// these entries changes what the request says, even though the dictionary still
			// compiles and sends.
			Dictionary<string, object> requestDictionary = new Dictionary<string, object> () 
			{
				{ "controller", "user" },
				{ "function", "register" },
				{ "param1", userEmail },
				{ "param2", nickName },
				{ "param3", password },
				{ "param4", deviceId },
				{ "param5", osId }
			};

			// OnGetRegisterData sees the raw json first. It builds the UserEntity, including token
			// and turn_key, before the caller's callback runs.
			Request (requestDictionary, OnGetRegisterData, callback);
		}

		//---------------------------------------------------------------------------
		public void Login(string userEmail, string password, string deviceId, int osId, DelegateHttpCallback callback)
		{
			// Login uses the "auth" controller and leaves out the nickname, so device id shifts to
			// param3 and OS id to param4 compared with Register.
			Dictionary<string, object> requestDictionary = new Dictionary<string, object> () 
			{
				{ "controller", "auth" },
				{ "function", "login" },
				{ "param1", userEmail },
				{ "param2", password },
				{ "param3", deviceId },
				{ "param4", osId }
			};

			// OnGetLoginData maps user, turn, user status and race point, and does not null-check
			// any of them.
			Request (requestDictionary, OnGetLoginData, callback);
		}

        //---------------------------------------------------------------------------
        public void CheckUserActive(DelegateHttpCallback callback)
        {
            // Only controller and function are set. This request adds no parameters of its own.
            Dictionary<string, object> requestDictionary = new Dictionary<string, object>()
            {
                { "controller", "startup" },
                { "function", "check_token" }
            };

            // The reply is mapped into a RecentUserEntity by OnCheckUserActive, not into a
            // UserEntity.
            Request(requestDictionary, OnCheckUserActive, callback);
        }

        /// <summary>
        /// AutoTurn
        /// </summary>
        public void AutoTurn(DelegateHttpCallback callback)
        {
            // The turn key is added after the dictionary is built. It comes from the shared
            // logged-in user, so this throws a NullReferenceException if loginUserInfo is null.
            Dictionary<string, object> requestDictionary = new Dictionary<string, object>()
                {
                    { "controller", "auto_turn" },
                    { "function", "1" }
                };

            // Logs the key being sent. OnAutoTurn later logs the confirm key from the reply, so
            // the two log lines can be matched.
            Debug.Log("turn_key : " + DataManager.loginUserInfo.turn_key);
            // OnAutoTurn replaces loginUserInfo.turn_key with the key from the reply. If two calls
            // are made before the first reply arrives, both send the same key.
            requestDictionary.Add("param1", DataManager.loginUserInfo.turn_key);

            Request(requestDictionary, OnAutoTurn, callback);
        }

        /// <summary>
        /// RefreshUserPointTimer
        /// </summary>
        public void RefreshUserPointTimer(DelegateHttpCallbackDictionary callback)
        {
            // There is no private handler. The caller's dictionary callback gets the response
            // unparsed, and no DataManager state changes here.
            Dictionary<string, object> requestDictionary = new Dictionary<string, object>()
            {
                { "controller", "user" },
                { "function", "turn_refresh" },
            };

            Request(requestDictionary, callback);
        }

		//---------------------------------------------------------------------------
		public void GetUserStatus(DelegateHttpCallback callback)
		{
			// Without a param1 the request concerns the logged-in user. The reply goes through
			// OnGetUserStatus, which also updates loginUserInfo.max_partner and raises
			// onUserStatusChanged.
			Dictionary<string, object> requestDictionary = new Dictionary<string, object> () {
				{ "controller", "user" },
				{ "function", "status" },
			};

			Request (requestDictionary, OnGetUserStatus, callback);
		}

		//---------------------------------------------------------------------------
		public void GetUserStatus(int userId, DelegateHttpCallback callback)
		{
			// Same controller and function as the overload above, but param1 names another user.
			// The reply is routed through OnGetOtherUserStatus so that the shared max_partner is
			// restored afterwards.
			Dictionary<string, object> requestDictionary = new Dictionary<string, object> () {
				{ "controller", "user" },
				{ "function", "status" },
				{ "param1", userId }
			};

			Request (requestDictionary, OnGetOtherUserStatus, callback);
		}

		//---------------------------------------------------------------------------
		private void OnGetOtherUserStatus(IDictionary json, DelegateHttpCallback callback)
		{
			// OnGetUserStatus writes the fetched user's max_partner into the shared loginUserInfo.
			// This method saves the logged-in user's own value first and writes it back
			// afterwards. For example, with own 5 and other 3, the handler leaves 3 and the
			// restore puts 5 back. The onUserStatusChanged event still fires with the other user's
			// entity.
			var ownMaxPartner = DataManager.loginUserInfo.max_partner;
			OnGetUserStatus(json, callback);
			DataManager.loginUserInfo.max_partner = ownMaxPartner;
		}

        //---------------------------------------------------------------------------
        public void GetUserAssets(DelegateHttpCallback callback = null)
        {
            // The callback defaults to null, so this can be called just to refresh DataManager's
            // tips, items and flags. OnGetUserAssets checks the callback for null before invoking
            // it.
            Dictionary<string, object> requestDictionary = new Dictionary<string, object>()
            {
                { "controller", "user" },
                { "function", "assets" }
            };

            Request(requestDictionary, OnGetUserAssets, callback);
        }

        //---------------------------------------------------------------------------
        public void ManualNextTurn(NextTurnType isSugget, DelegateHttpCallback callback, int horseId = 0)
        {
            // Unlike most requests, this one has no "controller" entry. The enum is cast to int
            // for param3, and horseId defaults to 0 when the caller gives none. The turn key is
            // read from the shared logged-in user, so it must be set.
            Dictionary<string, object> requestDictionary = new Dictionary<string, object>()
            {
                { "function", "turn" },
                { "param1", DataManager.loginUserInfo.turn_key },
                { "param2", horseId },
                { "param3", (int)isSugget }
            };
            // It is sent through RequestWithConfirmkey rather than Request. OnManualNextTurn then
            // updates the shared turn data and turn key from the reply.
            RequestWithConfirmkey(requestDictionary, OnManualNextTurn, callback);
        }

        //---------------------------------------------------------------------------
        public void GetRaceInMonth(DelegateHttpCallbackDictionary callback)
        {
            // There is no "controller" entry, and param1 carries a fixed text value rather than
            // caller input. The caller receives the raw dictionary response.
            Dictionary<string, object> requestDictionary = new Dictionary<string, object>()
            {
                { "function", "race" },
                { "param1", "list_g_race" }
            };
            Request(requestDictionary, callback);
        }

        //---------------------------------------------------------------------------
        public void GetLoginBonus(DelegateHttpCallback<LoginBonusEntity> callback)
        {
			// Uses function "bonus" and a typed callback. The dictionary-callback overload below
			// uses "login_bonus" instead, so the two overloads are different requests, not two
			// views of one.
			Dictionary<string, object> requestDictionary = new Dictionary<string, object>()
			{
				{ "controller", "present" },
				{ "function", "bonus" },
				{ "param1", DataManager.loginUserInfo.turn_key }
			};

			// The explicit type argument selects the generic Request overload that takes a
			// DelegateHttpCallback<LoginBonusEntity>.
			Request<LoginBonusEntity>(requestDictionary, OnGetLoginBonus, callback);
        }

        //------------------------------------------------------------------------------
        /// <summary>
        /// GetLoginBonus
        /// </summary>
        public void GetLoginBonus(DelegateHttpCallbackDictionary callback)
        {
            // This overload differs from the typed one only in the function name and the callback
            // type. The compiler picks it when the argument is a DelegateHttpCallbackDictionary.
            Dictionary<string, object> requestDictionary = new Dictionary<string, object>()
            {
                { "controller", "present" },
                { "function", "login_bonus" },
                { "param1", DataManager.loginUserInfo.turn_key }
            };

            Request(requestDictionary, callback);
        }

        //---------------------------------------------------------------------------
        public void RegisterByDeviceID(string nickName, DelegateHttpCallback callback)
        {
            // The literal "force" in param2 also appears in the link and restore requests below.
            // It is a fixed value, not caller input.
            Dictionary<string, object> requestDictionary = new Dictionary<string, object>()
            {
                { "controller", "startup" },
                { "function", "new_game" },
                { "param1", nickName },
                { "param2", "force" },
            };

            // OnRegisterByDeviceID treats turn, user_status and racepoint as optional.
            // OnGetRegisterData requires turn and user_status.
            Request(requestDictionary, OnRegisterByDeviceID, callback);
        }

        //---------------------------------------------------------------------------
        public void InitDevice(DelegateHttpCallbackDictionary callback)
        {
            // The startup "init" call takes no paramN entries. Its device details travel in the
            // separate dictionary built below.
            Dictionary<string, object> requestDictionary = new Dictionary<string, object>()
            {
                { "controller", "startup" },
                { "function", "init" }
            };

            // These values are keyed by name rather than by position and go to Request as its
            // third argument. They are kept apart from the controller and function dictionary.
            Dictionary<string, object> initParams = new Dictionary<string, object>();
            // Both values come from Unity's SystemInfo and are read at call time, so they describe
            // the device running the game.
            initParams.Add("device_name", UnityEngine.SystemInfo.deviceName);
            initParams.Add("device_os", UnityEngine.SystemInfo.operatingSystem);
            initParams.Add("device_info", Utils.GetDeviceInformation());
            // The advertising id and the tracking flag are read from AdvertisingIDService when the
            // request is built. Values that change later are not reflected in a request already
            // sent.
            initParams.Add("advertising_id", AdvertisingIDService.AdvertisingID);
            initParams.Add("tracking_enabled", AdvertisingIDService.IsTrackingEnable);

            // The caller's dictionary callback gets the raw reply. No entity is built for init
            // here.
            Request(requestDictionary, callback, initParams);
        }


        public void ViewLoginStamp(int card_key, DelegateHttpCallback callback)
		{
			// card_key is sent as param1 under the startup controller. The reply becomes the
			// shared login stamp data in OnViewLoginStamp.
			Dictionary<string, object> requestDictionary = new Dictionary<string, object>()
			{
				{ "controller", "startup" },
				{ "function", "view_login_stamp" },
				{ "param1", card_key }
			};

			// OnViewLoginStamp always overwrites DataManager.loginStampData when GetDictData
			// yields a dictionary, setting either a new stamp or null.
			Request(requestDictionary, OnViewLoginStamp, callback);
		}

        public void LinkFacebook(string fb_token, DelegateHttpCallback callback)
        {
            // The Facebook token goes in param1 with the fixed "force" in param2, the same shape
            // as the Twitter link request.
            Dictionary<string, object> requestDictionary = new Dictionary<string, object>
            {
                { "controller", "link"},
                { "function","link_facebook"},
                { "param1", fb_token },
                { "param2", "force"}
            };

            // OnFinishLinkAccount is shared by the Facebook, Twitter and email link calls. On
            // success it reports the current logged-in user, not data parsed from this reply.
            Request(requestDictionary, OnFinishLinkAccount, callback);
        }

        public void UnlinkTwitter(DelegateHttpCallback callback)
        {
            // The unlink request carries no parameters. It relies only on the controller and
            // function names.
            Dictionary<string, object> requestDictionary = new Dictionary<string, object>
            {
                { "controller", "link"},
                { "function","unlink_twitter"}
            };

            // OnFinishUnLinkAccount is shared with UnlinkFacebook and hands the reply to
            // DispatchToDataRow.
            Request(requestDictionary, OnFinishUnLinkAccount, callback);
        }

        public void LinkTwitter(string twitter_id, DelegateHttpCallback callback)
        {
            // Sends a Twitter id as given, not a token, under the function name shown, with
            // "force" in param2.
            Dictionary<string, object> requestDictionary = new Dictionary<string, object>
            {
                { "controller", "link"},
                { "function","link_twitter_debug"},
                {"param1", twitter_id },
                { "param2", "force"}
            };

            Request(requestDictionary, OnFinishLinkAccount, callback);
        }

        //------------------------------------------------------------------------------
        /// <summary>
        /// UnlinkFacebook
        /// </summary>
        public void UnlinkFacebook(DelegateHttpCallback callback)
        {
            // This is the Facebook counterpart of UnlinkTwitter and uses the same handler.
            Dictionary<string, object> requestDictionary = new Dictionary<string, object>
            {
                { "controller", "link"},
                { "function","unlink_facebook"}
            };

            Request(requestDictionary, OnFinishUnLinkAccount, callback);
        }

        //------------------------------------------------------------------------------
        /// <summary>
        /// LinkEmail
        /// </summary>
        public void LinkEmail(string userEmail, string password, DelegateHttpCallback callback)
        {
            // Email and password take param1 and param2, and "force" moves to param3.
            Dictionary<string, object> requestDictionary = new Dictionary<string, object>
            {
                { "controller", "link"},
                { "function","link_mailpass"},
                { "param1", userEmail },
                { "param2", password },
                { "param3", "force"}
            };

            Request(requestDictionary, OnFinishLinkAccount, callback);
        }
        //------------------------------------------------------------------------
        public void RestoreFacebook(string fb_token, DelegateHttpCallback callback)
        {
            // Restores use the "startup" controller, not "link". All four restore methods share
            // OnFinishRestoreDevice.
            Dictionary<string, object> requestDictionary = new Dictionary<string, object>
            {
                { "controller", "startup"},
                { "function","restore_facebook"},
                { "param1", fb_token },
                { "param2", "force"}
            };

            Request(requestDictionary, OnFinishRestoreDevice, callback);
        }

        //------------------------------------------------------------------------------
        /// <summary>
        /// RestoreTwitter
        /// </summary>
        public void RestoreTwitter(string twitter_id, DelegateHttpCallback callback)
        {
            // Same shape as RestoreFacebook, with the Twitter id in place of the token.
            Dictionary<string, object> requestDictionary = new Dictionary<string, object>
            {
                { "controller", "startup"},
                { "function","restore_twitter_debug"},
                { "param1", twitter_id },
                { "param2", "force"}
            };

            Request(requestDictionary, OnFinishRestoreDevice, callback);
        }

        //------------------------------------------------------------------------------
        /// <summary>
        /// RestoreDevice
        /// </summary>
        public void RestoreDevice(String nickName, DelegateHttpCallback callback)
        {
            // The only restore request without a "force" entry. It sends just the nickname.
            Dictionary<string, object> requestDictionary = new Dictionary<string, object>
            {
                { "controller", "startup"},
                { "function","restore_device"},
                { "param1", nickName }
            };

            Request(requestDictionary, OnFinishRestoreDevice, callback);
        }

        //---------------------------------------------------------------------
        public void RestoreByEmail(string email, string password, DelegateHttpCallback callback)
        {
            // Email, password and "force" occupy param1 to param3, the same layout as LinkEmail
            // but under the startup controller.
            Dictionary<string, object> requestDictionary = new Dictionary<string, object>()
                {
                    { "controller", "startup"},
                    { "function","restore_mailpass"},
                    { "param1", email },
                    { "param2", password},
                    { "param3", "force" }
                };

            Request(requestDictionary, OnFinishRestoreDevice, callback);
        }

        //---------------------------------------------------------------------
        public void ChangeUserName(string userName, DelegateHttpCallback callback)
        {
            // Mode 0 in param1 matches RequestChangeNameFarmName, but this call sends only param2
            // and no param3.
            Dictionary<string, object> requestDictionary = new Dictionary<string, object>()
            {
                { "controller", "user"},
                { "function","change_other_name"},
                { "param1", 0 },
                { "param2", userName }
            };

            // OnFinishChangeUserName passes the reply to DispatchToDataRow with DataRow as the row
            // type.
            Request(requestDictionary, OnFinishChangeUserName, callback);
        }

        //------------------------------------------------------------------------------
        /// <summary>
        /// StartUpSendEmailCode
        /// </summary>
        public void StartUpSendEmailCode(string email, DelegateHttpCallback callback)
        {
            // Sending an email code uses the startup controller. Verifying it uses the link
            // controller, and recover or change uses the user controller.
            Dictionary<string, object> requestDictionary = new Dictionary<string, object>()
            {
                { "controller", "startup"},
                { "function","send_email_code"},
                { "param1", email }
            };

            Request(requestDictionary, OnSendEmailCodeInfo, callback);
        }

        //------------------------------------------------------------------------
        public void LinkEmailOnly(string userEmail, DelegateHttpCallback callback)
        {
            // The dictionary skips param2, so the request carries the email and "force" but no
            // password. The result goes to the same link handler as LinkEmail.
            Dictionary<string, object> requestDictionary = new Dictionary<string, object>
            {
                { "controller", "link"},
                { "function","link_mailpass"},
                { "param1", userEmail },
                { "param3", "force"}
            };

            Request(requestDictionary, OnFinishLinkAccount, callback);
        }

        //------------------------------------------------------------------------------
        /// <summary>
        /// VerifyEmailCode
        /// </summary>
        public void VerifyEmailCode(string code, DelegateHttpCallback callback)
        {
            // The code is sent as typed. OnVerifyEmailCodeInfo passes the reply to
            // DispatchToDataRow.
            Dictionary<string, object> requestDictionary = new Dictionary<string, object>()
            {
                { "controller", "link" },
                { "function","verified_email_code" },
                { "param1", code }
            };

            Request(requestDictionary, OnVerifyEmailCodeInfo, callback);
        }

        //------------------------------------------------------------------------------
        /// <summary>
        /// SendCodeToEmailCode
        /// </summary>
        public void SendCodeToEmailCode(string code, DelegateHttpCallback callback)
        {
            // On success the handler calls back with three nulls. A null first argument is the
            // only sign of success here.
            Dictionary<string, object> requestDictionary = new Dictionary<string, object>()
            {
                { "controller", "user" },
                { "function","recover_email_code" },
                { "param1", code }
            };

            Request(requestDictionary, OnSendCodeToEmailCodeInfo, callback);
        }

        //------------------------------------------------------------------------------
        /// <summary>
        /// ChangeCodeByEmailCode
        /// </summary>
        public void ChangeCodeByEmailCode(string code, DelegateHttpCallback callback)
        {
            // This one uses function "change_email_code". It shares the callback pattern of
            // OnSendCodeToEmailCodeInfo.
            Dictionary<string, object> requestDictionary = new Dictionary<string, object>()
            {
                { "controller", "user" },
                { "function","change_email_code" },
                { "param1", code }
            };

            Request(requestDictionary, OnChangeCodeByEmailCodeInfo, callback);
        }

        //------------------------------------------------------------------------------
        /// <summary>
        /// ChangeUserSetting
        /// </summary>
        public void ChangeUserSetting(Boolean notificationEnable, DelegateHttpCallback callback = null)
        {
            // The bool is sent as an integer. True becomes 1 and false becomes 0.
            Dictionary<string, object> requestDictionary = new Dictionary<string, object>()
            {
                { "controller", "user" },
                { "function","change_notification_setting" },
                { "param1", notificationEnable == true ? 1 : 0 }
            };

            Request(requestDictionary, OnChangeUserSetting, callback);
        }

        //------------------------------------------------------------------------------
        /// <summary>
        /// ChangeAutoCombination
        /// </summary>
        public void ChangeAutoCombination(int orderIndex, Boolean autoCombinationEnable, DelegateHttpCallback callback = null)
        {
            // orderIndex passes through unchanged. The flag is turned into 1 or 0 as the trailing
            // comment notes.
            Dictionary<string, object> requestDictionary = new Dictionary<string, object>()
            {
                { "controller", "user" },
                { "function","change_auto_card_combination" },
                { "param1", orderIndex },
                { "param2", autoCombinationEnable == true ? 1 : 0 } // 0: off, 1: on
            };

            // The callback is optional. DispatchToDataRow receives it with UserSettingEntity as
            // the row type.
            Request(requestDictionary, OnChangeAutoCombination, callback);
        }

        //------------------------------------------------------------------------------
        /// <summary>
        /// GetUserSetting
        /// </summary>
        public void GetUserSetting(DelegateHttpCallback callback)
        {
            // Reads the configuration that ChangeUserSetting and ChangeAutoCombination change. All
            // three use the same UserSettingEntity row type.
            Dictionary<string, object> requestDictionary = new Dictionary<string, object>()
            {
                { "controller", "user" },
                { "function","user_config" }
            };

            Request(requestDictionary, OnUserSetting, callback);
        }

        //---------------------------------------------------------------------
        private void OnFinishChangeUserName(IDictionary json, DelegateHttpCallback callback)
        {
            // Mapping the reply and calling back are left to the inherited DispatchToDataRow.
            DispatchToDataRow<DataRow>(json, callback);
        }

        //---------------------------------------------------------------------
        private void OnFinishUnLinkAccount(IDictionary json, DelegateHttpCallback callback)
        {
            DispatchToDataRow<DataRow>(json, callback);
        }
        //---------------------------------------------------------------------

        private void OnFinishLinkAccount(IDictionary json, DelegateHttpCallback callback)
        {
            // A "success" status calls back with the user. Any other status calls back with the
            // status text.
            if(json["status"].ToString() == "success")
            {
                // On success the callback receives the shared logged-in UserEntity. Nothing from
                // the reply is mapped into it here.
                UserEntity user = DataManager.loginUserInfo;
                if (callback != null)
                {
                    // The confirmation box is shown only when a callback was supplied. A link call
                    // made with a null callback succeeds silently.
                    MessageBoxCommon.Instance.Show(MessageBoxCommon.MessageType.YES, TextDefine.ON_FINISH_LINK_ACCOUNT);
                    callback(null, null, user);
                }
               
            }
            else if (callback != null)
            {
                // On failure the status text itself goes in the first callback argument. The name
                // and setting handlers further down put json["error"] there instead.
                callback(json["status"].ToString(), null, null);
            }
           
        }

        //------------------------------------------------------------------------------
        /// <summary>
        /// OnSendCodeToEmailCodeInfo
        /// </summary>
        private void OnSendCodeToEmailCodeInfo(IDictionary json, DelegateHttpCallback callback)
        {
            // Success yields no payload. Any other status is passed back as the first argument.
            if (json["status"].ToString() == "success")
            {
                if (callback != null)
                {
                    callback(null, null, null);
                }
            }
            else if (callback != null)
            {
                callback(json["status"].ToString(), null, null);
            }
        }

        //------------------------------------------------------------------------------
        /// <summary>
        /// OnChangeCodeByEmailCodeInfo
        /// </summary>
        private void OnChangeCodeByEmailCodeInfo(IDictionary json, DelegateHttpCallback callback)
        {
            // This handler follows the same rule as OnSendCodeToEmailCodeInfo: null first argument
            // on success, status text otherwise.
            if (json["status"].ToString() == "success")
            {
                if (callback != null)
                {
                    callback(null, null, null);
                }
            }
            else if (callback != null)
            {
                callback(json["status"].ToString(), null, null);
            }
        }


        //------------------------------------------------------------------------------
        /// <summary>
        /// OnCheckUserActive
        /// </summary>
        private void OnCheckUserActive(IDictionary json, DelegateHttpCallback callback)
        {
            // The handler continues only when GetDictData returns a dictionary. Otherwise nothing
            // else happens in this method.
            var data = GetDictData(json, callback);
            if (data != null)
            {
                // A default entity is created first so that the callback still gets an object if
                // mapping throws. The empty catch keeps that default in place.
                RecentUserEntity recentUser = new RecentUserEntity();
                try
                {
                    recentUser = Utils.GetObject<RecentUserEntity>(data);
                }
                catch (Exception) { }
                if (callback != null)
                {
                    callback(null, null, recentUser);
                }
            }
        }
        //------------------------------------------------------------------------------
        /// <summary>
        /// OnFinishRestoreDevice
        /// </summary>
        private void OnFinishRestoreDevice(IDictionary json, DelegateHttpCallback callback)
        {
            var data = GetDictData(json, callback);
            if (data != null)
            {
                // Two action values are handled. "VERIFIED_EMAIL_OK" calls back with no user.
                // "LOGIN_OK" builds one. Any other action value leads to no callback from this
                // method.
                if (data["action"].ToString() == "VERIFIED_EMAIL_OK")
                {
                    if (callback != null)
                    {
                        callback(null, null, null);
                    }
                }
                else if (data["action"].ToString() == "LOGIN_OK")
                {
                    // token and turn_key sit next to "user" in the reply, not inside it, so they
                    // are copied onto the mapped entity separately.
                    IDictionary userDict = data["user"] as IDictionary;

                    UserEntity user = new UserEntity();
                    user = Utils.GetObject<UserEntity>(userDict);
                    user.token = data["token"].ToString();
                    user.turn_key = data["turn_key"].ToString();
                    if (callback != null)
                    {
                        // The restored user goes only to the callback. Storing it as
                        // DataManager.loginUserInfo is not done here.
                        callback(null, null, user);
                    }
                }
                
            }
        }

        // On InitDevice
        private void OnInitDevice(IDictionary json, DelegateHttpCallback callback)
        {
            DispatchToDataRow<DataRow>(json, callback);
        }

        //------------------------------------------------------------------------------
        /// <summary>
        /// OnRegisterByDeviceID
        /// </summary>
        private void OnRegisterByDeviceID(IDictionary json, DelegateHttpCallback callback)
        {
            // This handler reads the same four sections as the login and register handlers. Here
            // only "user", "token" and "turn_key" are used unconditionally.
            var data = GetDictData(json, callback);
            if (data != null)
            {
                IDictionary userDict = data["user"] as IDictionary;
                IDictionary turnDict = data["turn"] as IDictionary;
                IDictionary userStatusDict = data["user_status"] as IDictionary;
                IDictionary racepointDict = data["racepoint"] as IDictionary;

                // The newly constructed entity is immediately replaced by the one GetObject
                // returns.
                UserEntity user = new UserEntity();
                user = Utils.GetObject<UserEntity>(userDict);
                user.token = data["token"].ToString();
                user.turn_key = data["turn_key"].ToString();
                // Each optional section is mapped only when present as a dictionary. The "as" cast
                // turns a missing or non-object section into null.
                if (turnDict != null)
                {
                    user.turnEntity = Utils.GetObject<TurnEntity>(turnDict);
                }
                if (userStatusDict != null)
                {
                    user.userStatus = Utils.GetObject<UserStatusEntity>(userStatusDict);
                }
                if (racepointDict != null)
                {
                    user.racePoint = Utils.GetObject<RacePoint>(racepointDict);
                }

                if (callback != null)
                {
                    callback(null, null, user);
                }
            }
        }

        //------------------------------------------------------------------------------
        /// <summary>
        /// OnViewLoginStamp
        /// </summary>
        private void OnViewLoginStamp(IDictionary json, DelegateHttpCallback callback)
        {
            var data = GetDictData(json, callback);
            if (data != null)
            {
                // Whether the stamp section exists decides if the shared stamp data is set or
                // cleared.
                if (data.Contains("login_stamp_rally"))
                {
                    IDictionary stampDict = data["login_stamp_rally"] as IDictionary;
                    LoginStampEntity stamp = Utils.GetObject<LoginStampEntity>(stampDict);
                    // next_card is mapped into its own entity type and attached. GetObject on the
                    // outer dictionary does not fill it.
                    stamp.nextRank = Utils.GetObject<LoginStampNextRankEntity>(stampDict["next_card"] as IDictionary);

                    // The "presents" array becomes itemList through Utils.GetList.
                    stamp.itemList = Utils.GetList<LoginStampItemEntity>(stampDict["presents"] as IList);
                    // presents_next_card is optional. When it is absent, the field keeps whatever
                    // GetObject produced.
                    if (stampDict.Contains("presents_next_card"))
                    {
                        stamp.presents_next_card = Utils.GetObject<LoginStampItemEntity>(stampDict["presents_next_card"] as IDictionary);
                    }

                    
                    // The stamp is stored in DataManager, and the callback below reads it back
                    // from there.
                    DataManager.loginStampData = stamp;
                }
                else
                {
                    // The value is set to null so a stale stamp from an earlier call is not
                    // reported again.
                    DataManager.loginStampData = null;
                }
                if (callback != null)
                {
                    // The callback receives the shared value, either the new stamp or null.
                    callback(null, null, DataManager.loginStampData);
                }
            }
        }

        //------------------------------------------------------------------------------
        /// <summary>
        /// OnAutoTurn
        /// </summary>
        private void OnAutoTurn(IDictionary json, DelegateHttpCallback callback)
        {
            var data = GetDictData(json, callback);
            if (data != null)
            {
                // Auto turns read their turn data from "turn_data". Manual turns read it from
                // "turn".
                IDictionary turnDict = data["turn_data"] as IDictionary;

                TurnEntity turnEntity = new TurnEntity();
                // This fresh entity is what the callback receives. The shared
                // loginUserInfo.turnEntity is updated field by field below, not replaced.
                turnEntity = Utils.GetObject<TurnEntity>(turnDict);

                // turn and year are parsed with int.Parse. Text that is not an integer throws a
                // FormatException, and the callback is then never reached.
                DataManager.loginUserInfo.turnEntity.turn = int.Parse(turnDict["turn"].ToString());
                DataManager.loginUserInfo.turnEntity.year = int.Parse(turnDict["year"].ToString());

                // month and week are updated only when present. Otherwise the shared entity keeps
                // its previous month and week.
                if (turnDict["month"] != null)
                {
                    DataManager.loginUserInfo.turnEntity.month = int.Parse(turnDict["month"].ToString());
                }

                if (turnDict["week"] != null)
                {
                    DataManager.loginUserInfo.turnEntity.week = int.Parse(turnDict["week"].ToString());
                }

                // The new turn_key replaces the shared one, so the next AutoTurn, ManualNextTurn,
                // bonus or suggestion request sends the key from this reply.
                DataManager.loginUserInfo.turn_key = data["turn_key"].ToString();
                // The confirm key comes from the top level of the reply, not from "data".
                turnEntity.confirm_key = json["confirm_key"].ToString();
                Debug.Log("turn_key in api: " + (json["confirm_key"].ToString()));

                if (callback != null)
                {
                    callback(null, null, turnEntity);
                }
            }
        }

        //------------------------------------------------------------------------------
        /// <summary>
        /// OnManualNextTurn
        /// </summary>
        private void OnManualNextTurn(IDictionary json, DelegateHttpCallback callback)
        {
            var data = GetDictData(json, callback);
            if (data != null)
            {
                // This reads the same fields as OnAutoTurn, but from "turn", and it also keeps the
                // week's race list.
                IDictionary turnDict = data["turn"] as IDictionary;

                TurnEntity turnEntity = new TurnEntity();
                turnEntity = Utils.GetObject<TurnEntity>(turnDict);

                // As in OnAutoTurn, the shared turn entity is updated in place. Month and week
                // change only when present.
                DataManager.loginUserInfo.turnEntity.turn = int.Parse(turnDict["turn"].ToString());
                DataManager.loginUserInfo.turnEntity.year = int.Parse(turnDict["year"].ToString());

                if (turnDict["month"] != null)
                {
                    DataManager.loginUserInfo.turnEntity.month = int.Parse(turnDict["month"].ToString());
                }

                if (turnDict["week"] != null)
                {
                    DataManager.loginUserInfo.turnEntity.week = int.Parse(turnDict["week"].ToString());
                }

                // The turn key is rotated here too, so manual and automatic turns both leave the
                // latest key in loginUserInfo.
                DataManager.loginUserInfo.turn_key = data["turn_key"].ToString();
                // The confirm key is taken from the top-level json and attached to the returned
                // turn entity.
                turnEntity.confirm_key = json["confirm_key"].ToString();

                Debug.Log("turn_key in api: " + (json["confirm_key"].ToString()));

                // list_race is kept as a raw IList. If it is absent or not a list, weekRaceData is
                // null.
                turnEntity.weekRaceData = data["list_race"] as IList;

                if (callback != null)
                {
                    callback(null, null, turnEntity);
                }
            }
        }

        //------------------------------------------------------------------------------
        /// <summary>
        /// OnGetLoginData
        /// </summary>
        private void OnGetLoginData(IDictionary json, DelegateHttpCallback callback)
        {
            var data = GetDictData(json, callback);
            if (data != null)
            {
                // All four sections are read with "as" casts. Unlike the register handlers, none
                // of them is null-checked before mapping.
                IDictionary userDict = data["user"] as IDictionary;
                IDictionary turnDict = data["turn"] as IDictionary;
                IDictionary userStatusDict = data["user_status"] as IDictionary;
                IDictionary racepointDict = data["racepoint"] as IDictionary;

                UserEntity user = new UserEntity();
                user = Utils.GetObject<UserEntity>(userDict);
                // token and turn_key are copied from the top level of the reply onto the mapped
                // user.
                user.token = data["token"].ToString();
                user.turn_key = data["turn_key"].ToString();
                user.turnEntity = Utils.GetObject<TurnEntity>(turnDict);
                user.userStatus = Utils.GetObject<UserStatusEntity>(userStatusDict);
                user.racePoint = Utils.GetObject<RacePoint>(racepointDict);
                // The log line dereferences racePoint right after mapping.
                Debug.Log("point=" + user.racePoint.point);

                if (callback != null)
                {
                    // The logged-in user is handed to the callback. It is not stored in
                    // DataManager here.
                    callback(null, null, user);
                }
            }
        }

        //------------------------------------------------------------------------------
        /// <summary>
        /// OnGetLoginBonus
        /// </summary>
        private void OnGetLoginBonus(IDictionary json, DelegateHttpCallback<LoginBonusEntity> callback)
        {
            // Only a "success" status leads to a callback. Any other status returns without
            // calling it.
            if (json["status"].ToString() == "success")
            {
                Debug.Log(MiniJSON.Json.Serialize(json));
                List<LoginBonusEntity> dataArray = new List<LoginBonusEntity>();
                if (callback != null)
                {
                    callback(null, null, dataArray);
                }
            }
        }

        //------------------------------------------------------------------------------
        /// <summary>
        /// CheckCrash
        /// </summary>
        public void CheckCrash(DelegateHttpCallback<CrashEntity> callback)
        {
            // Only controller and function are sent. The reply is an array handled by
            // OnCheckCrash.
            Dictionary<string, object> requestDictionary = new Dictionary<string, object>()
            {
                { "controller", "confirmation" },
                { "function", "get" },
            };

            Request(requestDictionary, OnCheckCrash, callback);
        }

        //------------------------------------------------------------------------------
        /// <summary>
        /// OnCheckCrash
        /// </summary>
        private void OnCheckCrash(IDictionary json, DelegateHttpCallback<CrashEntity> callback)
        {
            // GetListData yields the array of records. When it yields null, no callback is made
            // here.
            var dataArrays = GetListData(json, callback);
            if (dataArrays != null)
            {
                List<CrashEntity> list = new List<CrashEntity>();
                // Each element is cast to IDictionary by the foreach. For an empty array the
                // callback receives an empty list.
                foreach (IDictionary data in dataArrays)
                {
                    CrashEntity obj = new CrashEntity();
                    obj = Utils.GetObject<CrashEntity>(data);
                    // token and app_version come from the nested "request_params" object of each
                    // record, not from its top level.
                    IDictionary paramsDict = data["request_params"] as IDictionary;
                    obj.token = paramsDict["token"].ToString();
                    obj.app_version = paramsDict["app_version"].ToString();
                    list.Add(obj);
                }

                if (callback != null)
                {
                    callback(null, null, list);
                }
            }
        }

        //------------------------------------------------------------------------------
        /// <summary>
        /// OnGetRegisterData
        /// </summary>
        private void OnGetRegisterData(IDictionary json, DelegateHttpCallback callback)
        {
            // Same mapping as login, except racepoint is optional here.
            var data = GetDictData(json, callback);
            if (data != null)
            {
                IDictionary userDict = data["user"] as IDictionary;
                IDictionary turnDict = data["turn"] as IDictionary;
                IDictionary userStatusDict = data["user_status"] as IDictionary;
                IDictionary racepointDict = data["racepoint"] as IDictionary;

                UserEntity user = new UserEntity();
                user = Utils.GetObject<UserEntity>(userDict);
                user.token = data["token"].ToString();
                user.turn_key = data["turn_key"].ToString();
                // Logs the freshly received turn key.
                Debug.Log(user.turn_key);
                user.turnEntity = Utils.GetObject<TurnEntity>(turnDict);
                user.userStatus = Utils.GetObject<UserStatusEntity>(userStatusDict);
                // Race point is mapped only when the reply has it. Otherwise it stays as GetObject
                // left it.
                if (racepointDict != null)
                {
                    user.racePoint = Utils.GetObject<RacePoint>(racepointDict);
                }


                if (callback != null)
                {
                    callback(null, null, user);
                }
            }
        }

        //------------------------------------------------------------------------------
        /// <summary>
        /// OnGetUserStatus
        /// </summary>
        private void OnGetUserStatus(IDictionary json, DelegateHttpCallback callback)
        {
            // Handles both GetUserStatus overloads. Whoever the user is, the callback runs and
            // then onUserStatusChanged fires.
            var data = GetDictData(json, callback);
            if (data != null)
            {
                IDictionary userDict = data["user"] as IDictionary;
                IDictionary turnDict = data["turn"] as IDictionary;
                IDictionary userStatusDict = data["user_status"] as IDictionary;


                UserEntity user = new UserEntity();

                user = Utils.GetObject<UserEntity>(userDict);

                // Only turn_key is copied from the top level. token is not, so the result's token
                // is whatever GetObject filled from the "user" section.
                user.turn_key = data["turn_key"].ToString();

                // TryParse writes straight into the field. Text that does not parse leaves it
                // false.
                if (data.Contains("turn_new_email_code"))
                {
                    bool.TryParse(data["turn_new_email_code"].ToString(), out user.turn_new_email_code);
                }
                
				// max_partner is parsed only when the value is not null. A string such as "3" sets
				// 3 on the returned user.
				int max_partner = 0;
				if (data ["max_partner"] != null) {
					max_partner = int.Parse(data ["max_partner"].ToString ());
					user.max_partner = max_partner;
				}
                // user_status is optional and is mapped only when it is a dictionary.
                if (userStatusDict != null)
                {
                    user.userStatus = Utils.GetObject<UserStatusEntity>(userStatusDict);
                }
				// The shared user's max_partner is overwritten even when the status belongs to
				// another user. OnGetOtherUserStatus undoes this after the call returns.
				DataManager.loginUserInfo.max_partner = user.max_partner;
                Debug.Log(user.token);
                
                // The turn section is optional and is mapped only when present.
                if (turnDict != null)
                {
                    user.turnEntity = Utils.GetObject<TurnEntity>(turnDict);
                }

                // The race point is copied from the turn entity, so racePoint.point and point_max
                // follow the turn data in this reply.
                user.racePoint.point = user.turnEntity.point;
                user.racePoint.point_max = user.turnEntity.point_max;

                // The "is IDictionary" test skips both a null value and a value that is not an
                // object.
                if (data["tutorial_info"] is IDictionary)
                {
                    user.tutorial_info = Utils.GetObject<TutorialInfoEntity>(data["tutorial_info"] as IDictionary);  
                }

                // The caller's callback runs before subscribers to onUserStatusChanged are
                // notified.
                if (callback != null)
                {
                    callback(null, null, user);
                }

                if (onUserStatusChanged != null)
                {
                    // Subscribers receive the same entity the callback got.
                    onUserStatusChanged(user);
                }
            }
        }

        //------------------------------------------------------------------------------
        /// <summary>
        /// OnGetUserAssets
        /// </summary>
        private void OnGetUserAssets(IDictionary json, DelegateHttpCallback callback)
        {
            var data = GetDictData(json, callback);
            if (data != null)
            {
                // Both sections are read as lists.
                IList listTipsDict = data["tips"] as IList;
                IList listUserItemDict = data["all_user_items"] as IList;


                // The shared lists are emptied and refilled, so they hold exactly this reply's
                // items. Anything added to them earlier is discarded.
                DataManager.listTips.Clear();
                DataManager.listUserItem.Clear();
                foreach (IDictionary dict in listTipsDict)
                {
                    DataManager.listTips.Add(Utils.GetObject<TipsBeforRace>(dict));
                }
                foreach (IDictionary dict in listUserItemDict)
                {
                    DataManager.listUserItem.Add(Utils.GetObject<userItem>(dict));

                }



                // Each platform flag is set only when its key is present. Otherwise the previous
                // DataManager value is kept.
                if (data.Contains("apple_checking"))
                {
                    // This is a direct cast, so the value must be a boxed bool. A string such as
                    // "true" would throw an InvalidCastException.
                    DataManager.apple_checking = (bool)data["apple_checking"];

                }

				if (data.Contains("android_checking"))
				{
					DataManager.android_checking = (bool)data["android_checking"];
				}

                if (data.Contains("windowPhone_checking"))
                {
                    DataManager.windowPhone_checking = (bool)data["windowPhone_checking"];

                }

				if (data.Contains("active_horse_items"))
				{
					// The four horse item flags are parsed from text with Boolean.Parse, which
					// accepts "True" or "false" in any letter case.
					IDictionary horseAssets = data["active_horse_items"] as IDictionary;
					DataManager.activeFoalHorseItem = Boolean.Parse(horseAssets["foal_horse"].ToString());
					DataManager.activeHorseSaveItem = Boolean.Parse(horseAssets["save_horse"].ToString());
					DataManager.activeRaceHorseItem = Boolean.Parse(horseAssets["race_horse"].ToString());
					DataManager.activeRetireHorseItem = Boolean.Parse(horseAssets["retired_horse"].ToString());
				}

                if (callback != null)
                {
                    // No entity is returned. Callers read the refreshed tips, items and flags from
                    // DataManager.
                    callback(null, null, null);
                }
            }
        }

        //------------------------------------------------------------------------------
        /// <summary>
        /// GetFriendList
        /// </summary>
        public void GetFriendList(DelegateHttpCallbackDictionary callback)
        {
            // The raw response goes straight to the caller's dictionary callback.
            Dictionary<string, object> requestDictionary = new Dictionary<string, object>
            {
                { "controller", "friend"},
                { "function","list_friends"}
            };
            Request(requestDictionary, callback);
        }

        private void OnListFriend(IDictionary json, DelegateHttpCallback callback)
        {
            var data = GetDictData(json, callback);
            if (data != null)
            {
                UserEntity user = new UserEntity();
                user.listFriendStatus.Clear();
                if (data["data"] != null)
                {
                    IList list = data["data"] as IList;
                    user.listFriendStatus = Utils.GetList<UserStatusEntity>(list);
                }
                if (callback != null)
                {
                    callback(null, null, user);
                }
            }
        }

        //------------------------------------------------------------------------------
        // GetAcceptFriend
        public void GetAcceptFriend(int userId, DelegateHttpCallback callback)
        {
            // The typed-callback overload routes through OnAcceptFriend, which builds a
            // FriendEntity with the confirm key.
            Dictionary<string, object> requestDictionary = new Dictionary<string, object>
            {
                { "controller", "friend"},
                { "function","approved_friend"},
                { "param1", userId}
            };

            Request(requestDictionary, OnAcceptFriend, callback);
        }

        /// <summary>
        /// The overloads differ only in callback type, so GetAcceptFriend(id, null) does not
        /// compile until the null is cast to one delegate type.
        /// </summary>
        public void GetAcceptFriend(int userId, DelegateHttpCallbackDictionary callback)
        {
            Dictionary<string, object> requestDictionary = new Dictionary<string, object>
            {
                { "controller", "friend"},
                { "function","approved_friend"},
                { "param1", userId}
            };

            Request(requestDictionary, callback);
        }

        //------------------------------------------------------------------------------
        // GetSearchFriend
        public void GetSearchFriend(string userNickName, DelegateHttpCallbackDictionary callback)
        {
            // The nickname is sent as given in param1. The caller gets the raw reply.
            Dictionary<string, object> requestDictionary = new Dictionary<string, object>
            {
                { "controller", "friend"},
                { "function","find_user"},
                { "param1", userNickName}
            };

            Request(requestDictionary, callback);
        }

        //------------------------------------------------------------------------------
        // GetRecommendedUser
        public void GetRecommendedUser(DelegateHttpCallbackDictionary callback)
        {
            // Uses the same "list_users" function as GetListUser, but returns the raw reply rather
            // than a mapped UserEntity.
            Dictionary<string, object> requestDictionary = new Dictionary<string, object>
            {
                { "controller", "friend"},
                { "function","list_users"}
            };

            Request(requestDictionary, callback);
        }

        //------------------------------------------------------------------------------
        // GetInviteFriendById
        public void GetInviteFriendById(int userId, DelegateHttpCallback callback)
        {
            // The typed overload maps the reply with OnInviteFriendById.
            Dictionary<string, object> requestDictionary = new Dictionary<string, object>
            {
                { "controller", "friend"},
                { "function","invite_by_id"},
                { "param1", userId}
            };

            Request(requestDictionary, OnInviteFriendById, callback);
        }

        /// <summary>
        /// The dictionary-callback twin of the overload above. It builds the same request but skips
        /// the handler.
        /// </summary>
        public void GetInviteFriendById(int userId, DelegateHttpCallbackDictionary callback)
        {
            Dictionary<string, object> requestDictionary = new Dictionary<string, object>
            {
                { "controller", "friend"},
                { "function","invite_by_id"},
                { "param1", userId}
            };

            Request(requestDictionary, callback);
        }

        //------------------------------------------------------------------------------
        // GetInviteFriendByCode
        public void GetInviteFriendByCode(string code, DelegateHttpCallback callback)
        {
            // The invite code goes in param1. OnInviteByCodeFriend reads the friend from the
            // reply's nested "data" object.
            Dictionary<string, object> requestDictionary = new Dictionary<string, object>
            {
                { "controller", "friend"},
                { "function","invite_by_invite_code"},
                { "param1", code}
            };

            Request(requestDictionary, OnInviteByCodeFriend, callback);
        }

        //------------------------------------------------------------------------------
        // GetFriendCode

        public void GetFriendCode(DelegateHttpCallback callback)
        {
            // Fetches the user's own invite code. OnInviteByCode copies "invite_code" onto a
            // FriendEntity.
            Dictionary<string, object> requestDictionary = new Dictionary<string, object>
            {
                { "controller", "friend"},
                { "function","invite_code"}
            };

            Request(requestDictionary, OnInviteByCode, callback);
        }

        //------------------------------------------------------------------------------
        // GetDeleteFriend
        public void GetDeleteFriend(int userId, DelegateHttpCallbackDictionary callback)
        {
            // Only a dictionary-callback form exists here, so the caller gets the raw reply.
            Dictionary<string, object> requestDictionary = new Dictionary<string, object>
            {
                { "controller", "friend"},
                { "function","remove_friend"},
                { "param1", userId}
            };

            Request(requestDictionary, callback);
        }

        //------------------------------------------------------------------------------
        public void GetDenyRequestFriend(int userId, DelegateHttpCallback callback)
        {
            // The typed overload routes through OnDenyRequestById.
            Dictionary<string, object> requestDictionary = new Dictionary<string, object>
            {
                { "controller", "friend"},
                { "function","cancel_request"},
                { "param1", userId}
            };

            Request(requestDictionary, OnDenyRequestById, callback);
        }

        /// <summary>
        /// This overload sends the same cancel request and returns the raw reply.
        /// </summary>
        public void GetDenyRequestFriend(int userId, DelegateHttpCallbackDictionary callback)
        {
            Dictionary<string, object> requestDictionary = new Dictionary<string, object>
            {
                { "controller", "friend"},
                { "function","cancel_request"},
                { "param1", userId}
            };

            Request(requestDictionary, callback);
        }
  
        //---------------------------------------------------------------------------    
        private void OnDeleteFriend(IDictionary json, DelegateHttpCallback callback)
        {
            var data = GetDictData(json, callback);
            if (data != null)
            {
                FriendEntity friendEntity = new FriendEntity();
                friendEntity = Utils.GetObject<FriendEntity>(data);
                friendEntity.confirm_key = json["confirm_key"].ToString();
                if (callback != null)
                {
                    callback(null, null, friendEntity);
                }
            }
        }

        //---------------------------------------------------------------------------    
        private void OnAcceptFriend(IDictionary json, DelegateHttpCallback callback)
        {
            // Like the other friend handlers, this maps the whole "data" dictionary into a
            // FriendEntity and adds the top-level confirm key.
            var data = GetDictData(json, callback);
            if (data != null)
            {
                FriendEntity friendEntity = new FriendEntity();
                friendEntity = Utils.GetObject<FriendEntity>(data);
                // The confirm key is read from the top level of the reply, outside "data".
                friendEntity.confirm_key = json["confirm_key"].ToString();
                if (callback != null)
                {
                    callback(null, null, friendEntity);
                }
            }
        }

        //------------------------------------------------------------------------------
        // OnInviteFriendById
        private void OnInviteFriendById(IDictionary json, DelegateHttpCallback callback)
        {
            // Same mapping as OnAcceptFriend for the invite-by-id reply.
            var data = GetDictData(json, callback);
            if (data != null)
            {
                FriendEntity friendEntity = new FriendEntity();
                friendEntity = Utils.GetObject<FriendEntity>(data);
                friendEntity.confirm_key = json["confirm_key"].ToString();
                if (callback != null)
                {
                    callback(null, null, friendEntity);
                }
            }
        }

        //------------------------------------------------------------------------------
        // OnDenyRequestById
        private void OnDenyRequestById(IDictionary json, DelegateHttpCallback callback)
        {
            // Same mapping again for a cancelled request.
            var data = GetDictData(json, callback);
            if (data != null)
            {
                FriendEntity friendEntity = new FriendEntity();
                friendEntity = Utils.GetObject<FriendEntity>(data);
                friendEntity.confirm_key = json["confirm_key"].ToString();
                if (callback != null)
                {
                    callback(null, null, friendEntity);
                }
            }
        }

        //------------------------------------------------------------------------------
        // OnInviteByCode
        private void OnInviteByCode(IDictionary json, DelegateHttpCallback callback)
        {
            // No confirm key is read here. Only invite_code is copied explicitly after mapping.
            var data = GetDictData(json, callback);
            if (data != null)
            {
                FriendEntity friendEntity = new FriendEntity();
                friendEntity = Utils.GetObject<FriendEntity>(data);
                // This ToString throws if "invite_code" is missing from the data.
                friendEntity.invite_code = data["invite_code"].ToString();
                if (callback != null)
                {
                    callback(null, null, friendEntity);
                }
            }
        }

        //------------------------------------------------------------------------------
        // OnInviteByCodeFriend
        private void OnInviteByCodeFriend(IDictionary json, DelegateHttpCallback callback)
        {
            // The friend sits one level deeper, under data["data"], unlike the other friend
            // handlers.
            var data = GetDictData(json, callback);
            if (data != null)
            {
                FriendEntity friendEntity = new FriendEntity();
                friendEntity = Utils.GetObject<FriendEntity>(data["data"] as IDictionary);
                friendEntity.confirm_key = json["confirm_key"].ToString();
                if (callback != null)
                {
                    callback(null, null, friendEntity);
                }
            }
        }

        //---------------------------------------------------------------------------
        // ListPending

        public void GetListPending(int page, DelegateHttpCallback callback)
        {
            // page is sent as given in param1. OnListPending puts the result in listPendingStatus.
            Dictionary<string, object> requestDictionary = new Dictionary<string, object>
            {
                { "controller", "friend"},
                { "function","list_request"},
                { "param1", page}
            };

            Request(requestDictionary, OnListPending, callback);
        }

        //---------------------------------------------------------------------------
        // ListPending

        public void GetListPending(int page, DelegateHttpCallbackDictionary callback)
        {
            // The dictionary-callback version of the same pending-list request.
            Dictionary<string, object> requestDictionary = new Dictionary<string, object>
            {
                { "controller", "friend"},
                { "function","list_request"},
                { "param1", page}
            };

            Request(requestDictionary, callback);
        }

        /// <summary>
        /// Builds a fresh UserEntity whose only filled list is listPendingStatus.
        /// </summary>
        private void OnListPending(IDictionary json, DelegateHttpCallback callback)
        {
            var data = GetDictData(json, callback);
            if (data != null)
            {
                UserEntity user = new UserEntity();
                // The list is cleared first and then replaced by the mapped list when "data" is
                // present.
                user.listPendingStatus.Clear();
                if (data["data"] != null)
                {
                    IList list = data["data"] as IList;
                    user.listPendingStatus = Utils.GetList<UserStatusEntity>(list);
                }
                if (callback != null)
                {
                    callback(null, null, user);
                }
            }
        }

        //---------------------------------------------------------------------------
        //GetListUser

        public void GetListUser(int page, DelegateHttpCallback callback)
        {
            // Routes "list_users" through OnListUser.
            Dictionary<string, object> requestDictionary = new Dictionary<string, object>
            {
                { "controller", "friend"},
                { "function","list_users"}
            };

            Request(requestDictionary, OnListUser, callback);
        }

        //---------------------------------------------------------------------------
        //GetTutorialLoginBonus
        public void GetTutorialLoginBonus(DelegateHttpCallbackDictionary callback)
        {
            // Uses "login_bonus" under the startup controller. GetLoginBonus uses it under the
            // present controller.
            Dictionary<string, object> requestDictionary = new Dictionary<string, object>
            {
                { "controller", "startup"},
                { "function","login_bonus"}
            };

            Request(requestDictionary, callback);
        }

        /// <summary>
        /// Same shape as OnListPending, but fills listuserStatus.
        /// </summary>
        private void OnListUser(IDictionary json, DelegateHttpCallback callback)
        {
            var data = GetDictData(json, callback);
            if (data != null)
            {
                UserEntity user = new UserEntity();
                user.listuserStatus.Clear();
                if (data["data"] != null)
                {
                    IList list = data["data"] as IList;
                    user.listuserStatus = Utils.GetList<UserStatusEntity>(list);
                }
                if (callback != null)
                {
                    callback(null, null, user);
                }
            }
        }

        //------------------------------------------------------------------------------
        // OnGetMyProfile
        private void OnGetMyProfile(IDictionary json, DelegateHttpCallback callback)
        {
            // Only userStatus is filled, from "my_profile". The rest of the returned entity stays
            // as the constructor leaves it.
            var data = GetDictData(json, callback);
            if (data != null)
            {
                UserEntity user = new UserEntity();

                if (data["my_profile"] != null)
                {
                    IDictionary list = data["my_profile"] as IDictionary;
                    user.userStatus = Utils.GetObject<UserStatusEntity>(list);
                }

                if (callback != null)
                {
                    callback(null, null, user);
                }
            }
        }

        /// <summary>
        /// The user id goes in param1.
        /// </summary>
        public void GetMyProfile(int userId, DelegateHttpCallback callback)
        {
            Dictionary<string, object> requestDictionary = new Dictionary<string, object>
            {
                { "controller", "profile"},
                { "function","my_profile"},
                { "param1", userId}
            };

            Request(requestDictionary, OnGetMyProfile, callback);
        }

        //-------------------------------------------------------------------------------
        public void ReceiveGiftByCode(string code, DelegateHttpCallback callback)
        {
            // The gift code is sent as typed.
            Dictionary<string, object> requestDictionary = new Dictionary<string, object>
            {
                { "controller", "gift_code"},
                { "function","receive_gift_with_code"},
                { "param1", code}
            };

            Request(requestDictionary, OnReceiveGiftByCode, callback);
        }

        /// <summary>
        /// The gift reply reuses FriendEntity, filled from "data" plus the top-level confirm key.
        /// </summary>
        private void OnReceiveGiftByCode(IDictionary json, DelegateHttpCallback callback)
        {
            var data = GetDictData(json, callback);
            if (data != null)
            {
                FriendEntity friendEntity = new FriendEntity();
                friendEntity = Utils.GetObject<FriendEntity>(data);
                friendEntity.confirm_key = json["confirm_key"].ToString();
                if (callback != null)
                {
                    callback(null, null, friendEntity);
                }
            }
        }
        //-------------------------------------------------------------------------------
        /// <summary>
        /// GetListOutComming
        /// </summary>
        public void GetListOutComming(int page, DelegateHttpCallback callback)
        {
            // Mapped by OnListOutComming into listPendingOut.
            Dictionary<string, object> requestDictionary = new Dictionary<string, object>
            {
                { "controller", "friend"},
                { "function","list_request_out_coming"},
                { "param1", page}
            };

            Request(requestDictionary, OnListOutComming, callback);
        }

        /// <summary>
        /// GetListFriendRequest
        /// </summary>
        public void GetListFriendRequest(int page, DelegateHttpCallbackDictionary callback)
        {
            // The same "list_request_out_coming" request with a raw dictionary callback.
            Dictionary<string, object> requestDictionary = new Dictionary<string, object>
            {
                { "controller", "friend"},
                { "function","list_request_out_coming"},
                { "param1", page}
            };

            Request(requestDictionary, callback);
        }

          
        /// <summary>
        /// Fills listPendingOut on a fresh entity, cleared first and then replaced when "data" is
        /// present.
        /// </summary>
        private void OnListOutComming(IDictionary json, DelegateHttpCallback callback)
        {
            var data = GetDictData(json, callback);
            if (data != null)
            {
                UserEntity user = new UserEntity();
                user.listPendingOut.Clear();
                if (data["data"] != null)
                {
                    IList list = data["data"] as IList;
                    user.listPendingOut = Utils.GetList<UserStatusEntity>(list);
                }
                if (callback != null)
                {
                    callback(null, null, user);
                }
            }
        }

        //-------------------------------------------------------------------------------
        /// <summary>
        /// GetInfoPrensentInviteCode
        /// </summary>
        public void GetInfoPrensentInviteCode(DelegateHttpCallback callback)
        {
            // Asks for the present information shown before using an invite code. OnGetInfoPresent
            // maps it.
            Dictionary<string, object> requestDictionary = new Dictionary<string, object>
            {
                { "controller", "friend"},
                { "function","view_present_before"}
            };

            Request(requestDictionary, OnGetInfoPresent, callback);
        }
        /// <summary>
        /// The "data" array becomes friend.listInfo as CodePresent items. The callback gets the
        /// FriendEntity.
        /// </summary>
        private void OnGetInfoPresent(IDictionary json, DelegateHttpCallback callback)
        {
            var data = GetDictData(json, callback);
            if (data != null)
            {
                FriendEntity friend = new FriendEntity();
                if (data["data"] != null)
                {
                    IList list = data["data"] as IList;
                    friend.listInfo = Utils.GetList<CodePresent>(list);
                }
                if (callback != null)
                {
                    callback(null, null, friend);
                }
            }
        }

        /// <summary>
        /// On success the result is a fresh UserEntity carrying only the confirm key on its
        /// userStatus.
        /// </summary>
        private void OnChangeOwnerNameFarmName(IDictionary json, DelegateHttpCallback callback)
        {
            if(json["status"].ToString() == "success")
            {
                Debug.Log(json["status"].ToString());
                UserEntity user = new UserEntity();
                user.userStatus.confirm_key = json["confirm_key"].ToString();

                if (callback != null)
                {
                    callback(null, null, user);
                }
            }
            else if(callback != null)
            {
                // Failure passes json["error"] first and the status second. Both must be present,
                // or ToString throws.
                callback(json["error"].ToString(), json["status"].ToString(), null);
            }
            
        }

        /// <summary>
        /// Same result shape as the owner and farm name handler.
        /// </summary>
        private void OnChangeFamilyNamePosition(IDictionary json, DelegateHttpCallback callback)
        {
            if (json["status"].ToString() == "success")
            {
                UserEntity user = new UserEntity();
                user.userStatus.confirm_key = json["confirm_key"].ToString();

                if (callback != null)
                {
                    callback(null, null, user);
                }
            }
            else if (callback != null)
            {
                callback(json["error"].ToString(), json["status"].ToString(), null);
            }
        }

        /// <summary>
        /// Mode 0 in param1 sends the owner name and farm name. For example, ("A", "B") is sent as
        /// param1 0, param2 "A", param3 "B".
        /// </summary>
        public void RequestChangeNameFarmName(string ownerName, string farmName, DelegateHttpCallback callback)
        {
            Dictionary<string, object> requestDictionary = new Dictionary<string, object>
            {
                { "controller", "user"},
                { "function","change_other_name"},
                { "param1", 0 },
                { "param2", ownerName },
                { "param3", farmName }
            };
            Request(requestDictionary, OnChangeOwnerNameFarmName, callback);
        }

        //-------------------------------------------------------------------------------
        public void RequestChangeFamilyNamePosition(string familyName, int position, DelegateHttpCallback callback)
        {
            // Mode 1 sends the family name and an integer position. For example, ("C", 2) is sent
            // as param1 1, param2 "C", param3 2.
            Dictionary<string, object> requestDictionary = new Dictionary<string, object>
            {
                { "controller", "user"},
                { "function","change_other_name"},
                { "param1", 1 },
                { "param2", familyName },
                { "param3", position }
            };
            Request(requestDictionary, OnChangeFamilyNamePosition, callback);
        }


        //-------------------------------------------------------------------------------
        public void RecomenNextTurn(IDictionary json, DelegateHttpCallback callback)
        {
            // This handler is public, unlike the others, and is passed to RequestWithConfirmkey by
            // RequestRecomenNextTurn.
            var data = GetDictData(json, callback);
            if (data != null)
            {
                SuggetNexturn info = new SuggetNexturn();
                // has_suggest and message_code are parsed from text. Values that cannot be parsed
                // throw before the callback runs.
                info.has_suggest = Boolean.Parse(data["has_suggest"].ToString());
                // The confirm key comes from the top level of the reply.
                info.confirm_key = json["confirm_key"].ToString();
                info.message_code = int.Parse(data["message_code"].ToString());

                if (callback != null)
                {
                    callback(null, null, info);
                }
            }
        }

        public void RequestRecomenNextTurn(DelegateHttpCallback callback)
        {
            // The current turn key from the shared logged-in user goes in param1, as in
            // ManualNextTurn.
            Dictionary<string, object> requestDictionary = new Dictionary<string, object>
            {
                { "controller", "turn"},
                { "function","pre_next_turn"},
                { "param1", DataManager.loginUserInfo.turn_key }
            };
            RequestWithConfirmkey(requestDictionary, RecomenNextTurn, callback);
        }

        //-------------------------------------------------------------------------------
        public void RequestChangeJockeyColor(int jockey_pattern, int jockey_arm_pattern, 
            int jockey_bgcolor, int jockey_fcolor, int jockey_arm_bgcolor, int jockey_arm_fcolor, DelegateHttpCallback callback)
        {
            // The six jockey values go out by position in the order of the method's parameters,
            // from pattern to arm foreground color.
            Dictionary<string, object> requestDictionary = new Dictionary<string, object>
                {
                    { "controller", "user"},
                    { "function","change_jockey"},
                    { "param1", jockey_pattern},
                    { "param2", jockey_arm_pattern},
                    { "param3", jockey_bgcolor},
                    { "param4", jockey_fcolor},
                    { "param5", jockey_arm_bgcolor},
                    { "param6", jockey_arm_fcolor },
                };

            Request(requestDictionary, OnChangeJockey, callback);
         }

        /// <summary>
        /// The result is a JockeySkillEntity that carries only the confirm key.
        /// </summary>
        private void OnChangeJockey(IDictionary json, DelegateHttpCallback callback)
        {
            if (json["status"].ToString() == "success")
            {
                JockeySkillEntity user = new JockeySkillEntity();
                user.confirm_key = json["confirm_key"].ToString();

                if (callback != null)
                {
                    callback(null, null, user);
                }
            }
            else if (callback != null)
            {
                callback(json["error"].ToString(), json["status"].ToString(), null);
            }

        }

        //-------------------------------------------------------------------------------
        public void RequestChangeHorse(int horse_menko, int horse_blinker, 
            int horse_shadowroll, int horse_cheek_pieces, int horse_vantage_color, DelegateHttpCallback callback)
        {
            // The five horse equipment values are sent by position, param1 to param5.
            Dictionary<string, object> requestDictionary = new Dictionary<string, object>
            {
                { "controller", "user"},
                { "function","change_horse"},
                { "param1", horse_menko},
                { "param2", horse_blinker},
                { "param3", horse_shadowroll},
                { "param4", horse_cheek_pieces},
                { "param5", horse_vantage_color}
            };

            Request(requestDictionary, OnChangeHorse, callback);
        }

        /// <summary>
        /// Reuses JockeySkillEntity to carry the confirm key, with the same failure arguments as
        /// OnChangeJockey.
        /// </summary>
        private void OnChangeHorse(IDictionary json, DelegateHttpCallback callback)
        {
            if (json["status"].ToString() == "success")
            {
                JockeySkillEntity user = new JockeySkillEntity();
                user.confirm_key = json["confirm_key"].ToString();

                if (callback != null)
                {
                    callback(null, null, user);
                }
            }
            else if (callback != null)
            {
                callback(json["error"].ToString(), json["status"].ToString(), null);
            }
        }
        //------------------------------------------------------------------------------
        /// <summary>
        /// OnSendEmailCodeInfo
        /// </summary>
        private void OnSendEmailCodeInfo(IDictionary json, DelegateHttpCallback callback)
        {
            // Mapping and callback happen in DispatchToDataRow with DataRow as the row type.
            DispatchToDataRow<DataRow>(json, callback);
        }

        //------------------------------------------------------------------------------
        /// <summary>
        /// OnVerifyEmailCodeInfo
        /// </summary>
        private void OnVerifyEmailCodeInfo(IDictionary json, DelegateHttpCallback callback)
        {
            DispatchToDataRow<DataRow>(json, callback);
        }

        //------------------------------------------------------------------------------
        /// <summary>
        /// OnChangeUserSetting
        /// </summary>
        private void OnChangeUserSetting(IDictionary json, DelegateHttpCallback callback)
        {
            // The three setting handlers all map with UserSettingEntity.
            DispatchToDataRow<UserSettingEntity>(json, callback);
        }

        //------------------------------------------------------------------------------
        /// <summary>
        /// OnChangeAutoCombination
        /// </summary>
        private void OnChangeAutoCombination(IDictionary json, DelegateHttpCallback callback)
        {
            DispatchToDataRow<UserSettingEntity>(json, callback);
        }

        //------------------------------------------------------------------------------
        /// <summary>
        /// OnUserSetting
        /// </summary>
        private void OnUserSetting(IDictionary json, DelegateHttpCallback callback)
        {
            DispatchToDataRow<UserSettingEntity>(json, callback);
        }

        //---------------------------------------------------------------------------
        /// <summary>
        /// GetUserAnalyze
        /// </summary>
        private void GetUserAnalyze(IDictionary json, DelegateHttpCallback<UserEntity> callback)
        {
            // Handles both OnRequestUserAnalyze overloads. The typed callback takes a list, so the
            // single analysed user is wrapped in one.
            var data = GetDictData(json, callback);
            if (data != null)
            {
                List<UserEntity> listUserEntity = new List<UserEntity>();
				UserEntity user = new UserEntity();
                if (data["release_official_race"] != null)
                {
                    // This is a direct cast, so the value must be a boxed bool.
                    user.release_official_race = (Boolean)data["release_official_race"];
                }
                if (data["history"] != null)
                {
                    // Each history bucket, from G1 to "all", is mapped only when present. Missing
                    // buckets keep the entity's defaults.
                    IDictionary old = data["history"] as IDictionary;
                    if (old["G1"] != null)
                    {
                        IDictionary oneHistoryDict = old["G1"] as IDictionary;
                        user.allHistory.G1 = Utils.GetObject<OneHistory>(oneHistoryDict);
                    }
                    if (old["G2"] != null)
                    {
                        IDictionary oneHistoryDict = old["G2"] as IDictionary;
                        user.allHistory.G2 = Utils.GetObject<OneHistory>(oneHistoryDict);
                    }
                    if (old["G3"] != null)
                    {
                        IDictionary oneHistoryDict = old["G3"] as IDictionary;
                        user.allHistory.G3 = Utils.GetObject<OneHistory>(oneHistoryDict);
                    }
                    if (old["important"] != null)
                    {
                        IDictionary oneHistoryDict = old["important"] as IDictionary;
                        user.allHistory.important = Utils.GetObject<OneHistory>(oneHistoryDict);
                    }
                    if (old["other"] != null)
                    {
                        IDictionary oneHistoryDict = old["other"] as IDictionary;
                        user.allHistory.other = Utils.GetObject<OneHistory>(oneHistoryDict);
                    }
                    if (old["all"] != null)
                    {
                        IDictionary oneHistoryDict = old["all"] as IDictionary;
                        user.allHistory.all = Utils.GetObject<OneHistory>(oneHistoryDict);
                    }
                }

                if (data["battle_info"] != null)
                {
                    IDictionary battle = data["battle_info"] as IDictionary;
                    // The battle info is mapped first. Its official history list is then mapped
                    // explicitly.
                    user.userBattleInfo = Utils.GetObject<UserBattleInfoEntity>(battle);

                    if (battle["official_history_list"] != null)
                    {
                        IDictionary old_list = battle["official_history_list"] as IDictionary;
                        user.userBattleInfo.official_history_list = Utils.GetObject<OfficialHistory>(old_list);

                        // Each missing rank group is replaced with an empty OneOfficialHistory.
                        // When the list is present, rank_10, rank_20, rank_30 and total are never
                        // left null.
                        if (old_list["rank_10"] != null)
                        {
                            IDictionary oneHistoryDict = old_list["rank_10"] as IDictionary;
                            user.userBattleInfo.official_history_list.rank_10 = Utils.GetObject<OneOfficialHistory>(oneHistoryDict);
                        }
                        else
                        {
                            user.userBattleInfo.official_history_list.rank_10 = new OneOfficialHistory();
                        }

                        if (old_list["rank_20"] != null)
                        {
                            IDictionary oneHistoryDict = old_list["rank_20"] as IDictionary;
                            user.userBattleInfo.official_history_list.rank_20 = Utils.GetObject<OneOfficialHistory>(oneHistoryDict);
                        }
                        else
                        {
                            user.userBattleInfo.official_history_list.rank_20 = new OneOfficialHistory();
                        }

                        if (old_list["rank_30"] != null)
                        {
                            IDictionary oneHistoryDict = old_list["rank_30"] as IDictionary;
                            user.userBattleInfo.official_history_list.rank_30 = Utils.GetObject<OneOfficialHistory>(oneHistoryDict);
                        }
                        else
                        {
                            user.userBattleInfo.official_history_list.rank_30 = new OneOfficialHistory();
                        }


                        if (old_list["total"] != null)
                        {
                            IDictionary oneHistoryDict = old_list["total"] as IDictionary;
                            user.userBattleInfo.official_history_list.total = Utils.GetObject<OneOfficialHistory>(oneHistoryDict);
                        }
                        else
                        {
                            user.userBattleInfo.official_history_list.total = new OneOfficialHistory();
                        }
                    }
                    else
                    {
                        // When there is no official history list, a new empty one is set.
                        user.userBattleInfo.official_history_list = new OfficialHistory();
                    }
                }

                // The list always holds exactly one UserEntity.
                listUserEntity.Add(user);
                if (callback != null)
                {
                    callback(null, null, listUserEntity);
                }
            }
        }

        //---------------------------------------------------------------------------
        /// <summary>
        /// OnRequestUserAnalyze
        /// </summary>
        public void OnRequestUserAnalyze(DelegateHttpCallback<UserEntity> callback)
        {
            // Without param1 the analysis covers the logged-in user.
            Dictionary<string, object> requestDictionary = new Dictionary<string, object>
            {
                { "controller", "user"},
                { "function","user_analyze"}
            };

            Request(requestDictionary, GetUserAnalyze, callback);
        }

        /// <summary>
        /// Adds the other user's id in param1 and uses the same handler.
        /// </summary>
        public void OnRequestUserAnalyze(int userId, DelegateHttpCallback<UserEntity> callback)
        {
            Dictionary<string, object> requestDictionary = new Dictionary<string, object>
            {
                { "controller", "user"},
                { "function","user_analyze"},
                { "param1", userId}
            };

            Request(requestDictionary, GetUserAnalyze, callback);
        }

        public void OnRequestMakeFriend(string id_friend, DelegateHttpCallback callback)
        {
            // id_friend is sent as the string given, under "invite_by_ids".
            Dictionary<string, object> requestDictionary = new Dictionary<string, object>
                {
                    { "controller", "friend" },
                    { "function","invite_by_ids" },
                    { "param1", id_friend }
                };

            Request(requestDictionary, OnSentInVite, callback);
        }

        private void OnSentInVite(IDictionary json, DelegateHttpCallback callback)
        {
            // Without a callback, nothing is read from the reply.
            if (callback != null)
            {
                if (json["status"].ToString() == "success")
                {
                    callback(null, null, null);
                }
                else
                {
                    // Failure passes json["error"] and json["status"], the same way as the name
                    // and equipment handlers.
                    callback(json["error"].ToString(), json["status"].ToString(), null);
                }
            }
        }
	}

}
