/*
 * Renders one shop item card from an ItemShopEntity and the campaign list, and forwards a buy
 * press to ItemShopManager.ConfirmPurchase with the same entity. Display sets the name, point and
 * price labels, adds a timer whose timeout refreshes the shop list, and shows the remaining count
 * when stock is left. It then picks the title text and loads each non-empty image URL. The title
 * is decided in three passes, and each pass may overwrite the one before it.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemShopObject : MonoBehaviour
{
    private ItemShopEntity data;

    #region UI Variables

    [SerializeField]
    private UILabel lblItemName;
    [SerializeField]
    private UITexture imgIcon;
    [SerializeField]
    private UILabel lblCoinNumber;
    [SerializeField]
    private UILabel lblCurrency;
    [SerializeField]
    private UILabel lblPrice;
    [SerializeField]
    private UILabel lblTitle;
    [SerializeField]
    private UITexture imgNew;
    [SerializeField]
    private UITexture imgRecommend;
    [SerializeField]
    private UITexture imgEvent;
    [SerializeField]
    private UILabel lblNumber;
    [SerializeField]
    private UILabel lblPrefix;
    [SerializeField]
    private UILabel lblSubfix;
    [SerializeField]
    private GameObject buyTimeObj;
    [SerializeField]
    private GameObject bgObj;
    [SerializeField]
    private Animator displayAnim;
    #endregion

    /// <summary>
    /// Local position of the timer under this card.
    /// </summary>
    private Vector3 timePostion = new Vector3(267f, 48f, 0f);

    [SerializeField]
    public void Display(DataRow pData, List<CampaignShopEntity> campaign)
    {
        data = (ItemShopEntity)pData;

        // Tags the card with an ID built from the shopItem prefix plus the item id.
        ButtonNameCustom txtitemUI = NGUITools.AddMissingComponent<ButtonNameCustom>(this.gameObject);
        txtitemUI.SetNameWithIDItemList(TextDefine.EventItemNaming.shopItem + data.id);

        lblItemName.text = data.name;
        lblCoinNumber.text = data.point + string.Empty;
        lblPrice.text = string.Concat(data.price, Define.REAL_CURRENTCY);

        // Limit Shop items Timer
        ScriptTimerDisplayController.StdLayout type = data.install_day > 0 ? ScriptTimerDisplayController.StdLayout.COUNTDAY : ScriptTimerDisplayController.StdLayout.COUNTDOWN;

        // Uses the COUNTDAY layout when install_day > 0, otherwise COUNTDOWN. AddTimer can return
        // null, in which case no timeout action is attached.
        GameObject timer = ScriptTimerDisplayController.AddTimer(this.transform, data.remain_time, timePostion, type);
        if (timer != null)
        {
            // When the timer expires, the whole shop list is requested again.
            timer.GetComponent<ScriptTimerDisplayController>().OnTimeOut = ItemShopManager.Instance.RefreshShopList;
        }

        // Only items with stock left show the count panel, so a sold-out item shows nothing here.
        if (data.remaining_number > 0)
        {
            buyTimeObj.gameObject.SetActive(true);
            lblNumber.text = data.remaining_number.ToString();
            lblPrefix.text = TextDefine.TEXT_REMAIN_GACHA;
            lblSubfix.text = TextDefine.TEXT_NUMBER;
            bgObj.transform.localEulerAngles = Vector3.zero;
            this.SetDisplayAnimation(ScriptTimerDisplayController.AnimTriggerType.COUNTDOWN_HOUR);
        }
        // First pass: campaign items start with campaignName, others with message.
        lblTitle.text = data.campaign_id > 0 ? ItemShopManager.campaignName : string.Empty + data.message;

        for (int i = 0; i < campaign.Count; i++)
        {
            // Ids are compared as strings. For the matching campaign, a non-empty message wins,
            // then the campaign name if that campaign shows a banner, else the message.
            if (campaign[i].id.ToString() == data.campaign_id.ToString())
            {
                if (data.message != string.Empty)
                {
                    lblTitle.text = data.message;
                }
                else if (campaign[i].show_banner)
                {
                    lblTitle.text = campaign[i].campaign_name;
                }
                else
                {
                    lblTitle.text = data.message;
                }
            }
        }

        // Final pass: non-campaign items use their message and hide the title when it is null or
        // empty. Campaign items always show the title.
        if (data.campaign_id <= 0)
        {
            bool hasMessage = !string.IsNullOrEmpty(data.message);
            lblTitle.text = data.message;
            lblTitle.gameObject.SetActive(hasMessage);
        }
        else
        {
            lblTitle.gameObject.SetActive(true);
        }
        
        // An empty URL leaves that texture unchanged.
        if (!string.IsNullOrEmpty(data.img_url))          ModuleHandler.CacheImage.Load(imgIcon, data.img_url);
        if (!string.IsNullOrEmpty(data.img_new))          ModuleHandler.CacheImage.Load(imgNew, data.img_new);
        if (!string.IsNullOrEmpty(data.img_event))        ModuleHandler.CacheImage.Load(imgEvent, data.img_event);
        if (!string.IsNullOrEmpty(data.img_recommend))    ModuleHandler.CacheImage.Load(imgRecommend, data.img_recommend);
    }

    public void OnConfirm()
    {
        ItemShopManager.Instance.ConfirmPurchase(data);
    }

    /// <summary>
    /// Any value not listed falls back to the SALE trigger.
    /// </summary>
    private void SetDisplayAnimation(ScriptTimerDisplayController.AnimTriggerType anim_type)
    {
        switch (anim_type)
        {
            case ScriptTimerDisplayController.AnimTriggerType.SALE:
                displayAnim.SetTrigger("SALE");
                break;
            case ScriptTimerDisplayController.AnimTriggerType.COUNTDOWN_HOUR:
                displayAnim.SetTrigger("COUNTDOWN_HOUR");
                break;
            case ScriptTimerDisplayController.AnimTriggerType.COUNTDOWN_MIN:
                displayAnim.SetTrigger("COUNTDOWN_MIN");
                break;
            default:
                displayAnim.SetTrigger("SALE");
                break;
        }
    }
}
