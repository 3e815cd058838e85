/*
 * Static settings store built on PlayerPrefs. It holds the sound switches and volumes,
 * auto-combination switches, content version numbers, one-time markers and ROM version strings.
 * The graphics quality level is kept in CacheUserData instead. Setters save PlayerPrefs at once,
 * except IsFirstTimeTournamentTop, whose setter doesn't call Save. Boolean switches are stored as
 * "ON"/"OFF" strings and read as on when absent. LoadSoundValue restores any remembered volumes
 * and notifies listeners through onChangeSoundSetting; LoadQuality chooses a level from the
 * hardware on first use and then applies it.
 */
using System;
using UnityEngine;
public class SaveGameSetting
{
    /// <summary>
    /// The numbers line up with QualitySettings level indices, because LoadQuality passes the cast
    /// int straight to SetQualityLevel; None (-1) marks a level not yet chosen.
    /// </summary>
    public enum QualityType
    {
        None    = -1,
        Fastest = 0,
        Fast    = 1,
        Simple  = 2,
        Good    = 3,
        Beautiful = 4,
        Fantastic = 5
    }
    
    /// <summary>
    /// SE volume is stored unscaled, so its stored limit equals the 0 to 100 range that callers
    /// use.
    /// </summary>
    public const int MAX_SOUND_SE_VALUE = 100;
    public const int MAX_SOUND_BG_VALUE = 60;   // max = 100 * 0.6
    public const int DEFAULT_SE_VALUE = 100;
    public const int DEFAULT_BG_VALUE = 48;   // default = 80 * 0.6
    public const QualityType QUALITY_NONE = QualityType.None;
    /// <summary>
    /// LoadQuality only ever chooses among these three named levels: Fastest, Fast and Simple.
    /// </summary>
    public const QualityType QUALITY_MIN = QualityType.Fastest;
    public const QualityType QUALITY_NORMAL = QualityType.Fast;
    public const QualityType QUALITY_MAX = QualityType.Simple;
    public static event System.Action onChangeSoundSetting;
    public const string ENABLE_SETTING = "ENABLE_SETTING";

    const string KEY_ENABLE_BG_MUSIC = "BGM";
    const string KEY_ENABLE_SOUND_EFFECT = "SE";
    const string KEY_ENABLE_PUSH = "PUSH_NOTIFICATION";
    const string KEY_ENABLE_QUALITY = "QUALITY_LEVEL";
    const string KEY_ENABLE_AUTO_COMBINATION = "AUTO_COMBINATION";
    const string KEY_ENABLE_AUTO_COMBINATION_N = "AUTO_COMBINATION_N";
    const string KEY_ENABLE_AUTO_COMBINATION_R = "AUTO_COMBINATION_R";
    const string KEY_ENABLE_AUTO_COMBINATION_SR = "AUTO_COMBINATION_SR";
    const string KEY_ENABLE_AUTO_COMBINATION_UR = "AUTO_COMBINATION_UR";
    const string KEY_VALUE_BG_MUSIC = "BGM_VALUE";
    const string KEY_VALUE_SOUND_EFFECT = "SE_VALUE";
    const string KEY_VALUE_RECENT_BG_MUSIC = "RECENT_BGM_VALUE";
    const string KEY_VALUE_RECENT_SOUND_EFFECT = "RECENT_SE_VALUE";
    /// <summary>
    /// Any stored string other than ON reads as off.
    /// </summary>
    const string VALUE_ON = "ON";
    const string VALUE_OFF = "OFF";
    const string FIRST_LAUNCH = "FIRST_LAUNCH";
    const string KEY_LAST_TIME_REQUEST_VIEW_BATTLE_RACE = "BATTLE_RACE_VIEW_LAST_TIME";

    const string KEY_FIRST_TIME_CALL_BATTLE_RACE_OPTION = "FIRST_TIME_CALL_BATTLE_RACE_OPTION";
    const string KEY_FIRST_TIME_CALL_BATTLE_RACE_ENTRY = "FIRST_TIME_CALL_BATTLE_RACE_ENTRY";
    const string KEY_FIRST_TIME_CALL_BATTLE_RACE_BADGE = "FIRST_TIME_CALL_BATTLE_RACE_BADGE";
    const string KEY_FIRST_TIME_CALL_FREE_BATTLE_RACE_BADGE = "FIRST_TIME_CALL_FREE_BATTLE_RACE_BADGE";
    const string KEY_FIRST_TIME_CALL_BATTLE_RACE_FLOW = "FIRST_TIME_CALL_BATTLE_RACE_FLOW";
    const string KEY_FIRST_TIME_CALL_TOURNAMENT_TOP = "FIRST_TIME_CALL_TOURNAMENT_TOP";
    const string FIRST_SETTING = "FIRST_SETTING";

    const string KEY_FIRST_TIME_CALL_OFFICIAL_RACE_ENTRY = "FIRST_TIME_CALL_OFFICIAL_RACE_ENTRY";
    const string KEY_FIRST_TIME_CALL_OFFICIAL_RACE_FLOW = "FIRST_TIME_CALL_OFFICIAL_RACE_FLOW";
    const string KEY_FIRST_TIME_CALL_OFFICIAL_RACE_BADGE = "FIRST_TIME_CALL_OFFICIAL_RACE_BADGE";

    const string COMMON_MESSAGE_VERSION = "COMMON_MESSAGE_VERSION";
    const string TIP_INFORMATION_VERSION = "HORSE_CARD_TIP_VERSION";
    const string ROM_VERSION = "romVersion";
    const string ROM_VERSION_WON_FIRST = "romVersionWonFirst";

#region ENABLE_SETTING
    public static bool EnableBGM
    {
        get
        {
            return PlayerPrefs.GetString(KEY_ENABLE_BG_MUSIC, VALUE_ON) == VALUE_ON;
        }
        set
        {
            PlayerPrefs.SetString(KEY_ENABLE_BG_MUSIC, value ? VALUE_ON : VALUE_OFF);
            PlayerPrefs.Save();
        }
    }
    
    public static bool EnableSE
    {
        get
        {
            return PlayerPrefs.GetString(KEY_ENABLE_SOUND_EFFECT, VALUE_ON) == VALUE_ON;
        }
        set
        {
            PlayerPrefs.SetString(KEY_ENABLE_SOUND_EFFECT, value ? VALUE_ON : VALUE_OFF);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// 0 means nothing is remembered; LoadSoundValue restores only positive values and then resets
    /// this to 0.
    /// </summary>
    public static int RecentValueBGM
    {
        get
        {
            return PlayerPrefs.GetInt(KEY_VALUE_RECENT_BG_MUSIC, 0);
        }
        set
        {
            PlayerPrefs.SetInt(KEY_VALUE_RECENT_BG_MUSIC, value);
            PlayerPrefs.Save();
        }
    }

    public static int RecentValueSE
    {
        get
        {
            return PlayerPrefs.GetInt(KEY_VALUE_RECENT_SOUND_EFFECT, 0);
        }
        set
        {
            PlayerPrefs.SetInt(KEY_VALUE_RECENT_SOUND_EFFECT, value);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Stored on a 0 to 60 scale and exposed on 0 to 100. Setting 80 stores RoundToInt(48.0)=48,
    /// and reading 48 returns RoundToInt(80.0)=80. Rounding can shift a value on the round trip:
    /// setting 1 stores RoundToInt(0.6)=1, which reads back as RoundToInt(1.67)=2.
    /// </summary>
    public static int ValueBGM
    {
        get
        {
            int value = PlayerPrefs.GetInt(KEY_VALUE_BG_MUSIC, DEFAULT_BG_VALUE);
            return Mathf.RoundToInt(value / 0.6f);
        }
        set
        {
            int intValue = Mathf.RoundToInt(value * 0.6f);
            // Out-of-range results store the default instead of being clamped: setting 120 gives
            // 72, which is above 60, so 48 is stored and reads back as 80.
            PlayerPrefs.SetInt(KEY_VALUE_BG_MUSIC, (intValue <= MAX_SOUND_BG_VALUE && intValue >= 0) ? intValue : DEFAULT_BG_VALUE);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// The factor here is 1, so the value is stored exactly as given.
    /// </summary>
    public static int ValueSE
    {
        get
        {
            int value = PlayerPrefs.GetInt(KEY_VALUE_SOUND_EFFECT, DEFAULT_SE_VALUE);
            return Mathf.RoundToInt(value / 1f);
        }
        set
        {
            int intValue = Mathf.RoundToInt(value * 1f);
            // Values outside 0 to 100 store the default 100 instead of being clamped; setting -5
            // reads back as 100.
            PlayerPrefs.SetInt(KEY_VALUE_SOUND_EFFECT, (intValue <= MAX_SOUND_SE_VALUE && intValue >= 0) ? intValue : DEFAULT_SE_VALUE);
            PlayerPrefs.Save();
        }
    }

    public static bool EnablePushNotification
    {
        get
        {
            return PlayerPrefs.GetString(KEY_ENABLE_PUSH, VALUE_ON) == VALUE_ON;
        }
        set
        {
			PlayerPrefs.SetString(KEY_ENABLE_PUSH, value ? VALUE_ON : VALUE_OFF);
            PlayerPrefs.Save();
        }
    }

    public static bool EnableAutoCombination_N
    {
        get
        {
            return PlayerPrefs.GetString(KEY_ENABLE_AUTO_COMBINATION_N, VALUE_ON) == VALUE_ON;
        }
        set
        {
            PlayerPrefs.SetString(KEY_ENABLE_AUTO_COMBINATION_N, value ? VALUE_ON : VALUE_OFF);
            PlayerPrefs.Save();
        }
    }

    public static bool EnableAutoCombination_R
    {
        get
        {
            return PlayerPrefs.GetString(KEY_ENABLE_AUTO_COMBINATION_R, VALUE_ON) == VALUE_ON;
        }
        set
        {
            PlayerPrefs.SetString(KEY_ENABLE_AUTO_COMBINATION_R, value ? VALUE_ON : VALUE_OFF);
            PlayerPrefs.Save();
        }
    }

    public static bool EnableAutoCombination_SR
    {
        get
        {
            return PlayerPrefs.GetString(KEY_ENABLE_AUTO_COMBINATION_SR, VALUE_ON) == VALUE_ON;
        }
        set
        {
            PlayerPrefs.SetString(KEY_ENABLE_AUTO_COMBINATION_SR, value ? VALUE_ON : VALUE_OFF);
            PlayerPrefs.Save();
        }
    }

    public static bool EnableAutoCombination_UR
    {
        get
        {
            return PlayerPrefs.GetString(KEY_ENABLE_AUTO_COMBINATION_UR, VALUE_ON) == VALUE_ON;
        }
        set
        {
            PlayerPrefs.SetString(KEY_ENABLE_AUTO_COMBINATION_UR, value ? VALUE_ON : VALUE_OFF);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Defaults to 0 when nothing has been stored.
    /// </summary>
    public static int CommonMessageVersion
    {
        get
        {
            return PlayerPrefs.GetInt(COMMON_MESSAGE_VERSION, 0);
        }
        set
        {
            PlayerPrefs.SetInt(COMMON_MESSAGE_VERSION, value);
            PlayerPrefs.Save();
        }
    }

    public static int TipContentVersion
    {
        get
        {
            return PlayerPrefs.GetInt(TIP_INFORMATION_VERSION, 0);
        }
        set
        {
            PlayerPrefs.SetInt(TIP_INFORMATION_VERSION, value);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Does nothing when no listener is subscribed.
    /// </summary>
    public static void DispatchChangeSoundSetting()
    {
        if(onChangeSoundSetting != null)
            onChangeSoundSetting();
    }

    public static void LoadSoundValue()
    {
        // A positive remembered value replaces the current volume and is then consumed, so a
        // second call changes nothing. For example, RecentValueBGM 50 sets ValueBGM to 50 (stored
        // as 30), and RecentValueBGM becomes 0.
        if(RecentValueBGM > 0)
        {
            ValueBGM = RecentValueBGM;
            RecentValueBGM = 0;
        }

        if(RecentValueSE > 0)
        {
            ValueSE = RecentValueSE;
            RecentValueSE = 0;
        }

        // Listeners are notified even when neither volume changed.
        DispatchChangeSoundSetting();
    }

    /// <summary>
    /// Kept in CacheUserData, not PlayerPrefs; the stored int is cast to QualityType with no range
    /// check.
    /// </summary>
    public static QualityType CurrentQuality
    {
        get
        {
            return (QualityType)CacheUserData.Instance.LastQuantitySetting;
        }
        set
        {
            CacheUserData.Instance.LastQuantitySetting = (int)value;
        }
    }

    public static void LoadQuality()
    {
        // A level is chosen only when none is stored. One core with under 1024 MB gives Fastest;
        // two or more cores with over 1024 MB gives Simple; anything else gives Fast. So 4 cores
        // with 3000 MB gives Simple, 1 core with 2048 MB gives Fast, and exactly 1024 MB always
        // gives Fast.
        if (CurrentQuality == QualityType.None)
        {
            int systemMemorySize = SystemInfo.systemMemorySize;
            int processorCount = SystemInfo.processorCount;
            CurrentQuality =  (processorCount == 1 && systemMemorySize < 1024)
                ? QualityType.Fastest
                : (processorCount >= 2 && systemMemorySize > 1024)
                    ? QualityType.Simple
                    : QualityType.Fast;

        }
        // Runs on every call, whether the level was just chosen or already stored; true allows
        // expensive changes to be applied.
        QualitySettings.SetQualityLevel((int)CurrentQuality, true);
    }

#endregion
#region TUTORIAL_STATUS
    public static void SetNotFirstRunGame()
    {
        // Only the presence of the key matters; once written, later calls leave it untouched.
        if (!PlayerPrefs.HasKey(FIRST_LAUNCH))
        {
            PlayerPrefs.SetString(FIRST_LAUNCH, "False");
            PlayerPrefs.Save();
        }
    }
    /// <summary>
    /// Returns an empty string when never set; callers decide the format of the stored string.
    /// </summary>
    public static string BattleRaceLastTimeView
    {
        get
        {
            if (PlayerPrefs.HasKey(KEY_LAST_TIME_REQUEST_VIEW_BATTLE_RACE))
            {
                return PlayerPrefs.GetString(KEY_LAST_TIME_REQUEST_VIEW_BATTLE_RACE);
            }
            else
            {
                return string.Empty;
            }
        }
        set
        {
            PlayerPrefs.SetString(KEY_LAST_TIME_REQUEST_VIEW_BATTLE_RACE, value);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// This and each SetNotCall method below write "False" under their own key only when the key is
    /// absent, so the key's presence, not its value, records the first call.
    /// </summary>
    public static void SetNotCallBattleRaceOptionFirstTime()
    {
        if(!PlayerPrefs.HasKey(KEY_FIRST_TIME_CALL_BATTLE_RACE_OPTION))
        {
            PlayerPrefs.SetString(KEY_FIRST_TIME_CALL_BATTLE_RACE_OPTION, "False");
            PlayerPrefs.Save();
        }
    }

    public static void SetNotCallBattleRaceEntryFirstTime()
    {
        if (!PlayerPrefs.HasKey(KEY_FIRST_TIME_CALL_BATTLE_RACE_ENTRY))
        {
            PlayerPrefs.SetString(KEY_FIRST_TIME_CALL_BATTLE_RACE_ENTRY, "False");
            PlayerPrefs.Save();
        }
    }

    public static void SetNotCallOfficialRaceEntryFirstTime()
    {
        if (!PlayerPrefs.HasKey(KEY_FIRST_TIME_CALL_OFFICIAL_RACE_ENTRY))
        {
            PlayerPrefs.SetString(KEY_FIRST_TIME_CALL_OFFICIAL_RACE_ENTRY, "False");
            PlayerPrefs.Save();
        }
    }


    public static void SetNotCallBattleRaceBadgeFirstTime()
    {
        if (!PlayerPrefs.HasKey(KEY_FIRST_TIME_CALL_BATTLE_RACE_BADGE))
        {
            PlayerPrefs.SetString(KEY_FIRST_TIME_CALL_BATTLE_RACE_BADGE, "False");
            PlayerPrefs.Save();
        }
    }

    public static void SetNotCallOfficialRaceBadgeFirstTime()
    {
        if (!PlayerPrefs.HasKey(KEY_FIRST_TIME_CALL_OFFICIAL_RACE_BADGE))
        {
            PlayerPrefs.SetString(KEY_FIRST_TIME_CALL_OFFICIAL_RACE_BADGE, "False");
            PlayerPrefs.Save();
        }
    }

    public static void SetNotCallBattleRaceFlowFirstTime()
    {
        if (!PlayerPrefs.HasKey(KEY_FIRST_TIME_CALL_BATTLE_RACE_FLOW))
        {
            PlayerPrefs.SetString(KEY_FIRST_TIME_CALL_BATTLE_RACE_FLOW, "False");
            PlayerPrefs.Save();
        }
    }

    public static void SetNotCallOfficialRaceFlowFirstTime()
    {
        if (!PlayerPrefs.HasKey(KEY_FIRST_TIME_CALL_OFFICIAL_RACE_FLOW))
        {
            PlayerPrefs.SetString(KEY_FIRST_TIME_CALL_OFFICIAL_RACE_FLOW, "False");
            PlayerPrefs.Save();
        }
    }

    public static void SetNotCallFreeBattleRaceBadgeFirstTime()
    {
        if (!PlayerPrefs.HasKey(KEY_FIRST_TIME_CALL_FREE_BATTLE_RACE_BADGE))
        {
            PlayerPrefs.SetString(KEY_FIRST_TIME_CALL_FREE_BATTLE_RACE_BADGE, "False");
            PlayerPrefs.Save();
        }
    }


    /// <summary>
    /// Only writes the marker the first time; it shows nothing itself.
    /// </summary>
    public static void CheckShowPopupSetting()
    {
        if (!PlayerPrefs.HasKey(FIRST_SETTING))
        {
            PlayerPrefs.SetString(FIRST_SETTING, "TRUE");
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Stored as an int where 0 means first time and 1 means not; a missing key also counts as
    /// first time. The setter doesn't call Save, so the value is written to disk only when
    /// PlayerPrefs is saved elsewhere or the application quits normally.
    /// </summary>
    public static bool IsFirstTimeTournamentTop
    {
        get
        {
            if (PlayerPrefs.HasKey(KEY_FIRST_TIME_CALL_TOURNAMENT_TOP))
            {
                return PlayerPrefs.GetInt(KEY_FIRST_TIME_CALL_TOURNAMENT_TOP) == 0;
            }
            return true;
        }
        set
        {
            PlayerPrefs.SetInt(KEY_FIRST_TIME_CALL_TOURNAMENT_TOP, value ? 0 : 1);
        }
    }

    /// <summary>
    /// Same write-once pattern as CheckShowPopupSetting, using the public ENABLE_SETTING key.
    /// </summary>
    public static void CheckEnableSetting()
    {
        if (!PlayerPrefs.HasKey(ENABLE_SETTING))
        {
            PlayerPrefs.SetString(ENABLE_SETTING, "TRUE");
            PlayerPrefs.Save();
        }
    }

    public static string RomVersion
    {
        get
        {
            // Empty string when no version has been stored yet.
            return PlayerPrefs.GetString(ROM_VERSION, string.Empty);
        }
        set
        {
            PlayerPrefs.SetString(ROM_VERSION, value);
            PlayerPrefs.Save();
        }
    }

    public static string RomVersionWonFirst
    {
        get
        {
            // Empty string when never set, like RomVersion.
            return PlayerPrefs.GetString(ROM_VERSION_WON_FIRST, string.Empty);
        }
        set
        {
            PlayerPrefs.SetString(ROM_VERSION_WON_FIRST, value);
            PlayerPrefs.Save();
        }
    }
    #endregion
}
