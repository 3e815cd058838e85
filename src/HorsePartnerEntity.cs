/*
 * Data row for a horse linked to another horse: rarity, owner and source flags, rank strings,
 * favourite training, a skill list and image urls.
 */
using System.Collections.Generic;

public class HorsePartnerEntity: DataRow //馬と関わる馬
{
    public int horse_partner_id;
    public int rarity;
    public bool is_owner;
    public bool is_special;
    public string rank = string.Empty;
    public string partner_name = string.Empty;
    public string compatible_rank;
    public string favourite_training;
    public int favourite_training_id;
    public string name;
    public List<HorseSkillEnity> listSkill = new List<HorseSkillEnity>();
    public bool is_of_friend;
    public bool is_of_other;
    public bool is_real_horse;
    public string catchcopy;
    public string img_url;
    public string img_url_s;
    public string img_url_small;

    /// <summary>
    /// Worked out on each read from rarity through DataRow.GetRarityString, so it follows any
    /// change to rarity.
    /// </summary>
    public string rarity_string { get { return DataRow.GetRarityString(rarity); } }
}
