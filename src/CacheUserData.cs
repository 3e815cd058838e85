/*
 * Keeps per-device user settings and account state and saves them through Serializable() from the
 * AbstractDataSerializable base. Each property setter first compares the new value with the stored
 * one and only then stores it and saves, so assigning an unchanged value writes nothing. Account
 * switches go through ChangeLocalToken and ResetUserInfo. Both ask the player through
 * MessageBoxCommon before replacing or clearing the token, and the private LocalToken setter
 * resets the home camera before saving. A token's user id is read with
 * Utils.GetValueFromEncrypted, and GenerateToken builds a token under the same user_id key.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using FENVELIX.WelleVik;

[Serializable]
public class CacheUserData : AbstractDataSerializable<CacheUserData>
{
    
    /// <summary>
    /// Starts at Define.KEY_AGREE_ON, so a new instance reports that value from CheckAgreement
    /// until a different value is assigned.
    /// </summary>
    string _agreement =  Define.KEY_AGREE_ON;
    protected override string FileName 
    {
        get
        {
            // Name the base class uses for this data's save file.
            return "CachingUserData";
        }
    }

    string _lastDomain ;
    int _tutorialLevel ;
    string _localToken ;
    bool _isLinkedAccount ;
    /// <summary>
    /// Exposed through LastIntroTime; starts at 0.
    /// </summary>
    int _lastIntroDay = 0 ;

    bool _isShowEffectInjry;
    int _countInjury;
    /// <summary>
    /// Starts true, so CheckShowPopupSetting reports true until a setter turns it off.
    /// </summary>
    bool _isShowPopupSetting = true;

    int _quantitySetting;
    /// <summary>
    /// Ids of battle races already viewed. The array is null until SetBattleRaceViewed first runs,
    /// and IsBattleRaceViewed treats null as nothing viewed.
    /// </summary>
    public int[] _listBattleRaceViewed;

    public string CheckAgreement
    {
        get
        {
            return _agreement;
        }

        set
        {
            if (_agreement != value)
            {
                _agreement = value;
                Serializable();
            }
        }
    }


    public CacheUserData()
    {
    }

    /// <summary>
    /// Deserialization constructor with the standard ISerializable signature; all of its work is
    /// left to the base.
    /// </summary>
    public CacheUserData(SerializationInfo info, StreamingContext ctxt) : 
        base(info, ctxt)
    {
        
    }

    /// <summary>
    /// Stored as an int and cast back to TutorialPharse on read; setting the same phase again does
    /// not save.
    /// </summary>
    public TutorialPharse TutorialLevel 
    {
        get 
        {
            return (TutorialPharse)_tutorialLevel;
        }
        set
        { 
            if (_tutorialLevel != (int)value)
            {
                _tutorialLevel = (int)value;
                Serializable();
            }
        }
    }

    public string LocalToken
    {
        get 
        {
            return _localToken;
        }
        // Private, so the token changes only through SetLocalToken, ChangeLocalToken or
        // ResetUserInfo. A real change resets the home camera first and then saves.
        private set
        { 
            if (_localToken != value)
            {
                _localToken = value;
                ChangedAccount();
                Serializable();
            }
        }
    }

    public bool IsLinkAccount
    {
        get 
        {
            return _isLinkedAccount;
        }
        set
        { 
            if (_isLinkedAccount != value)
            {
                _isLinkedAccount = value;
                Serializable();
            }
        }
    }
    
    public int LastIntroTime
    {
        get 
        {
            return _lastIntroDay;
        }
        set
        { 
            if (_lastIntroDay != value)
            {
                _lastIntroDay = value;
                Serializable();
            }
        }
    }
    
    public string LastDomain
    {
        get 
        {
            return _lastDomain;
        }
        set
        { 
            if (_lastDomain != value)
            {
                _lastDomain = value;
                Serializable();
            }
        }
    }

    public bool CheckShowEffectInjury
    {
        get
        {
            return this._isShowEffectInjry ;
        }
        set
        {
            if(_isShowEffectInjry != value)
	        {
                this._isShowEffectInjry = value;
                Serializable();
	        }
        }
    }

    public int CheckCountInjury
    {
        get
        {
            return this._countInjury ;
        }
        set
        {
            if (this._countInjury != value)
            {
                this._countInjury = value;
                Serializable();
            }
        }
    }

    public bool CheckShowPopupSetting
    {
        get
        {
            return this._isShowPopupSetting ;
        }
        set
        {
            if (this._isShowPopupSetting != value)
            {
                this._isShowPopupSetting = value;
                Serializable();
            }
        }
    }

    public int LastQuantitySetting
    {
        get
        {
            return this._quantitySetting;
        }
        set
        {
            if (_quantitySetting != value)
            {
                this._quantitySetting = value;
                Serializable();
            }

        }
    }

    public void ResetUserInfo(Action onChangeAccount, Action dontChangeAccount)
    {
        // Shows a yes/no box with three callbacks. The first and third both hide the box and run
        // dontChangeAccount; only the second clears the account.
        MessageBoxCommon.Instance.Show(
             MessageBoxCommon.MessageType.YES_NO, TextDefine.MESSAGE_ENV_CHANGE_CONFIRMATION,
             () =>
             {
                 MessageBoxCommon.Instance.Hide();
                 if (dontChangeAccount != null)
                 {
                     dontChangeAccount();
                 }
             },
             () =>
             {
                 // Each of these three setters saves separately, and only when its value actually
                 // changes. Clearing the token also resets the camera, but only if a token was
                 // stored.
                 LocalToken = string.Empty;
                 IsLinkAccount = false;
                 TutorialLevel = TutorialPharse.FIRST_MEET_OWNER;
                 if (onChangeAccount != null)
                 {
                     onChangeAccount();
                 }
             },
             () =>
             {
                 MessageBoxCommon.Instance.Hide();
                 if (dontChangeAccount != null)
                 {
                     dontChangeAccount();
                 }
             });
    }

    void ChangedAccount()
    {
        HomeCamera.ResetCameraPosition();
    }

    /// <summary>
    /// Khi change devide thi set local token ma khong hien thi thong bao update
    /// </summary>
    /// <param name="newToken"></param>
    public void SetLocalToken(string newToken)
    {
        // Stores the token directly, without the confirmation popup that ChangeLocalToken can
        // show.
        this.LocalToken = newToken;
    }

    /// <summary>
    /// Check thay doi sau khi update
    /// </summary>
    /// <param name="newToken"></param>
    public bool IsChangedUserId(string newToken)
    {
        bool isChanged = false;
        // A null or empty newToken always returns false. A non-empty token with no stored token
        // returns true, because only the string comparison runs. When both tokens exist and differ
        // as strings, only a different decoded user_id counts, so a reissued token for the same
        // user returns false.
        if (!string.IsNullOrEmpty(newToken))
        {
            isChanged = newToken != LocalToken;                
            if (isChanged && !string.IsNullOrEmpty(newToken) && !string.IsNullOrEmpty(LocalToken))
            {
                int newTokenUserId = Utils.GetValueFromEncrypted<int>(newToken, "user_id");
                int localTokenUserId = Utils.GetValueFromEncrypted<int>(LocalToken, "user_id");
                isChanged = (newTokenUserId != localTokenUserId);
            }
        }

        return isChanged;
    }

    /// <summary>
    /// Som bundle to make fake token
    /// </summary>
    /// <param name="userID"></param>
    /// <param name="tokenKey"></param>
    /// <returns></returns>
    public static string GenerateToken(int userID, string tokenKey)
    {
        var data = new Dictionary<string, object>
        {
            { "user_id", userID },
            { "token_key", tokenKey }
        };
        return Utils.GetEncryptedFromData(data);
    }

    /// <summary>
    /// 新しいユーザデータを受けとった後のトークンチェック。
    /// ユーザが変わっている場合は確認のポップアップを挟む。
    /// </summary>
    /// <param name="newToken"></param>
    public void ChangeLocalToken(string newToken, Action onChangeAccount, Action dontChangeAccount = null)
    {
        // There is no prompt when no token is stored yet. Otherwise, differing token strings count
        // as an account change only if their decoded user_id values differ; for example, two
        // tokens that both carry user_id 42 are stored without asking.
        bool isChanged = newToken != LocalToken && !string.IsNullOrEmpty(LocalToken);
        if (isChanged) {
            int newTokenUserId = Utils.GetValueFromEncrypted<int>(newToken, "user_id");
            int localTokenUserId = Utils.GetValueFromEncrypted<int>(LocalToken, "user_id");
            isChanged = (newTokenUserId != localTokenUserId);
        }
        
        if (isChanged) {
            
            MessageBoxCommon.Instance.Show(
                MessageBoxCommon.MessageType.YES_NO, TextDefine.MESSAGE_ACCOUNT_CHANGE_CONFIRMATION, 
                () => 
                {
                    MessageBoxCommon.Instance.Hide();
                    if (dontChangeAccount != null)
                    {
                        dontChangeAccount();
                    }
                },
                () => 
                {
                    // Only this callback stores the new token; the other two leave the stored
                    // token as it was.
                    this.LocalToken = newToken;
                    if (onChangeAccount != null)
                    {
                        onChangeAccount();
                    }
                },
                () => 
                {
                    MessageBoxCommon.Instance.Hide();
                    if (dontChangeAccount != null)
                    {
                        dontChangeAccount();
                    }
                });
        }
        else
        {
            // A first or same-user token is stored without asking; this saves and resets the
            // camera only if the string changed.
            LocalToken = newToken;
            if (onChangeAccount != null)
            {
                onChangeAccount();
            }
                
        }
    }

    public bool IsBattleRaceViewed(int id)
    {
        if (_listBattleRaceViewed != null)
        {
            // Array.Find returns the matching id itself, or 0 when the id is absent, so the > 0
            // test makes ids of 0 or below always report false.
            return Array.Find(_listBattleRaceViewed, m => m == id) > 0;
        }
        else
        {
            return false;
        }
    }

    public void SetBattleRaceViewed(int id)
    {
        // Copies the array into a list and appends the id only if it is absent, then replaces the
        // array and saves. A duplicate id changes nothing and writes nothing.
        List<int> listbattleRace = new List<int>();
        if (_listBattleRaceViewed != null)
        {
            listbattleRace = new List<int>(_listBattleRaceViewed);
        }

        if (!(listbattleRace.Contains(id)))
        {
            listbattleRace.Add(id);
            _listBattleRaceViewed = listbattleRace.ToArray();
            Serializable();
        }
    }
}
