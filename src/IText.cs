/*
 * Renders a string as font sprites under this object. Setting text to a non-empty value rebuilds
 * the children and renames the GameObject to the text, using ShellGenerate when the text contains
 * a slash and QuickGenerate otherwise.
 */
using UnityEngine;

public class IText : MonoBehaviour
{
    public enum Alignment
    {
        left,
        right,
        center
    }
    [SerializeField]
    Alignment alignment;

    [SerializeField]
    float margin;

    private string strText;

    IFont ifont;
    GeneratedList generatedList;
    // Use this for initialization
    void Start()
    {
        // The font is fetched only here, so text should not be set before this component's Start
        // has run.
        ifont = GoalInfo.Instance.ifont;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public string text
    {
        get { return strText; }
        set
        {
            strText = value;
            // A null or empty value is stored but leaves the existing sprites and name untouched.
            if (!string.IsNullOrEmpty(strText))
            {
                GenNumber(strText);
                this.name = strText;
            }
        }
    }

    private void GenNumber(string number)
    {
        string strNumber = number;

        generatedList = new GeneratedList(this.transform, strNumber, ifont, alignment, margin);
        if (strNumber.IndexOf("/") < 0)
        {
            generatedList.SetSortStrategy(new QuickGenerate());
        }
        else { generatedList.SetSortStrategy(new ShellGenerate()); }
        generatedList.Generate();
    }

    public void SetColor(Color color)
    {
        // Tints only the sprites that exist now; sprites rebuilt by a later text change do not
        // keep the colour.
        var arrSprites = gameObject.GetComponentsInChildren<SpriteRenderer>();
        foreach (var item in arrSprites)
        {
            item.color = color;
        }
    }
}
