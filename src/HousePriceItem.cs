/*
 * Shows a fixed label and a price formatted by ConvertMoney with the currency appended, inside a
 * pink NGUI colour tag, and tints the background. The two-argument overload uses the first of the
 * two preset background colours.
 */
using UnityEngine;

public class HousePriceItem : MonoBehaviour
{
    readonly Color[] backgroundColors = new Color[] { new Color(128f / 255f, 110f / 255f, 82f / 255f), new Color(85f / 255f, 132f / 255f, 178f / 255f) };

    //layout
    [SerializeField]
    UILabel lblName;
    [SerializeField]
    UILabel lblValue;
    [SerializeField]
    UISprite imgIcon;
    [SerializeField]
    UISprite imgBackground;

    /// <summary>
    /// Passes backgroundColors[0], the brown preset; the blue second preset is applied only if a
    /// caller passes it to the other overload.
    /// </summary>
    public void Display(int newValue, string currency)
    {
        this.Display(newValue, currency, backgroundColors[0]);
    }

    public void Display(int newValue, string currency, Color color)
    {
        lblName.text = "消費エーン";
        lblValue.text = string.Format("[c][ff408c]{0}{1}[-]", Utils.ConvertMoney(newValue), currency);
        imgBackground.color = color;
    }

}
