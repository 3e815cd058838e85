/*
 * Draws one horse skill slot. SetSkillData stores the skill and then calls ResetView, which reads
 * that stored skill, so the order matters. ResetView sets visibility, background, rarity sprite
 * and name colour from the open and isHarmful flags, and SetSkillData then fills the texts for
 * open skills. SetLevelUp changes the level text and tint to preview a level gain, but only when a
 * level-up panel is assigned.
 */
using UnityEngine;

public class HorseSkillManager : DialogDescriptionItem
{
    private const string SKILL_RARE_SPRITE_BAD = "BAD";
    private const string SKILL_RARE_SPRITE_UNKNOWN = "UNKNOWN";

    private const string SPRITE_NAME_BACKGROUND_NORMAL = "btn_skill";
    private const string SPRITE_NAME_BACKGROUND_BAD = "btn_skillBad";
    private const string SPRITE_NAME_BACKGROUND_EMPTY = "btn_skillEmpty";

    [SerializeField]
    private GameObject emptySkillObject;

    [SerializeField]
    private UISprite skillBackground;

    [SerializeField]
    private UILabel lblSkillName;

    [SerializeField]
    private UISprite skillRareSprite;

    [SerializeField]
    private UILabel lblSkillLevel;

    [SerializeField]
    private UILabel lblEmptyTitle;

    [SerializeField]
    private UILabel lblSkillDescription;

    public HorseSkillEnity skillData;

    /// <summary>
    /// Both positions are applied in ResetView, only for open skills and only when levelTitleObj is
    /// assigned.
    /// </summary>
    [SerializeField]
    private Vector3 positionSkillLabel = new Vector3(110f, 0f, 0f);

    [SerializeField]
    private Vector3 positionSkillValue = new Vector3(140f, 3f, 0f);

    [SerializeField]
    private GameObject levelTitleObj;

    /// <summary>
    /// Applied to the name label each time an open skill is set.
    /// </summary>
    [SerializeField]
    private int widthSkillName = 170;

    [SerializeField]
    private GameObject levelUpPanel;

    private void SetSkillRarity()
    {
        if (skillData.isHarmful)
        {
        }
    }

    /// <summary>
    /// For a closed skill, the name, description and level texts are left as they were.
    /// </summary>
    public void SetSkillData(HorseSkillEnity pSkillData, bool _isBreedGachaDescription = false)
    {
        skillData = pSkillData;
        ResetView();
        if (pSkillData.open)
        {
            lblSkillName.text = pSkillData.name;
            if (lblSkillDescription != null) lblSkillDescription.text = pSkillData.description;
            lblSkillLevel.text = pSkillData.level.ToString();
            lblSkillName.width = widthSkillName;

            // The font size and outline colour set here are not undone by later calls; only the
            // name colour is recomputed by ResetView every time.
            if (_isBreedGachaDescription)
            {
                lblSkillName.fontSize = 28;
                lblSkillName.effectColor = new Color(1f, 1f, 1f, 1f);
                lblSkillName.color = new Color(0f, 0f, 0f, 1f);
            }
        }
    }

    public void ResetView()
    {
        gameObject.SetActive(true);
        if (levelTitleObj != null) levelTitleObj.gameObject.SetActive(skillData.open);
        lblSkillLevel.gameObject.SetActive(skillData.open);
        emptySkillObject.SetActive(!skillData.open);

        if (skillData.open)
        {
            // The label's current alpha is passed in, so the new colour keeps the label's existing
            // transparency.
            lblSkillName.color = skillData.GetSkillNameTextColor(lblSkillName.color.a);
            skillBackground.spriteName = skillData.isHarmful
            ? SPRITE_NAME_BACKGROUND_BAD
            : SPRITE_NAME_BACKGROUND_NORMAL;

            // A harmful skill always gets the BAD sprite, whatever its rarity sprite is.
            skillRareSprite.spriteName = skillData.isHarmful
            ? SKILL_RARE_SPRITE_BAD
            : skillData.spriteOfSkillRare;

            if (levelTitleObj != null)
            {
                levelTitleObj.transform.localPosition = positionSkillLabel;
                lblSkillLevel.transform.localPosition = positionSkillValue;
                // The chained assignment sets both the level value and the level title to black.
                lblSkillLevel.color = levelTitleObj.GetComponent<UILabel>().color = Color.black;
            }
        }
        else
        {
            skillRareSprite.spriteName = SKILL_RARE_SPRITE_UNKNOWN;
            skillBackground.spriteName = SPRITE_NAME_BACKGROUND_EMPTY;
        }

        // Resizes the sprite widget to the native size of whichever sprite was just chosen.
        skillRareSprite.MakePixelPerfect();
    }

    public void SetSkillDisable()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// A value of 100 or more shows the next level, e.g. level 4 with 120 shows "5" and with 50
    /// still shows "4". A value above zero shows the panel and a white tint, while zero or less
    /// hides it and dims the slot to grey.
    /// </summary>
    public void SetLevelUp(int value)
    {
        if (levelUpPanel != null)
        {
            lblSkillLevel.text = string.Empty + (value >= 100 ? skillData.level + 1 : skillData.level);
            levelUpPanel.gameObject.SetActive(value > 0);
            if (value > 0)
            {
                Utils.ChangeWidgetColor(transform, Color.white, false);
                levelUpPanel.GetComponentInChildren<ColorNumber>().setSimpleColor("379ad7").setNumber(value);
            }
            else
            {
                Utils.ChangeWidgetColor(transform, new Color(0.266666681f, 0.266666681f, 0.266666681f), false);
            }
        }
    }
}
