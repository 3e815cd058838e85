/*
 * Shows the builder purchase popup: a remain-house effect built from building_number and
 * builder_number, the player's points, the builder price and the builder count. Display attaches
 * the popup to the popup camera, fills the labels from HomeManager.Instance.BuilderInfo and
 * DataManager, and fades it in with twAlpha. Hide fades it out and only then turns off blur and
 * runs the base hide. Update polls CanAddBuilder every frame to toggle the buy button, price panel
 * and cannot-buy label, and the canAddBuilder field it writes decides which count text Display
 * builds.
 */
using UnityEngine;
using System.Collections.Generic;

public class BuilderInfoPopup : PopupBase
{
    [SerializeField]
    GUIButton btnBuy;
    [SerializeField]
    GUIButton btnBack;
    [SerializeField]
    UILabel lblDesc;
    [SerializeField]
    UILabel lblCannotBuyBuilder;
    [SerializeField]
    UILabel lblHaveCoinValue;
    [SerializeField]
    UILabel lblPriceValue;
    [SerializeField]
    UILabel lblBuilderCount;
    [SerializeField]
    GameObject panelPrice;

    /// <summary>
    /// Starts true, so a Display that runs before the first Update builds the current/max text.
    /// </summary>
    bool canAddBuilder = true;

    void OnEnable()
    {
        btnBuy.onClick = OnClickBuy;
        btnBack.onClick = OnClickBack;
    }

    public override float Display()
    {
        // 3D 再表示
        ScriptCameraPopup.Instance.AddToCamera(gameObject);
        base.Display();

        FacilityEffect remainHouseEffect = new FacilityEffect();
        remainHouseEffect.effect_type = HouseEffectType.EFFECT_REMAIN_HOUSE.ToString();
        remainHouseEffect.from = HomeManager.Instance.BuilderInfo.building_number;
        remainHouseEffect.to = HomeManager.Instance.BuilderInfo.builder_number;

        List<FacilityEffect> builderEffects = new List<FacilityEffect>();
        builderEffects.Insert(0, remainHouseEffect);
        DisplayEffect(builderEffects, true, false);

        // A positive charge_point wins over builder_price; for example, charge_point 0 and
        // builder_price 300 shows 300.
        int price = HomeManager.Instance.BuilderInfo.charge_point > 0 ? HomeManager.Instance.BuilderInfo.charge_point : HomeManager.Instance.BuilderInfo.builder_price;
        string currency = DataManager.loginUserInfo.userStatus.point_unit;
        lblHaveCoinValue.text = Utils.ConvertMoney(DataManager.loginUserInfo.UserChargePoint) + currency;
        lblPriceValue.text = Utils.ConvertMoney(price) + currency;

        if (!canAddBuilder)
        {
            int value = HomeManager.Instance.BuilderInfo.builder_number;
            lblBuilderCount.text = value + "人 [c][8E8872]（MAX）[-]";
        }
        else
        {
            int current = HomeManager.Instance.BuilderInfo.builder_number;
            int max = HomeManager.Instance.BuilderInfo.limited_builder_number;
            // With builder_number 2 and limited_builder_number 5, this reads 2人 followed by (2／5)
            // in the grey tag.
            lblBuilderCount.text = current + "人 [c][8E8872]（" + current + "／" + max + "）[-]";
        }

        twAlpha.from = 0f;
        twAlpha.to = 1f;
        twAlpha.duration = delayTime;
        // Clears the callback a previous Hide added; otherwise finishing this fade-in would run
        // base.Hide.
        twAlpha.onFinished.Clear();
        twAlpha.ResetToBeginning();
        twAlpha.Play();

        return delayTime;
    }

    public override float Hide()
    {
        twAlpha.from = 1f;
        twAlpha.to = 0f;
        twAlpha.duration = delayTime;
        // The callback is added, not replaced, so it relies on Display's Clear to keep callbacks
        // from piling up across show and hide cycles.
        twAlpha.onFinished.Add(new EventDelegate(() =>
        {
            //  3D 非表示
            ScriptCameraPopup.Instance.BlurOff();
            base.Hide();
        }));
        twAlpha.ResetToBeginning();
        twAlpha.Play();

        return delayTime;
    }

    void OnClickBuy()
    {
        HomeManager.Instance.AddBuilder();
    }

    void Update()
    {
        canAddBuilder = HomeManager.Instance.BuilderInfo.CanAddBuilder();
        lblCannotBuyBuilder.gameObject.SetActive(!canAddBuilder);
        btnBuy.SetEnable(canAddBuilder);
        panelPrice.gameObject.SetActive(canAddBuilder);
    }
}
