/*
 * Shows one row of the present list and handles receiving that present. SetData resets the pooled
 * row, fills its labels by present type, shows or hides the badge and binds the receive button.
 * Receiving calls the API, then stores the reply in currentPresentEntity and either plays the
 * rarity-up effect or goes straight to the received dialog. When that dialog closes, the current
 * page and the menu badge are refreshed, or the server error is handled.
 */
using UnityEngine;
using System.Collections.Generic;

public class PresentItem : MonoBehaviour
{
   
    
    [SerializeField]
    UILabel lblName;

    [SerializeField]
    UILabel lblExplan;

    [SerializeField]
    UILabel lblAmount;

    [SerializeField]
    UILabel lblDate;

    [SerializeField]
    UIButton btnRecive;

    [SerializeField]
    UITexture imgItem;

    [SerializeField]
    UISprite rankSprite;

    [SerializeField]
    UISprite[] listStar;

    [SerializeField]
    UISprite badgeIcon;
    public PresentEntity entity;
    public static GameObject go;
    void Start()
    {

    }

    void Update()
    {

    }

    public void SetData(PresentEntity pEntity, int type)
    {
        // Names the row object with a fixed prefix plus the present id, adding ButtonNameCustom if
        // the row has none.
        NGUITools.AddMissingComponent<ButtonNameCustom>(this.gameObject).SetNameWithIDItemList(TextDefine.EventItemNaming.presentItem + pEntity.id);
        
        // Rows are reused from the pool, so the previous present's labels, image and stars are
        // cleared first.
        Reset();

        // Types not listed here leave the row with the empty values set by Reset.
        switch ((Define.PresentType)pEntity.type)
        {
            case Define.PresentType.GOLD:
                lblExplan.text = pEntity.indicate;
                lblName.text = DataManager.loginUserInfo.userStatus.point_unit;
                lblAmount.text = TextDefine.TEXT_REMIAN + pEntity.total_day_left + TextDefine.TEXT_DAY;
                lblDate.text = pEntity.created;
                // CheckTimeItem overwrites the amount label set just above, so the remaining-days
                // text only shows when days are left.
                this.CheckTimeItem(pEntity);
                break;

            case Define.PresentType.OTHER:
                lblExplan.text = pEntity.indicate;
                lblName.text = pEntity.itemEntity.name;
                lblAmount.text = TextDefine.TEXT_REMIAN + pEntity.total_day_left + TextDefine.TEXT_DAY;
                lblDate.text = pEntity.created;
                this.CheckTimeItem(pEntity);
                break;

            case Define.PresentType.ITEM:
                lblExplan.text = pEntity.indicate;
                lblName.text = pEntity.itemEntity.name;
                lblAmount.text = TextDefine.TEXT_REMIAN + pEntity.total_day_left + TextDefine.TEXT_DAY;
                lblDate.text = pEntity.created;
                ModuleHandler.CacheImage.Load(imgItem, pEntity.itemEntity.img_url, 0f, true);
                this.CheckTimeItem(pEntity);
                break;

            // Products show their price as the amount and get no expiry check and no image.
            case Define.PresentType.PRODUCT:
                lblExplan.text = pEntity.indicate;
                lblName.text = pEntity.productEntity.name;
                lblAmount.text = pEntity.productEntity.price.ToString();
                lblDate.text = pEntity.created;
                break;

            case Define.PresentType.CARD:
                lblExplan.text = pEntity.indicate;
                string sexHorse = string.Empty;
                // A sex value of 1 is shown as female, and any other value as male.
                if (pEntity.cardEntity.sex == 1)
                {
                    sexHorse = TextDefine.HorseSex.FEMALE;
                }
                else
                {
                    sexHorse = TextDefine.HorseSex.MALE;
                }

                lblName.text = pEntity.cardEntity.name + " " + sexHorse;
                rankSprite.gameObject.SetActive(true);
                rankSprite.spriteName = pEntity.cardEntity.RankSprite;

                for (int i = 0; i < listStar.Length; i++)
                {
                    // For example, with 5 star sprites and RankupStarNumber 2, stars 0 and 1 are
                    // shown and stars 2 to 4 are hidden.
                    if (i < pEntity.cardEntity.RankupStarNumber)
                    {
                        listStar[i].gameObject.SetActive(true);
                    }
                    else
                    {
                        listStar[i].gameObject.SetActive(false);
                    }
                }
                Utils.MakePixelPerfect(rankSprite, 70);

                lblDate.text = pEntity.created;
                ModuleHandler.CacheImage.Load(imgItem, pEntity.cardEntity.img_url, 0f, true);
                this.CheckTimeItem(pEntity);
                break;
        }

        if (string.IsNullOrEmpty(pEntity.badge_url))
        {
            badgeIcon.gameObject.SetActive(false);
        }
        else
        {
            badgeIcon.gameObject.SetActive(true);
            // badge_url is used as a sprite name in the atlas, not as a URL to download.
            badgeIcon.spriteName = pEntity.badge_url;
        }

        EventDelegate eventDelegate = new EventDelegate(this, "ReceiveButton");
        eventDelegate.parameters[0].value = pEntity;
        // Kept on the row so the later callbacks can refer to the present this row showed.
        entity = pEntity;
        btnRecive.onClick.Clear();
        btnRecive.onClick.Add(eventDelegate);
    }

    void Reset()
    {
        lblExplan.text = string.Empty;
        lblName.text = string.Empty;
        lblDate.text = string.Empty;
        rankSprite.spriteName = string.Empty;
        imgItem.mainTexture = null;
        System.Array.ForEach(listStar, p => 
        {
            p.gameObject.SetActive(false);
        });
    }

    public void ReceiveButton(PresentEntity pEntity)
    {
        // Taps are ignored while the rarity-up effect is showing.
        if (PresentBoxManager_New.Instance.IsShowingRarityUp)
        {
            return;
        }
        ModuleHandler.API.Present.GetOnePresent(pEntity.id, OnReceivePresent);
    }

    void OnReceivePresent(string errorCode, string errorMessage, DataRow data)
    {
        if (string.IsNullOrEmpty(errorCode))
        {
            ReceivedAllPresentEntity presentEntity = (ReceivedAllPresentEntity)data;
            // Stored for ShowMessagePresentReceived and ShowMessageEndGetPresentInfo, which may
            // run later as callbacks.
            currentPresentEntity = presentEntity;

            if (presentEntity.card_combination_list != null && presentEntity.card_combination_list.Count > 0)
            {
                PresentBoxManager_New.Instance.OnShowOneEffectRarityUp(presentEntity, OnEndGetPresentInfo);
            }
            else
            {
                this.OnEndGetPresentInfo();
            }

            // Reports this row's own entity as received, not the items in the reply.
            PresentBoxManager_New.Instance.OnPresentReceive(new List<PresentEntity>() { entity });
        }
    }

    void OnEndGetPresentInfo()
    {
        this.ShowMessagePresentReceived();
    }

    void ShowMessagePresentReceived()
    {
        // The confirm dialog opens only when the server returned retrieved items. Otherwise the
        // code goes straight to the refresh step.
        if (currentPresentEntity.retrived_list != null && currentPresentEntity.retrived_list.Count > 0)
        {
            string title = TextDefine.TEXT_TITLE_RECEIVED_NOT_RARITY;

            if (currentPresentEntity.card_combination_list != null && currentPresentEntity.card_combination_list.Count > 0)
            {
                // For example, with 2 card combinations the count 2 is formatted into the extra
                // title text.
                title += string.Format(TextDefine.TEXT_TITLE_RECEIVED_PRESENT_BOX, currentPresentEntity.card_combination_list.Count);
            }

            PresentEntity e = this.entity;

            if (currentPresentEntity.retrived_list != null && currentPresentEntity.retrived_list.Count > 0)
            {
                // The outer check already ensures the list has items, so the first retrieved item
                // is always the one passed here.
                e = currentPresentEntity.retrived_list[0];
            }

            PresentBoxManager_New.Instance.SetDataConfirmItem(currentPresentEntity, e, title, ShowMessageEndGetPresentInfo);
        }
        else
        {
            this.ShowMessageEndGetPresentInfo();
        }
    }

    void ShowMessageEndGetPresentInfo()
    {
        // With no error dictionary, the page and badge are refreshed. Otherwise only the error
        // handler runs, with an empty callback.
        if (currentPresentEntity.message_error_dict == null)
        {
            PresentBoxManager_New.Instance.ShowCurrentPage(this.entity);
            MainMenuManager.Instance.UpdateBadgeNumber();
        }
        else
        {
            HttpError.HandleError(currentPresentEntity.message_error_dict, (errorCode, errorMessage) => { }, null);
        }
    }



    void CheckTimeItem(PresentEntity pEntity)
    {
        // Zero or negative days left are shown as unlimited. For example, 3 days left gives the
        // remain text, then 3, then the day text.
        if (pEntity.total_day_left <= 0)
        {
            lblAmount.text = TextDefine.TEXT_UNLIMITED;
        }
        else
        {
            lblAmount.text = TextDefine.TEXT_REMIAN + pEntity.total_day_left + TextDefine.TEXT_DAY;
        }
    }

    /// <summary>
    /// Null until the first successful receive on this row.
    /// </summary>
    ReceivedAllPresentEntity currentPresentEntity;
}
