/*
 * Shows a number across three labels, with the integer part in label1, a separator in label2 and
 * one decimal digit in label3. The properties read and write the labels individually or all
 * together.
 */
using UnityEngine;

public class UILabelCustom : MonoBehaviour
{
    public UILabel label1;
    public UILabel label2;
    public UILabel label3;
    public int spacing1;
    public int spacing2;
    public int spacing3;
    public int size1 = 22;
    public int size2 = 22;
    public int size3 = 22;

    void Start () {
        label1.fontSize = size1;
        label2.fontSize = size2;
        label3.fontSize = size3;

        // Only label2 and label3 get a left-anchor offset. label1 keeps its anchor, and spacing1
        // is not applied.
        label2.leftAnchor.absolute = spacing2;
        label3.leftAnchor.absolute = spacing3;
    }

    public string text
    {
        get 
        { 
            // Reading text joins all three labels, but the setter below writes only the middle
            // label.
            return label1.text + label2.text + label3.text;
        }

        set 
        { 
            label2.text = value; 
        }
    }

    public string text1
    {
        get
        {
            return label1.text;
        }

        set
        {
            label1.text = value;
        }
    }
    public string text2
    {
        get
        {
            return label2.text;
        }

        set
        {
            label2.text = value;
        }
    }
    public string text3
    {
        get
        {
            return label3.text;
        }

        set
        {
            label3.text = value;
        }
    }

    public Color color
    {
        set 
        {
            label1.color = value;
            label2.color = value;
            label3.color = value;
        }
    }

    public void SetValue(float value,string dec_symbol) {
        // The value is rounded to tenths first. For example, -3.46 becomes tenths -35, giving a =
        // 3 and b = 5, and is shown as "-3", the separator, then "5".
        int tenths = Mathf.RoundToInt(value*10);
        int a = Mathf.Abs(tenths) / 10;                        //整数
        int b = Mathf.Abs(tenths) % 10;                        //小数第一位

        // The sign is taken from the rounded value, so -0.04 rounds to 0 and is shown without a
        // minus sign.
        label1.text = (tenths < 0 ? "-" : "") + a.ToString();
        label2.text = dec_symbol;
        label3.text = b.ToString();
    }

    public void Clear() {
        // Each label is written only if it is not already empty, which avoids needless label
        // updates.
        if (label1.text != string.Empty) label1.text = string.Empty;
        if (label2.text != string.Empty) label2.text = string.Empty;
        if (label3.text != string.Empty) label3.text = string.Empty;
        
    }

    void Update () {
	
	}
}
