using UnityEngine;

public class NaviPattern2 : NaviPatternBase
{

    /// <summary>
    /// Hides the last navi messages.
    /// </summary>
    public override float HideLastNaviMessages()
    {
        // Old lines are destroyed rather than kept, so this pattern keeps no log and returns no
        // wait time.
        while (naviObjects.Count > 0)
        {
            Destroy(naviObjects[0].gameObject);
            naviObjects.RemoveAt(0);
        }

        return 0;
    }
}
