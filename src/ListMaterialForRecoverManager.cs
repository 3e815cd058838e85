/*
 * Shows a confirmation popup listing material horses or skill changes before an action is
 * committed. SetListHorseSaveDataForDelete uses caller-supplied OK and Cancel actions,
 * SetListMaterialData checks rarity and confirms according to the current carry-list mode, and
 * SetListSkillChange lists removed and chosen skills. High-rarity materials add a warning step
 * before the real confirmation. Hide returns either the rarity upgrade manager or the mating
 * recovery manager to its material-choosing phase, depending on
 * DataManager.chooseListCarryHorseMode.
 */
using UnityEngine;
using System.Collections.Generic;

public class ListMaterialForRecoverManager : MonoBehaviour
{
    private enum SHOW_MATERIAL_PHASE
    {
        SHOW_ALL,
        SHOW_WARNING,
    }

    // CONST
    private const int HIGH_RARITY = 2;

	//UI
    [SerializeField]
    protected UIGrid gridOfMaterials;
    [SerializeField]
    protected GUIButton btnOK;
	[SerializeField]
	protected GUIButton btnCancel;
	[SerializeField]
	protected GameObject chooseSkillObj;
	[SerializeField]
	protected UILabel lblCharacterName;
	[SerializeField]
	protected UILabel lblContentTalk;

    private SHOW_MATERIAL_PHASE currentPhase;
    private List<HorseEntity> listMaterial = new List<HorseEntity>();
    private List<HorseEntity> listHighRare = new List<HorseEntity>();
    /// <summary>
    /// Blocks touch input while a rarity upgrade request is pending; it is removed in that
    /// request's callback.
    /// </summary>
    private BlockFingerGestures blockFinger;

    #region monobehaviour

    // Use this for initialization
    void Start()
    {
		// Cancel closes the popup unless a later setup call assigns another action.
		btnCancel.onClick = Hide;
		if(lblCharacterName != null) {
			lblCharacterName.text = TextDefine.MAIN_CHARACTER_NAME;
		}
    }

    // Update is called once per frame
    void Update()
    {
    }

    #endregion
	
    /// <summary>
    /// No rarity check is done here: OK and Cancel run exactly the actions the caller passed in.
    /// </summary>
    public void SetListHorseSaveDataForDelete(List<HorseEntity> pListMaterialData, System.Action OnClickOK, System.Action OnClickCancel) {
        currentPhase = SHOW_MATERIAL_PHASE.SHOW_ALL;
        listMaterial = pListMaterialData;
        ShowListMaterialByListData(listMaterial);
        if (lblContentTalk != null) {
            lblContentTalk.text = TextDefine.MESSAGE_DELETE_HORSE_SAVE;
        }
        btnOK.onClick = OnClickOK;
        btnCancel.onClick = OnClickCancel;
    }

    /// <summary>
    /// The rarity check runs before the grid is drawn, so OK is bound first. In upgrade mode the
    /// message count comes from RarityUpgradeManager's material list; in other modes it is this
    /// list's length.
    /// </summary>
    public void SetListMaterialData(List<HorseEntity> pListMaterialData)
    {
        currentPhase = SHOW_MATERIAL_PHASE.SHOW_ALL;
        listMaterial = pListMaterialData;
        CheckHighRareInList();
        ShowListMaterialByListData(listMaterial);
        if (lblContentTalk != null)
        {
            if (DataManager.chooseListCarryHorseMode == LIST_CARRY_HORSE_MODE.UPGRADE_RARITY)
            {
                lblContentTalk.text = TextDefine.CONTENT_NAVI_SELECT_FOUR_CARD.Replace("[number]", RarityUpgradeManager.Instance.GetListHorseMaterial.Count + string.Empty);
            }
            else
            {
                lblContentTalk.text = string.Format(TextDefine.CONTENT_TALK_SHOW_MATERIAL, pListMaterialData.Count);
            }
        }
    }

    /// <summary>
    /// The grid is cleared once, and the removed skills are then stacked above the chosen ones,
    /// each under its own title row.
    /// </summary>
    public void SetListSkillChange(List<HorseSkillEnity> listChoose, List<HorseSkillEnity> listRemove)
    {
        if (!this.gameObject.activeSelf)
        {
            this.gameObject.SetActive(true);
        }
        Utils.DestroyAllChilren(gridOfMaterials.transform);
        ShowListSkillDelete(listRemove, true);
        ShowListSkillDelete(listChoose, false);
        btnOK.onClick = OnClickConfirmChangeSkill;
        if(lblContentTalk != null)
        {
            lblContentTalk.text = TextDefine.MESSAGE_CONFIRM_CHANGE_SKILL;
        }
    }

    /// <summary>
    /// With rarities 1, 2 and 3, two entries are collected and OK shows the warning; with none, OK
    /// confirms directly.
    /// </summary>
    void CheckHighRareInList()
    {
        listHighRare.Clear();
        bool checkContainHighRare = false;
        for (int i = 0; i < listMaterial.Count; i++)
        {
            if (listMaterial[i].rarity >= HIGH_RARITY)
            {
                checkContainHighRare = true;
                listHighRare.Add(listMaterial[i]);
            }
        }
        if (checkContainHighRare)
        {
            btnOK.onClick = OnClickShowRarityWarning;
        }
        else
        {
            btnOK.onClick = OnClickConfirmSendListMaterial;
        }
    }

    void ShowListMaterialByListData(List<HorseEntity> pListData)
    {
        Utils.DestroyAllChilren(gridOfMaterials.transform);
        for (int i = 0; i < pListData.Count; i++)
        {
            GameObject obj = Instantiate(ResourcesManager.Load("Prefabs/ListCarryHorse/HorseInListToSellObj")) as GameObject;
            obj.name = pListData[i].name;
            obj.transform.parent = gridOfMaterials.transform;
            obj.transform.localScale = Vector3.one;
            obj.transform.localPosition = Vector3.zero;
            HorseInListToSell horseIcon = obj.GetComponent<HorseInListToSell>();
            horseIcon.DisplayInfo(pListData[i],i);
        }
        gridOfMaterials.Reposition();
    }

    /// <summary>
    /// Appends a title row and then one row per skill without clearing the grid, which lets two
    /// calls share it. The grid is repositioned after each call.
    /// </summary>
    void ShowListSkillDelete(List<HorseSkillEnity> listSkill, bool isDelete)
    {
        GameObject obj_title = Instantiate(ResourcesManager.Load("Prefabs/ListCarryHorse/TitleSkillStatusChange")) as GameObject;
        obj_title.transform.parent = gridOfMaterials.transform;
        obj_title.transform.localScale = Vector3.one;
        obj_title.transform.localPosition = Vector3.zero;
        TitleSkillStatusChange titleSkillComponent = obj_title.GetComponent<TitleSkillStatusChange>();
        titleSkillComponent.SetStatus(isDelete);

        for (int i = 0; i < listSkill.Count; i++)
        {
            GameObject obj = Instantiate(ResourcesManager.Load("Prefabs/ListCarryHorse/SkillChange")) as GameObject;
            obj.name = listSkill[i].name;
            obj.transform.parent = gridOfMaterials.transform;
            obj.transform.localScale = Vector3.one;
            obj.transform.localPosition = Vector3.zero;
            HorseSkillManager skillInfoManager = obj.GetComponent<HorseSkillManager>();
            skillInfoManager.SetSkillData(listSkill[i], false);
        }
        gridOfMaterials.Reposition();
    }

    /// <summary>
    /// Second stage: the grid is redrawn with only the high-rarity materials, and the next OK
    /// confirms.
    /// </summary>
    void OnClickShowRarityWarning()
    {
        ShowListMaterialByListData(listHighRare);
        btnOK.onClick = OnClickConfirmSendListMaterial;
        if (lblContentTalk != null)
        {
            lblContentTalk.text = string.Format(TextDefine.CONTENT_TALK_SHOW_CONFIRM_HIGH_RARE, listHighRare.Count);
        }
    }

    /// <summary>
    /// Each recovery mode hands off to the recovery manager and closes the popup. Upgrade mode
    /// blocks input and sends the base card id with the Base64-encoded JSON, then returns so the
    /// popup stays open until the callback. Other modes only close the popup.
    /// </summary>
    void OnClickConfirmSendListMaterial()
    {
        switch (DataManager.chooseListCarryHorseMode)
        {
            case LIST_CARRY_HORSE_MODE.RECOVER_MATING_COUNT:
            case LIST_CARRY_HORSE_MODE.RECOVER_MATING_COUNT_FROM_SIMPLE_VIEW:
            case LIST_CARRY_HORSE_MODE.RECOVER_MATING_COUNT_FROM_HORSE_INFORMATION_DETAIL:
            case LIST_CARRY_HORSE_MODE.RECOVER_MATING_COUNT_FROM_HORSE_MATING:
            case LIST_CARRY_HORSE_MODE.RECOVER_MATING_COUNT_FROM_HORSE_ITEM_INFO:
                RecoverMatingCountManager.Instance.SetHorseBaseChangeSkill();
                break;
            case LIST_CARRY_HORSE_MODE.UPGRADE_RARITY:
                blockFinger = BlockFingerGestures.Get(gameObject, false);
                blockFinger.SetBlock(true);
                ModuleHandler.API.Card.CardCombinationRariry(
					RarityUpgradeManager.Instance.GetHorseBase.user_card_id, 
					Utils.EncodeSafeBase64(RarityUpgradeManager.Instance.GetJsonData), 
					CardCombinationRariry);
                return;
            default:
                break;
        }
        // Hide returns the recovery manager to material selection; the rarity upgrade hides in
        // its callback instead.
        Hide();
    }

    /// <summary>
    /// On success the popup closes and the upgrade effect plays; on error it stays open. In both
    /// cases the input block is lifted and its component destroyed.
    /// </summary>
    void CardCombinationRariry(string errorCode, string message, DataRow data)
    {
        if (string.IsNullOrEmpty(errorCode))
        {
            Hide();
            RarityUpAnimationManager.Instance.ShowEffectRarityUpgrade();
        }
        if (null != blockFinger)
        {
            blockFinger.SetBlock(false);
            Destroy(blockFinger);
        }
    }

    /// <summary>
    /// Applies the skill change through the choose-skill manager and then closes the popup.
    /// </summary>
    void OnClickConfirmChangeSkill()
    {
        HorseBaseChooseSkillManager.Instance.ChangeSkill();
        Hide();
    }

    /// <summary>
    /// The current mode, not the way the popup was opened, decides which manager's phase is reset
    /// to choosing materials.
    /// </summary>
    public virtual void Hide()
    {
        if (DataManager.chooseListCarryHorseMode == LIST_CARRY_HORSE_MODE.UPGRADE_RARITY)
        {
            gameObject.SetActive(false);
            RarityUpgradeManager.Instance.currentPhase = UPGRADE_PHASE.CHOOSE_MATERIALS;
        }
        else
        {
        gameObject.SetActive(false);
            RecoverMatingCountManager.Instance.currentPhase = RECOVER_MATING_PHASE.CHOOSE_MATERIALS;
        }
    }
	public void ActiveEditSkillObj()
    {
        chooseSkillObj.SetActive(true);
    }
}
