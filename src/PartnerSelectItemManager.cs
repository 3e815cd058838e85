/*
 * A button for one partner slot on the foal partner screen, with three visual states set by
 * SetEmpty, SetLock and SetDataHorse. Pressing a slot that can be chosen registers
 * FoalSelectPartner.OnBackFunction as a higher-priority back handler and passes the slot number
 * and selected horse id to FoalSelectPartner's owner or friend slot handler. A filled slot also
 * wires its avatar button to open the simple horse info view through ListPartnerToChooseManager.
 */
using UnityEngine;

public class PartnerSelectItemManager : GUIButton
{
    [SerializeField]
    GameObject partnerEnptyObj;

    [SerializeField]
    GameObject lockObj;

    [SerializeField]
    UILabel lblLockTitle;

    [SerializeField]
    GameObject partnerObj;

    [SerializeField]
    UILabel lblPartnerName;

    [SerializeField]
    UILabel lblPartnerHorseSex;

    [SerializeField]
    UISprite partnerRareSprite;

    [SerializeField]
    UISprite compabilitySprite;

    [SerializeField]
    UISprite favouriteTrainingSprite;

    [SerializeField]
    UISprite leaderIcon;

    [SerializeField]
    GameObject touchIcon;

    [SerializeField]
    GameObject titleEmpty;

    [SerializeField]
    UITexture horseAvatar;

    [SerializeField]
    GUIButton avatarButton;

    public HorseEntity horseData;
    /// <summary>
    /// Passed to FoalSelectPartner on press to identify this slot.
    /// </summary>
    public int slotNumber = 0;
    public bool isFriend = false;
    [SerializeField]
    bool isLeader = false;
    /// <summary>
    /// Set to true only by SetDataHorse; SetEmpty and SetLock do not reset it.
    /// </summary>
    public bool isHaveData = false;
    /// <summary>
    /// True for empty and filled slots and false for locked ones.
    /// </summary>
    [SerializeField]
    bool canChoose = false;

    public override void OnButtonPress()
    {
        // Locked slots ignore presses.
        if (canChoose)
        {
            ScriptBackButtonManager.AddHigherPriorityFunction("PickHorse", FoalSelectPartner.Instance.OnBackFunction);
            if (!isFriend)
            {
                FoalSelectPartner.Instance.OnOwnerPartnerSlotPress(slotNumber, DataManager.selectedHorse.horse_id);
            }
            else
            {
                FoalSelectPartner.Instance.OnFriendPartnerSlotPress(slotNumber, DataManager.selectedHorse.horse_id);
            }
        }
    }

    public void SetDataHorse(HorseEntity pHorseData, bool pIsLeader)
    {
        // Null input leaves the slot exactly as it was.
        if (pHorseData == null)
            return;
        // The button name uses user_card_id, falling back to id when it is 0; for example,
        // user_card_id 0 and id 57 give the item-naming prefix followed by "57".
        if (gameObject.GetComponent<ButtonNameCustom>() != null)
            gameObject.GetComponent<ButtonNameCustom>().SetNameWithIDItemList(TextDefine.EventItemNaming.horseInfoItem + (pHorseData.user_card_id != 0 ? pHorseData.user_card_id : pHorseData.id));
        avatarButton.onClick = ShowSimpleViewHorseInfo;
        canChoose = true;
        isHaveData = true;
        horseData = pHorseData;
        if (horseData != null)
        {
            partnerEnptyObj.SetActive(false);
            lockObj.SetActive(false);
            partnerObj.SetActive(true);
            DisplayHorseData();
            isLeader = pIsLeader;
            if (isLeader)
            {
                leaderIcon.gameObject.SetActive(true);
            }
            else
            {
                leaderIcon.gameObject.SetActive(false);
            }
            // Retired blood horses with a URL get a downloaded image at size 94; every other horse
            // is rendered by the photo booth at 110x94.
            if (!string.IsNullOrEmpty(horseData.img_url_small) && horseData.Type == Define.HORSE_TYPE.BLOOD_RETIRE)
            {
                horseAvatar.mainTexture = null;
                ModuleHandler.CacheImage.Load(horseAvatar, horseData.img_url_small, 94, true);
            }
            else
            {
                ScriptHorsePhotoBoothManager.Instance.SetTargetResolution(new Vector2(110, 94));
                ScriptHorsePhotoBoothManager.Instance.GetPhoto(horseData, horseAvatar);
            }
        }
        touchIcon.gameObject.SetActive(false);
    }

    public void SetLock(string lockTitle)
    {
        canChoose = false;
        partnerEnptyObj.SetActive(false);
        lockObj.SetActive(true);
        partnerObj.SetActive(false);
        lblLockTitle.text = lockTitle;
    }

    public void SetEmpty()
    {
        canChoose = true;
        partnerEnptyObj.SetActive(true);
        lockObj.SetActive(false);
        partnerObj.SetActive(false);
    }

    /// <summary>
    /// Display all value to UI
    /// </summary>
    private void DisplayHorseData()
    {
        lblPartnerName.text = horseData.name;
        lblPartnerHorseSex.text = horseData.print_sex;
        compabilitySprite.spriteName = horseData.CompatiableSpriteName;
        compabilitySprite.MakePixelPerfect();
        partnerRareSprite.spriteName = horseData.RankSprite;
        partnerRareSprite.MakePixelPerfect();
        favouriteTrainingSprite.spriteName = string.Empty + horseData.favourite_training_id;
        favouriteTrainingSprite.MakePixelPerfect();
    }

    /// <summary>
    /// Shows the simple view horse info.
    /// </summary>
    private void ShowSimpleViewHorseInfo()
    {
        // Set before the view opens; ListPartnerToChooseManager clears it when that view is
        // closed.
        DataManager.isShowButtonLock = true;
        ListPartnerToChooseManager.Instance.ShowSimpleViewHorseInfo(horseData);
    }
}
