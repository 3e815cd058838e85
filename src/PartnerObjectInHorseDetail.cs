/*
 * Shows one partner horse in the horse detail screen: SetPartnerData stores the entity and fills
 * the name, rarity, compatibility and favourite-training sprites, the avatar and, where those
 * widgets are assigned, the friend name and friend icon; a null entity only hides the panel.
 */
using UnityEngine;

public class PartnerObjectInHorseDetail : MonoBehaviour
{
    [SerializeField]
    GameObject partnerObj;

    [SerializeField]
    UILabel partnerHorseName;

    [SerializeField]
    UILabel partnerHorseSex;

    [SerializeField]
    UISprite partnerHorseRarety;

    HorsePartnerEntity data;
    [SerializeField]
    UISprite compabilityIcon;

    [SerializeField]
    UISprite favouriteTrainingIcon;

    [SerializeField]
    UILabel friendName;

    [SerializeField]
    UITexture horseAvatar;

    [SerializeField]
    GameObject friendIcon;

    bool isSwitch;
    const int posOfSwitchInfo = 500;

    public void SetPartnerData(HorsePartnerEntity pData)
    {
        if (pData != null)
        {
            data = pData;
            partnerObj.SetActive(true);
            DisplayData();
        }
        else
        {
            // For null input, data keeps whatever entity was stored before.
            partnerObj.SetActive(false);
        }
    }

    /// <summary>
    /// Display all data which is gotten from server
    /// </summary>
    private void DisplayData()
    {
        partnerHorseName.text = data.name;
        partnerHorseRarety.spriteName = data.rarity_string;
        partnerHorseRarety.MakePixelPerfect();
        // The sprite name is "Like" followed by the rank; for example, rank 3 gives "Like3".
        compabilityIcon.spriteName = "Like" + data.compatible_rank;
        compabilityIcon.MakePixelPerfect();
        // The sprite is named by the id alone; for example, id 4 gives "4".
        favouriteTrainingIcon.spriteName = string.Empty + data.favourite_training_id;
        favouriteTrainingIcon.MakePixelPerfect();

        // The avatar is cleared before CacheImage loads the new one, so the previous horse does
        // not show during loading; with no URL the old texture stays.
        if (!string.IsNullOrEmpty(data.img_url_small))
        {
            horseAvatar.mainTexture = null;
            ModuleHandler.CacheImage.Load(horseAvatar, data.img_url_small, 104, true);
        }

        // Both widgets are optional and are checked before use, so prefabs without them still
        // work.
        if (friendName != null)
        {
            friendName.text = data.partner_name;
        }
        if (friendIcon != null)
        {
            friendIcon.SetActive(data.is_of_friend);
        }
    }

    /// <summary>
    /// Switchs the info.
    /// 
    /// </summary>
    public void SwitchInfo()
    {
        // Flips isSwitch on every call.
        if (!isSwitch)
        {
            isSwitch = true;
        }
        else
        {
            isSwitch = false;
        }
    }

}
