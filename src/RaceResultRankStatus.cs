/*
 * Shows the rank result after an official race and animates the gains. ShowBonusOfficialRace
 * stores the entity, rebuilds the hidden prize list and shows pre-race values by subtracting the
 * bonuses. PlayAnim then counts medals, wins and order number to their new values one after
 * another, fades in the prizes, and finally enables OK. OK hides the panel and either opens
 * RankUpPopup, handing it ShowRankUpAnimation, or runs the caller's callback. PlayAnim relies on
 * the data set by ShowBonusOfficialRace.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RaceResultRankStatus : MonoBehaviour
{
    /// <summary>
    /// ScaleDuration is the length of each label pop tween; BreakTime is the pause around counting
    /// and the length of each prize fade.
    /// </summary>
    private const float             ScaleDuration   = 0.1f;
    private const float             BreakTime       = 0.25f;
    [SerializeField] private UILabel medalReward;
    [SerializeField] private UILabel winReward;
    [SerializeField] private RankingStatus rankStatus;
    [SerializeField] private GUIButton okBtn;
    [SerializeField] private RankUpPopup  rankUpPopup;
    [SerializeField] private GameObject rankUpAnimationPrefabs;
    [SerializeField] private GameObject rankRaceReward;
    [SerializeField] private UIScrollView rankRaceRewardScrollView;
    [SerializeField] private UIGrid rankRaceRewardGrid;
    readonly Vector3 ScaleAnimVal = new Vector3(1.2f, 1.2f, 1f);

    [SerializeField] private UIWidget rankRaceRewardTitle;

    /// <summary>
    /// Widgets revealed in order by ShowPrize: the title first, then each prize row.
    /// </summary>
    private List<UIWidget> rankRaceRewardList = new List<UIWidget>();

    private RankingStatusEntity data;
    System.Action OnHidePopUp;
    /// <summary>
    /// Index of the next widget to fade in; reset by each ShowBonusOfficialRace.
    /// </summary>
    int prizeIndex = 0;

    private bool isMedalAnimationRunning = false;
    private bool isWinAnimationRunning = false;
    private bool isOrderAnimationRunning = false;
    // Use this for initialization
    void Start()
    {
        okBtn.onClick = OnClickOK;
    }
    /// <summary>
    /// Hiển thị đích battle race
    /// </summary>
    public void ShowBonusOfficialRace(RankingStatusEntity _data, System.Action _onHidePopUp)
    {
        // Old prize rows are destroyed and the list is rebuilt with the title at index 0, hidden
        // at alpha 0 until ShowPrize fades it in.
        rankRaceRewardScrollView.ResetPosition();
        rankRaceRewardList.Clear();
        Utils.DestroyAllChilren(rankRaceRewardGrid.transform);
        rankRaceRewardList.Add(rankRaceRewardTitle);
        rankRaceRewardTitle.alpha = 0;
        prizeIndex = 0;
        data = _data;
        // A zero win bonus becomes 1 when the player's horse has goal_rank 1, so the win counter
        // still animates; any other goal_rank keeps 0.
        if (data.win_bonus == 0)
            data.win_bonus = GameModel.Instance.horsePlayer.goal_rank == 1? 1 : 0;
        OnHidePopUp = _onHidePopUp;
        medalReward.text = data.medal_bonus.ToString();
        winReward.text = data.win_bonus.ToString();
        OnHidePopUp = _onHidePopUp;
        // Shows values from before the race so PlayAnim can count to the current ones: with medal
        // 40 and medal_bonus 5 the panel starts at 35, and with order_number 5 and change 2 it
        // starts at 7.
        rankStatus.ShowData(data.rank, data.level, data.order_number + data.change, data.change, data.medal - data.medal_bonus, data.need_medal, data.win_in_rank - data.win_bonus, data.need_win, data.is_levelup_max);
        // A null prize list leaves only the title to reveal.
        if (data.prize_race_rank != null)
        {
            foreach (var prize in data.prize_race_rank)
            {
                var child = NGUITools.AddChild(rankRaceRewardGrid.gameObject, rankRaceReward).GetComponent<RankUpRewardItem>();
                child.transform.localPosition = Vector3.zero;
                child.transform.localScale = Vector3.one;
                child.transform.localRotation = Quaternion.identity;
                child.Initialize(prize);
                var widget = child.GetComponent<UIWidget>();
                widget.alpha = 0;
                rankRaceRewardList.Add(widget);
            }
        }
        // Repositioning and resetting the scroll view after adding rows lays out the new children
        // from the top.
        rankRaceRewardGrid.Reposition();
        rankRaceRewardScrollView.ResetPosition();
    }

    /// <summary>
    /// Hiển thị phần thưởng của race
    /// </summary>
    void ShowPrize(System.Action onDone)
    {
        // Fades one widget per call over BreakTime and chains the next call from that tween's
        // finish, so widgets appear one after another; the index advances before the callback
        // fires. Once the list is exhausted, onDone runs.
        if (prizeIndex < rankRaceRewardList.Count)
        {
            TweenAlpha.Begin(rankRaceRewardList[prizeIndex].gameObject, BreakTime, 1f).SetOnFinished(() =>
            {
                ShowPrize(onDone);
            });
            prizeIndex++;
        }
        else
        {
            onDone();
        }
    }

    /// <summary>
    /// Hiển thị animation
    /// </summary>
    public void PlayAnim()
    {
        // Each counter starts only from the previous one's completion callback: medals, then wins,
        // then order, then prizes, then OK. Remaining-need labels update unless the level is
        // maxed. The order animation gets -change, so its start matches the order_number + change
        // shown earlier.
        StartCoroutine(AnimationUILabel(isMedalAnimationRunning, data.medal_bonus, data.medal, rankStatus.GetMedalLabel(), () =>
        {
            if (!data.is_levelup_max)
            {
                rankStatus.UpdateMedalRemain(data.medal, data.need_medal);
            }
            StartCoroutine(AnimationUILabel(isWinAnimationRunning, data.win_bonus, data.win_in_rank, rankStatus.GetWinLabel(), () =>
            {
                if (!data.is_levelup_max)
                {
                    rankStatus.UpdateWinRemain(data.win_in_rank, data.need_win);
                }
                StartCoroutine(AnimationCommonNumber(isOrderAnimationRunning, -data.change, data.order_number, rankStatus.GetOrderLabel(), () =>
                {
                    ShowPrize(() =>
                    {
                        okBtn.gameObject.SetActive(true);
                    });
                }));
            }));
        }));
    }

    public void ShowRankUpAnimation()
    {
        // Clears the stored after-race bonuses and prizes on DataManager.RankAfterRace, then
        // spawns the rank-up animation with the current and next rank and level.
        DataManager.RankAfterRace.medal_bonus = 0;
        DataManager.RankAfterRace.win_bonus = 0;
        DataManager.RankAfterRace.prize_race_rank = null;
        GameObject animObj = Instantiate(rankUpAnimationPrefabs) as GameObject;
        animObj.GetComponent<RankUpAnimation>().Initialize(data.rank, data.level, data.next_rank, data.next_level);
    }

    IEnumerator AnimationUILabel(bool animationFlag, int change_val, int new_val, UILabel labelAnim, System.Action OnComplete = null)
    {
        // The start value is new minus change, e.g. new 40 and change 5 start at 35. A change of 0
        // writes the final value and completes at once.
        int old_val = new_val - change_val;
        if (change_val != 0)
        {
            animationFlag = true;
            bool isScaling = true;
            // Pops the label up, waits frame by frame until that tween finishes, then pauses for
            // BreakTime.
            TweenScale.Begin(labelAnim.gameObject, ScaleDuration, ScaleAnimVal).SetOnFinished(() =>
            {
                isScaling = false;
            });
            while (isScaling)
            {
                yield return new WaitForEndOfFrame();
            }
            yield return new WaitForSeconds(BreakTime);
            labelAnim.text = old_val.ToString();
            float floatOldVal = old_val;
            while (floatOldVal != new_val)
            {
                // Each step covers a twentieth of the remaining gap, but at least 1. From 35
                // towards 40 the gap of -5 gives -0.25, raised to -1, so 35 becomes 36; larger
                // gaps close faster.
                float step_val = (floatOldVal - new_val) / 20;
                if (Mathf.Abs(step_val) <= 1) step_val = Mathf.Sign(step_val);
                // The clamp range spans the old and new values in either order, so the value can
                // count up or down.
                floatOldVal = Mathf.Clamp(floatOldVal - step_val, Mathf.Min(new_val, old_val), Mathf.Max(new_val, old_val));
                if (animationFlag)
                {
                    labelAnim.text = Mathf.RoundToInt(floatOldVal).ToString();
                    // On reaching the target it pauses for BreakTime, then shrinks the label back;
                    // OnComplete fires from that tween's finish.
                    if (floatOldVal == new_val)
                    {
                        yield return new WaitForSeconds(BreakTime);
                        TweenScale.Begin(labelAnim.gameObject, ScaleDuration, Vector3.one).SetOnFinished(() =>
                        {
                            animationFlag = false;
                            if (OnComplete != null)
                                OnComplete();
                        });
                    }
                    // The count advances at most one step per frame.
                    yield return null;
                    yield return new WaitForEndOfFrame();
                }
                else
                {
                    break;
                }
            }
        }
        else
        {
            labelAnim.text = new_val.ToString();
            animationFlag = false;
            if (OnComplete != null)
                OnComplete();
        }
    }

    IEnumerator AnimationCommonNumber(bool animationFlag, int change_val, int new_val, CommonNumber labelAnim, System.Action OnComplete = null)
    {
        // Same counting as AnimationUILabel, drawn through CommonNumber sprites instead of label
        // text.
        int old_val = new_val - change_val;
        if (change_val != 0)
        {
            animationFlag = true;
            bool isScaling = true;
            TweenScale.Begin(labelAnim.gameObject, ScaleDuration, ScaleAnimVal).SetOnFinished(() =>
            {
                isScaling = false;
            });
            while (isScaling)
            {
                yield return new WaitForEndOfFrame();
            }
            yield return new WaitForSeconds(BreakTime);
            labelAnim.SetValueIncreasingDepth(old_val, Define.PRE_ORDER_SPRITE_NAME);
            float floatOldVal = old_val;
            while (floatOldVal != new_val)
            {
                float step_val = (floatOldVal - new_val) / 20;
                if (Mathf.Abs(step_val) <= 1) step_val = Mathf.Sign(step_val);
                floatOldVal = Mathf.Clamp(floatOldVal - step_val, Mathf.Min(new_val, old_val), Mathf.Max(new_val, old_val));
                if (animationFlag)
                {
                    labelAnim.SetValueIncreasingDepth(Mathf.RoundToInt(floatOldVal), Define.PRE_ORDER_SPRITE_NAME);
                    if (floatOldVal == new_val)
                    {
                        yield return new WaitForSeconds(BreakTime);
                        TweenScale.Begin(labelAnim.gameObject, ScaleDuration, Vector3.one).SetOnFinished(() =>
                        {
                            animationFlag = false;
                            if (OnComplete != null)
                                OnComplete();
                        });

                    }
                    yield return new WaitForEndOfFrame();
                }
                else
                {
                    break;
                }
            }
        }
        else
        {
            labelAnim.SetValueIncreasingDepth(new_val, Define.PRE_ORDER_SPRITE_NAME);
            animationFlag = false;
            if (OnComplete != null)
                OnComplete();
        }
    }

    void OnHide()
    {
        this.gameObject.SetActive(false);
        // A level-up below the maximum hands the data and the caller's callback to RankUpPopup
        // along with ShowRankUpAnimation; otherwise the callback runs directly if set.
        if (data.is_levelup && !data.is_levelup_max)
        {
            rankUpPopup.gameObject.SetActive(true);
            rankUpPopup.ShowBonusOfficialRace(data, OnHidePopUp, ShowRankUpAnimation);
        }
        else 
        {
            if (OnHidePopUp != null)
                OnHidePopUp();
        }
    }

    public void OnClickOK()
    {
        OnHide();
    }
}
