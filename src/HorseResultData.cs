/// <summary>
/// Race result for one horse, extending HorseEntity with finish rank, age, goal time and furlong
/// strings, and declaring further fields such as horse, owner and master ids, world values, colour
/// and gear flags, frame and gate numbers, sex, jockey name, url and silk colours and patterns,
/// handicap, popularity rank, odds, relation and prev_goal_sa.
/// </summary>
public class HorseResultData:HorseEntity
{
    public int goal_rank;
    public int age;
    public string youso;
    public string goal_time;
    public string print_3furlong;
    public string print_4furlong;
    public string name;
    //HorseEntity
    public int horse_id;
    public int user_id;
    public int world;
    public int world_birth;
    public int is_boss;
    public int color;
    public int hood;
    public int shadow_roll;
    public int bandage;
    public int horse_level;

    public int frame_no;
    public int gate_no;
    public int sex;

    public int gtime;

    public string jockey_name;
    public string jockey_url;
    public string jockey_body_color;
    public string jockey_arm_color;

    public int jockey_body_pattern;
    public int jockey_arm_pattern;
    public string jockey_body_pattern_color;
    public string jockey_arm_pattern_color;
    public int handicap;
    public int popularity_rank;
    public int odds;
    public int relation;
    public string prev_goal_sa;
    public int horse_master_id;
}
