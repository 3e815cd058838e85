/*
 * Fills one after-race reward entry: its name and an "xN" quantity, then a rank sprite for cards
 * or an icon image for other items. Each UI reference is optional and is skipped when unassigned.
 */
using UnityEngine;

public class ScriptRaceBonusItem : MonoBehaviour {
    [SerializeField]
    private UILabel itemName,itemNumber;
    [SerializeField]
    private UISprite rankSprite;
    [SerializeField]
    private UITexture itemIcon;

    public void SetData(AfterRaceItemEntity entity)
    {
        if (itemName!=null)
        {
            itemName.text = entity.name;
        }
        // A zero or negative quantity leaves the label unchanged.
        if (itemNumber != null && entity.quantity>0)
        {
            itemNumber.text = "x" + entity.quantity;
        }
        if (entity.Type == ItemType.CARD)
        {
            if (rankSprite != null)
            {
                rankSprite.spriteName = HorseEntity.GetRankSprite(entity.rarity, entity.user_card_type);
            }
        }
        else if (itemIcon != null)
        {
            // Loads the image through the cache. With no URL, the texture is cleared unless the
            // entity is flagged to keep its default image.
            if (!string.IsNullOrEmpty(entity.item_image_url))
            {
                ModuleHandler.CacheImage.Load(itemIcon, entity.item_image_url, 0f, true);
            }
            else if(!entity.defaultImage)
            {
                itemIcon.mainTexture = null;
            }

        }

       
    }
}
