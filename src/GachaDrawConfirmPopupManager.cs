/*
 * Confirmation popup shown before a gacha draw. Display fills the price, balance and message
 * labels from the user status, the gacha and its set, and keeps the gacha id, set kind and buy
 * count for the draw. Yes hides the popup and asks GachaManagerNew to draw with those values; No,
 * or the back button, hides it and returns to the gacha menu. Hide destroys the object, so
 * Instance finds or builds a new one on the next use.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class GachaDrawConfirmPopupManager : MonoBehaviour
{

    private static GachaDrawConfirmPopupManager instance;

    [SerializeField]
    private UILabel lblUserCP;
    [SerializeField]
    private UILabel lblCPInUse;
    [SerializeField]
    private UILabel lblPaidUserCP;
    [SerializeField]
    private UILabel lblPaidCPInUse;
    [SerializeField]
    private GUIButton yesButton;
    [SerializeField]
    private GUIButton noButton;
    [SerializeField]
    private UILabel lblGachaName;
    [SerializeField]
    private UILabel lblTextDR;
    [SerializeField]
    private UILabel lblTextDR_;
    [SerializeField]
    private UILabel lblTextConfirmGaha;
    [SerializeField]
    private UITexture imgRemain;
    [SerializeField]
    private UITexture imgUsing;

    protected string kindGachaSet;
    protected int gachaID;
    protected bool isReDraw = false;
    private int totalTicket = 0;
    protected int buyTimes;

    /// <summary>
    /// Reuses a scene object named GachaDrawConfirmPopup, or else instantiates the prefab under
    /// UIRoot when that exists; a destroyed instance compares equal to null, so the next access
    /// rebuilds it.
    /// </summary>
    public static GachaDrawConfirmPopupManager Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = GameObject.Find("GachaDrawConfirmPopup");
                if (go == null)
                {
                    go = Instantiate(ResourcesManager.Load("Prefabs/Gacha/GachaDrawConfirmPopup", true)) as GameObject;
                    go.name = "GachaDrawConfirmPopupManager";
                    if (UIRoot.Instance != null)
                    {
                        go.transform.parent = UIRoot.Instance.transform;
                    }
                    go.transform.localPosition = Vector3.zero;
                    go.transform.localScale = new Vector3(1, 1, 1);
                }
                instance = go.GetComponent<GachaDrawConfirmPopupManager>();
            }
            return instance;
        }
    }

    public void Display(UserStatusEntity userStatus, GachaEntity gachaEntity, GachaSetEntity gachaSet)
    {
        int finalPrice = 0;
        // The back button is routed to the same No handler until Hide removes it.
        ScriptBackButtonManager.AddHigherPriorityFunction("GachaConfirm", OnNoButtonPress);
        yesButton.onClick = OnYesButtonPress;
        noButton.onClick = OnNoButtonPress;

        // A positive NextPrice overrides the set's price: NextPrice 0 and current_price 300 give
        // 300, and a final price of 0 shows the free text.
        finalPrice = GachaManagerNew.Instance.NextPrice > 0 ? GachaManagerNew.Instance.NextPrice : gachaSet.current_price;
        lblCPInUse.text = finalPrice > 0 ? finalPrice.ToString() : TextDefine.TEXT_FREE;

        lblPaidCPInUse.text = finalPrice > 0 ? finalPrice.ToString() : TextDefine.TEXT_FREE;

        lblGachaName.text = gachaEntity.gacha_name + "";

        kindGachaSet = gachaSet.gacha_set;
        gachaID = gachaEntity.gacha_id;
        buyTimes = gachaSet.buy_times;

        ScriptCameraPopup.Instance.AddToCamera(gameObject);

        LoadingManager.Instance.Hide();

        if (TutorialControl.currentState == TutorialPharse.HORSE_GACHA)
        {
            TutorialButton.Instance(ButtonID.GACHA_CONFIRM).Show();
        }

        LoadImageTexture(imgRemain, gachaSet.img_item);
        LoadImageTexture(imgUsing, gachaSet.img_item);

        string tempItemNane;
        // For item payments the balance is the amount of the first user item matching
        // payment_item_id; when none matches, totalTicket keeps its earlier value, starting at 0.
        if (!gachaSet.payment_type.Equals(GachaManagerNew.Instance.POINT))
        {
            tempItemNane = gachaSet.item_name;
            for (int i = 0; i < DataManager.listUserItem.Count; i++)
            {
                if (DataManager.listUserItem[i].item_id == gachaSet.payment_item_id)
                {
                    totalTicket = DataManager.listUserItem[i].amount;
                    break;
                }
            }
            lblUserCP.text = totalTicket + string.Empty;
        }
        else
        {
            tempItemNane = DataManager.loginUserInfo.userStatus.point_unit;
            lblUserCP.text = userStatus.charge_point + string.Empty;
            lblPaidUserCP.text = userStatus.charge_point_paid + string.Empty;
        }
        // Only point payments record a price on the manager; item payments record 0.
        GachaManagerNew.Instance.CurrentPrice = gachaSet.payment_type.Equals(GachaManagerNew.Instance.POINT) ? finalPrice : 0;

        lblTextDR_.text = TextDefine.TEXT_GACHA_USING;
        lblTextDR.text = TextDefine.TEXT_UNIT;
        string sTemp;
        // DR_COIN_PAID gachas switch to the paid balance rows and use the paid message, which also
        // fills the price placeholder.
        if (gachaEntity.SuperGacha == SuperGacha.DR_COIN_PAID)
        {
            ShowPaidGachaLayout(true);
            sTemp = TextDefine.MESSAGE_PAID_GACHA_CONFIRMATION;
            sTemp = sTemp.Replace("[itemname]", tempItemNane);
            sTemp = sTemp.Replace("[price]", finalPrice.ToString());
            sTemp = sTemp.Replace("[gachaname]", gachaEntity.gacha_serif_name);
        }
        else
        {
            ShowPaidGachaLayout(false);
            sTemp = TextDefine.MESSAGE_GACHA_CONFIRMATION;
            sTemp = sTemp.Replace("[itemname]", tempItemNane);
            sTemp = sTemp.Replace("[gachaname]", gachaEntity.gacha_serif_name);
        }

        // A free draw replaces the built message with the retry text formatted with the gacha
        // name.
        lblTextConfirmGaha.text = finalPrice > 0 ? sTemp : string.Format(TextDefine.TEXT_MESSAGE_CONFIRM_RETRY_GACHA, gachaEntity.gacha_name);
    }

    /// <summary>
    /// Toggles the parent rows of the labels, so the regular and paid rows are never shown
    /// together.
    /// </summary>
    private void ShowPaidGachaLayout(bool _isShow)
    {
        lblUserCP.gameObject.transform.parent.gameObject.SetActive(!_isShow);
        lblCPInUse.gameObject.transform.parent.gameObject.SetActive(!_isShow);
        lblPaidUserCP.gameObject.transform.parent.gameObject.SetActive(_isShow);
        lblPaidCPInUse.gameObject.transform.parent.gameObject.SetActive(_isShow);
    }

    void OnNoButtonPress()
    {
        Hide();
        GachaManagerNew.Instance.BackToGachaMainMenu();
    }

    void OnYesButtonPress()
    {
        isReDraw = false;
        DrawGacha();
    }

    void OnReYesButtonPress()
    {
        // Same path as Yes, with isReDraw set to true.
        isReDraw = true;
        DrawGacha();
    }

    public void Hide()
    {
        // Removes the back handler before destroying, so it cannot call into the destroyed popup.
        ScriptBackButtonManager.Remove("GachaConfirm");
        gameObject.SetActive(false);
        GachaManagerNew.Instance.isShowGachaDrawConfirmPopupManager = false;
        Destroy(gameObject);
        ScriptCameraPopup.Instance.BlurOffImmediate();
        NaviManager.Instance.Hide();
    }

    void DrawGacha()
    {
        // The popup is hidden and destroyed before the draw request, using the fields Display
        // stored.
        Hide();
        GachaManagerNew.Instance.DrawGacha(gachaID, kindGachaSet, buyTimes);
        GachaResultManagerNew.Instance.playListOmakeAgain.gameObject.SetActive(false);
    }

    public void LoadImageTexture(UITexture img, string url)
    {
        // Loads through the image cache with no callback.
        ModuleHandler.CacheImage.Load(img, url, null, 0f, false);
    }
}
