/*
 * Renders one facility effect as a name label and a value string built with NGUI colour tags.
 * Display stores the effect and builds the value from four getters. An extra effect shows only the
 * bonus. Any other effect shows the from value, an arrow and the to value when to is not negative,
 * the unit if there is one, a space, and the bonus.
 */
using UnityEngine;

public class HouseEffectItem : MonoBehaviour
{
    [SerializeField]
    UILabel lblEffectName;
    [SerializeField]
    UILabel lblEffectValue;

    static readonly Color MAIN_COLOR = Color.black;
    static readonly Color UPGRADE_COLOR = Color.black;
    static readonly Color BONUS_COLOR = Color.Lerp(Color.red, Color.white, 0.3f);

    FacilityEffect effect;

    public void Display(FacilityEffect effect)
    {
        this.effect = effect;
        lblEffectName.text = effect.effect_name;
        lblEffectValue.text = ConvertToString();
    }

    string ConvertToString()
    {
        if (effect.is_extra)
        {
            return StrBonus;
        }

        return StrFrom + StrTo + StrUnit + " " + StrBonus;
    }

    string StrFrom
    {
        get
        {
            return string.Format("[c][{0}]{1}[-]", Utils.ColorToHex(MAIN_COLOR), effect.from);
        }
    }

    string StrTo
    {
        get
        {
            // A negative to marks an effect without a target value, so the arrow part is left out.
            return effect.to < 0 ? string.Empty : string.Format("[c][{0}]→{1}[-]", Utils.ColorToHex(UPGRADE_COLOR), effect.to);
        }
    }

    string StrUnit
    {
        get
        {
            return string.IsNullOrEmpty(effect.effect_unit) ? string.Empty : string.Format("[c][{0}]{1}[-]", Utils.ColorToHex(MAIN_COLOR), effect.effect_unit);
        }
    }

    string StrBonus
    {
        get
        {
            // The bonus appears only when it is non-empty, not "0", and to is negative. For
            // example, from 3, to -1, unit "%" and bonus "+1" gives 3%, a space, then +1 in the
            // reddish colour.
            return (!string.IsNullOrEmpty(effect.bonus) && effect.bonus != "0") && effect.to < 0 ? string.Format("[c][{0}]{1}[-]", Utils.ColorToHex(BONUS_COLOR), effect.bonus) : string.Empty;
        }
    }
}
