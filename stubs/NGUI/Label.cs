// Replaces NGUI: UILabel, a widget that keeps its text, font size, colours and layout settings.
using UnityEngine;

public class UILabel : UIWidget
{
    string mText = "";
    public int fontSize = 16;
    public Color effectColor = Color.black;
    public NGUIText.Alignment alignment = NGUIText.Alignment.Automatic;

    public string text
    {
        get { return mText; }
        set { mText = value ?? ""; }
    }
}
