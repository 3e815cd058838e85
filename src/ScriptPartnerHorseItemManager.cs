/*
 * Displays one partner horse row and manages its selection highlight among the sibling rows.
 * SetData fills the labels and sprites from a HorseEntity, picks a gold or white background from
 * the combo flag, and gives the object a named button identity. A click fills and opens the shared
 * skill popup and marks only this row as selected. It also registers SetUnselectedAll as the
 * popup's close callback, so every row returns to the plain background when the popup closes.
 */
using UnityEngine;

public class ScriptPartnerHorseItemManager : MonoBehaviour {

    public HorseEntity entity;
    [SerializeField]
    private UILabel horseName;
    [SerializeField]
    private UISprite compatibleLevel;
    [SerializeField]
    private UISprite trackIcon;
    [SerializeField]
    private UISprite horseRank;
    [SerializeField]
    private UISprite background;
    [SerializeField]
    private UISprite growBackground;
    [SerializeField]
    private UISprite flashingEffect;
    /// <summary>
    /// Uses the favourite training id as the track icon's sprite name. SetFavourite is always
    /// applied here, so rows start in full colour until SetNotFavourite greys them.
    /// </summary>
    public void SetData(HorseEntity entity)
    {
        this.entity = entity;
        horseName.text = entity.partner_name;
        horseRank.spriteName = entity.RankSprite;
        horseRank.MakePixelPerfect();
        if (entity.is_combo)
        {
            background.spriteName = "btn_baseCGold";
            growBackground.gameObject.SetActive(true);
        }
        else
        {
            background.spriteName = "btn_baseCWhite";
            growBackground.gameObject.SetActive(false);
        }
        compatibleLevel.spriteName = entity.CompatiableSpriteName;
        compatibleLevel.MakePixelPerfect();
        trackIcon.spriteName = string.Empty + entity.favourite_training_id;
        SetFavourite();
        // Adds ButtonNameCustom only on first use, so repeated SetData calls reuse one component.
        // The name suffix is user_card_id, or id when that is 0.
        if (GetComponent<ButtonNameCustom>() == null)
            gameObject.AddComponent<ButtonNameCustom>();
        GetComponent<ButtonNameCustom>().SetNameWithIDItemList(TextDefine.EventItemNaming.horseInfoItem + (this.entity.user_card_id != 0? this.entity.user_card_id: this.entity.id));
    }
    public void SetUnselectedAll()
    {
        // Covers every item under the shared parent, this one included.
        foreach (ScriptPartnerHorseItemManager i in transform.parent.GetComponentsInChildren<ScriptPartnerHorseItemManager>())
        {
            i.SetUnselected();
        }

    }
    public void SetUnselected()
    {
        GetComponent<UISprite>().spriteName = "PartnerItemBG";
        GetComponent<UIButton>().normalSprite = "PartnerItemBG";
        GetComponent<UIButton>().hoverSprite = "PartnerItemBG";
        GetComponent<UIButton>().pressedSprite = "PartnerItemBG";
    }
    public void SetSelected()
    {
        // Sets the sprite and all three button states together so hover and press show the same
        // highlight.
        GetComponent<UISprite>().spriteName = "PartnerItemBGSelected";
        GetComponent<UIButton>().normalSprite = "PartnerItemBGSelected";
        GetComponent<UIButton>().hoverSprite = "PartnerItemBGSelected";
        GetComponent<UIButton>().pressedSprite = "PartnerItemBGSelected";
    }
    /// <summary>
    /// Also hides the grow background, which SetFavourite does not turn back on; only another
    /// SetData call sets it again from the combo flag.
    /// </summary>
    public void SetNotFavourite()
    {
        trackIcon.color = Color.grey;
        compatibleLevel.color = Color.grey;        

        growBackground.gameObject.SetActive(false);
        if(flashingEffect!=null)
            flashingEffect.gameObject.SetActive(false);
    }
    public void SetFavourite()
    {
        trackIcon.color = Color.white;
        compatibleLevel.color = Color.white;
	
        if(flashingEffect!=null)
            flashingEffect.gameObject.SetActive(true);
    }
    public void OnClickItem()
    {
        Debug.LogWarning("Partner ID:" + entity.horse_id);
        PartnerSkillAndScenarioPopup.Instance.SetSkill(entity);
        // The sibling index places the popup's arrow, and the parent's child count positions its
        // collider.
        PartnerSkillAndScenarioPopup.Instance.SetArrowByIndex(transform.GetSiblingIndex());
        PartnerSkillAndScenarioPopup.Instance.Show();
        PartnerSkillAndScenarioPopup.Instance.OnClose = this.SetUnselectedAll;
        PartnerSkillAndScenarioPopup.Instance.SetColliderPosition(transform.parent.childCount);
        SetUnselectedAll();
        SetSelected();
    }
}
