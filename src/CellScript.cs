/*
 * Fills a table row's child widgets, found by name: the zero-based column and row indices become
 * names "Col1", "Row1" and so on.
 */
using UnityEngine;

public class CellScript : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetText(int col, string text)
    {
        // FindChild returns null for a missing child, so an index with no matching "Col" object
        // throws on the next line.
        Transform column = transform.FindChild("Col" + (col + 1).ToString());
        column.GetComponent<UILabel>().text = text;
    }

    public void SetText(int col, int row, string text)
    {
        Transform column = transform.FindChild("Col" + (col + 1).ToString());
        Transform cell = column.FindChild("Row" + (row + 1).ToString());
        cell.GetComponent<UILabel>().text = text;
    }

    public void SetImage(int col, Texture text)
    {
        Transform column = transform.FindChild("Col" + (col + 1).ToString());
        column.GetComponent<UITexture>().mainTexture = text;
    }

    public void SetImage(int col, int row, Texture text)
    {
        Transform column = transform.FindChild("Col" + (col + 1).ToString());
        // Sets the first UITexture found on the column or below it.
        column.GetComponentInChildren<UITexture>().mainTexture = text;
    }

    public void SetColor(int col, Color color)
    {
        Transform column = transform.FindChild("Col" + (col + 1).ToString());
        column.GetComponent<UILabel>().color = color;
    }
}
