/*
 * Holds the rotate, confirm and cancel buttons used while placing or moving a building. Display
 * saves HomeGUIManager's current information type and sets it to 0, and Hide restores the saved
 * value, so the two calls must be paired. While the popup is active, Update keeps the rotate
 * button beside the selected object on screen and enables confirm only where that object can be
 * put down. Confirm and cancel branch on HomeManager's state: Build goes to the create calls, and
 * any other state goes to the map-edit calls.
 */
using UnityEngine;

public class ConfirmButtonsPopup : PopupBase
{
    /// <summary>
    /// A screen-space shift applied after projecting the selected object, which places the rotate
    /// button 25 pixels to its left.
    /// </summary>
    Vector3 LOCAL_POSITION_OFFSET = new Vector3(-25f, 0f, 0f);

    [SerializeField]
    GUIButton btnRotate;
    [SerializeField]
    GUIButton btnConfirm;
    [SerializeField]
    GUIButton btnCancel;

    [SerializeField]
    TweenAlpha tweenAlpha;

    int showFacilitiesType;

    void OnEnable()
    {
        btnRotate.onClick = OnClickRotate;
        btnConfirm.onClick = OnConfirmBuild;
        btnCancel.onClick = OnClickBack;
    }

    public override float Display()
    {
        float totalTimeDelay = base.Display();
        showFacilitiesType = HomeGUIManager.Instance.IndexformationType;
        HomeGUIManager.Instance.SetShowInformation(0);

        return totalTimeDelay;
    }

    public override float Hide()
    {
        gameObject.SetActive(false);
        HomeGUIManager.Instance.SetShowInformation(showFacilitiesType);
        return 0;
    }

    void Update()
    {
        if (HomeManager.Instance.selectedObject == null)
        {
            return;
        }

        Vector3 btnRotatePosition = Camera.main.WorldToScreenPoint(HomeManager.Instance.selectedObject.transform.position);
        // Drops the camera depth so the offset and the conversion back to GUI space treat it as a
        // flat screen point.
        btnRotatePosition.z = 0f;
        btnRotatePosition += LOCAL_POSITION_OFFSET;
        btnRotate.transform.position = HomeGUIManager.Instance.ScreenPointToWorld(btnRotatePosition);
        bool putdown = HomeManager.Instance.selectedObject.CanPutDown();
        btnConfirm.SetEnable(putdown);
    }
	
	public void OnConfirmBuild()
	{
        if (HomeManager.Instance.CurrentState == HomeManager.State.Build)
        {
            HomeManager.Instance.ConfirmCreate();
        }
        else
        {
            HomeManager.Instance.ConfirmUpdateMap();
        }
    }

    public override void OnClickBack()
    {
        if (HomeManager.Instance.CurrentState == HomeManager.State.Build)
        {
            HomeManager.Instance.CancelCreate();
        }
        else
        {
            HomeManager.Instance.CancelEdit();
        }
    }

    public void OnClickRotate()
    {
        tweenAlpha.duration = 2f;
        tweenAlpha.ResetToBeginning();
        tweenAlpha.PlayForward();
        HomeManager.Instance.ConfirmRotate();
    }
}
