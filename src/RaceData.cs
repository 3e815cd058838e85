using FENVELIX.WelleVik;
using System.Linq;
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Collections;

/// <summary>
/// 報酬対象情報.
/// </summary>
public class RewardEntity : DataRow
{
    /// <summary>
    /// 報酬画像ID."chargeRewardAttach_"に結合して画像名を得る.
    /// </summary>
    public string img_id;

    /// <summary>
    ///  報酬名.
    /// </summary>
    public string name;

    /// <summary>
    /// 価格(チャージポイント).
    /// </summary>
    public int price = 0;

    /// <summary>
    /// 説明.
    /// </summary>
    public string description;

    /// <summary>
    /// 報酬内容.
    /// </summary>
    public string item_id;

    /// <summary>
    /// 確率.
    /// </summary>
    public int rate = 0;

    /// <summary>
    /// 報酬数.
    /// </summary>
    public int count = 0;
}

/// <summary>
/// チャージ結果エンティティ.
/// </summary>
public class PurchaseResultEntity : DataRow
{
    /// <summary>
    /// 購入後チャージ.
    /// </summary>
    public int charge_point;

    /// <summary>
    /// 決済トランザクションコード.
    /// </summary>
    public string transaction_code;

    /// <summary>
    /// アドジャストトークン.
    /// </summary>
    public string adjust_token;
}



/// <summary>
/// レース元締め表.
/// </summary>
public class RaceCampaignEntity : DataRow
{


    /// <summary>
    /// 元〆ID.
    /// </summary>
    public int campaign_id;

    /// <summary>
    /// 元〆名.
    /// </summary>
    public string name;

    /// <summary>
    /// 効果名.
    /// </summary>
    public string effect;

    /// <summary>
    /// アイコン表記種別.
    /// </summary>
    public string icon_type;

    /// <summary>
    /// 説明.
    /// </summary>
    public string description;

    /// <summary>
    /// 追加告知バナー画像URL.
    /// </summary>
    public string banner_image;

    /// <summary>
    /// 詳細参照URL.
    /// </summary>
    public string detail_url;

    /// <summary>
    /// 期間終了日時.
    /// </summary>
    public string end_dt;

    /// <summary>
    /// 残り終了時間 (単位: 秒).
    /// </summary>
    public float time_to_end_dt;
}


/// <summary>
/// レース情報エンティティ.
/// </summary>
public class RaceEntity : DataRow
{
    /// <summary>
    /// 全世界のレースユニークID キー.
    /// </summary>
    public int id;

    /// <summary>
    /// 同じレースインスタンスには同じ値を返す.
    /// </summary>
    public int race_id;

    /// <summary>
    /// ターン.
    /// </summary>
    public int turn;

    /// <summary>
    /// ワールドコースデータ参照.
    /// </summary>
    public int track_id;

    /// <summary>
    /// プログラム番号.
    /// </summary>
    public int race_program_id;

    /// <summary>
    /// レース番号.
    /// </summary>
    public int race_no;

    /// <summary>
    /// レース名称.
    /// </summary>
    public string race_name;

    /// <summary>
    /// レースニックネーム.
    /// </summary>
    public string race_nick;

    /// <summary>
    /// レース短縮名.
    /// </summary>
    public string race_shortname;

    /// <summary>
    /// レースグレード名称.
    /// </summary>
    public string race_grade_name;

    /// <summary>
    /// レースグレード.
    /// </summary>
    public int race_grade;

    /// <summary>
    /// クラス名称 2歳戦(even)、3歳戦(odd)、古馬戦.
    /// </summary>
    public string race_age;

    /// <summary>
    /// 条件名称 name="条件not_winクラス".
    /// </summary>
    public string race_condition;

    /// <summary>
    /// 性別 name="牝馬限定 牡馬限定".
    /// </summary>
    public string race_sex;

    /// <summary>
    /// 地面状況.
    /// </summary>
    public int race_ground;

    /// <summary>
    /// 距離.
    /// </summary>
    public int race_distance;

    /// <summary>
    /// コース形態 0: まっすぐ 1: 左回り 2: 右回り.
    /// </summary>
    public int race_course;

    /// <summary>
    /// 表記用コース形態.
    /// </summary>
    public string print_race_course;

    /// <summary>
    /// 国際レースフラグ.
    /// </summary>
    public int race_international;

    /// <summary>
    /// フルゲート.
    /// </summary>
    public int fullgate;

    /// <summary>
    /// 優先割用重賞レースID.
    /// </summary>
    public int priority_race_id;

    /// <summary>
    /// 優先回数.
    /// </summary>
    public int priority_count;

    /// <summary>
    /// 牝馬別定ハンデ適用フラグ.
    /// </summary>
    public int female_skip;

    /// <summary>
    /// 開始年.
    /// </summary>
    public int start_year;

    /// <summary>
    /// 終了年.
    /// </summary>
    public int end_year;

    /// <summary>
    /// 賞金（万)..
    /// </summary>
    public int prize;

    /// <summary>
    /// 賞金 ※表示用：億万までの文字列.
    /// </summary>
    public string final_money;

    /// <summary>
    /// 改変開始年.
    /// </summary>
    public int change_year;

    /// <summary>
    /// 表示用距離文字列(距離情報+コース):ex.2000m(右回り).
    /// </summary>
    public string print_race_distance_with_kanji;

    /// <summary>
    /// マッチレースレベル(拡張時なしの0).
    /// </summary>
    public int race_matche_level;

    /// <summary>
    /// 出走する.
    /// </summary>
    public bool can_join;

    /// <summary>
    /// レース名.
    /// </summary>
    public string name;

    /// <summary>
    /// 月.
    /// </summary>
    public int month;

    /// <summary>
    /// 年.
    /// </summary>
    public int year;

    /// <summary>
    /// 週.
    /// </summary>
    public int week;

    /// <summary>
    /// 改変週.
    /// </summary>
    public int change_week;

    /// <summary>
    /// レベル.
    /// </summary>
    public int level;

    /// <summary>
    /// 芝,ダート.
    /// </summary>
    public string ground;

    /// <summary>
    /// 距離.
    /// </summary>
    public int distance;

    /// <summary>
    /// 右左直コース.
    /// </summary>
    public string track;

    /// <summary>
    /// 2歳戦、3歳戦、古馬戦.
    /// </summary>
    public string age;

    /// <summary>
    /// 性別（混合,牝馬限定,牡馬限定）.
    /// </summary>
    public string sex;

    /// <summary>
    /// レースの条件（未勝利戦、オープンクラスetc）.
    /// </summary>
    public string condition;

    /// <summary>
    /// 公式.
    /// </summary>
    public bool is_official_race;

    /// <summary>
    /// 日本語芝・ダート名.
    /// </summary>
    public string ground_name;

    /// <summary>
    /// 日本語コース名.
    /// </summary>
    public string track_name;

    /// <summary>
    /// レースを開催することができる馬のID.
    /// </summary>
    public int race_owner_id;

    /// <summary>
    /// 開始時間表示文字列.
    /// </summary>
    public string start_time;

    /// <summary>
    /// エントリー残り時間.
    /// </summary>
    public string remain_time_string;

    /// <summary>
    /// 出走馬数が0以上の場合にtrue.
    /// </summary>
    public bool not_full_gate;

    /// <summary>
    /// 出走者がすでに登録済みの場合にtrue.
    /// </summary>
    public bool is_entry;

    /// <summary>
    /// Gagneのおすすめレースの判定.
    /// </summary>
    public bool is_recommend;

    /// <summary>
    /// トレーニング進行状態の判定.
    /// </summary>
    public bool meet_condition;

    /// <summary>
    /// このレースにエントリーしている自身の馬の数.
    /// </summary>
    public int count_owner_horses;

    /// <summary>
    /// 限定レース : 公募レース.
    /// </summary>
    public int access_type;

    /// <summary>
    /// マルチエントリータイプ(0: 通常レース, 1: マルチエントリー可).
    /// </summary>
    public int entry_type;

    /// <summary>
    /// レースが満員かどうか.
    /// </summary>
    public bool is_full;

    /// <summary>
    /// レース開始 or 退出済み.
    /// </summary>
    public bool is_start;

    /// <summary>
    /// レース閲覧可能日時.
    /// </summary>
    public string view_limit_datetime;

    /// <summary>
    /// レースに登録しているホースの数.
    /// </summary>
    public int total_horse_join;

    /// <summary>
    /// レースから退出済みかどうか.
    /// </summary>
    public bool race_out;

    /// <summary>
    /// お天気.
    /// </summary>
    public string weather;

    /// <summary>
    /// 人気ランク.
    /// </summary>
    public int popularity_rank;

    /// <summary>
    /// 順位.
    /// </summary>
    public int rank;

    /// <summary>
    /// ポイント.
    /// </summary>
    public int race_point;

    /// <summary>
    /// 変動ポイント.
    /// </summary>
    public int point_change;

    /// <summary>
    /// 確認キー. レースキャンセル時に必要 左記データclient_key配列で取得できる。.
    /// </summary>
    public string confirm_key;

    /// <summary>
    /// ワールド生成時使用.
    /// </summary>
    public int world = 0;

    /// <summary>
    /// レース時の残りターン.
    /// </summary>
    public int turn_left = 0;

    /// <summary>
    /// レース登録週. 1-4.
    /// </summary>
    public int race_week;

    /// <summary>
    /// レース登録月. 1-12.
    /// </summary>
    public int race_month;

    /// <summary>
    /// レース登録週のお天気.
    /// </summary>
    public string race_weather;

    /// <summary>
    /// 履歴表示フラグ.
    /// </summary>
    public string history_date_display;

    /// <summary>
    /// ナイター開催フラグ(0: なし, 1: あり).
    /// </summary>
    public int night_race;

    /// <summary>
    /// 上下直線 (勾配有り) ※直線コースのみminigame用.
    /// </summary>
    public bool is_slope;

    /// <summary>
    /// 左回り  ※直線コースのみminigame用.
    /// </summary>
    public bool is_left_turn;

    /// <summary>
    /// 右回り  ※直線コースのみminigame用.
    /// </summary>
    public bool is_right_turn;

    /// <summary>
    /// レース参加回数.
    /// </summary>
    public int count_won_this_race;

    /// <summary>
    /// 直線  ※直線コースのみminigame用.
    /// </summary>
    public bool is_straight_turn;

    /// <summary>
    /// ローミングあり.
    /// </summary>
    public bool have_roaming;

    /// <summary>
    /// レース言語アイコンURL.
    /// </summary>
    public string icon_nation_url;

    /// <summary>
    /// 海外馬出走不可レース.
    /// </summary>
    public bool cannot_race_because_roaming;

    /// <summary>
    /// 背景国旗URL.
    /// </summary>
    public string bg_nation_url;



    /// <summary>
    /// Gets the race grade.
    /// </summary>
    /// <value>The type of the race grade.</value>
    public Define.RACE_GRADE_TYPE raceGrade
    {
        // Casts without range checking, so a race_grade outside the enum's defined values yields
        // an unnamed enum value rather than an error; the setter stores the enum's underlying int
        // straight back.
        get { return (Define.RACE_GRADE_TYPE)race_grade; }
        set { race_grade = (int)value; }
    }

    /// <summary>
    /// Gets the type of the race ground.
    /// </summary>
    /// <value>The type of the race ground.</value>
    public Define.RaceGroundType Race_ground
    {
        // Same unchecked cast as raceGrade: any race_ground integer from the server becomes a
        // RaceGroundType value, defined or not.
        get { return (Define.RaceGroundType) race_ground; }
        set { race_ground = (int) value; }
    }

    /// <summary>
    /// Raw prize amounts per finishing place; listPrize formats these on every read, so keep this
    /// list as the single source of truth.
    /// </summary>
    public List<long> listPrizeInt = new List<long>();
    /// <summary>
    /// Gets the list prize.
    /// </summary>
    /// <value>The list prize.</value>
    public List<string> listPrize{get{
            // Builds a new formatted list on each access, so callers that read it repeatedly pay
            // the formatting cost each time and edits to the returned list are not kept.
            return listPrizeInt.Select(delegate(long prize) {
                return Utils.GetFormatedMoney(prize);
            }).ToList();
        }
    }
    /// <summary>
    /// Gets a value indicating whether this instance is public battle race.
    /// </summary>
    /// <value><c>true</c> if this instance is public battle race; otherwise, <c>false</c>.</value>
    public bool PublicBattleRace{
        // Only access_type 0 counts as a public battle race; every other value, including unknown
        // ones, reads as not public.
        get{ return access_type == 0;}
    }

    /// <summary>
    /// Gets a value indicating whether this instance can join multi.
    /// </summary>
    /// <value><c>true</c> if this instance can join multi; otherwise, <c>false</c>.</value>
    public bool CanJoinMulti{
        // Only entry_type 1 allows multiple entries; 0 and any other value are treated as
        // single-entry.
        get{ return entry_type == 1;}
    }

    /// <summary>
    /// List馬出走馬.
    /// </summary>
    public List<ListHorse> listHorseJoinRace = new List<ListHorse>();

    /// <summary>
    /// 単一レースへのHorse登録.
    /// </summary>
    public List<HorseEntity> listHorseRegisterRace = new List<HorseEntity>();

    /// <summary>
    /// 芝.
    /// </summary>
    public string turf_ground = string.Empty;

    /// <summary>
    /// ダート.
    /// </summary>
    public string dirt_ground = string.Empty;

    /// <summary>
    /// 天気.
    /// </summary>
    public string weather_condition = string.Empty;


    /// <summary>
    /// 今ターンのレースは true.
    /// </summary>
    public bool is_current_turn = true;

    /// <summary>
    /// 表示用の芝表記コース画像名.
    /// </summary>
    public string print_ground_image = string.Empty;

    /// <summary>
    /// 表示用のダート表記コース画像名.
    /// </summary>
    public string print_dirt_ground_image = string.Empty;

    /// <summary>
    /// レース騎手表記.
    /// </summary>
    public string jockey_name = string.Empty;


    /// <summary>
    /// ワールド種別.
    /// </summary>
    public RaceTrackType World
    {
        // Unchecked cast of the world number to RaceTrackType; world defaults to 0, so an unset
        // record maps to whatever RaceTrackType value 0 is.
        get { return (RaceTrackType)world; }
    }

    /// <summary>
    /// Gets the weather kind.
    /// </summary>
    /// <value>The weather kind.</value>
    public WEATHER_KIND Weather
    {
        get
        {
            // Goes through weatherKind, so an unrecognised or null weather string ends up as
            // WEATHER_KIND.fine.
            return (WEATHER_KIND)weatherKind;
        }
    }

    /// <summary>
    /// Gets the name of the weather sprite.
    /// </summary>
    /// <value>The name of the weather sprite.</value>
    public string weatherSpriteName
    {
        get
        {
            // The sprite name is built from the raw weather string, not from weatherKind, so an
            // unknown weather value gives a sprite name that is not one of the five known kinds;
            // for example "rain" gives "icon_weather_rain".
            return "icon_weather_" + weather;
        }
    }


    /// <summary>
    /// Gets the name of the race icon title sprite.
    /// </summary>
    /// <value>The name of the race icon title sprite.</value>
    public string raceIconTitleSpriteName
    {
        get
        {
            // Maps the numeric grade to an icon title. Grades 6 and 7 share "Open", and any grade
            // not listed (0, 12 and above, negatives) falls back to "NotWin", the same as grade 2.
            if (race_grade == 2) return "NotWin";
            if (race_grade == 1) return "Maiden";
            if (race_grade == 3) return "Over1YearOld";
            if (race_grade == 4) return "Over2yearsold";
            if (race_grade == 5) return "Over3YearsOld";
            if (race_grade == 6) return "Open";
            if (race_grade == 7) return "Open";
            if (race_grade == 8) return "ImportantRace";
            if (race_grade == 11) return "GI";
            if (race_grade == 10) return "GII";
            if (race_grade == 9) return "GIII";
            return "NotWin";
        }
    }

    /// <summary>
    /// Gets the name of the race icon background sprite.
    /// </summary>
    /// <value>The name of the race icon background sprite.</value>
    public string raceIconBackgroundSpriteName
    {
        get
        {
            // Only grades 9 to 11 get their own G3/G2/G1 backgrounds; every other grade, including
            // unknown ones, uses the OP background.
            if (race_grade == 11) return "icon_RaceList_G1";
            if (race_grade == 10) return "icon_RaceList_G2";
            if (race_grade == 9) return "icon_RaceList_G3";
            return "icon_RaceList_OP";
        }
    }

    /// <summary>
    /// お天気指数Kind.
    /// </summary>
    public enum WEATHER_KIND
    {
        /// <summary>
        /// The numeric values must match what weatherKind returns and what Weather casts back, so
        /// reordering or renumbering these members changes every weather mapping.
        /// </summary>
        fine = 0,
        cloud = 1,
        rain = 2,
        heavyrain = 3,
        snow = 4
    }

    /// <summary>
    /// Gets the weather kind.
    /// </summary>
    /// <value>The weather kind.</value>
    public int weatherKind
    {
        get
        {
            // Compares against the enum member names, so the server strings must be exactly
            // "fine", "cloud", "rain", "heavyrain" or "snow" in lower case; null, empty or any
            // other spelling returns 0 (fine).
            if (weather == WEATHER_KIND.fine.ToString())
            {
                return 0;
            }
            else if (weather == WEATHER_KIND.rain.ToString())
            {
                return 2;
            }
            else if (weather == WEATHER_KIND.cloud.ToString())
            {
                return 1;
            }
            else if (weather == WEATHER_KIND.heavyrain.ToString())
            {
                return 3;
            }
            else if (weather == WEATHER_KIND.snow.ToString())
            {
                return 4;
            }
            else return 0;
        }
    }
}
/// <summary>
/// 単一レースへのHorse登録用エンティティ.
/// </summary>
public class ListHorse : DataRow
{
    /// <summary>
    /// 出走馬名.
    /// </summary>
    public string name;

    /// <summary>
    /// 性別 0:牡馬 1:牝馬.
    /// </summary>
    public int sex;

    /// <summary>
    /// Lv.
    /// </summary>
    public int level;

    /// <summary>
    /// 脚質タイプ 逃げ、先行、差し、追込 etc.
    /// </summary>
    public string tatic;

    /// <summary>
    /// 馬主名.
    /// </summary>
    public int boss;

    /// <summary>
    /// 馬ID.
    /// </summary>
    public int id;
}


/// <summary>
/// 新馬戦おすすめ.
/// </summary>
public class WeekRaceEntity : DataRow
{

    /// <summary>
    /// Short race entry used in WeekRaceInfoEntity.listRace; the grade uses the same numbering as
    /// RaceEntity.race_grade.
    /// </summary>
    public string race_name;

    public int race_grade;
}

/// <summary>
/// 月間レース日程.
/// </summary>
public class RaceRecommendEntity : DataRow
{
    /// <summary>
    /// 現在ターン数 1-120.
    /// </summary>
    public int turn;

    /// <summary>
    /// 年 見た目の年数(XX年目で表記).
    /// </summary>
    public int year;

    /// <summary>
    /// 月 見た目の月(XX月目で表記).
    /// </summary>
    public int month;

    /// <summary>
    /// 週. 1-4.
    /// </summary>
    public int week;

    /// <summary>
    /// お天気.
    /// </summary>
    public string weather;

    /// <summary>
    /// スーパーレースリコメンド.
    /// </summary>
    public RaceInMonthEntity superRaceRecommend;

    /// <summary>
    /// RaceInMonthEntityリスト.
    /// </summary>
    public List<RaceInMonthEntity> racesInMonth = new List<RaceInMonthEntity>();
}

/// <summary>
/// 月間レース情報.
/// </summary>
public class RaceInMonthEntity : DataRow
{
    /// <summary>
    /// ターン数.
    /// </summary>
    public int turn;

    /// <summary>
    /// 週.
    /// </summary>
    public int week;

    /// <summary>
    /// 月.
    /// </summary>
    public int month;

    /// <summary>
    /// 年.
    /// </summary>
    public int year;

    /// <summary>
    /// お天気.
    /// </summary>
    public string weather;

    /// <summary>
    /// 個人変わりうるお天気ならtrue.
    /// </summary>
    public bool is_weather;

    /// <summary>
    /// レース改変週.
    /// </summary>
    public int change_week;

    /// <summary>
    /// 今月のrace_id配列.
    /// </summary>
    public List<RaceEntity> races = new List<RaceEntity>();


    /// <summary>
    /// お天気指数Kind.
    /// </summary>
    private enum WEATHER_KIND
    {
        /// <summary>
        /// Private copy of RaceEntity.WEATHER_KIND; the two enums and their lookups must be kept in
        /// step by hand.
        /// </summary>
        fine = 0,
        cloud = 1,
        rain = 2,
        heavyrain = 3,
        snow = 4
    }

    /// <summary>
    /// Gets the weath kind.
    /// </summary>
    /// <value>The weath kind.</value>
    public int weathKind
    {
        get
        {
            // Exact, case-sensitive match on the member names; an unknown or null weather string
            // counts as 0 (fine), the same fallback RaceEntity.weatherKind uses.
            if (weather == WEATHER_KIND.fine.ToString())
            {
                return 0;
            }
            else if (weather == WEATHER_KIND.rain.ToString())
            {
                return 2;
            }
            else if (weather == WEATHER_KIND.cloud.ToString())
            {
                return 1;
            }
            else if (weather == WEATHER_KIND.heavyrain.ToString())
            {
                return 3;
            }
            else if (weather == WEATHER_KIND.snow.ToString())
            {
                return 4;
            }
            else return 0;
        }
    }
}

/// <summary>
/// レース登録情報.
/// </summary>
public class RaceRegisterEntity : DataRow
{
    /// <summary>
    /// レース登録結果メッセージ.
    /// </summary>
    public string result;

    /// <summary>
    /// 利用した所持金.
    /// </summary>
    public string paid_money;

    /// <summary>
    /// 獲得したエキストラポイント.
    /// </summary>
    public int discount;

    /// <summary>
    /// 残り課金コイン数.
    /// </summary>
    public int charge_point;

    /// <summary>
    /// 確認キー. レースキャンセル時に必要 左記データclient_key配列で取得できる。.
    /// </summary>
    public string confirm_key;
}

/// <summary>
/// レース登録送信用の馬データ(SimpleHorse).
/// </summary>
public class RaceRegisterSimpleHorseInfoEntity : DataRow
{
    /// <summary>
    /// 競馬場数.
    /// </summary>
    public string world;

    /// <summary>
    /// 名前.
    /// </summary>
    public string name;

    /// <summary>
    /// 性別(0:男 1：女).
    /// </summary>
    public int sex;

    /// <summary>
    /// レベル.
    /// </summary>
    public int level;

    /// <summary>
    /// 戦略.
    /// </summary>
    public string tatic;
}

/// <summary>
/// レース登録送信用の馬データ(detailRace).
/// </summary>
public class RaceRegisterDetailRaceInfoEntity : DataRow
{
    /// <summary>
    /// 競馬場Id.
    /// </summary>
    public int world;

    /// <summary>
    /// レースID.
    /// </summary>
    public int id;

    /// <summary>
    /// ターン.
    /// </summary>
    public int turn;

    /// <summary>
    /// トラックID.
    /// </summary>
    public int track_id;

    /// <summary>
    /// レースプログラムID.
    /// </summary>
    public int race_program_id;

    /// <summary>
    /// レース番号.
    /// </summary>
    public int race_no;

    /// <summary>
    /// レース名前.
    /// </summary>
    public string race_name;

    /// <summary>
    /// Unlike RaceEntity, race_age, race_condition and race_sex here are integer codes, not display
    /// strings, so values cannot be copied across between the two classes as they stand.
    /// </summary>
    public string race_nick;

    public string race_shortname;

    public int race_grade;

    public int race_age;

    public int race_condition;

    public int race_sex;

    public int race_ground;

    public int race_distance;

    public int race_course;

    public int race_international;

    public int fullgate;

    public int priority_race_id;

    public int priority_count;

    public int female_skip;

    public int start_year;

    public int end_year;

    public int prize;

    public int change_year;

    public string print_race_distance_with_kanji;

    public int race_matche_level;
}

/// <summary>
/// レース登録送信用の馬データ(SimpleRace).
/// </summary>
public class RaceRegisterSimpleRaceInfoEntity : DataRow
{
    /// <summary>
    /// Unlike RaceRegisterDetailRaceInfoEntity, world is a string here, so it must be converted
    /// when copying between the two classes.
    /// </summary>
    public int month;

    public int year;

    public int level;

    public string ground;

    public int distance;

    public string track;

    public string world;

    public string age;

    public string sex;

    public string condition;
}

/// <summary>
/// 取り消しレース情報.
/// </summary>
public class RaceRetire
{
    /// <summary>
    /// レースID.
    /// </summary>
    public int race_id;

    /// <summary>
    /// コネクト.
    /// </summary>
    public string content = string.Empty;
}

/// <summary>
/// リアル馬血統歴.
/// </summary>
public class RealHorseHistoryEntity : DataRow
{
    /// <summary>
    /// 1年目.
    /// </summary>
    public int year1;

    /// <summary>
    /// Each race_name_N belongs with yearN; there are exactly seven fixed slots, so more history
    /// has nowhere to go.
    /// </summary>
    public string race_name_1;

    /// <summary>
    /// 2年目.
    /// </summary>
    public int year2;

    /// <summary>
    /// race_name_2.
    /// </summary>
    public string race_name_2;

    /// <summary>
    /// 3年目.
    /// </summary>
    public int year3;

    public string race_name_3;

    /// <summary>
    /// 4年目.
    /// </summary>
    public int year4;

    public string race_name_4;

    /// <summary>
    /// 5年目.
    /// </summary>
    public int year5;

    public string race_name_5;

    /// <summary>
    /// 6年目.
    /// </summary>
    public int year6;

    public string race_name_6;

    /// <summary>
    /// 7年目.
    /// </summary>
    public int year7;

    public string race_name_7;

    /// <summary>
    /// 血統名.
    /// </summary>
    public string bloodname;

    /// <summary>
    /// 父名.
    /// </summary>
    public string titi_name;

    /// <summary>
    /// 母名.
    /// </summary>
    public string haha_name;

    /// <summary>
    /// 馬に関する説明.
    /// </summary>
    public string description;
}

/// <summary>
///  アクセス履歴ユーザー.
/// </summary>
public class RecentUserEntity : DataRow
{
    /// <summary>
    /// ユーザートークン.
    /// </summary>
    public string token;

    /// <summary>
    /// ユーザーid.
    /// </summary>
    public int user_id;

    /// <summary>
    /// ユーザー名.
    /// </summary>
    public string user_name;

    /// <summary>
    /// ユーザーレベル.
    /// </summary>
    public int user_level;

    /// <summary>
    /// チュートリアルレベル.
    /// </summary>
    public string client_tutorial_level;

    /// <summary>
    /// メッセージ.
    /// </summary>
    public string message_about_quality_setting;
}

/// <summary>
/// おすすめイメージリスト.
/// </summary>
public class RecommendImageEntity : DataRow
{
    /// <summary>
    /// 画像URL.
    /// </summary>
    public string[] imagesUrl;
}

/// <summary>
/// おすすめイメージリスト.
/// </summary>
public class RecommendTextEntity : DataRow
{
    /// <summary>
    /// キャラ名.
    /// </summary>
    public string chara_name;

    /// <summary>
    /// キャラ画像名.
    /// </summary>
    public string chara_filename;

    /// <summary>
    /// セリフタイトル.
    /// </summary>
    public string selif;
}

/// <summary>
///  RecommendedTrainingSettings.
/// </summary>
public class RecommendedTrainingSettingEntity : DataRow
{
    /// <summary>
    /// 芝・ダート.
    /// </summary>
    public int race_type;

    /// <summary>
    /// 左回り/直線/右回り.
    /// </summary>
    public int program_type;

    /// <summary>
    /// 対象施設レベル.
    /// </summary>
    public int facility_level;
}

/// <summary>
/// リソースバージョンのエンティティ.
/// </summary>
public class ResourceEntity : DataRow
{
    /// <summary>
    /// 強制アップデートかどうか.
    /// </summary>
    public string status;

    /// <summary>
    /// クライアントのバージョン.
    /// </summary>
    public string current_version;

    /// <summary>
    /// サーバー側のバージョン.
    /// </summary>
    public string version;

    /// <summary>
    /// キャッシュの有効期限を決めます.
    /// </summary>
    public int cache_expire_duration;

    /// <summary>
    /// アップデートリソースリストからのフル。個々のバージョンは、画像にタイトルからのアップデートの横に表示します.
    /// </summary>
    public IList changes;

    /// <summary>
    /// URLを起動します.
    /// </summary>
    public string intro_video;

    /// <summary>
    /// Dataファイルの場所.
    /// </summary>
    public string asset_url;

    /// <summary>
    /// アップデートのIDROM.
    /// </summary>
    public string rom_id;

    /// <summary>
    /// アップデートのバージョンのROM.
    /// </summary>
    public string rom_version;

    /// <summary>
    /// ローディング画面のロゴ画像URLテキストは、バージョンの説明.
    /// </summary>
    public string logo_img;
}


/// <summary>
/// 画面遷移アクション.
/// </summary>
public class ScreenActionEntity : DataRow
{
    /// <summary>
    /// Builds only next. prev stays null, and param must not be null because ToString is called on
    /// it unconditionally.
    /// </summary>
    public ScreenActionEntity(EnumSceneAction name, string sceneName, object param)
    {
        next = new ActionEntity();
        next.sceneName = sceneName;
        next.actionName = name.ToString();
        next.actionParam = param.ToString();
    }
    /// <summary>
    /// Both keys are optional; a missing key leaves that side null, so readers of next and prev
    /// must handle null.
    /// </summary>
    public ScreenActionEntity(IDictionary dict)
    {
        if (dict.Contains("next"))
        {
            next = Utils.GetObject<ActionEntity>(dict["next"] as IDictionary);
        }

        if (dict.Contains("prev"))
        {
            prev = Utils.GetObject<ActionEntity>(dict["prev"] as IDictionary);
        }
    }

    /// <summary>
    /// 遷移先.
    /// </summary>
	public ActionEntity next;

    /// <summary>
    /// 戻り先.
    /// "DESTROYED"の場合は、物理的に最後から二番目のレイヤーを表示し、最後のレイヤー削除.
    /// </summary>
	public ActionEntity prev;

    /// <summary>
    /// Describes one side of a screen transition, meaning which scene to show, which action to run
    /// there, and its parameter text.
    /// </summary>
    public class ActionEntity : DataRow
    {
        /// <summary>
        /// 画面遷移シーン名
        /// </summary>
        public string sceneName;

        /// <summary>
        /// 各シーンへの遷移アクション
        /// </summary>
        public string actionName;

        /// <summary>
        /// 各シーンへの遷移へのパラメータ JOSN Serializedになる
        /// depend from sceneName and actionName.
        /// </summary>
        public string actionParam;



        /// <summary>
        /// 画面遷移アクション種別を取得.
        /// </summary>
        public EnumSceneAction Action
        {
            get
            {
                // Checks first so that a missing, unknown or misspelt actionName gives NONE
                // instead of throwing. The match is case-sensitive.
                if (actionName != null && Enum.IsDefined(typeof(EnumSceneAction), actionName))
                {
                    return (EnumSceneAction)Enum.Parse(typeof(EnumSceneAction), actionName);
                }
                return EnumSceneAction.NONE;
            }
        }
    }
}

/// <summary>
/// Select Partner Entity.
/// </summary>
public class SelectPartnerEntity : DataRow
{
    /// <summary>
    /// Trueの場合は、前の配列はASYNCメソッドを使用して返されます.
    /// </summary>
    public int list_total_count;

    /// <summary>
    /// 戻り値が続い持っているキャッシュキー.
    /// </summary>
    public string cache_key;

    /// <summary>
    /// HorseEntityリスト.
    /// </summary>
    public List<HorseEntity> listOwnerHorses = new List<HorseEntity>();

    /// <summary>
    /// HorseEntityリスト.
    /// </summary>
    public List<HorseEntity> listFriendHorses = new List<HorseEntity>();

    /// <summary>
    /// HorseEntityリスト.
    /// </summary>
    public List<HorseEntity> listActiveUserHorses = new List<HorseEntity>();

    /// <summary>
    /// HorseEntityリスト.
    /// </summary>
    public List<HorseEntity> listOtherHorses = new List<HorseEntity>();
}

/// <summary>
/// サーバー待遇.
/// </summary>
public class ServerConfigEntity : DataRow
{
    /// <summary>
    /// ディスクのURLとサーバーに実装.
    /// </summary>
    public string domain;


    /// <summary>
    /// Androidのために、アップデートすることを強制された場合、確認.
    /// 利用不可
    /// </summary>
    public bool android_force_download;

    /// <summary>
    /// Androidのために、アップデートすることを強制された場合、確認.
    /// 現状未使用
    /// </summary>
    public bool apple_force_download;

    /// <summary>
    /// 現在の時間ハードコードされたテキストのバージョン.
    /// </summary>
    public int common_text_ver;

    /// <summary>
    /// ドロップ品の説明テキスト (.csv).
    /// </summary>
    public int horse_card_tip_ver;

    /// <summary>
    /// Smartbeat scrennshotの処理がOFFになりました。.
    /// 未使用
    /// </summary>
    public bool smartbeat_screenshot = true;
}

/// <summary>
/// レース報告エンティティ.
/// </summary>
public class SkillReportEntity : DataRow
{
    /// <summary>
    /// A bare data record with no documented meanings for harmful, rare or value; read them as the
    /// server sends them.
    /// </summary>
    public string name;
    public int level;
    public int harmful;
    public int rare;
    public int value;
    public bool open;
    public string description;
}


/// <summary>
/// スキル歴史エティティ.
/// </summary>
public class SkillHistoryEntity : DataRow
{
    /// <summary>
    /// スキル名.
    /// </summary>
    public string skill_name;

    /// <summary>
    /// 月.
    /// </summary>
    public int month;

    /// <summary>
    /// 週.
    /// </summary>
    public int week;

    /// <summary>
    /// 年.
    /// </summary>
    public int year;

    /// <summary>
    /// レアリティ.
    /// </summary>
    public int rarity;

    /// <summary>
    /// スキル種別(retire/potential).
    /// </summary>
    public string type;

    /// <summary>
    /// プラスかマイナスか.
    /// </summary>
    public bool is_harmful;

    /// <summary>
    /// レベル前.
    /// </summary>
    public int level_from;

    /// <summary>
    /// レベル後.
    /// </summary>
    public int level_to;

    /// <summary>
    /// Orders by month then week only; year is ignored, so entries from different years with the
    /// same month and week compare equal. The key works because week stays below 10; for example
    /// month 3 week 2 gives 32, which sorts before month 4 week 1 (41).
    /// </summary>
    public int CompareTo(SkillHistoryEntity target)
    {
        return (month * 10 + week).CompareTo(target.month * 10 + target.week);
    }
}

/// <summary>
/// Filter Sortを定義するEntity.
/// </summary>
public class SortFilterEntity : DataRow
{
    /// <summary>
    /// These lists have no initialiser and are null until filled, unlike most list fields in this
    /// file.
    /// </summary>
    public List<FilterOptionEntity> sort_option;

    public List<FilterOptionEntity> filter_option;

    public List<BlockOptionEntity> block_option;

    /// <summary>
    /// デフォルトソートキー(ソート)
    /// </summary>
    public string sort_default_key;

    /// <summary>
    /// サーバー種別
    /// </summary>
    public string list_total_label;

    /// <summary>
    /// サーバー単位(件数)
    /// </summary>
    public string list_total_unit;
}

/// <summary>
/// Forオプションのエンティティ.
/// </summary>
public class FilterOptionEntity : DataRow
{
    /// <summary>
    /// フィルタリングオプションのキー.
    /// </summary>
    public string keyName;

    /// <summary>
    /// フィルタリングオプションの表示テキスト.
    /// </summary>
    public string displayName;

    /// <summary>
    /// フィルタリングオプションのキーのグループ.
    /// </summary>
    public string group;

    /// <summary>
    /// フィルタリングオプションのキーのデフォルト.
    /// </summary>
    public bool isDefault;

    /// <summary>
    /// フィルタリングオプションの「全て解除する」の特質を割り当てます.
    /// </summary>
    public bool isUncheckAll;

    /// <summary>
    /// フィルタリングオプションのキーをロックします.
    /// </summary>
    public List<string> optionLockedBy = new List<string>();

    /// <summary>
    /// Gets the full key.
    /// </summary>
    /// <value>The full key.</value>
    public string FullKey
    {
        // The group prefix is only added when both parts are present, so a missing group returns
        // keyName alone, possibly null or empty.
        get
        {
            if (string.IsNullOrEmpty(group) || string.IsNullOrEmpty(keyName))
            {
                return keyName;
            }
            // Group and key are joined by a single space, e.g. group "sex" and key "male" give
            // "sex male"; a key that contains spaces can make two different pairs produce the same
            // text.
            return string.Format("{0} {1}", group, keyName);
        }
    }
}

/// <summary>
/// ブロック選択表現エンティティ.
/// キーをブロック選択して制御できるフォーマット.
/// </summary>
public class BlockOptionEntity : DataRow
{
    /// <summary>
    /// ブロック選択クエリに使用するキー.
    /// </summary>
    public string keyName;

    /// <summary>
    /// ブロック選択の際のソートオプションリスト.
    /// </summary>
    public List<string> listSorts;

    /// <summary>
    /// ブロック選択の際のフィルターオプションリスト.
    /// </summary>
    public List<string> listFilters;

}


/// <summary>
/// 種牡馬リスト/stallion entity.
/// </summary>
public class StallionEntity : DataRow
{
    /// <summary>
    /// 現在のページ.
    /// </summary>
    public string page;

    /// <summary>
    /// 種牡馬の総ページ数.
    /// </summary>
    public string total_page;

    /// <summary>
    /// 件数.
    /// </summary>
    public string total_records;

    /// <summary>
    /// 何の牝馬やつ.
    /// </summary>
    public int type;

    /// <summary>
    /// 性別 0: 牡, 1: 牝.
    /// </summary>
    public int sex;

    /// <summary>
    /// 馬主ID(API:Ownerのid).
    /// </summary>
    public int user_id;

    /// <summary>
    /// 馬ID.
    /// </summary>
    public int id;

    /// <summary>
    /// Card情報.
    /// </summary>
    public int world;

    /// <summary>
    /// Card情報.
    /// </summary>
    public int world_birth;


    /// <summary>
    /// 名前.
    /// </summary>
    public string name;

    /// <summary>
    /// 誕生年.
    /// </summary>
    public int birth;

    /// <summary>
    /// 血統ID(APIで使うID).
    /// </summary>
    public int blood_id;

    /// <summary>
    /// 体の色(毛色) ※クライアントで未使用なのか、API requestでは送ってもサーバーは無視.
    /// </summary>
    public int color;

    /// <summary>
    /// 顔の毛色.
    /// </summary>
    public int face_color;

    /// <summary>
    /// 足のタイプ1.
    /// </summary>
    public int leg_color_flag;

    /// <summary>
    /// 親のファームID.
    /// </summary>
    public int farm_id;

    /// <summary>
    /// 作成日時.
    /// </summary>
    public string datetime;

    /// <summary>
    /// 各馬特徴.
    /// </summary>
    public int flags;

    /// <summary>
    /// AI または Multi プレイヤー.
    /// </summary>
    public int system_type;

    /// <summary>
    /// 継承回数.
    /// </summary>
    public int generation_count;

    /// <summary>
    /// オーナーが得た賞金.
    /// </summary>
    public int money;

    /// <summary>
    /// 合計ランキングポイント.
    /// </summary>
    public int point;

    /// <summary>
    /// 累計１位になった回数.
    /// </summary>
    public int win_count;

    /// <summary>
    /// 競走馬としての父の馬ID.
    /// </summary>
    public int titi_id;

    /// <summary>
    /// 競争馬の母は、馬IDます.
    /// </summary>
    public int haha_id;

    /// <summary>
    /// 在庫ID.
    /// </summary>
    public int stock_id;

    /// <summary>
    /// 生産年.
    /// </summary>
    public int last_race_year;

    /// <summary>
    /// 番端記録.
    /// </summary>
    public int last_race_turn;

    /// <summary>
    /// 射精のための馬の価格.
    /// </summary>
    public int price;

    /// <summary>
    /// 射精を受ける馬の状況.
    /// </summary>
    public int status;

    /// <summary>
    /// Integer codes passed through as received; the code shown here gives them no meaning.
    /// </summary>
    public int brushing_type;

    public int talk_type;

    /// <summary>
    /// 確認キー. レースキャンセル時に必要 左記データclient_key配列で取得できる。.
    /// </summary>
    public string confirm_key;

    /// <summary>
    /// 種牡馬が参照する馬データ.
    /// </summary>
    public HorseEntity horseData = new HorseEntity();

}

/// <summary>
/// ティッカーメッセージエンティティ.
/// </summary>
public class TickerMessageEntity : DataRow
{
    /// <summary>
    /// Needed alongside the positional constructor so the record can still be created with no
    /// arguments.
    /// </summary>
    public TickerMessageEntity()
    {
    }

    /// <summary>
    /// Sets only the layout fields; anchor stays null, so the IsAnchor* properties fail until
    /// anchor is assigned.
    /// </summary>
    public TickerMessageEntity(Vector3 position, int slide_direction, int interval, int depth)
    {
        this.position = position;
        this.slide_direction = slide_direction;
        this.interval = interval;
        this.depth = depth;
    }

    /// <summary>
    /// Identifier as received; no other member here reads it.
    /// </summary>
    public int id;

    /// <summary>
    /// サイズバランシングの場所.
    /// </summary>
    public string[] anchor;

    /// <summary>
    /// 表示画面.
    /// </summary>
    public string screen;

    /// <summary>
    /// 地位.
    /// </summary>
    public Vector3 position;

    /// <summary>
    /// スライド方向.
    /// </summary>
    public int slide_direction;

    /// <summary>
    /// スライド速度.
    /// </summary>
    public float interval;

    /// <summary>
    /// 深さ（レイヤー）.
    /// </summary>
    public int depth;

    /// <summary>
    /// 雄の配列メッセージ.
    /// </summary>
    public string[] arrMessage;

    /// <summary>
    /// MessageEntityリスト.
    /// </summary>
    public List<MessageEntity> ListMessage = new List<MessageEntity>();

    /// <summary>
    /// Gets a value indicating whether this instance is anchor right.
    /// </summary>
    /// <value><c>true</c> if this instance is anchor right; otherwise, <c>false</c>.</value>
    public bool IsAnchorRight
    {
        get
        {
            // Array.IndexOf throws when anchor is null, so anchor must be set before any IsAnchor*
            // property is read. The match is exact, so "Right" is not found.
            return Array.IndexOf(anchor, "right") >= 0;
        }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is anchor top.
    /// </summary>
    /// <value><c>true</c> if this instance is anchor top; otherwise, <c>false</c>.</value>
    public bool IsAnchorTop
    {
        get
        {
            return Array.IndexOf(anchor, "top") >= 0;
        }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is anchor left.
    /// </summary>
    /// <value><c>true</c> if this instance is anchor left; otherwise, <c>false</c>.</value>
    public bool IsAnchorLeft
    {
        get
        {
            return Array.IndexOf(anchor, "left") >= 0;
        }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is anchor bottom.
    /// </summary>
    /// <value><c>true</c> if this instance is anchor bottom; otherwise, <c>false</c>.</value>
    public bool IsAnchorBottom
    {
        get
        {
            return Array.IndexOf(anchor, "bottom") >= 0;
        }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is slider horizontal.
    /// </summary>
    /// <value><c>true</c> if this instance is slider horizontal; otherwise, <c>false</c>.</value>
    public bool IsSliderHorizontal
    {
        get
        {
            // An unchecked cast of slide_direction through Direction; a value outside
            // SLIDER_DIRECTION counts as neither horizontal nor vertical.
            return this.Direction == SLIDER_DIRECTION.LEFT_TO_RIGHT || this.Direction == SLIDER_DIRECTION.RIGHT_TO_LEFT;
        }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is slider vertical.
    /// </summary>
    /// <value><c>true</c> if this instance is slider vertical; otherwise, <c>false</c>.</value>
    public bool IsSliderVertical
    {
        get
        {
            return this.Direction == SLIDER_DIRECTION.TOP_TO_BOTTOM || this.Direction == SLIDER_DIRECTION.BOTTOM_TO_TOP;
        }
    }

    /// <summary>
    /// Gets the direction.
    /// </summary>
    /// <value>The direction.</value>
    public SLIDER_DIRECTION Direction
    {
        get
        {
            // The integer codes must match the SLIDER_DIRECTION numbering, and values outside it
            // are not rejected.
            return (SLIDER_DIRECTION)this.slide_direction;
        }
    }
}

/// <summary>
///  MessageEntity.
/// </summary>
public class MessageEntity : DataRow
{
    /// <summary>
    /// Initializes a new instance of the <see cref="MessageEntity"/> class.
    /// </summary>
    /// <param name="message">Message.</param>
    public MessageEntity(string message)
    {
        // Stores the text as given; null is not replaced.
        this.message = message;
    }

    /// <summary>
    /// テキスト表示.
    /// </summary>
    public string message;
}

/// <summary>
///  トレーニング歴史エンティティ.
/// </summary>
public class TrainingHistoryEntity : DataRow
{
    /// <summary>
    /// 体重を表します.
    /// </summary>
    public int weight;

    /// <summary>
    /// 疲労を表します.
    /// </summary>
    public int tired;

    /// <summary>
    ///  調子を表します.
    /// </summary>
    public int condition;

    /// <summary>
    /// 芝・ダートを表します.
    /// </summary>
    public int race_type;

    /// <summary>
    /// ターン目を表します.
    /// </summary>
    public int turn;

    /// <summary>
    /// 年(レース日程).
    /// </summary>
    public int year;

    /// <summary>
    /// 月(レース日程).
    /// </summary>
    public int month;

    /// <summary>
    /// 週(レース日程).
    /// </summary>
    public int week;

    /// <summary>
    /// お天気(レース日程).
    /// </summary>
    public string weather;

    /// <summary>
    /// 人気ランク(レース日程).
    /// </summary>
    public int popularity_rank;

    /// <summary>
    /// 日付時間を表します.
    /// </summary>
    public string created;

    /// <summary>
    /// 月間レース情報リスト.
    /// </summary>
    public List<RaceInMonthEntity> racesInMonth = new List<RaceInMonthEntity>();
}

/// <summary>
///  トレーニング結果予想Entity.
/// </summary>
public class TrainingPredictEntity : DataRow
{
    /// <summary>
    ///  調子を表します.
    /// </summary>
    public int condition;

    /// <summary>
    /// 疲労を表します.
    /// </summary>
    public int tired;

    /// <summary>
    /// 体重を表します.
    /// </summary>
    public int weight;

    /// <summary>
    /// 日付時間を表します.
    /// </summary>
    public string created;
}

/// <summary>
/// トプルクラス.
/// </summary>
public class Tuple
{
    /// <summary>
    /// ActivityNo/LoadingNumber.
    /// </summary>
    public string item1;

    /// <summary>
    /// URL FIRST(API DOMAIN).
    /// </summary>
    public string item2;

    /// <summary>
    /// URL SECOND(API URL).
    /// </summary>
    public string item3;

    /// <summary>
    /// URL SECOND(Image URL).
    /// </summary>
    public string item4;
}

/// <summary>
/// ターンエンティティ.
/// ＆ユーザーのレース情報.
/// </summary>
public class TurnEntity : DataRow
{
    /// <summary>
    /// お題ターン.
    /// </summary>
    public int turn = 10;

    /// <summary>
    /// 訓練開始後、例1年目.
    /// </summary>
    public int year = 8;

    /// <summary>
    /// 訓練開始後、例1月.
    /// </summary>
    public int month = 1;

    /// <summary>
    /// どのような訓練開始後.
    /// </summary>
    public int week = 1;

    /// <summary>
    /// はSp気象.
    /// </summary>
    public int weather1;

    /// <summary>
    /// いいえユーザパサーラン現在のポイント.
    /// </summary>
    public int point;

    /// <summary>
    /// 重量はユーザ最大ポイントを表します.
    /// </summary>
    public int point_max;

    /// <summary>
    /// ハッシュ値(クライアントが取引上安全かどうかを理解するために使用されます).
    /// </summary>
    public string confirm_key;

    /// <summary>
    /// 週のレースデータリスト.
    /// </summary>
    public IList weekRaceData;
}

/// <summary>
/// 新馬戦.
/// </summary>
public class WeekRaceInfoEntity : DataRow
{
    /// <summary>
    /// week.
    /// </summary>
    public int week;

    /// <summary>
    /// month.
    /// </summary>
    public int month;

    /// <summary>
    /// races.
    /// </summary>
    public List<WeekRaceEntity> listRace = new List<WeekRaceEntity>();

}

/// <summary>
/// 新たに生成された、およびユーザー情報の道を実装.
/// </summary>
public class UserEntity : DataRow
{
    /// <summary>
    /// ユーザーID.
    /// </summary>
    public int id;

    /// <summary>
    /// デジタル市場プラットフォームID(オン要するプレート).
    /// </summary>
    public string platform_id;

    /// <summary>
    /// FacebookのID.
    /// </summary>
    public string facebook_id;

    /// <summary>
    /// TwitterのID.
    /// </summary>
    public string twitter_id;

    /// <summary>
    /// ラインID.
    /// </summary>
    public string line_id;

    /// <summary>
    /// ニックネーム.
    /// </summary>
    public string nickname;

    /// <summary>
    /// gメールアドレス.
    /// </summary>
    public string usermail;

    /// <summary>
    /// パスワード.
    /// </summary>
    public string password;

    /// <summary>
    /// 登録日.
    /// </summary>
    public string register_date;

    /// <summary>
    /// Wの登録・退会状況.
    /// </summary>
    public string register_status;

    ///<summary>
    ///認証トークン
    ///</summary>
    public string token;

    /// <summary>
    /// turn_keyハッシュ値 API利用に必要なkeyに利用する.
    /// </summary>
    public string turn_key;

    ///<summary>
    ///TurnEntityクラス
    ///</summary>
    public TurnEntity turnEntity = new TurnEntity();

    /// <summary>.
    ///UserStatusEntityクラス
    ///</summary>
    public UserStatusEntity userStatus = new UserStatusEntity();

    /// <summary>.
    ///UserBattleInfoEntityクラス
    ///</summary>
    public UserBattleInfoEntity userBattleInfo = new UserBattleInfoEntity();

    /// <summary>
    /// RacePointクラス.
    /// </summary>
    public RacePoint racePoint = new RacePoint();

    /// List<UserStatusEntity> .
    public List<UserStatusEntity> listuserStatus = new List<UserStatusEntity>();

    /// List<UserStatusEntity>.
    public List<UserStatusEntity> listFriendStatus = new List<UserStatusEntity>();

    /// List<UserStatusEntity>.
    public List<UserStatusEntity> listPendingStatus = new List<UserStatusEntity>();

    /// List<UserStatusEntity>.
    public List<UserStatusEntity> listPendingOut = new List<UserStatusEntity>();

    /// MaxPartnerを表します.
    public int max_partner;

    /// <summary>
    /// メールアドレス登録状況.
    /// </summary>
    public int email_code_status;

    /// <summary>
    /// 新しいメール「turn_new」を代表するコードの登録..
    /// </summary>
    public bool turn_new_email_code;

    /// <summary>
    /// 新しい登録画面を通して、招待コードを意味します.
    /// </summary>
    public string invite_code;

    ///<summary>
    /// FacebookOpenIdクラス.
    ///</summary>
    public FacebookOpenId facebookopenid = new FacebookOpenId();

    /// <summary>
    /// transmit_rom情報を表します.
    /// </summary>
    public bool release_official_race;

    /// <summary>
    /// Has no initialiser, unlike the other nested records in this class, so it stays null until
    /// the response provides it.
    /// </summary>
    public TutorialInfoEntity tutorial_info;

    ///<summary>
    ///AllHistoryクラス.
    ///</summary>
    public AllHistory allHistory = new AllHistory();

    ///<summary>
    ///weekHistoryクラス.
    ///</summary>
    public weekHistory weekHistory = new weekHistory();

    /// <summary>
    /// タイプUserEntityのインスタンスを初期化します..
    /// </summary>
    public UserEntity()
    {
        // Seeds the token from the locally cached user so that requests made before login data
        // arrives still send it; a missing cached token becomes an empty string, never null.
        this.token = AbstractDataSerializable<CacheUserData>.Instance.LocalToken ?? string.Empty;
        // These repeat the field initialisers, so each new UserEntity already allocates these two
        // objects twice; removing either copy leaves the behaviour the same.
        this.userStatus = new UserStatusEntity();
        this.racePoint = new RacePoint();
    }

    /// <summary>
    /// facebook_id、usermail、twitter_id、line_idのちょうどいずれかはnullでないかどうかをチェックします
    /// </summary>
    /// <returns><c>true</c>、nullでは、そうでない場合は<c>false</c>.</returns>
    public bool IsLinkedAccount()
    {
        // The checks run in order and any one non-empty value is enough, so this means at least
        // one account is linked, not exactly one.
        if (!string.IsNullOrEmpty(this.facebook_id)) return true;
        if (!string.IsNullOrEmpty(this.usermail)) return true;
        if (!string.IsNullOrEmpty(this.twitter_id)) return true;
        if (!string.IsNullOrEmpty(this.line_id)) return true;
        return false;
    }

    /// <summary>
    /// strege_user_basic -> email_code_status のいずれか1 Falseをチェックします   
    /// email_code_status = 0: メールアドレス未登録
    /// email_code_status = 1: メールアドレス確認済み
    /// email_code_status = 2: ｆｂから新規登録したユーザー
    /// </summary>
    /// <returns><c>false</c> if the mail address is confirmed (status 1); otherwise, <c>true</c>.</returns>
    public bool IsUnverifiedAccount()
    {
        if (this.email_code_status == 1) return false;
        return true;
    }


    /// <summary>
    /// ユーザーマネーPoropety.
    /// </summary>
    /// <value>The user money.</value>
    public string UserMoney
    {
        get
        {
            // Falls back to zero money formatted the same way the display text normally is, so the
            // UI never shows null or an empty string.
            string money = Utils.ConvertMoneyToOkuAndMan(0);
            if (userStatus != null && !string.IsNullOrEmpty(userStatus.user_money))
            {
                money = userStatus.user_money;
            }
            return money;
        }
    }

    /// <summary>
    /// Gets the user charge point.
    /// </summary>
    /// <value>The user charge point.</value>
    public int UserChargePoint
    {
        get
        {
            // A null userStatus reads as 0 charge points, not as an error.
            int point = 0;
            if (userStatus != null)
            {
                point = userStatus.charge_point;
            }
            return point;
        }
    }



}

/// <summary>
/// Unlike most records in this file this does not derive from DataRow, so any helper that depends
/// on that base class cannot be used with it.
/// </summary>
public class UserBattleInfoEntity
{
    /// <summary>
    /// Battle Tournament目標>**1位.
    /// </summary>
    public int tournament_goal_rank_1;

    /// <summary>
    /// 勝利の回数バトルTournament準決勝 - >ベスト16.
    /// </summary>
    public int tournament_semi_semi;

    /// <summary>
    /// 支払勝利の回数バトルTournament準決勝 - >ベスト8.
    /// </summary>
    public int tournament_semi;

    /// <summary>
    /// 勝利の回数Battle TournamentのFinal - >装置.
    /// </summary>
    public int tournament_final;

    /// <summary>
    ///API>Rankへの登録.
    /// </summary>
    public int free_battle_craeted;

    /// <summary>
    /// BattleフリーAPI.
    /// </summary>
    public int free_battle_goal_rank_1;

    /// <summary>
    /// BattleフリーAPI.
    /// </summary>
    public int free_battle_goal_rank_2;

    /// <summary>
    /// BattleフリーAPI.
    /// </summary>
    public int free_battle_goal_rank_3;

    /// <summary>
    /// Battle Rank.
    /// </summary>
    public int rank;

    /// <summary>
    /// Battle Rank.
    /// </summary>
    public int level;

    // get battle_data->medal as medal

    /// <summary>
    /// Battle Rank.
    /// </summary>
    public int medal;

    /// <summary>
    /// Battle Rank.
    /// </summary>
    public int win_in_rank;

    /// <summary>
    /// Unlike the other classes, this record does not create official_history_list, so it stays
    /// null until it is assigned.
    /// </summary>
    public int official_race_created;

    public OfficialHistory official_history_list;

    // get number_in_rank as order_number

    /// <summary>
    ///  Battle Rank.
    /// </summary>
    public int order_number;

    /// <summary>
    ///  Battle Rank.
    /// </summary>
    public int change;

    /// <summary>
    ///  Battle Rank.
    /// </summary>
    public int need_medal;

    /// <summary>
    ///  n/a Battle Rank.
    /// </summary>
    public int need_win;

    /// <summary>
    ///  Battle Rank.
    /// </summary>
    public bool is_levelup_max;
}

/// <summary>
/// BattleのOfficialhistory.
/// </summary>
public class OfficialHistory
{
    /// <summary>
    /// Battle公式戦の歴史-ロバート10.
    /// </summary>
    public OneOfficialHistory rank_10;

    /// <summary>
    ///Battle公式戦の歴史-ロバート20.
    /// </summary>
    public OneOfficialHistory rank_20;

    /// <summary>
    ///Battle公式戦の歴史-ロバート30.
    /// </summary>
    public OneOfficialHistory rank_30;

    /// <summary>
    ///Battle公式戦の歴史-ロバート合計.
    /// </summary>
    public OneOfficialHistory total;

    /// <summary>
    /// Creates all four slots up front so readers can go straight to their goal counts without null
    /// checks.
    /// </summary>
    public OfficialHistory()
    {
        rank_10 = new OneOfficialHistory();
        rank_20 = new OneOfficialHistory();
        rank_30 = new OneOfficialHistory();
        total = new OneOfficialHistory();
    }
}

/// <summary>
/// 公式戦の歴史(Battle).
/// </summary>
public class OneOfficialHistory
{
    /// <summary>
    /// Count for the first goal; the three counts start at 0.
    /// </summary>
    public int goal_1;

    /// <summary>
    /// 目標2.
    /// </summary>
    public int goal_2;

    /// <summary>
    /// 目標3.
    /// </summary>
    public int goal_3;

    /// <summary>
    /// Setting 0 here matches the int default, so this only states it outright.
    /// </summary>
    public OneOfficialHistory()
    {
        goal_1 = 0;
        goal_2 = 0;
        goal_3 = 0;
    }
}

/// <summary>
///  すべてのユーザーのステータスを取得.
/// </summary>
public class UserStatusEntity
{
    #region テーブルstrategeのフィールド

    /// <summary>
    ///  YK_userId.
    /// </summary>
    public int id;

    /// <summary>
    /// ユーザのID.
    /// </summary>
    public int user_id;

    /// <summary>
    /// ユーザ表をマネー.
    /// </summary>
    public string user_money;

    /// <summary>
    /// 農場の名前.
    /// </summary>
    public string farm_name;

    /// <summary>
    /// 王冠の名前[for strategeは未実装].
    /// </summary>
    public string crown_name;

    /// <summary>
    /// 付加価値[スタッフ割り当てのポジションを表す]. (分岐).
    /// </summary>
    public int crown_position;

    /// <summary>
    /// チュートリアルレベル(低分岐解決しません).
    /// </summary>
    public int tutorial_level;

    /// <summary>
    /// ランクユーザ一覧(ティッカー分岐).
    /// </summary>
    public int rank;

    /// <summary>
    /// expユーザー(ティッカー分岐).
    /// </summary>
    public int exp;

    /// <summary>
    /// CPユーザー(ポイントアップガチャへの分岐u).
    /// </summary>
    public int charge_point;

    /// <summary>
    /// 2015年3月2修正：このCPでベース決済有料分.
    /// </summary>
    public int charge_point_paid;

    /// <summary>
    /// 2015年3月2修正:このCPでベース決済有料分.
    /// </summary>
    public int charge_point_free;

    /// <summary>
    /// 性別(男:0、女:1、他分岐).
    /// </summary>
    public string gender;

    /// <summary>
    /// 決済支払いの総額(高価値の分岐[1-3]).
    /// </summary>
    public int sum_payment;

    /// <summary>
    /// 馬ハッシュ値(FFDB ────────別追加、認証関係).
    /// </summary>
    public string confirm_key;

    /// <summary>
    ///今回Ranking分岐GR ────────Data  ,  Time追加 = 1の場合、第2漫才リクエスト>=1達成.
    /// </summary>
    public int count_win_g1;

    ///<summary>
    /// 所属のユーザーと友達の友人.
    ///</summary>
    public int owner_friend;

    ///<summary>
    ///ユーザーは、牡馬や牝馬登録の友人の最大数.
    ///</summary>
    public int owner_friend_max;

    ///<summary>
    /// 馬の数の合計成立で"カード"になった.
    ///</summary>
    public int owner_card;

    ///<summary>
    /// 馬の数の合計の所有者.
    ///</summary>
    public int owner_horse_total;

    ///<summary>
    /// 種牡馬の数の所有者.
    ///</summary>
    public int owner_horse_stallion;

    ///<summary>
    /// 子馬の数の所有者.
    ///</summary>
    public int owner_horse_foal;

    /// <summary>
    /// プラットフォームコード    [0:NONE ,1:facebook, 2:google+, 3:Twitter]###.
    /// </summary>
    public int platform_id;

    ///<summary>
    /// メールアドレス<em class="highlighted">mail</em>.
    ///</summary>
    public string usermail;

    /// <summary>
    /// ニックネーム<em class="highlighted">会社</em>.
    /// </summary>
    public string nickname;

    /// <summary>
    /// 誕生日.
    /// </summary>
    public string birth_date;

    /// <summary>
    /// ユーザー登録状況(INIT,REGISTERED,DELETED USER).
    /// </summary>
    public string register_status;

    /// <summary>
    /// paymentmethodは、支払方法です（0：無料課金不可 1：無料で有料不可、課金2：無料で課金可能）.
    /// </summary>
    public int pay_method;

    /// <summary>
    /// Yoto-kin Periodは、支払期間です.
    /// </summary>
    public string pay_period;

    /// <summary>
    /// フラグ、このフラグで一つのプレイヤーがあるかどうかは、ホストです.
    /// </summary>
    public int flags;

    /// <summary>
    /// ユーザーは、招待コードを取得しました.
    /// </summary>
    public string invite_code;

    /// <summary>
    /// FACEBOOKユーザIDのトランザ.
    /// </summary>
    public string facebook_id;

    /// <summary>
    /// TwoユーザのIDをsaretaン成功.
    /// </summary>
    public string twitter_id;

    /// <summary>
    /// 女性の牝馬カードの所有者の数イシ.
    /// </summary>
    public int owner_card_female;

    /// <summary>
    /// 雄の牡馬の数のオーナーに結合したエコードン.
    /// </summary>
    public int owner_card_male;

    /// <summary>
    /// ノータ計画所有者の数安全.
    /// </summary>
    public int owner_trophy;

    /// <summary>
    /// 競馬場市庁舎レベルデイア.
    /// </summary>
    public int office_level;

    /// <summary>
    /// 現在のision ponto.
    /// </summary>
    public string point_unit;

    /// <summary>
    /// 列島牝馬の最大数の所有者-em class="highlighted">所有者オーナーオーナー保有_pdt_pnt 最大数<em class="highlighted">-important最大その上のPrの値が加算<em class="highlighted">.
    /// </summary>
    public int owner_max_card_female;

    /// <summary>
    /// plco牡馬の最大数の所有者: オーナー所有者pco容赦- em class="highlighted">保有オーナー容赦 - 牡馬最大pco所有オーナー容赦 max数<em class="highlighted">と牡馬pc最大何以上価値の値が加算<em class="highlighted">.
    /// </summary>
    public int owner_max_card_male;


    /// <summary>
    /// プラスチック馬の最大数.
    /// </summary>
    public int owner_max_card_foal;

    /// <summary>
    /// プラスチック馬競馬の最大数.
    /// </summary>
    public int owner_max_card_race;

    /// <summary>
    /// プレゼントで鳴らしネロ事前所有者の数.
    /// </summary>
    public int present_count;

    /// <summary>
    /// ユーザ毎対発表会参加.
    /// </summary>
    public int news_count;

    /// <summary>
    /// ユーザクエスト参加機能.
    /// </summary>
    public int quest_count;

    /// <summary>
    /// ジョッキースタンスパターン.
    /// </summary>
    public int jockey_pattern;

    /// <summary>
    /// 義手ジョッキーパターン.
    /// </summary>
    public int jockey_arm_pattern;

    /// <summary>
    /// ジョ背景色.
    /// </summary>
    public int jockey_bgcolor;

    /// <summary>
    /// ジョキュ -ィイ色.
    /// </summary>
    public int jockey_fcolor;

    /// <summary>
    /// 義手背景色ジョッキー.
    /// </summary>
    public int jockey_arm_bgcolor;

    /// <summary>
    /// 義手ジョ ise色.
    /// </summary>
    public int jockey_arm_fcolor;

    /// <summary>
    /// 0 - ローカル/1- LogicExtenstion.
    /// </summary>
    public int horse_save;

    /// <summary>
    /// These have no documented meaning; they are stored beside horse_save as received.
    /// </summary>
    public int max_horse_save;
    public int default_horse_save;
    #endregion
}


/// <summary>
/// Class RacePoint.
/// </summary>
public class RacePoint
{
    /// <summary>
    ///PointUnit.
    /// </summary>
    public int point;

    /// <summary>
    /// 教科レベルPointUnitMax.
    /// </summary>
    public int point_max;
}

/// <summary>
/// FacebookOpenIdは、APIのリクエストに障害にあるので構造がテクラス、ソースのfacebookOpen. Friend()メソッドで必要です.
/// </summary>
public class FacebookOpenId
{
    /// <summary>
    /// APIが要求されたfacebookOpenId.  ユーザ情報のFBユーザ番号.
    /// </summary>
    public string userId;

    /// <summary>
    /// API要求のFBの.
    /// </summary>
    public string tokenKey;
}

/// <summary>
/// ユーザー一塁を移動する方法は、使用SuggestNextturn実装エンティティ.
/// </summary>
public class SuggetNexturn : DataRow
{
    /// <summary>
    /// エフェクト翼（のtrueは、エフェクは、falseの表示は非表示に）を提案表示するかどうかを表します.
    /// </summary>
    public bool has_suggest;

    /// <summary>
    /// API成功時のレスポンスに含まれるconfirm_keyは.
    /// 戻り値が任意の値なので、修正する必要がある場合には、クライアントからの値を返すために、クライアント上に格納します.
    /// </summary>
    public string confirm_key;

    /// <summary>
    /// has_suggestがtrueの場合、ターン通過方法ユーザをお勧めする時にAPIが網_next_flow.を表示コード.
    /// </summary>
    public int message_code;
}



/// <summary>
/// パフォーマンスの全体的な歴史.
/// </summary>
public class AllHistory
{
    /// <summary>
    /// 全体的なパフォーマンス !== G1.
    /// </summary>
    public OneHistory G1;

    /// <summary>
    ///全体的なパフォーマンス!==G2.
    /// </summary>
    public OneHistory G2;

    /// <summary>
    ///全体的なパフォーマンス !== G3.
    /// </summary>
    public OneHistory G3;

    /// <summary>
    ///全体的なパフォーマンス重要.
    /// </summary>
    public OneHistory important;

    /// <summary>
    /// すべてのその他の公演.
    /// </summary>
    public OneHistory other;

    /// <summary>
    /// 全体的なパフォーマンス総.
    /// </summary>
    public OneHistory all;
}

/// <summary>
/// Named "1rd" and "2rd" as they appear; these field names must keep their exact spelling to match
/// the data they are loaded from.
/// </summary>
public class OneHistory
{
    /// <summary>
    /// 全体的なパフォーマンスは、1番目のトータル.
    /// </summary>
    public int total_the_1rd_race;

    /// <summary>
    /// 全体的なパフォーマンスの部門2番目の合計.
    /// </summary>
    public int total_the_2rd_race;

    /// <summary>
    /// 全体的なパフォーマンスの部門3番目の合計.
    /// </summary>
    public int total_the_3rd_race;
}

/// <summary>
/// 毎週の歴史.
/// </summary>
public class weekHistory
{
    /// <summary>
    /// 週間(………表示)では、1位、.
    /// </summary>
    public int goalrank1;

    /// <summary>
    /// 週間パフォーマンスの記録2.
    /// </summary>
    public int goalrank2;

    /// <summary>
    /// 週間パフォーマンスの歴史(a3シート.
    /// </summary>
    public int goalrank3;

    /// <summary>
    /// 週以上の3パフォーマンスの履歴.
    /// </summary>
    public int goalrank_ge_3;

    /// <summary>
    /// すべての実行ターンがあります.
    /// </summary>
    public int all_races;

    /// <summary>
    /// 同じ結果のレベルを完了していない.
    /// </summary>
    public float win_percentage;

    /// <summary>
    /// GI(Gジェントリフードタスクス).
    /// </summary>
    public int g1_race;

    /// <summary>
    /// キャベツG II(グランプリ).
    /// </summary>
    public int g2_race;

    /// <summary>
    /// G III(Gジェントリフードタスクス).
    /// </summary>
    public int g3_race;
}

/// <summary>
/// レースのヒントは、以前の.
/// </summary>
public class TipsBeforRace
{
    /// <summary>
    /// ニュースレースのタイトル.
    /// </summary>
    public string title;

    /// <summary>
    /// 新しいレースの内容.
    /// </summary>
    public string content;
}

/// <summary>
/// プレゼント.
/// </summary>
public class userItem
{
    /// <summary>
    /// いずれかの数アイテムを表し, 分から1泳動他の数字の実行に行きます.
    /// </summary>
    public int item_id;

    /// <summary>
    /// 量を表し.
    /// </summary>
    public int amount;

    /// <summary>
    /// の等帽リストは.
    /// </summary>
    public int type;
}

/// <summary>
/// ガシャアニメ
/// 未使用
/// </summary>
public class LunchGachaAnimEntity
{
    /// <summary>
    /// APIで取得したてガシャー送信をタップした後の「ありがとうございます」のシーンに返される「counttime」.
    /// </summary>
    public int counttime;

    /// <summary>
    /// 'chargepoint_insert 'を実行してから「ありがとうございます」のシーンに、「アニメーション」を返します.
    /// </summary>
    public bool animation;

    /// <summary>
    /// 四位は'apiシャD 'が終了した後続行すると、ガショーの「ありがとう」のページに返されるもの 'にできます' カイモト 'を返します.
    /// </summary>
    public bool can_buy;
}

/// <summary>
/// 用語.
/// </summary>
public class AgreementEntity : DataRow
{
    /// <summary>
    /// 最初の行は用語ヘッダです.
    /// </summary>
    public string header;

    /// <summary>
    /// 最後の行に使用条件を表示quy 't'カー.
    /// </summary>
    public string footer;

    /// <summary>
    /// 等個々の契約用語リストを使用します.
    /// </summary>
    public List<ItemTextAgreement> item = new List<ItemTextAgreement>();
}

/// <summary>
/// 規約テキストエンティティ.
/// </summary>
public class ItemTextAgreement
{
    /// <summary>
    /// 規約ヘッダテキスト.
    /// </summary>
    public string headerText;

    /// <summary>
    /// 規約のメッセージテキスト.
    /// </summary>
    public string text;

    /// <summary>
    /// 初期化の新しいインスタンスItemTextAgreementクラス.
    /// </summary>
    public ItemTextAgreement()
    {

    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ItemTextAgreement"/> class.
    /// </summary>
    /// <param name="headerText">Header text.</param>
    /// <param name="text">Text.</param>
    public ItemTextAgreement(string headerText, string text)
    {
        this.headerText = headerText;
        this.text = text;
    }
}

/// <summary>
/// ユーザチュートリアルのレベルを確認する.
/// </summary>
public class TutorialInfoEntity
{
    /// <summary>
    /// 現在のチュートリアルの参照レベルシステムチュートリアルは、Ver.1.15で変更されました.
    /// </summary>
    public int current_tutorial_level;

    /// <summary>
    /// システムチュートリアルは、Ver.1.15で変更されました.
    /// </summary>
    public int next_tutorial_level;
}

/// <summary>
/// Class which store UserSetting.
/// </summary>
public class UserSettingEntity : DataRow
{
    /// <summary>
    /// All options are off unless the loaded settings turn them on.
    /// </summary>
    public bool notification_setting = false;

    public bool auto_card_combination_n = false;

    public bool auto_card_combination_r = false;

    public bool auto_card_combination_sr = false;

    public bool auto_card_combination_ur = false;
}
