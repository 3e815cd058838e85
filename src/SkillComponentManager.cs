/*
 * A swipeable skill row whose press toggles it between normal and chosen, judged by whether the
 * chosen background is active. Choosing slides the row's background aside and hands the row to
 * HorseBaseChooseSkillManager.RemoveSkill; unchoosing slides it back and calls AddSkill.
 * Display-only rows ignore both.
 */
using UnityEngine;

public class SkillComponentManager : GUIButton
{
    #region Script
    [SerializeField]
    private GameObject normalBGObj;
    [SerializeField]
    private GameObject backgroundOnChoose;
    [SerializeField]
    private HorseSkillManager skillObj;
    [SerializeField]
    private GameObject newIcon;
    [SerializeField]
    private UILabel lblCount;
    #endregion

    #region Private Fields
    private bool isOnlyShow;
    #endregion

    #region Public Fields

    public HorseSkillEnity horseSkillData;

    public string CountInListSkill
    {
        get { return lblCount.text; }
        set { lblCount.text = value; }
    }

    #endregion

    #region Method

    public override void OnButtonPress()
    {
        base.OnButtonPress();

        if (this.backgroundOnChoose.activeSelf)
        {
            OnSwipeToUnChoose();
        }
        else
        {
            OnSwipeToChoose();
        }
    }

    public void SetData(HorseSkillEnity pHorseSkillData, bool pIsOnlyShow ,bool isOnRemove)
    {
        this.horseSkillData = pHorseSkillData;

        this.skillObj.SetSkillData(this.horseSkillData, false);

        this.isOnlyShow = pIsOnlyShow;

        StateSkill(isOnRemove);
    }

    public void OnSwipeToChoose()
    {
        if(this.isOnlyShow)
            return;

        // Choosing is also refused while the skill manager disallows removals; unchoosing has no
        // such check.
        if (!HorseBaseChooseSkillManager.Instance.CanRemoveSkill)
        {
            return;
        }
        
        // Slides to local x 50 over 0.75 s with a spring ease; unchoosing slides back to 0.
        iTween.MoveTo(normalBGObj, iTween.Hash("x", 50, "islocal", true,
            "time", 0.75f, "looptype", "none", "easetype", "spring"));

        this.backgroundOnChoose.SetActive(true);

        HorseBaseChooseSkillManager.Instance.RemoveSkill(this);
    }

    public void OnSwipeToUnChoose()
    {
        if(this.isOnlyShow)
            return;

        iTween.MoveTo(normalBGObj, iTween.Hash("x", 0, "islocal", true,
            "time", 0.75f, "looptype", "none", "easetype", "spring"));

        this.backgroundOnChoose.SetActive(false);

        HorseBaseChooseSkillManager.Instance.AddSkill(this);
    }

    private void StateSkill(bool isOnRemove)
    {
        // The new icon is shown exactly when SetData was given isOnRemove.
        newIcon.SetActive(isOnRemove);
    }

    #endregion
}
