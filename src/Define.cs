/*
 * Collects the game's shared constants and global settings as static members of Define: server
 * endpoints, version strings, numeric codes behind enums, sprite names and prefixes, display
 * labels, colors and limits. The SERVER_URL setter rebuilds all fifteen derived URL fields from a
 * new base. It must therefore run before any of those fields is read, and assigning it again
 * refreshes them together. The rank helpers turn a numeric rank into one index shared by three
 * parallel arrays of label, icon and background names. Most fields are non-readonly public
 * statics, so a write anywhere changes the value for the whole app.
 */
using System.Collections.Generic;
using UnityEngine;

public class Define
{
	public static string FENVELIX_GETSUTO = "GUEST";

	public static string KEY_AGREE_ON = "ON"; //利用規約に同意

	public static string KEY_AGREE_OFF = "OFF"; //利用規約に同意

	/// <summary>
	/// パフォーマンスの書式
	/// </summary>
	public static readonly string PerformanceLblFormat = "{0}戦{1}勝";

	/// <summary>
	/// サーバーURL
	/// </summary>
	static private string _serverUrl;
	/// <summary>
	/// Each derived field is rebuilt by joining the base to a fixed path that begins with a slash,
	/// and the backing field is stored last. The base is used as given, so a trailing slash on it
	/// yields a double slash. A null base leaves only the bare paths, because string concatenation
	/// treats null as empty. ASSET_BUNDLE_BASE_URL is not derived here.
	/// </summary>
	public static string SERVER_URL {
		get { return _serverUrl; }
		set {
			API_URL = value + "/_secure_api";
			// The three resource URLs end in p={0} and HELP_URL in token={0}, so they are
			// templates for string.Format. NEWS_URL, NEWSPAPER_URL, FREE_BATTLE_RACE_TIPS_URL and
			// TOURNAMENT_BONUS_LIST_URL instead end in token= and take the token appended
			// directly.
			RESOURCE_TEXT_URL = value + "/resource/images/common_message/common_messages.json?p={0}";
			RESOURCE_CARD_LOADING_URL = value + "/resource/card_loading.json?p={0}";
			RESOURCE_TIP_LOADING_URL = value + "/resource/tips.json?p={0}";
			NEWS_URL = value + "/news_derby/list_news/?token=";
			NEWSPAPER_URL = value + "/sankei_news/list_news/?token=";
			HELP_URL = value + "/webview/help_faq/?token={0}&tab_active=1";
			CREDIT_URL = value + "/webview/credit/";
			// The agreement, payment, fund settlement and transaction law URLs share one path and
			// differ only in their tab_active and first_times query values.
			AGREEMENT_URL_FIRST = value + "/webview/agreement_payment/?tab_active=1&first_times=1";
			AGREEMENT_URL_INTERNAL = value + "/webview/agreement_payment/?tab_active=1&first_times=0";
			PAYMENT_URL = value + "/webview/agreement_payment/?tab_active=2&first_times=0";
			FUND_SETTLEMENT_URL = value + "/webview/agreement_payment/?tab_active=2&first_times=0";
			TRANSACTION_LAW_URL = value + "/webview/agreement_payment/?tab_active=3&first_times=0";
			FREE_BATTLE_RACE_TIPS_URL = value + "/webview/battle_race/tips_free_race/?token=";
            TOURNAMENT_BONUS_LIST_URL = value + "/webview/tournament/bonus_list?token=";
			_serverUrl = value;
		}
	}

	public static string APP_URL = string.Empty;

	/// <summary>
	/// Casts face to HorseEmotion and formats the member name into the sprite name, so 1 gives
	/// icon_cond_Good. A value with no member formats as its number, so 7 gives icon_cond_7. For 0
	/// to 5 the results equal SPRITE_NAME_CONDITION's member names.
	/// </summary>
	public static string GetHorseEmotionSpriteName (int face)
	{
		return string.Format ("icon_cond_{0}", (HorseEmotion)face);
	}

	/// <summary>
	/// ランクを定義
	/// </summary>
	public enum Rank {
		/// <summary>
		/// Ordinals 0 to 3 are used as indexes into RankJPtring, RankIconSpriteName and
		/// RankFullBackgroundSpriteName, so adding or reordering members needs matching entries in
		/// all three arrays.
		/// </summary>
		None, // 未ランク
		Primary, // 初級
		Intermediate, // 中級
		Premiem, // 上級
	}

	/// <summary>
	/// Converts a server rank number to Rank by a plain cast. The helpers below index four-element
	/// arrays with the result, so the rank they receive is expected to lie in 0 to 3.
	/// </summary>
	public static Rank GetRank (int rank)
	{
		Rank ret = Rank.None;
		try {
			ret = (Rank)rank;
		} catch {
		}
		return ret;
	}

	/// <summary>
	/// Example: rank 2 becomes Rank.Intermediate and returns RankJPtring[2].
	/// </summary>
	public static string GetRankingClassString (int rank)
	{
		return RankJPtring [(int)GetRank (rank)];
	}

	public static string GetRankingIconSpriteName (int rank)
	{
		return RankIconSpriteName [(int)GetRank (rank)];
	}

	public static string GetRankingBackgroundFullSpriteName (int rank)
	{
		return RankFullBackgroundSpriteName [(int)GetRank (rank)];
	}

	/// <summary>
	/// An unranked value (0) or a level of 0 collapses to the unranked label alone. Otherwise the
	/// class label gets " Lv." and the level, so rank 3 with level 5 gives RankJPtring[3] + "
	/// Lv.5".
	/// </summary>
	public static string GetRankingString (int rank, int level)
	{
		if ((int)GetRank (rank) == 0 || level == 0)
			return RankJPtring [0];
		return GetRankingClassString (rank) + " Lv." + level;
	}

	public static string GetAppVersion ()
	{
		string first = Application.platform == RuntimePlatform.IPhonePlayer ? "2" : "1";
		return first + "." + APP_VERSION + "." + RESOURCE_VERSION;
	}

	public class strategy_detail {
		public const string STRATEGY_DETAIL_ONE = "とにかく戦闘へ！";
		public const string STRATEGY_DETAIL_TWO = "なるべく前につけ！";
		public const string STRATEGY_DETAIL_THREE = "後方から早めに動け！";
		public const string STRATEGY_DETAIL_FOUR = "後方からスパート！";
	}

	/// <summary>
	/// Values 9 to 20 are the same numbers as FACILITY_TYPE's TYPE_TURF through TYPE_FOREST_PASS;
	/// for example, GATE_TRAINING and TYPE_GATE are both 11. The grazing and onsen codes from 1000
	/// up lie outside that table.
	/// </summary>
	public class facility_type {
		public const int GRASS_TRAINING = 9;
		public const int DIRT_TRAINING = 10;
		public const int WOOD_TRAINING = 13;
		public const int POLY_TRAINING = 14;
		public const int SLOPE_TRAINING = 12;
		public const int POOL_TRAINING = 15;
		public const int GATE_TRAINING = 11;
		public const int TREADMILL_TRAINING = 18;
		public const int WATERTREADMILL_TRAINING = 19;
		public const int FORREST_TRAINING = 20;
		public const int HEATED_POOL = 16;
		public const int OBSTACLE = 17;
		public const int RaceHorseStable = 4;
		public const int FetusStable = 6;
		public const int BreedStable = 8;
		public const int StallionStable = 10;
		public const int FOUR_WEEK_GRAZING = 1000;
		public const int EIGTH_WEEK_GRAZING = 1001;
		public const int ONSEN = 1002;
	}

	/// <summary>
	/// style_transition_detailの配列
	/// </summary>
	public class BattleNameArray {
		/// <summary>
		/// Looked up by numeric code, so valid indexes are 0 to 13; positions 0 and 10 hold
		/// "undefined".
		/// </summary>
		public static string[] array = new string[] {"undefined", "超早熟", "早熟", "早熟持", "普通", "普通持", "普通遅", "晩成", "超晩成", "hao hao mi chua cay", "undefined", "早二咲", "不安定", "神童"};
	};

	public static string PLAY_VIDEO_TIMER = "VideoPlayedAt";

	/// <summary>
	/// 性別を定義
	/// </summary>
	public class HorseSex {
		/// <summary>
		/// Male is 2 and female is 1 rather than 0 and 1, so a zero value matches neither.
		/// </summary>
		public const int MALE = 2;
		public const int FEMALE = 1;
	};

	/// <summary>
	/// Values are explicit and not contiguous, and RACING_HORSE_SAVE is 30 although it is listed
	/// first. Casts from stored numbers therefore depend on these exact codes, not on declaration
	/// order.
	/// </summary>
	public enum HORSE_TYPE {
		RACING_HORSE_SAVE = 30,
		FOAL = 2,
		RACING_HORSE = 3,
		RACING_HORSE_HAS_JOCKY = 4,
		RACING_HORSE_DEAD = 5,
		BLOOD_RETIRE = 11,
		RETIRE = 12
	};
	
	public const int MAX_LINE = 20;

	/// Lock states of an official race entry (is_cancel_race).
	public static class VISIBLE_LOCK_TEXT {
		public const int NORMAL = 0;
		public const int EDIT_DELETE = 1;
		public const int LOCK_ONLY = 2;
	}

	public const int FOUR_WEEK = 4;
	public const int EIGHT_WEEK = 8;

	//MAXの定義
	/** 基礎体力上限 */
	public const int BESTSAVE_HEALTH = 10000;
	/** 疲労度下限 */
	public const int BESTSAVE_TIRED = 0;


	/**カラーハシュ値定義（HORSE PROFILE）*/
	public static class ColorHexValue {
		/// <summary>
		/// Plain six-digit RGB hex strings with no leading '#'.
		/// </summary>
		public static string HEATH_AFTER = "14759c"; // 状態
		public static string TIRED_AFTER = "bd2f4f";  // 疲労
	}

	/**芝・ダート定義（HORSE LISTIMG）*/
	public static class RaceTypeMarkString {
        public static string grass = "G";
        public static string dirt = "D";
	}

	/**競走馬detailの定義*/
	public static class HorseStatsJsonString {
		/** スピード */
		public static string SPEED  = "speed";
		/** スタミナ */
		public static string STAMINA = "stamina";
		/** パワー */
		public static string POWER = "power";
		/** 柔軟性 */
		public static string FLEXIBILITY = "flexibility";
		/** 気性 */
		public static string TEMPER = "temper";
		/** 丈夫さ */
		public static string PHYSICAL = "physical";
		/** 根性 */
		public static string GUT = "guts";
		/** スタート */
		public static string GATE = "gate";
		/** 怪我 */
		public static string INJURY = "injury_percentage";

		/** やる気The amount of horse power in horse, this component also packed score */
		public static string SPIRIT = "spirit";
		/** 疲労度パラメータ Fatigue parameters */
		public static string TIRED = "tired";
		/** 状態パラメータ Status parameter */
		public static string HEATH = "condition";

		/** 相性N1（SS）～N7（S） */
		public static string PREDICT = "predict";
		/** 馬体重 */
		public static string WEIGHT  = "weight";
		/** 距離適正 */
		public static string MAX_DISTANCE = "max_distance";
		/** 怪我率 */
		public static string INJURY_PERCENT = "injury_percentage";
		/** 配合相手 */
		public static string PARTNER = "partners";
		/** 狀態7週 */
		public static string CONDITION_WEEK = "condition_week";
		/** 調子 */
		public static string CONDITION_TRENDING = "condition_trend";
		/** 育成中ステータス all */
		/** スピード */
		public static string SPEED_PERCENTAGE = "speed_percentage";
		/** スタミナ */
		public static string STAMINA_PERCENTAGE = "stamina_percentage";
		/** パワー */
		public static string POWER_PERCENTAGE = "power_percentage";
		/** 柔軟性 */
		public static string FLEXIBILITY_PERCENTAGE = "flexibility_percentage";
		/** 気性 */
		public static string TEMPER_PERCENTAGE = "temper_percentage";
		/** 丈夫さ */
		public static string PHYSICAL_PERCENTAGE = "physical_percentage";
		/** 根性 */
		public static string GUT_PERCENTAGE = "guts_percentage";
		/** スタート */
		public static string GATE_PERCENTAGE = "gate_percentage";

		/** ステータスランク */
		/** スピード */
		public static string SPEED_RANK = "speed_rank";
		/** スタミナ */
		public static string STAMINA_RANK = "stamina_rank";
		/** パワー */
		public static string POWER_RANK = "power_rank";
		/** 柔軟性 */
		public static string FLEXIBILITY_RANK = "flexibility_rank";
		/** 気性 */
		public static string TEMPER_RANK = "temper_rank";
		/** 丈夫さ */
		public static string PHYSICAL_RANK = "physical_rank";
		/** 根性 */
		public static string GUT_RANK = "guts_rank";
		/** スタート */
		public static string GATE_RANK = "gate_rank";
	}

	public static int HIGH_STAR_OF_HORSE = 3;

	/// <summary>
	/// ユーザー関連情報（デファルト）
	/// </summary>
	public static string KEY_UIID = "UIID";

	public enum BingoStatus {
		IsNotFlip = 0,
		IsFlip = 1,
	}

	public enum CARD_TYPE {
		NORMAL = 0,                        // 通常ガチャ
		BREED_ONLY_GACHA = 1,              // 種牡馬限定ガチャ
		BREED_ONLY_RETIRE = 2,             // 種牡馬限定引退ガチャ
	}

	/// <summary>
	/// Numbering starts at 1, so default(NOTIFICATION_TYPE), which is 0, matches no named member.
	/// </summary>
	public enum NOTIFICATION_TYPE {
		CONSTRUCTION_COMPLETE = 1,	// 建設完了
		UPGRADATION_COMPLETE = 2,	// 強化完了
		FACILITY_HARVESTABLE = 3,	// 収穫施設
		HAVE_A_NEW_PRESENT = 4,	    // プレゼントある	
		HAVE_A_NEW_FRIEND_REQUEST = 5, // フレンドリバエストあり
		HAVE_A_RACE_PENDING = 6,	// レース結果を絶対リザルトから見てください
		MATING_PERIOD = 7,          // 種付け待ち
		HAVE_FOAL_NOT_ENTER_STABLE = 8, // 厩舎に入って無い
		HORSE_IS_TIRED = 9,						// 疲労回復
		CAN_COME_BACK_RACING = 10,              // 周回復帰	
		CP_FULLY_RECOVER = 11
	}

	/// <summary>
	/// NO_LOCK is 0, so an unset or default value reads as unlocked.
	/// </summary>
	public enum HORSE_LOCK_TYPE {
		NO_LOCK = 0,
		CURRENT_PARTNER = 1,			// 現在配合中の相手
		OTHER_PARTNER = 2,			// 厩舎に配合員が入ってる
		USERS = 3,               //配合員があるかどうか
		MATING_COUNT = 4 //結びつきレベルが5を超えていいるかどうか
	}

	public static string DEVICE_ID = string.Empty;
	public static string ENDPOINT_ID = string.Empty;
	public static string DEVICE_UDID = string.Empty;

	//サーバへのアクセスに使う
	public static byte PACKET_VERSION = 1;
	public static byte GAME_VERSION = 3;
	/// <summary>
	/// Indexed by number: 0 gives the not-defined label and 1 gives "CP".
	/// </summary>
	public static string[] pay_type = new string[] { "NotDefinded", "CP" };

	/// <summary>
	/// APP_VERSION and RESOURCE_VERSION feed GetAppVersion, so changing either changes its result.
	/// </summary>
	public static string APP_VERSION = "1.0";
	public static string RESOURCE_VERSION = "0";

	public static int COMMON_MESSAGE_VERSION = 0;
	public static int TIP_INFO_VERSION = 0;

	public enum ITEM_FOR_HORSE_TYPE {
		TYPE_FOR_FOAL_HORSE = 50,
		TYPE_FOR_RACE_HORSE = 51,
		TYPE_FOR_RETIRED_HORSE = 52,
		TYPE_FOR_ALL_HORSE = 53,
		TYPE_FOR_HORSE_SAVE = 54,
	}

	public static int ITEM_ID_DRCOIN = 1001;
	public static int ITEM_ID_RACEPOINT = 101;

	public static int ITEM_ID_SAVEPREMIUM = 11051;
	public static int HORSE_MAX_COUNT = 18;
	public static float HORSE_DISTANCE = 1.85f;
	public static int RACE_COURSE_OUTER_DIRECTION = 1;

	public static int MAX_HORSE_SKIN = 9;
	public static int MAX_HORSE_BODY = 5;
	public static int MAX_HORSE_HEAD = 30;
	public static int MAX_HORSE_LEG = 5;

	public static bool IS_APPLICATION_RUNNING = true;

	public enum KIND_HORSE_TRAINING_PARTNER {
		OWNER = 1,  		// 本馬
		FRIEND = 2, 		// フレンド
		ACTIVE_USER = 3,	// アクティブユーザー
	};

	// <summary>
	// プリファブのURL (Account)
	// </summary>
	public static string FRIENDLIST_PREFAB_RESOURCE_URL = "Prefabs/FriendListPanel";

	public static string APP_NAME = "ダビロー";

	public static string REAL_CURRENTCY = "円";

	public static string CURRENTCY = "エーン";

	public static string CHARGE_POINT = "DRコイン";

	public static int ICHI_MAN = 10000;

	/// <summary>
	/// OKU_YEN equals ICHI_MAN × ICHI_MAN. An int tops out near 2.1 × 10^9, so OKU_YEN times 22 or
	/// more overflows and such products need long.
	/// </summary>
	public static int OKU_YEN = 100000000;

	/// <summary>
	/// These are layer indexes, not masks. A LayerMask for the house layer is 1 &lt;&lt; 8 = 256,
	/// and for the ground layer 1 &lt;&lt; 9 = 512.
	/// </summary>
	public static int HOUSE_LAYER = 8;

	public static int GROUND_LAYER = 9;

	/** デフォルト画像が見つからない場合 */
	public static string MISSING_TEXTURE_URL = string.Empty;

	/** HORSELISTIMG用 */
	/** ステータスハンド表示用（上昇） */
	public static string PRE_RANK_CLASS_SPRITE_NAME = "img_text_Rank_";
	/** ステータスハンド表示用（順位） */
	public static string PRE_ORDER_SPRITE_NAME = "img_Result_Qualify_Num_";
	/** ステータスハンド表示用（ランク上昇幅） */
	public static string PRE_CHANGEUP_SPRITE_NAME = "num_Yellow_L_";
	/** ステータスハンド表示用（ランク下降幅） */
	public static string PRE_CHANGEDOWN_SPRITE_NAME = "num_Blue_L_";
	/** 矢印（上昇）用 */
	public static string ARROWUP_SPRITE_NAME = "icon_vectorUp";
	/** 矢印（下降）用 */
	public static string ARROWDOWN_SPRITE_NAME = "icon_vectorDown";

	/// <summary>
	/// Holds TrainingDifficulty.Normal as the int 2, copied once when the class is initialized.
	/// </summary>
	public static int defaultDifficultyOption = (int)TrainingDifficulty.Normal;

	/// <summary>
	/// Each component is divided by 255 to fit Unity's 0-to-1 float range, so 235/255 ≈ 0.92. There
	/// are 20 colors at indexes 0 to 19, and indexes 0 and 1 hold the same value.
	/// </summary>
	public static Color[] BASE_COLORS = new Color[] {
		// 色の数を増やしたときは、mesh_fabric_03.prefab の各 Element のMaterial も設定してください。
		new Color (235f / 255f, 235f / 255f, 235f / 255f), // 白
		new Color (235f / 255f, 235f / 255f, 235f / 255f), // 白2
		new Color (29f / 255f, 29f / 255f, 29f / 255f), // 黒
		new Color (192f / 255f, 12f / 255f, 12f / 255f), // 赤
		new Color (27f / 255f, 62f / 255f, 163f / 255f), // 青
		new Color (223f / 255f, 197f / 255f, 24f / 255f), // 黄
		new Color (32f / 255f, 131f / 255f, 24f / 255f), // 緑
		new Color (196f / 255f, 87f / 255f, 167f / 255f), // 桃
		new Color (75f / 255f, 163f / 255f, 208f / 255f), // 水
		new Color (98f / 255f, 64f / 255f, 127f / 255f), // 紫
		new Color (165f / 255f, 144f / 255f, 195f / 255f), // 藤
		new Color (153f / 255f, 153f / 255f, 153f / 255f), // 灰
		new Color (179f / 255f, 71f / 255f, 46f / 255f), // 小豆
		new Color (94f / 255f, 60f / 255f, 29f / 255f), // 茶
		new Color (199f / 255f, 102f / 255f, 29f / 255f), // 橙
		new Color (24f / 255f, 140f / 255f, 180f / 255f), // ライトブルー
		new Color (0f / 255f, 160f / 255f, 120f / 255f), // コバルトグリーン
		new Color (100f / 255f, 180f / 255f, 60f / 255f), // 若草色
		new Color (255f / 255f, 140f / 255f, 20f / 255f), // グレートオレンジ
		new Color (253f / 255f, 180f / 255f, 0f / 255f), // ゴールド		
	};

	/// <summary>
	/// Five rank labels, at indexes 0 to 4.
	/// </summary>
	public static string[] rankArr = new string[] {"N","R","SR","UR","SCR"};

	//ランク定義（競走馬クラス表示用）
	public static string[] HORSE_CLASS = new string[] {
		"新馬", "未勝利", "1勝下", "2勝下", "3勝下",
		"ｵｰﾌﾟﾝ"
	};

	//ランク定義（大会表示用）
	public static readonly string[] RankFullBackgroundSpriteName = new string[] {
		string.Empty, "btn_OfficialRace_3", "btn_OfficialRace_2", "btn_OfficialRace_1"
	};

	//ランク定義（初級（threeStar）、中級（twoStar）、上級（oneStar））
	public static readonly string[] RankIconSpriteName = new string[] {
		string.Empty, "icon_medal_3", "icon_medal_2", "icon_medal_1",
	};

	//ランク定義（初級（threeStar）、中級（twoStar）、上級（oneStar））
	public static readonly string[] RankJPtring = new string[] {
		"未ランク", "初級", "中級", "上級",
	};

	/// <summary>
	/// Member order gives Marvelous 0 through Hell 5, matching SPRITE_NAME_CONDITION's values.
	/// GetHorseEmotionSpriteName uses the member names as sprite suffixes, so renaming a member
	/// changes which sprite is requested.
	/// </summary>
	public enum HorseEmotion {
		Marvelous,
		Good,
		Nice,
		Normal,
		Bad,
		Hell,
	}

	public enum SPRITE_NAME_CONDITION {
		icon_cond_Hell = 5,
		icon_cond_Bad = 4,
		icon_cond_Normal = 3,
		icon_cond_Nice = 2,
		icon_cond_Good = 1,
		icon_cond_Marvelous = 0,
        icon_cond_XXX = 10,
	}

	public enum SPRITE_NAME_HORSE_BLOOD_TYPE {
		icon_BloodLog_Minor = 1,
		icon_BloodLog_Major = 2,
	}

	/// <summary>
	/// 調教難易度 1:EASY
	/// 	2:NORMAL
	/// 	3:Hard
	/// </summary>
	public enum TrainingDifficulty {
		/// <summary>
		/// Values start at 1, so an int 0 is not a valid difficulty.
		/// </summary>
		Easy	= 1,
		Normal	= 2,
		Hard	= 3,
	}

	public enum RACE_GRADE_TYPE {
		RACE_GRADE_MAIDEN_NEW = 1,
		RACE_GRADE_NOT_WIN = 2,
		RACE_GRADE_MAIDEN = 2,
		RACE_GRADE_CLASS_1 = 3,
		RACE_GRADE_CLASS_2 = 4,
		RACE_GRADE_CLASS_3 = 5,
		RACE_GRADE_CLASS_OP = 6,
		RACE_GRADE_CLASS_OP_SP = 7,
		RACE_GRADE_CLASS_STAKES = 8,
		RACE_GRADE_CLASS_G3 = 9,
		RACE_GRADE_CLASS_G2 = 10,
		RACE_GRADE_CLASS_G1 = 11,
	}

	/// <summary>
	/// Facility ids stored as strings, so they must be compared with an id's string form. They
	/// cover 9 to 15 and 18 to 20, leaving out 16 and 17.
	/// </summary>
	public static List<string> TrainingRaceIndex = new List<string>() {"9", "10", "11", "12", "13", "14", "15", "18", "19", "20"};

	/// <summary>
	/// A subset of TrainingRaceIndex that leaves out 11 and 18 to 20.
	/// </summary>
	public static List<string> TrainingBeforeRace = new List<string>() {"9", "10", "12", "13", "14", "15"};

	public static int ITEM_ID_MONEY = 1002;

	/// <summary>
	/// Sentinel point. Unity's Vector2 == is approximate, so comparing with it tolerates tiny float
	/// error.
	/// </summary>
	public static Vector2 INVALID_CORNER = new Vector2 (999f, 999f);

	public enum STRATEGY
	{
		STRATEGY_ONE = 0,
		STRATEGY_TWO = 1,
		STRATEGY_THREE = 2,
		STRATEGY_FOUR = 3
	}

	/// <summary>
	/// This field and the following URL fields up to TOURNAMENT_BONUS_LIST_URL stay null until
	/// SERVER_URL is assigned, and every SERVER_URL assignment overwrites them.
	/// </summary>
	public static string API_URL;

	public static string RESOURCE_TEXT_URL;

	public static string RESOURCE_CARD_LOADING_URL;

	public static string RESOURCE_TIP_LOADING_URL;

	public static string NEWS_URL;

	public static string NEWSPAPER_URL;

	public static string HELP_URL;

	public static string CREDIT_URL;

	public static string AGREEMENT_URL_FIRST;

	public static string AGREEMENT_URL_INTERNAL;

	public static string PAYMENT_URL;

	public static string TRANSACTION_LAW_URL;

	public static string FUND_SETTLEMENT_URL;

	public static string FREE_BATTLE_RACE_TIPS_URL;

    public static string TOURNAMENT_BONUS_LIST_URL;
	
	public static string SPRITE_TO_JAPAN = "icon_transport_toJapan";

	public static string SPRITE_TO_OVERSEAS = "icon_transport_toOverseas";

	public static string BINGO_CELL_FLIPED_BY_MYSELF_BG = "bg_panel_Clear_myself";

	public static string BINGO_CELL_FLIPED_BY_NOT_MYSELF_BG = "bg_panel_Clear";

	/// <summary>
	/// The asset bundle base URL.
	/// </summary>
	public static string ASSET_BUNDLE_BASE_URL;

	/// <summary>
	/// TICKET sits at 10000, far from 0 to 4, so the values can't be treated as a dense range.
	/// </summary>
	public enum PresentType {
		OTHER = 0,
		GOLD = 1,
		ITEM = 2,
		CARD = 3,
		PRODUCT = 4,
		TICKET = 10000,
	}

	public enum BattleMode {
		FREE_BATTLE = 0,
		OFFICICAL_RACE = 1,
	}

	public enum RaceGroundType {
		grass = 1,
		dirt = 2,
	}

	public enum SuggNextTurn {
		TRAINING = 1,
		HAVE_NOT_STABLE = 2,
		FULL_STABLE = 3,
	}

	public static string INTRO_VIDEO;

	public static string LOGO_IMG;

	public static class specialSkillID {
		public const int weakBone = 25;
	}

	public static string DefaultUserName = "User Name";

	public static string CACHED_INFO_FILE_NAME = "cachedInfo.dic";
	public static string URL_HELPTIP_CHARACTER_IMAGE = "Images/avatar/Avatar 1.png";
}
