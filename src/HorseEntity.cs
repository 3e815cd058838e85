/*
 * Data row for one horse, filled field by field, with derived properties and checks over those
 * fields. Getters turn raw ints into enums, clamped drawing values, sprite names and tactic
 * indexes. The action checks (feed, race, train, register, auto next turn, join, recommend)
 * combine Type, the horseStatus counters, injury and pasturage weeks, raceRegistered and
 * last_race. They only read state, so they can be called in any order. The seven stat properties
 * read and write their four backing fields through one private StatsEntity.
 */
using System;
using System.Collections.Generic;

public class HorseEntity : DataRow
{
    /// <summary>
    /// Value of best_tactic that isSpecialTactic tests for; SetOnChooseBestTactic also maps 5 on
    /// its own.
    /// </summary>
    private const int SPECIAL_TACTIC = 5;
    public int id;
    public int horse_id;
    public string name;
    public string horse_name;
    public string user_nickname;
    public string farm_name;
    public bool owner;
    public int owner_id;
    /// <summary>
    /// When non-null with turn_passed 0, CanRegisterRace and NeedToJoinRace both return false.
    /// </summary>
    public LastRaceEntity last_race;
    public AgeEntity ageEntities;
    /// <summary>
    /// Raw horse type, read and written through Type; every action check returns false unless it is
    /// RACING_HORSE.
    /// </summary>
    public int type;
    public string trophy_url;
    public int card_type;
    public int sex;
    public int spirit;
    public int spirit_base;
    public int hp;
    public bool is_combo;

    public int mood;//やる気度
    public int condition;//調子
    public int condition_week;
    public int growtype;//成長タイプ　（不使用）
    public int color;//毛色

    public int flexibility;//柔毛さ
    public int flexibility_base;
    public string birth_format;
    public string class_name;
    public int growth_type;

    public int speed_percentage;
    public string speed_rank;
    /// <summary>
    /// Each cap rank text starts as "SSS" until data or a stat setter replaces it, so the getters
    /// never see a null cap text by default.
    /// </summary>
    public string speed_cap_rank = "SSS";
    public int speed_cap_percentage;
    public int stamina_percentage;
    public string stamina_rank;
    public string stamina_cap_rank = "SSS";
    public int stamina_cap_percentage;

    public int guts_percentage;
    public string guts_rank;
    public string guts_cap_rank = "SSS";
    public int guts_cap_percentage;
    public int power_percentage;
    public string power_rank;
    public string power_cap_rank = "SSS";
    public int power_cap_percentage;

    public string instantaneousforce;

    public int physical_percentage;
    public string physical_rank;
    public string physical_cap_rank = "SSS";
    public int physical_cap_percentage;
    public int temper_percentage;
    public string temper_rank;
    public string temper_cap_rank = "SSS";
    public int temper_cap_percentage;
    public int gate_percentage;
    public string gate_rank;
    public string gate_cap_rank = "SSS";
    public int gate_cap_percentage;

    public int gate_no;//出走馬予想の馬番
    /// <summary>
    /// Compared with 80 in RecommendGrazing (80 or more passes) and with 80, 60, 35 and 10 in
    /// tiredSprite.
    /// </summary>
    public int tired;//疲労度
    public string week;
    /// <summary>
    /// Any value above 0 makes CanTraining, CanRegisterRace, CanAutoNextTurn, RecommendTraining and
    /// RecommendGrazing return false.
    /// </summary>
    public int injury_week;//故障による回復予定期間
    /// <summary>
    /// Any value above 0 makes CanTraining, CanRegisterRace, CanAutoNextTurn, NeedToJoinRace and
    /// both recommendations return false.
    /// </summary>
    public int pasturage_week;//放牧による静養予定期間
    public string favorite_track_rank;
    public string favorite_track;//適正馬場
    public int weight;//馬体重
    public string turf_ground;//芝得意馬場
    public string dirt_ground;//ダート得意馬場
    public int min_distance;//良い条件の距離（右寄り）
    public int max_distance;//良い条件の距離（左寄り）
    public string muddy;//不良得意か
    public string race_favourite;//得意レースか
    public int win_count;
    public int race_count;//レースへの出走回数
    public int race_win;
    /// <summary>
    /// Drives Rarity, Rank and the rank sprites; only 1 to 7 have sprite labels in GetRankSprite.
    /// </summary>
    public int rarity;//レアリティ
    public int remain_race;//残り出走可能回数
    public enum ITEM_USE_CHANGE{ 
        NONE = 0,
        RARITY = 1,
        BREEDING = 2
    }
    public ITEM_USE_CHANGE itemOnChange;

    /// <summary>
    /// Read through rankupStarNumber, which keeps only 2 and 3.
    /// </summary>
    public int rankup_star;
    public string lost_count;//連敗回数
    public string money;//所持獲得賞金額
    public int countRace;//出走残回数
    public int mental;//精神力
    public string bloodname;//血統名
    public string stock_name;//血統の種別
    public int stock_type;//血統の種別
    public int mental_base;//精神力の素質
    public string horse_class;//クラス 訓練所のみ使用
    public int horse_class_number = 5;//クラスの数値
    public bool race_finished ;
    public List<TheoryEntity> theoryEntity = new List<TheoryEntity>();
    public string theory;
    public string confirm_key;
    /// <summary>
    /// While true, NeedToFeed returns false once the type and training checks have passed.
    /// </summary>
    public bool needToGraze;
    public List<HorseRaceHistoryEntity> races = new List<HorseRaceHistoryEntity>();
    /// <summary>
    /// Created with the entity; its training, feed and raceview counters drive feeded and most
    /// action checks.
    /// </summary>
    public HorseStatusEntity horseStatus = new HorseStatusEntity();
    public List<HorseSkillEnity> horseSkills = new List<HorseSkillEnity>();
    public string print_turf;
    public string print_dirt;
    public string print_muddy;
    public string print_aw_ground;
    public string print_start;
    public string print_instantaneousforce;
    public string print_color;
    public string print_sex;
    public List<int> horseNewSkillIDs = new List<int>();
    /// <summary>
    /// Race the horse is entered in; null means no entry. CanRegisterRace needs it null, while
    /// NeedToFeed, NeedToRace and NeedToJoinRace need it non-null with turn_left at 0 or below.
    /// </summary>
    public RaceEntity raceRegistered;
    public JockeyEntity jockeyEntity;
    public string compatible_rank = string.Empty;
    /// <summary>
    /// Starts at -1, which is not the special tactic, gives 0 in horseCOMTactic and is raised to 2,
    /// giving 0, in SetOnChooseBestTactic.
    /// </summary>
    public int best_tactic = -1;
    public List<string> listYosou = new List<string> ();
    public List<object> yosou = new List<object> ();
    public int condition_trend;
    public string catchcopy = string.Empty;
    public string trophy = string.Empty;
    public int prize;
    public string rank = string.Empty;
    public int skill_count;
    public string sex_mask;
    public int horse_level;
    public int compatible_value;
    public string favourite_training;
    public int favourite_training_id;
    public int handicap;
    public int popularity_rank;
    public int partner_id;
    public string partner_name = string.Empty;
    public int user_card_id;
    public bool real_horse;
    public int card_id;
    public bool can_join_race = true;
    public int frame_no;
    public string color_mask;
    public string print_tactics;
    public string tactics_name;
    public int face;
    public string titi_name;
    public string haha_name;
    public PrizeEntity grass_prize;
    public PrizeEntity dirt_prize;
    public int boss;
    public string print_growth_type;
    public string print_distance;
    /// <summary>
    /// Parsed by GetDateTime in the exact yyyy-MM-dd HH:mm:ss form.
    /// </summary>
    public string datetime;
    public int horse_gacha_id;
    public int price;
    /// <summary>
    /// Makes ID return user_card_id instead of horse_id.
    /// </summary>
    public bool from_card;

    public int head;
    public int body;
    public int tail;
    public int foot;
    public bool is_locked; // your lock this horse
    public int lock_type;
    public int numInList = -1;
    public int count_breeding;
    public HorseScenarioEntity scenarioList;
    public int kindHorseTrainingPartner = 1;
    public bool is_entry;
    public int experience_point;
    public bool exist;
    public bool meet_condition;
    public bool is_my_horse;
    public string user_name;
    public int exists_in_battle_race;
    public int get_money;
    public int speed_growth;
    public int stamina_growth;
    public int power_growth;
    public int physical_growth;
    public int gate_growth;
    public int guts_growth;
    public int spirit_growth;
    public int flexibility_growth;
    public int temper_growth;
    public int before_layer_race_id;

    public string race_code;
    public string race_name;
    public HorseEntity hahaEntity;
    public HorseEntity titiEntity;

    public int total_training;
    public int nomal_training;
    public int graze_training;
    public int horse_partner_id;

    public bool is_owner;

    public bool is_special;

    public bool isOnChooseLeader;

    public bool have_jockey;
    public int award;
    public string tactics;
    public string jockey_name;
    public int jockey_use_count;

    /// <summary>
    /// HasEntryInThePast is true only when this equals 8.
    /// </summary>
    public int error_check_entry;

    public int horse_name_scenario;
	public int ability_up_1_scenario;
	public int ability_up_2_scenario;
	public int ability_up_3_scenario;
	public int characteristic_1_scenario;
	public int characteristic_2_scenario;
	public int characteristic_3_scenario;
	public int characteristic_4_scenario;

    //sashie表示用パラメータ
    public int horse_batail;
    public int horse_mune;
    public int horse_kata;
    public int horse_munemae;
    public int horse_kubi_nagasa;
    public int horse_kubi_futosa;
    public int horse_kubi_kakudo;
    public int horse_siri_kinniku;
    public int horse_siri_tomo;
    public int horse_dounagasa;
    public int horse_sippo;
    public int horse_hara;
    public int horse_tsunagi_kakudo;
    public int horse_tsunagi_nagasa;
    public int horse_tsunagi_futosa;
    public int horse_kao;
    public int horse_biko;
    public int horse_ago;
    /// <summary>
    /// Read through Body, which turns values above Define.MAX_HORSE_BODY into 0.
    /// </summary>
    public int horse_body_pattern;
    public int horse_body_color;
    public int horse_tail_pattern;
    /// <summary>
    /// Read through Leg, which turns values above Define.MAX_HORSE_LEG into 0.
    /// </summary>
    public int horse_foot_pattern;
    public int horse_footer_pattern1;
    public int horse_footer_pattern2;
    public int horse_footer_pattern3;
    public int horse_footer_pattern4;
    /// <summary>
    /// Read through Head, which turns values above Define.MAX_HORSE_HEAD into 0.
    /// </summary>
    public int horse_head_pattern;
    public int jockey_pattern;
    public int jockey_bgcolor;
    public int jockey_fcolor;
    public int jockey_arm_bgcolor;
    public int jockey_arm_fcolor;
    public int jockey_arm_pattern;
    public int jockey_office_color;
    public int horse_menko;
    public int horse_blinker;
    public int horse_shadowroll;
    public int horse_cheek_pieces;
    public int horse_vantage;
    public int horse_vantage_color;

    /// <summary>
    /// Result type of Rarity: Rare for rarity above 3, Normal otherwise.
    /// </summary>
    public enum RarityType
    {
        Rare,
        Normal
    }

    // 競馬場タイプ
    public Define.HORSE_TYPE Type
    {
        // Plain casts in both directions, so an int with no HORSE_TYPE member is kept as that
        // number.
        get { return (Define.HORSE_TYPE)type; }
        set { type = (int)value; }
    }

    // 馬カードタイプ
    public Define.CARD_TYPE CardType
    {
        // Read-only; change card_type directly to change it.
        get { return (Define.CARD_TYPE)card_type; }
    }

    // 体調
    public string conditionPercent 
    {
        // Integer division drops the remainder: condition 250 gives "2" and 99 gives "0".
        get { return (condition / 100).ToString(); }
    }

    // 馬性別
    public string PrintHorseSex
    {
        get
        {
            // Only 2 gives MALE; 0, 1 or any other value gives FEMALE.
            if (sex == 2)
            {
                return TextDefine.HorseSex.MALE;
            }
            return TextDefine.HorseSex.FEMALE;
        }
    }

    /// <summary>
    /// Values returned by client_list_type; RACING_HORSE_SAVE is 30, not the next number after 4.
    /// </summary>
    public enum ClientListType
    {
        UNKNOWN = 0,            
        FOAL = 1,            
        RACING_HORSE = 2,            
        CARD_BLOOD = 3,
        BLOOD = 4,
        RACING_HORSE_SAVE = 30,      
    }

    /// <summary>
    /// Each of the seven stat properties refills the one private stats field from its own fields
    /// and returns it. When StatsEntity is a class, a result kept from speed changes when another
    /// stat getter runs, so copy values out before reading the next stat.
    /// </summary>
    public StatsEntity speed
    {
        get
        {
            stats.percentage = speed_percentage;
            stats.rankText = speed_rank;
            // rankLevel and capRank are rebuilt from the rank texts through Utils.GetStatsRank on
            // every read.
            stats.rankLevel = Utils.GetStatsRank(speed_rank);
            stats.capRank = Utils.GetStatsRank(speed_cap_rank);
            stats.capRankText = speed_cap_rank;
            stats.capValue = speed_cap_percentage;
            return stats;
        }
        set
        {
            // Keeps percentage cast to int, rank text, cap text and cap value; any rankLevel or
            // capRank in value is dropped and recomputed on the next read.
            speed_percentage = (int)value.percentage;
            speed_rank = value.rankText;
            speed_cap_rank = value.capRankText;
            speed_cap_percentage = value.capValue;
        }
    }

    public StatsEntity stamina
    {
        get
        {
            // Same refill of the shared stats field as speed, from the stamina fields.
            stats.percentage = stamina_percentage;
            stats.rankText = stamina_rank;
            stats.rankLevel = Utils.GetStatsRank(stamina_rank);
            stats.capRank = Utils.GetStatsRank(stamina_cap_rank);
            stats.capRankText = stamina_cap_rank;
            stats.capValue = stamina_cap_percentage;
            return stats;
        }
        set
        {
            stamina_percentage = (int)value.percentage;
            stamina_rank = value.rankText;
            stamina_cap_rank = value.capRankText;
            stamina_cap_percentage = value.capValue;
        }
    }

    public StatsEntity guts
    {
        get
        {
            // Same refill of the shared stats field as speed, from the guts fields.
            stats.percentage = guts_percentage;
            stats.rankText = guts_rank;
            stats.rankLevel = Utils.GetStatsRank(guts_rank);
            stats.capRank = Utils.GetStatsRank(guts_cap_rank);
            stats.capRankText = guts_cap_rank;
            stats.capValue = guts_cap_percentage;
            return stats;
        }
        set
        {
            guts_percentage = (int)value.percentage;
            guts_rank = value.rankText;
            guts_cap_rank = value.capRankText;
            guts_cap_percentage = value.capValue;
        }
    }

    public StatsEntity power
    {
        get
        {
            // Same refill of the shared stats field as speed, from the power fields.
            stats.percentage = power_percentage;
            stats.rankText = power_rank;
            stats.rankLevel = Utils.GetStatsRank(power_rank);
            stats.capRank = Utils.GetStatsRank(power_cap_rank);
            stats.capRankText = power_cap_rank;
            stats.capValue = power_cap_percentage;
            return stats;
        }
        set
        {
            power_percentage = (int)value.percentage;
            power_rank = value.rankText;
            power_cap_rank = value.capRankText;
            power_cap_percentage = value.capValue;
        }
    }

    public StatsEntity physical
    {
        get
        {
            // Same refill of the shared stats field as speed, from the physical fields.
            stats.percentage = physical_percentage;
            stats.rankText = physical_rank;
            stats.rankLevel = Utils.GetStatsRank(physical_rank);
            stats.capRank = Utils.GetStatsRank(physical_cap_rank);
            stats.capRankText = physical_cap_rank;
            stats.capValue = physical_cap_percentage;
            return stats;
        }
        set
        {
            physical_percentage = (int)value.percentage;
            physical_rank = value.rankText;
            physical_cap_rank = value.capRankText;
            physical_cap_percentage = value.capValue;
        }
    }

    public StatsEntity temper
    {
        get
        {
            // Same refill of the shared stats field as speed, from the temper fields.
            stats.percentage = temper_percentage;
            stats.rankText = temper_rank;
            stats.rankLevel = Utils.GetStatsRank(temper_rank);
            stats.capRank = Utils.GetStatsRank(temper_cap_rank);
            stats.capRankText = temper_cap_rank;
            stats.capValue = temper_cap_percentage;
            return stats;
        }
        set
        {
            temper_percentage = (int)value.percentage;
            temper_rank = value.rankText;
            temper_cap_rank = value.capRankText;
            temper_cap_percentage = value.capValue;
        }
    }

    public StatsEntity gate
    {
        get
        {
            // Same refill of the shared stats field as speed, from the gate fields.
            stats.percentage = gate_percentage;
            stats.rankText = gate_rank;
            stats.rankLevel = Utils.GetStatsRank(gate_rank);
            stats.capRank = Utils.GetStatsRank(gate_cap_rank);
            stats.capRankText = gate_cap_rank;
            stats.capValue = gate_cap_percentage;
            return stats;
        }
        set
        {
            gate_percentage = (int)value.percentage;
            gate_rank = value.rankText;
            gate_cap_rank = value.capRankText;
            gate_cap_percentage = value.capValue;
        }
    }

    public RarityType Rarity
    {
        get
        {
            // Rarity 4 and above is Rare; 3 and below, including 0, is Normal.
            if (rarity > 3)
            {
                return RarityType.Rare;
            }
            return RarityType.Normal;
        }
    }

    // レアリティ
    public RANKS Rank
    {
        get
        {
            // Rarity 0 is shown as UR; every other value is cast straight to RANKS.
            if (rarity == 0)
            {
                return RANKS.UR;
            }
            return (RANKS)rarity;
        }
    }

    /// <summary>
    /// Single buffer reused by all seven stat getters; MemberwiseClone in ShallowCopy copies this
    /// field as it is.
    /// </summary>
    private StatsEntity stats = new StatsEntity();

    public bool feeded()
    {
        // Only feed == 1 counts here, whereas NeedToJoinRace accepts any nonzero feed.
        return horseStatus.feed == 1;
    }

    // 必殺戦法フラグ
    public bool isSpecialTactic
    {
        get
        {
            // True only for best_tactic 5.
            return best_tactic == SPECIAL_TACTIC;
        }
    }

    // check is horse have entried race in past
    public bool HasEntryInThePast
    {
        get
        {
            // Only the exact value 8 counts; any other code gives false.
            return error_check_entry == 8;
        }
    }

    public int flow;

    public RetireFlow Flow
    {
        get
        {
            // Reinterprets flow as RetireFlow by a plain cast.
            return (RetireFlow)flow;
        }
    }

    // check horse has lock temporary
    public bool lock_temp;

    public HorseHistory history;

    public NextTurn nexTurn;

    public string img_url;

    public string img_url_s;

    public string img_url_small;

    public string card_video_url;
    
    // check horse has locked and in the reason to lock
    public Define.HORSE_LOCK_TYPE LockType
    {
        get
        {
            // Reinterprets lock_type as HORSE_LOCK_TYPE by a plain cast.
            return (Define.HORSE_LOCK_TYPE)lock_type;
        }
    }

    // Check status and conditional to feed
    public bool NeedToFeed()
    {
        // Checks run in order, and the first failing one returns false: racing horse, nonzero
        // training counter, no grazing need, feed not 1, and a registered race with turn_left 0 or
        // below.
        if (Type != Define.HORSE_TYPE.RACING_HORSE)
        {
            return false;
        }
        if (horseStatus.training == 0)
        {
            return false;
        }
        if(needToGraze)
        {
            return false;
        }
        if (horseStatus.feed == 1)
        {
            return false;
        }

        // The null test has to come before the turn_left read below, or a horse with no entry
        // would throw.
        if (raceRegistered == null)
        {
            return false;
        }
        if (raceRegistered.turn_left > 0)
        {
            return false;
        }
        return true;
    }

    // check status and conditional to start race
    public bool NeedToRace()
    {
        // True for a racing horse whose registered race has turn_left 0 or below and whose
        // raceview counter is 0 or below.
        if (Type != Define.HORSE_TYPE.RACING_HORSE)
        {
            return false;
        }

        if (raceRegistered == null)
        {
            return false;
        }
        if (raceRegistered.turn_left > 0)
        {
            return false;
        }

        if (horseStatus.raceview > 0)
        {
            return false;
        }
        return true;
    }

    // Check status and conditional to training this horse
    public bool CanTraining()
    {
        // True for a racing horse with a training counter of 0 or below and no injury or pasturage
        // weeks left.
        if (Type != Define.HORSE_TYPE.RACING_HORSE)
        {
            return false;
        }
        if (horseStatus.training > 0)
        {
            return false;
        }
        if (injury_week > 0)
        {
            return false;
        }
        if (pasturage_week > 0)
        {
            return false;
        }
        return true;
    }

    // Check status & conditional to race register
    public bool CanRegisterRace()
    {
        if (Type != Define.HORSE_TYPE.RACING_HORSE)
        {
            return false;
        }
        if (raceRegistered != null)
        {
            return false;
        }
        // Only turn_passed 0 blocks a new entry; a null last_race, the default -1 or any other
        // value lets the later checks decide.
        if (last_race != null && last_race.turn_passed == 0)
        {
            return false;
        }

        if (injury_week > 0)
        {
            return false;
        }
        if (pasturage_week > 0)
        {
            return false;
        }
        return true;
    }

    // Check status & conditional to auto next turn
    public bool CanAutoNextTurn()
    {
        // Needs a racing horse with a nonzero training counter. When raceview is 0 it also needs a
        // registered race whose turn_left is not 0. The first raceview test returns before the
        // second one can read a null raceRegistered, and when raceview is nonzero the && stops
        // before raceRegistered is read. Pasturage or injury weeks then block it.
        if (Type != Define.HORSE_TYPE.RACING_HORSE)
        {
            return false;
        }
        if (horseStatus.training == 0)
        {
            return false;
        }
        // ソーシャル誘致R 入学済み(horse.raceview = 0)でレースに登録されていない場合は外す
        if (horseStatus.raceview == 0 && raceRegistered == null)
        {
            return false;
        }
        // ソーシャル誘致R 入学済み(horse.raceview = 0)で非参加の場合は外す
        if (horseStatus.raceview == 0 && raceRegistered.turn_left == 0)
        {
            return false;
        }
        if (pasturage_week > 0)
        {
            return false;
        }
        if (injury_week > 0)
        {
            return false;
        }
        return true;
    }

    // Check status and conditional need to join race this horse
    public bool NeedToJoinRace()
    {
        // Like NeedToRace, it needs a racing horse and a registered race at turn_left 0 or below.
        // It also needs a nonzero training counter, any nonzero feed, no pasturage weeks and no
        // last race with turn_passed 0.
        if (Type != Define.HORSE_TYPE.RACING_HORSE)
        {
            return false;
        }

        if (raceRegistered == null)
        {
            return false;
        }
        if(raceRegistered.turn_left > 0)
        {
            return false;
        }

        // Tested only after the race checks, and still before any of its counters are read.
        if (horseStatus == null)
        {
            return false;
        }
        if (horseStatus.training == 0)
        {
            return false;
        }
        if(horseStatus.feed == 0)
        {
            return false;
        }

        if (pasturage_week > 0)
        {
            return false;
        }

        // check register next race so cannot is join race current turn
        if (last_race != null)
        {
            if (last_race.turn_passed == 0)
            {
                return false;
            }
        }
        return true;
    }

    // Check status and conditional recommend this horse training
    public bool RecommendTraining()
    {

        // True for a racing horse that has a registered race, a training counter not equal to 1,
        // and no pasturage or injury weeks.
        if (Type != Define.HORSE_TYPE.RACING_HORSE)
        {
            return false;
        }
        if (raceRegistered == null)
        {
            return false;
        }
        if (horseStatus.training == 1)
        {
            return false;
        }
        // this horse is takeoff.
        if (pasturage_week > 0)
        {
            return false;
        }
        if (injury_week > 0)
        {
            return false;
        }

        if (Type != Define.HORSE_TYPE.RACING_HORSE)
        {
            return false;
        }
        
        return true;
    }

    // Check status and conditional recommend this horse grazing
    public bool RecommendGrazing()
    {
        // Needs a racing horse that is neither injured nor already grazing, with a training
        // counter of 0 or below and tired of at least 80. For example, tired 80 gives true and 79
        // gives false.
        if (Type != Define.HORSE_TYPE.RACING_HORSE)
        {
            return false;
        }
        // cannot have pasturege in treatment
        if (pasturage_week == 0 && injury_week > 0)
        {
            return false;
        }
        // this horse already grazing 
        if (pasturage_week > 0)
        {
            return false;
        }
        // is under training
        if (horseStatus.training > 0)
        {
            return false;
        }
        // this horse does not in the bad condition
        if (tired < 80)
        {
            return false;
        }
        return true;
    }

    public DateTime GetDateTime()
    {
        DateTime result;
        // Exact parse with the invariant culture. When the text does not parse, for example in
        // another format, the result is the current local time instead of an exception.
        if (!DateTime.TryParseExact(datetime, "yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out result))
        {
            result = DateTime.Now;
        }
        return result;
    }

    // 馬肌色
    public int SkinColor
    {
        get
        {
            // Clamps color into 1 to Define.MAX_HORSE_SKIN: 0 becomes 1 and anything over the
            // maximum becomes the maximum.
            if (color < 1)
            {
                return 1;
            }
            if (color > Define.MAX_HORSE_SKIN)
            {
                return Define.MAX_HORSE_SKIN;
            }
            return color;
        }
    }

    // 変な顔
    public int Head
    {
        get
        {
            // Values above the maximum fall back to pattern 0; all others are returned unchanged.
            if (horse_head_pattern > Define.MAX_HORSE_HEAD)
            {
                return 0;
            }
            return horse_head_pattern;
        }
    }

    // 巨体
    public int Body
    {
        get
        {
            if (horse_body_pattern > Define.MAX_HORSE_BODY)
            {
                return 0;
            }
            return horse_body_pattern;
        }
    }

    // 細身の脚
    public int Leg
    {
        get
        {
            if (horse_foot_pattern > Define.MAX_HORSE_LEG)
            {
                return 0;
            }
            return horse_foot_pattern;
        }
    }

    public int ID
    {
        get
        {
            // Card-derived horses are identified by user_card_id and all others by horse_id.
            if (from_card)
            {
                return user_card_id;
            }
            return horse_id;
        }
    }

    public string RankSprite
    {
        get
        {
            // Includes the card type suffix; RankSpriteWithOutCardType leaves it out.
            return GetRankSprite(rarity, card_type);
        }
    }

    public string RankSpriteWithOutCardType
    {
        get
        {
            return GetRankSprite(rarity);
        }
    }

    public string UniqueName
    {
        get
        {
            // Type formats as its enum name: RACING_HORSE with user_card_id 0 and horse_id 57
            // gives "RACING_HORSE_0_57".
            return string.Format("{0}_{1}_{2}", Type, user_card_id, horse_id);
        }
    }

    /// <summary>
    /// Maps rarity 1 to 7 to N, R, SR, UR, SCR, LGR and LGR+, and anything else, including 0, to
    /// Unranked. It appends "_" and the card type only when that is above 0: rarity 3 with type 2
    /// gives "SR_2", and with type 0 gives "SR".
    /// </summary>
    public static string GetRankSprite(int rarity, int user_card_type = 0)
    {
        string rank = string.Empty;
        switch (rarity)
        {
            case 1:
                rank = "N";
                break;
            case 2:
                rank = "R";
                break;
            case 3:
                rank = "SR";
                break;
            case 4:
                rank = "UR";
                break;
            case 5:
                rank = "SCR";
                break;
            case 6:
                rank = "LGR";
                break;
            case 7:
                rank = "LGR+";
                break;
            default:
                rank = "Unranked";
                break;
        }

        return string.Format("{0}{1}", rank, user_card_type > 0 ? "_" + user_card_type : string.Empty);
    }

    public string favouriteTrainingSpriteName
    {
        get
        {
            // Ids 9 to 20 other than 17 have icon names. 17 and every id outside the switch return
            // the id as text, for example 17 gives "17" and 5 gives "5".
            switch (favourite_training_id)
            {
                case 9:
                    return "icon_Training_Turf";
                case 10:
                    return "icon_Training_Dirt";
                case 11:
                    return "icon_Training_Gate";
                case 12:
                    return "icon_Training_Slope";
                case 13:
                    return "icon_Training_Woodchip";
                case 14:
                    return "icon_Training_Poly";
                case 15:
                    return "icon_Training_Pool";
                case 16:
                    return "icon_Training_Pool2";
                case 17:
                    return favourite_training_id + string.Empty;
                case 18:
                    return "icon_Training_Treadmill";
                case 19:
                    return "icon_Training_WaterT";
                case 20:
                    return "icon_Training_Road";

            }
            return favourite_training_id + string.Empty;
        }
    }

    public string tiredSprite
    {
        get
        {
            // Strictly greater thresholds: tired 81 gives Emo4, 80 and 61 give Emo3, 60 gives
            // Emo2, 11 gives Emo1, and 10 or less gives Emo0.
            if (tired > 80)
            {
                return "Emo4";
            }
            if (tired > 60)
            {
                return "Emo3";
            }
            if (tired > 35)
            {
                return "Emo2";
            }
            if (tired > 10)
            {
                return "Emo1";
            }
            return "Emo0";
        }
    }

    public int rankupStarNumber
    {
        get
        {
            // Only 2 and 3 are kept and every other value becomes 1, then one is subtracted: 3
            // gives 2, 2 gives 1, and 0 or 5 give 0.
            int star = (rankup_star > 1 && rankup_star <= 3) ? rankup_star : 1;
            return star - 1;
        }
    }

    public string ConditionTrendSpriteName
    {
        get
        {
            // Trend 1 or 2 shows up; 0 and every other value show down.
            if (condition_trend == 1 || condition_trend == 2)
            {
                return "icon_vectorUp";
            }
            return "icon_vectorDown";

        }
    }

    public string CompatiableSpriteName
    {
        get
        {
            // Uses the same Utils.GetStatsRank as the stat ranks and returns its text form;
            // compatible_rank starts as an empty string.
            return Utils.GetStatsRank(compatible_rank).ToString();
        }
    }

    public int SetOnChooseBestTactic
    {
        get
        {
            int temp = best_tactic;
            // Clamps best_tactic into 2 to 7 first, so -1 is treated as 2 and 9 as 7.
            if (temp < 2)
            {
                temp = 2;
            }
            else if (temp > 7)
            {
                temp = 7;
            }

            int ret = 0;
            // 2 and 4 give 0 (4 keeps the initial 0), 3 gives 1, 5 gives 4, 6 gives 2 and 7 gives
            // 3.
            switch (temp)
            {
                //lead
                case 2:
                    ret = 0;
                    break;
                //speed
                case 3:
                    ret = 1;
                    break;
                //endurance
                case 4:
                    break;
                //Special
                case 5:
                    ret = 4;
                    break;
                //stalking
                case 6:
                    ret = 2;
                    break;
                //puts_ON_BURST
                case 7:
                    ret = 3;
                    break;

            }
            // The 4 from tactic 5 is folded into 1, so the result is always 0 to 3 and tactic 5
            // gives the same index as tactic 3.
            if (ret == 4)
            {
                return 1;
            }

            return ret;
        }
    }

    public int horseCOMTactic
    {
        get
        {
            // Pairs tactics into four indexes: 1 and 2 give 0, 3 and 4 give 1, 5 and 6 give 2, 7
            // and 8 give 3. The default -1 and any other value give 0.
            switch (best_tactic)
            {
                case 1:
                case 2:
                    return 0;
                case 3:
                case 4:
                    return 1;
                case 5:
                case 6:
                    return 2;
                case 7:
                case 8:
                    return 3;
                default:
                    return 0;
            }
        }
    }

    public ClientListType client_list_type
    {
        get
        {
            // Only the foal, racing, saved racing and two retired types are mapped. Retired horses
            // split on is_card into CARD_BLOOD or BLOOD, and every other type is UNKNOWN.
            switch (Type)
            {
                // 成長中の競走馬
                case Define.HORSE_TYPE.FOAL:
                    return ClientListType.FOAL;
                // 競馬場に在籍中の競走馬
                case Define.HORSE_TYPE.RACING_HORSE:
                    return ClientListType.RACING_HORSE;
                case Define.HORSE_TYPE.RACING_HORSE_SAVE:
                    return ClientListType.RACING_HORSE_SAVE;
                case Define.HORSE_TYPE.BLOOD_RETIRE:
                case Define.HORSE_TYPE.RETIRE:
                    {
                        if (is_card)
                        {
                            // 特殊配合待ちリスト 基礎繁殖馬
                            return ClientListType.CARD_BLOOD;
                        }
                        // 配合所持リスト 基礎繁殖馬
                        return ClientListType.BLOOD;
                    }
                default:
                    return ClientListType.UNKNOWN;
            }
        }
    }

    public bool is_card
    {
        get
        {
            // Any non-empty img_url marks the horse as a card; a null or empty one does not.
            return !String.IsNullOrEmpty(img_url);
        }
    }

    public HorseEntity ShallowCopy()
    {
        // MemberwiseClone copies fields one level deep, so the lists, horseStatus and nested
        // entities are shared: adding to races through the copy also changes the original.
        return (HorseEntity)this.MemberwiseClone();
    }

    // the horse is new obtain from auto use card animation
    public bool is_new;

    public string description;

    public bool master;

    public bool rankup_result;
    
    // total point breeding this horse
    public int breed_total_point;

    // in new card
    public bool is_friend;

    // in new card
    public int user_id;

    public bool isOnChoosePartner;

    // the horse choose by enter_swipe_horse
    public bool isChooseToSwipe;

    public int ceil_tactics;

    public bool origin_combination;

    public bool material_combination;

    public int rarity_before;
    public string RaritySpriteBefore
    {
        get
        {
            // Same sprite rule as RankSprite, applied to rarity_before.
            return GetRankSprite(rarity_before, card_type);
        }
    }

    public HorseEntity horse_after_combination;

    public HorseEntity horse_before_combination;

    public bool IsOriginHorse
    {
        get
        {
            return origin_combination == true;
        }
    }

    public bool IsMaterialHorse
    {
        get
        {
            return material_combination == true;
        }
    }

    public System.Collections.IDictionary character_serif;

    public bool popUpViewed;
}
