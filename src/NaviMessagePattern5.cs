/*
 * Delays the base message display by 0.1 seconds, then runs it to completion.
 */
using UnityEngine;
using System.Collections;

public class NaviMessagePattern5 : NaviScalableMessage
{   
    public override IEnumerator OnShowMessage()
    {
        yield return new WaitForSeconds(0.1f);
        yield return base.OnShowMessage();
    }
}
