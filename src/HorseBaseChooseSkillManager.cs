/*
 * Lets the user choose which skills a horse keeps when its current skills plus newly gained ones
 * may exceed what its rarity allows. SetData shows all of these skills with every one selected.
 * AddSkill and RemoveSkill move skills in and out of the selection, while CheckSkillCondition
 * keeps the change button and the remaining-count label in step. The change button passes the kept
 * and removed skills to listSkillChangeObj, ChangeSkill commits the kept ones, and the OK button
 * then leaves for the scene that matches the list mode.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HorseBaseChooseSkillManager : MonoBehaviour 
{
	/// <summary>
	/// Slot limits by rarity: rarity 5 allows 5 skills, rarity 4 allows 4, and any other rarity
	/// allows 3.
	/// </summary>
	private const int SKILL_LIMIT_SCR = 5;
    private const int SKILL_LIMIT_UR = 4;
    private const int SKILL_LIMIT_DEFAULT = 3;
    public static HorseBaseChooseSkillManager Instance;
    [SerializeField] HorseBaseForRecoverMating horseBaseObj;
    [SerializeField] GUIButton btnChangeSkill;
    [SerializeField] UIGrid gridOfListSkill;
    [SerializeField] GUIButton btnOK;
    [SerializeField] UIScrollView scrollViewOfListSkill;
    [SerializeField] UITexture characterAvatar;
    [SerializeField] UILabel lblCharacterName;
    [SerializeField] UILabel lblContentTalk;
    [SerializeField] UILabel lblRemainSkillRemove;
    [SerializeField] ListMaterialForRecoverManager listSkillChangeObj;

    private HorseEntity horseBaseData;
    private SkillUpgrade skillUpgradeData;

    /// <summary>
    /// Bounds on how many skills may stay selected; minSlot is the current skill count, capped at
    /// maxSlot.
    /// </summary>
    private int minSlot;
    private int maxSlot;

    private List<HorseSkillEnity> listSkillOnChoose = new List<HorseSkillEnity>();
    private List<HorseSkillEnity> listSkillBefore = new List<HorseSkillEnity>();
    /// <summary>
    /// Components whose skills were deselected, kept in deselection order so each can show its
    /// position.
    /// </summary>
    private List<SkillComponentManager> listSkillRemoveObj = new List<SkillComponentManager>();
    /// <summary>
    /// Recomputed in CheckSkillCondition; it is true only while more skills are selected than
    /// maxSlot allows.
    /// </summary>
    private bool canRemoveSkill = true;

    public bool CanRemoveSkill
    {
        get
        {
            return canRemoveSkill;
        }
    }

	void Start () 
	{
        Instance = this;
        btnChangeSkill.onClick = OnSelectSkill;
        btnOK.onClick = RefreshScene;
        ModuleHandler.CacheImage.Load(characterAvatar, DataManager.defaultUrlCharacter, 240, true);
        lblCharacterName.text = TextDefine.MAIN_CHARACTER_NAME;
	}

    void Update()
    { }
    
    /// <summary>
    /// Must run before AddSkill or RemoveSkill, because it sets maxSlot and minSlot and replaces
    /// the selection.
    /// </summary>
    public void SetData(HorseEntity pHorseBaseData, int pMatingExp, SkillUpgrade pSkillUpgradeData)
    {
        listSkillOnChoose = new List<HorseSkillEnity>();
        horseBaseData = pHorseBaseData;
        horseBaseObj.SetData(horseBaseData, true);
        horseBaseObj.SetCountBreeding(pSkillUpgradeData.breeding_count);

        skillUpgradeData = pSkillUpgradeData;
        minSlot = skillUpgradeData.currentSkill.Count;

        List<HorseSkillEnity> tmpListSkilsShow = new List<HorseSkillEnity>();
        listSkillBefore = new List<HorseSkillEnity>(skillUpgradeData.currentSkill);
        foreach (HorseSkillEnity skill in skillUpgradeData.newSkill)
        {
            // New skills are flagged before the list is drawn, so SetShowListSkill creates their
            // components in the removable state.
            skill.isOnRemove = true;
        }
        tmpListSkilsShow.AddRange(skillUpgradeData.currentSkill);
        tmpListSkilsShow.AddRange(skillUpgradeData.newSkill);
        SetShowListSkill(tmpListSkilsShow, false);
        // Every shown skill starts selected. For example, a rarity 4 horse with 3 current and 2
        // new skills starts at 5 selected, has 1 to drop, and may keep 3 or 4.
        listSkillOnChoose = tmpListSkilsShow;

        if (horseBaseData.rarity == 5)
        {
            maxSlot = SKILL_LIMIT_SCR;
        }
        else if (horseBaseData.rarity == 4)
        {
            maxSlot = SKILL_LIMIT_UR;
        }
        else
        {
            maxSlot = SKILL_LIMIT_DEFAULT;
        }

        // Keeps the range non-empty when the horse already has more skills than its rarity allows;
        // 5 current skills on a rarity 3 horse give minSlot 3.
        if (minSlot > maxSlot)
        {
            minSlot = maxSlot;
        }
        int numberRemain = tmpListSkilsShow.Count - maxSlot;
        lblContentTalk.text = string.Format(TextDefine.CONTENT_TALK_SHOW_LIST_SKILL, numberRemain);

        int redundant = listSkillOnChoose.Count - maxSlot;
        if (redundant > 0)
        {
            string content = string.Format(TextDefine.MESSAGE_REMOVE_SKILL, redundant);
            MessageBoxCommon.Instance.Show(content);
        }
        CheckSkillCondition();
    }

    public void SetShowListSkill(List<HorseSkillEnity> listData, bool isOnlyShow)
    {
        Utils.DestroyAllChilren(gridOfListSkill.transform);
        // Resets the scroll position and clip offset, so each rebuild of the list starts from the
        // same view.
        scrollViewOfListSkill.transform.localPosition = new Vector3(0, 160, 0);
        scrollViewOfListSkill.GetComponent<UIPanel>().clipOffset = Vector2.zero;
        for (int i = 0; i < listData.Count; i++)
        {
            GameObject createSkill = GameObject.Instantiate(ResourcesManager.Load("Prefabs/ListCarryHorse/SkillComponent")) as GameObject;
            createSkill.name = "SkillComponent";
            createSkill.transform.parent = gridOfListSkill.transform;
            createSkill.transform.localScale = Vector3.one;
            createSkill.transform.localPosition = Vector3.zero;
            SkillComponentManager skillBtnScript = createSkill.GetComponent<SkillComponentManager>();
            skillBtnScript.SetData(listData[i], isOnlyShow, listData[i].isOnRemove);
        }
        gridOfListSkill.Reposition();
    }

    public void AddSkill(SkillComponentManager skillObj)
    {
        // The Contains check makes a repeated call for the same skill do nothing; the component
        // leaves the removed list only when its skill actually rejoins the selection.
        if (!listSkillOnChoose.Contains(skillObj.horseSkillData))
        {
            listSkillOnChoose.Add(skillObj.horseSkillData);
            listSkillRemoveObj.Remove(skillObj);
        }
        CheckSkillCondition();
    }

    public void RemoveSkill(SkillComponentManager skillObj)
    {
        if (listSkillOnChoose.Contains(skillObj.horseSkillData))
        {
            listSkillOnChoose.Remove(skillObj.horseSkillData);
            listSkillRemoveObj.Add(skillObj);
        }
        CheckSkillCondition();
    }

    private void CheckSkillCondition()
    {
        int selectedNumber = listSkillOnChoose.Count;
        bool isEnable = (selectedNumber <= maxSlot && selectedNumber >= minSlot);
        btnChangeSkill.SetEnable(isEnable);

        // Removal stays allowed only while the selection is above maxSlot; at or below it,
        // canRemoveSkill is false.
        canRemoveSkill = ((selectedNumber - maxSlot) <= 0) ? false : true;
        if (!isEnable)
        {
            lblRemainSkillRemove.gameObject.SetActive(true);            
            // Shown whenever the count falls outside the range, with the number of selected skills
            // beyond maxSlot.
            int remainSkill = selectedNumber - maxSlot;
            lblRemainSkillRemove.text = TextDefine.TEXT_REMIAN +" [c][ffff00]" + remainSkill + "[-]" +
                                        TextDefine.TEXT_COUNT_SKILL;
        }
        else
        {
            lblRemainSkillRemove.gameObject.SetActive(false);
        }

        // Numbers the removed components 1, 2, 3 in the order they were removed; when one is added
        // back, the later ones shift down.
        for (int i = 0; i < listSkillRemoveObj.Count; i++)
        {
            listSkillRemoveObj[i].CountInListSkill = (i + 1).ToString();
        }
    }

    void OnSelectSkill()
    {
        List<HorseSkillEnity> skillRemove = new List<HorseSkillEnity>();
        foreach (SkillComponentManager skillObj in listSkillRemoveObj)
        {
            skillRemove.Add(skillObj.horseSkillData);
        }
        listSkillChangeObj.SetListSkillChange(listSkillOnChoose, skillRemove);
    }

    public void ChangeSkill()
    {
        RecoverMatingCountManager.Instance.OnCommitSkill(listSkillOnChoose);
    }

    /// <summary>
    /// Where OK leads depends on the list mode. From horse mating, the app first reloads the
    /// selected horse's skills, breeding count and experience so the mating scene shows the updated
    /// values.
    /// </summary>
    private void RefreshScene()
    {
        switch (ListCarryHorseManager.Instance.CurrentMode)
        {
            case LIST_CARRY_HORSE_MODE.RECOVER_MATING_COUNT_FROM_HORSE_INFORMATION_DETAIL:
                AutoFade.LoadLevel("HorseInformationDetail");
                break;
            case LIST_CARRY_HORSE_MODE.RECOVER_MATING_COUNT:
            case LIST_CARRY_HORSE_MODE.RECOVER_MATING_COUNT_FROM_SIMPLE_VIEW:
            case LIST_CARRY_HORSE_MODE.RECOVER_MATING_COUNT_FROM_HORSE_ITEM_INFO:
                AutoFade.LoadLevel("ListCarryHorse");
                break;
            case LIST_CARRY_HORSE_MODE.RECOVER_MATING_COUNT_FROM_HORSE_MATING:     
                ModuleHandler.API.HorseDetail.GetRealHorseCardBasicInfo(DataManager.selectedHorse.user_card_id, 0, OnGetData);    
                break;
        }
    }

    void OnGetData(string errorCode, string errorMessage, DataRow data)
    {
        // On an error code or missing data, the scene stays where it is.
        if (string.IsNullOrEmpty(errorCode) && data != null)
        {
            var info = (HorseDetailEntity) data;
            DataManager.selectedHorse.horseSkills = info.horseData.horseSkills;
            DataManager.selectedHorse.count_breeding = info.horseData.count_breeding;
            DataManager.selectedHorse.experience_point = info.horseData.experience_point;
            AutoFade.LoadLevel("Mating_New");
        }
    }

    /// <summary>
    /// Compares the skills held before the change with listSkillAfter to report what was dropped
    /// and what was gained. A single skill is shown by name; otherwise only a count is shown. Both
    /// listSkillBefore and the passed list are trimmed in place to their differences.
    /// </summary>
    public void SetContentTalkAfterChangeSkill(List<HorseSkillEnity> listSkillAfter)
    {
        string beforeContent = string.Empty;
        string afterContent = string.Empty;

        // A copy is needed because listSkillBefore is trimmed first, and the second RemoveAll must
        // still see the original before-list.
        List<HorseSkillEnity> tmpListSkillBefore = new List<HorseSkillEnity>(listSkillBefore);

        listSkillBefore.RemoveAll(i => listSkillAfter.Contains(i));
        listSkillAfter.RemoveAll(i => tmpListSkillBefore.Contains(i));

        if (listSkillBefore.Count == 1)
        {
            beforeContent = listSkillBefore[0].name + TextDefine.TEXT_COUNT_SKILL;  ;
        }
        else
        {
            beforeContent = listSkillBefore.Count.ToString();
        }

        if (listSkillAfter.Count == 1)
        {
            afterContent = listSkillAfter[0].name + TextDefine.TEXT_COUNT_SKILL;  ;
        }
        else
        {
            afterContent = listSkillAfter.Count.ToString();
        }
        lblContentTalk.text = string.Format(TextDefine.CONTENT_TALK_SHOW_AFTER_CHANGE_SKILL, beforeContent, afterContent);
    }

    public void ShowSkillChangeResult()
    {
        btnOK.gameObject.SetActive(true);
        btnChangeSkill.SetActive(false);
    }
}
