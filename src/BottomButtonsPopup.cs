/*
 * Slides the build and refresh buttons of a bottom button bar in and out with iTween, and routes
 * their clicks, plus a switch button's, to HomeGUIManager. Display and Hide start coroutines that
 * move the two buttons one after the other, and return how long the animation runs so the caller
 * can wait. Hide also deactivates the object once both moves finish. Click handlers are bound in
 * OnEnable, so they are reassigned each time the popup becomes active.
 */
using UnityEngine;
using System.Collections;

public class BottomButtonsPopup : PopupBase
{
    [SerializeField]
    GUIButton btnBuild;
    [SerializeField]
    GUIButton btnRefresh;
    [SerializeField]
    GUIButton btnSwitch;

    void OnEnable()
    {
        btnBuild.onClick = OnBuildClick;
        btnRefresh.onClick = OnRefreshClick;
        btnSwitch.onClick = OnSwitchClick;
    }

    void OnRefreshClick()
    {
        HomeGUIManager.Instance.SetShowInformation(-999);
    }

    void OnBuildClick()
    {
        HomeGUIManager.Instance.ChangeToState(FARM_GUI_STATE.HouseGroup);
    }

    void OnSwitchClick()
    {
        HomeGUIManager.Instance.ChangeToState(FARM_GUI_STATE.Home);
    }

    public override float Display()
    {
        float sumTime = 0.5f, deltaTime = 0.15f;
        float totalTimeDelay = base.Display();
        StartCoroutine(OnDisplay(sumTime, deltaTime));
        // The returned time covers base.Display's delay, one move and one stagger: delay + 0.5 +
        // 0.15, which is when the refresh button's move ends.
        return totalTimeDelay + sumTime + deltaTime;
    }

    IEnumerator OnDisplay(float moveTime, float deltaTime)
    {
        iTween.MoveTo(btnBuild.gameObject, iTween.Hash("time", moveTime, "position", new Vector3(-35f, 356f, 0f), "isLocal", true));
        yield return new WaitForSeconds(deltaTime);

        iTween.MoveTo(btnRefresh.gameObject, iTween.Hash("time", moveTime, "position", new Vector3(-35f, 268f, 0f), "isLocal", true));
    }

    public override float Hide()
    {
        float sumTime = 0.5f, deltaTime = 0.15f;
        StartCoroutine(OnHide(sumTime, deltaTime));
        return sumTime + deltaTime;
    }

    IEnumerator OnHide(float moveTime, float deltaTime)
    {
        iTween.MoveTo(btnBuild.gameObject, iTween.Hash("time", moveTime, "position", new Vector3(200f, 356f, 0f), "isLocal", true));
        yield return new WaitForSeconds(deltaTime);

        iTween.MoveTo(btnRefresh.gameObject, iTween.Hash("time", moveTime, "position", new Vector3(200f, 268f, 0f), "isLocal", true));
        // Waits a full move time after the last move starts, so the object is deactivated only
        // after both slides end; deactivating earlier would cut them short.
        yield return new WaitForSeconds(moveTime);

        gameObject.SetActive(false);
    }
}
