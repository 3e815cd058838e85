/*
 * Data row for one horse skill, with helpers that turn the rare tier into a sprite label and a
 * name text colour, and that flag harmful and special skills.
 */
using UnityEngine;

public class HorseSkillEnity : DataRow
{
    /// <summary>
    /// The one skill id for which isShowAllFavouriteTactic returns true.
    /// </summary>
    const int SPECIAL_SKILL_ID = 61;

    public bool isOnRemove;

    public int kind;

    public int id;

    public string name;

    public int level;

    public string effect;

    public string description;

    public int rare;

    public int harmful;

    public bool open;

    public bool isHaveOwnerSkill;

    public bool all_tactics_flag;

    public bool isHarmful
    {
        get
        {
            // Only exactly 1 counts as harmful; 0, 2 or negative values all give false.
            if (harmful == 1)
            {
                return true;
            }
            return false;
        }
    }

    public string spriteOfSkillRare
    {
        get
        {
            // Tiers 1 to 4 map to N, R, SR and UR; any other value falls back to N.
            switch(rare) {
                case 1: return "N";
                case 2: return "R";
                case 3: return "SR";
                case 4: return "UR";
                default: return "N";
            }
        }
    }

    public Color GetSkillNameTextColor(float alpha = 1.0f) {
        // Each channel is a 0 to 255 value divided by 255 for Unity's 0 to 1 range; unknown tiers
        // give white with the given alpha.
        switch(rare) {
            case 1:
                return new Color(141.0f / 255.0f, 202.0f / 255.0f, 233.0f / 255.0f, alpha);
            case 2:
                return new Color(116.0f / 255.0f, 230.0f / 255.0f, 71.0f / 255.0f, alpha);
            case 3:
                return new Color(255.0f / 255.0f, 226.0f / 255.0f, 138.0f / 255.0f, alpha);
            case 4:
                return new Color(255.0f / 255.0f, 130.0f / 255.0f, 130.0f / 255.0f, alpha);
            default:
                return new Color(1, 1, 1, alpha);
        }
    }

    public bool isShowAllFavouriteTactic
    {
        get
        {
            return id == SPECIAL_SKILL_ID;
        }
    }
}
