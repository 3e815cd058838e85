/*
 * Holds references to a child label and a child object; Start and Update are empty.
 */
using UnityEngine;

public class WidgetLabelSprite : MonoBehaviour
{
    public UILabel childLabel;
    public GameObject childObject;

    void Start()
    {

    }

    void Update()
    {

    }
}
