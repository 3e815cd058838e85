// Button targets and prefab parts of the race screens: the race detail's next button, the registered race's cancel
// button, the before-race screen's skip button and its recovery window (closed until needed).
using UnityEngine;

public static partial class SceneWiring
{
    static void WireRace()
    {
        Wire(typeof(RaceDetailManager), "gotoNextButton", "OnClickNext");
        Engine.ComponentAdded -= AddRaceParts;
        Engine.ComponentAdded += AddRaceParts;
    }

    static void AddRaceParts(Component c)
    {
        if (c is RaceInfoManager_New info)
        {
            GameObject cancel = new GameObject("cancelRaceButton");
            cancel.transform.SetParent(info.transform, false);
            EventDelegate.Add(cancel.AddComponent<UIButton>().onClick, info.OnClickCancelRace);
        }
        else if (c.GetType() == typeof(BeforeRaceManager))
        {
            BeforeRaceManager before = (BeforeRaceManager)c;
            before.skipRaceButton.isSkip = true;
            before.windowPopup.gameObject.SetActive(false);
        }
    }
}
