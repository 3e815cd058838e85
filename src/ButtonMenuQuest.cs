/*
 * A quest menu button. SetInfo puts a race label built from a distance on the button, and pressing
 * the button hands the distance and that label to the stored callback.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ButtonMenuQuest : GUIButton
{

    private Action<Dictionary<string, object>, int, string> callBack;
    private Dictionary<string, object> info;
    private int distance = 0;
    private string racename;
    /// <summary>
    /// Run this before any press. Until it runs, callBack is null and a press does nothing.
    /// </summary>
    public void SetInfo(Action<Dictionary<string,object>,int,string> target, int idx){
        callBack = target;
        distance = idx;
        // The distance is inserted at {0}, so an idx of 2000 puts 2000 into the label text.
        racename = string.Format("混合 1000万 芝{0}m",distance);
        GetComponentInChildren<UILabel>().text = racename;
    }
    public override void OnButtonPress()
    {
        if (callBack != null)
        {
            callBack(info, distance, racename);
        }
    }
}
