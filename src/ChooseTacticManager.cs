/*
 * Runs a popup where the player picks one of four race tactics for a horse. SetData sets up the
 * starting choice and decides how recommendations are marked. It uses the horse's best-tactic
 * code, or shows every tactic as favoured when a selected-horse skill allows all tactics. The
 * arrow buttons step the choice and refresh the highlight and icons. Tapping the background
 * reports the choice to the parent and closes the popup.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChooseTacticManager : MonoBehaviour
{
    /// <summary>
    /// The values 0 to 3 index each transform list. SPECIAL (4) appears only as an incoming value.
    /// </summary>
    private enum TACTIC_KIND
    {
        FIRST,
        SECOND,
        THIRD,
        FOURTH,
        SPECIAL
    }

    [SerializeField]
    private GUIButton leftBtn;

    [SerializeField]
    private GUIButton rightBtn;

    public GUIButton backgroundBtn;

    [SerializeField]
    private List<Transform> listTacticEnable;

    [SerializeField]
    private List<Transform> listTacticChoose;

    [SerializeField]
    private List<Transform> listTacticIconRecommend;

    [SerializeField]
    private List<Transform> listTacticIconNormal;

    [SerializeField]
    private List<Transform> listGoldIconTactics;

    private int recommendTactic = 0;
    private int tactic = 0;
    /// <summary>
    /// A code from 1 to 8 that SetBestTacticsOnChoose and SetBestTacticsOnBelt map to one or two
    /// tactic slots.
    /// </summary>
    private int bestTactic;
    private HorseJoinRaceManager parentObj;
    /// <summary>
    /// True when any skill of DataManager.selectedHorse has all_tactics_flag set. These skills come
    /// from selectedHorse, not from pHorseData.
    /// </summary>
    private bool isShowAllFavouriteTactic = false;
    private int GetTacticKind(TACTIC_KIND chooseTactic)
    {
        return (int)chooseTactic;
    }

    // Use this for initialization
    void Start()
    {
        leftBtn.onClick = OnLeftButtonPress;
        rightBtn.onClick = OnRightButtonPress;
        backgroundBtn.onClick = OnBackgroundButtonPress;
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void SetData(HorseJoinRaceManager pParentObj, int pOnChooseTactic, HorseEntity pHorseData)
    {
        Debug.Log("check tactic : " + pOnChooseTactic);
        parentObj = pParentObj;
        tactic = pOnChooseTactic;
        bestTactic = pHorseData.best_tactic;
        List<HorseSkillEnity> listSkill = new List<HorseSkillEnity>(DataManager.selectedHorse.horseSkills);
        isShowAllFavouriteTactic = false;
        foreach (HorseSkillEnity skillData in listSkill)
        {
            if (skillData.all_tactics_flag == true)
            {
                isShowAllFavouriteTactic = true;
            }
        }
        // In this mode every gold belt is on and every choice gets the recommended icon.
        if (isShowAllFavouriteTactic == true)
        {
            foreach (Transform goldBelt in listGoldIconTactics)
            {
                goldBelt.gameObject.SetActive(true);
            }
            SetEnableIndex(pOnChooseTactic);

            SetChooseIndex(pOnChooseTactic);
        }
        else
        {
            recommendTactic = pHorseData.SetOnChooseBestTactic;
            // An incoming SPECIAL is replaced with SECOND, so the popup opens on a slot the arrows
            // can reach.
            if (tactic != GetTacticKind(TACTIC_KIND.SPECIAL))
            {
                SetEnableIndex(tactic);

                SetChooseIndex(tactic);
            }
            else
            {
                SetEnableIndex(GetTacticKind(TACTIC_KIND.SECOND));

                SetChooseIndex(GetTacticKind(TACTIC_KIND.SECOND));

                tactic = GetTacticKind(TACTIC_KIND.SECOND);
            }
            SetBestTacticsOnBelt();
        }

    }

    private void OnLeftButtonPress()
    {
        // The arrows clamp the choice to 0..FOURTH without wrapping.
        if (tactic > 0)
        {
            tactic--;
            SetChooseIndex(tactic);
        }

        Debug.Log("Check tatic left: " + tactic);
    }

    private void OnRightButtonPress()
    {
        if (tactic < (int)TACTIC_KIND.FOURTH)
        {
            tactic++;
            SetChooseIndex(tactic);
        }

        Debug.Log("Check tatic right: " + tactic);
    }

    /// <summary>
    /// pIndex must be valid in all three lists. Exactly one choose marker and one icon end up
    /// active.
    /// </summary>
    private void SetChooseIndex(int pIndex)
    {
        for (int i = 0; i < listTacticChoose.Count; i++)
        {
            listTacticChoose[i].gameObject.SetActive(false);
        }
        listTacticChoose[pIndex].gameObject.SetActive(true);

        for (int i = 0; i < listTacticIconNormal.Count; i++)
        {
            listTacticIconNormal[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < listTacticIconRecommend.Count; i++)
        {
            listTacticIconRecommend[i].gameObject.SetActive(false);
        }

        if (isShowAllFavouriteTactic == false)
        {
            if (SetBestTacticsOnChoose(pIndex))
            {
                listTacticIconRecommend[pIndex].gameObject.SetActive(true);
            }
            else
            {
                listTacticIconNormal[pIndex].gameObject.SetActive(true);
            }
        }
        else
        {
            listTacticIconRecommend[pIndex].gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Maps the code as follows: 1–2 to FIRST, 3 to SECOND, 4–5 to SECOND and THIRD, 6 to THIRD,
    /// 7–8 to FOURTH. Any other code marks nothing. Example: code 5 with pIndex 2 returns true.
    /// </summary>
    private bool SetBestTacticsOnChoose(int pIndex)
    {
        bool trueResult = false;
        switch (bestTactic)
        {
            case 1:
            case 2:
                if (pIndex == (int)TACTIC_KIND.FIRST)
                {
                    trueResult = true;
                }
                break;
            case 3:
                if (pIndex == (int)TACTIC_KIND.SECOND)
                {
                    trueResult = true;
                }
                break;
            case 4:
            case 5:
                if (pIndex == (int)TACTIC_KIND.SECOND || pIndex == (int)TACTIC_KIND.THIRD)
                {
                    trueResult = true;
                }
                break;
            case 6:
                if (pIndex == (int)TACTIC_KIND.THIRD)
                {
                    trueResult = true;
                }
                break;
            case 7:
            case 8:
                if (pIndex == (int)TACTIC_KIND.FOURTH)
                {
                    trueResult = true;
                }
                break;
        }
        return trueResult;
    }

    /// <summary>
    /// Uses the same mapping to light gold belts. It first clears belts 0–3, so the list needs at
    /// least four entries.
    /// </summary>
    private void SetBestTacticsOnBelt()
    {
        for (int i = 0; i < 4; i++)
        {
            listGoldIconTactics[i].gameObject.SetActive(false);
        }
        switch (bestTactic)
        {
            case 1:
            case 2:
                listGoldIconTactics[(int)TACTIC_KIND.FIRST].gameObject.SetActive(true);
                break;
            case 3:
                listGoldIconTactics[(int)TACTIC_KIND.SECOND].gameObject.SetActive(true);
                break;
            case 4:
            case 5:
                listGoldIconTactics[(int)TACTIC_KIND.SECOND].gameObject.SetActive(true);
                listGoldIconTactics[(int)TACTIC_KIND.THIRD].gameObject.SetActive(true);
                break;
            case 6:
                listGoldIconTactics[(int)TACTIC_KIND.THIRD].gameObject.SetActive(true);
                break;
            case 7:
            case 8:
                listGoldIconTactics[(int)TACTIC_KIND.FOURTH].gameObject.SetActive(true);
                break;
        }
    }
    /// <summary>
    /// Marks the starting tactic. The arrows move only the choose marker, not this one.
    /// </summary>
    private void SetEnableIndex(int pIndex)
    {
        for (int i = 0; i < listTacticEnable.Count; i++)
        {
            listTacticEnable[i].gameObject.SetActive(false);
        }
        listTacticEnable[pIndex].gameObject.SetActive(true);
    }

    private void OnBackgroundButtonPress()
    {
        // The tactic is sent to the parent before the popup hides. The tweens are reversed and
        // reset so the next opening plays from the start.
        if (gameObject.activeSelf == true)
        {
            FinishChooseTactic();
            GetComponent<TweenScale>().PlayReverse();
            GetComponent<TweenScale>().ResetToBeginning();
            backgroundBtn.GetComponent<TweenAlpha>().PlayReverse();
            backgroundBtn.GetComponent<TweenAlpha>().ResetToBeginning();
            gameObject.SetActive(false);
            // The parent's select icon is shown again only while the tutorial is before
            // RunFiveRace.
            if (TutorialControl.currentState < TutorialControl.TutorialState.RunFiveRace)
            {
                parentObj.ShowSelectIcon(true);
            }
        }
    }

    private void FinishChooseTactic()
    {
        parentObj.ReceiveTactic(tactic);
    }

}
