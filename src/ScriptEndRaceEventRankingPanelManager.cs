using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Event point and ranking panel; the point counter runs first, then the rank counter, and each tap
/// skips the running stage or closes the panel.
/// </summary>
public class ScriptEndRaceEventRankingPanelManager : MonoBehaviour
{
    private static ScriptEndRaceEventRankingPanelManager instance;

    [SerializeField] private UILabel lblEventTitle;
    [SerializeField] private UILabel lblEventPoint;
    [SerializeField] private UILabel lblEventRanking;
    [SerializeField] private UITexture texEventBanner;
    [SerializeField] private Transform iconArrow;
    [SerializeField] private GameObject upEffect;
    [SerializeField] private GameObject upAnimation;

    private List<bool> punchingList;      //bool to make sure the Punch Function is only Called once at a time to avoid weird looking scaling issue    

    public bool IsPunching
    {
        get
        {
            if (punchingList == null || punchingList.Count == 0)
            {
                return false;
            }

            return punchingList.Contains(true);
        }
    }

    private bool isPointAnimationRunning;
    private bool isRankAnimationRunning;

    private EventRankingEntity eventRank;

    /// <summary>
    /// Lazily instantiates the panel prefab under the UI root on first access.
    /// </summary>
    public static ScriptEndRaceEventRankingPanelManager Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = Instantiate(ResourcesManager.Load("Prefabs/EndRaceEventRankingPanelManager", true)) as GameObject;
                go.transform.parent = UIRoot.Instance.transform;
                go.transform.localScale = new Vector3(1f, 1f, 1f);
                go.transform.localPosition = Vector3.zero;
                instance = go.GetComponent<ScriptEndRaceEventRankingPanelManager>();
            }

            return instance;
        }
    }

    /// <summary>
    /// Tap order: skip the point count (which still starts the rank count), then skip the rank
    /// count, then close.
    /// </summary>
    private void Update()
    {
        if (Input.GetMouseButtonUp(0))
        {
            if (this.isPointAnimationRunning)
            {                
                SoundList.playSe(SoundList.Se.GOTCHA_STEP_UP2, false);
                this.isPointAnimationRunning = false;

                //sets Score Label to its new value
                lblEventPoint.text = eventRank.poin_new.ToString();
                //Skips to the Punch Animation of The Score
                Punch2dGameObject(lblEventPoint.gameObject);
                //Plays Rank Animation
                StartCoroutine(AnimationRank());

            }
            else if (this.isRankAnimationRunning)
            {
                SoundList.playSe(SoundList.Se.GOTCHA_STEP_UP2, false);
                this.isRankAnimationRunning = false;

                //sets Rank Label to its new value
                lblEventRanking.text = eventRank.rank_new.ToString();
                //Skips to the Punch Animation of The Rank
                Punch2dGameObject(lblEventRanking.gameObject);
            }
            else
            {
                SoundList.playSe(SoundList.Se.GOTCHA_STEP_UP2, false);
                //Destroy this Panel once no Animation is running
                if (IsPunching)
                { // stop all coroutine because the animation takes a while to finish playing, so if the user want to skip it will need to stop all animation including the Punch Animation
                    StopAllCoroutines();
                    punchingList.Clear();
                    lblEventRanking.transform.localScale = Vector3.one;
                    lblEventPoint.transform.localScale = Vector3.one;
                }

                Destroy(gameObject); //destroy the panel
            }
        }
    }

    private void initPanel()
    {
        if (texEventBanner != null)
        {
            texEventBanner.MakePixelPerfect();
        }
    }

    /// <summary>
    /// Must be called before the first tap, since the tap handler and the punch coroutine depend on
    /// the fields set here.
    /// </summary>
    public void SetEventInfo(EventRankingEntity eventRank)
    {
        this.eventRank = eventRank;

        lblEventTitle.text = eventRank.ranking_effect_title;

        if (!string.IsNullOrEmpty(eventRank.banner_img))
        {
            ModuleHandler.CacheImage.Load(this.texEventBanner, eventRank.banner_img, 240.0f, true);
        }

        // A fresh list per call; each punch appends its own flag by index.
        punchingList = new List<bool>();
        this.lblEventRanking.text = eventRank.rank_old.ToString();
        this.iconArrow.gameObject.SetActive(false);
        this.upEffect.SetActive(false);
        this.upAnimation.SetActive(false);
        StartCoroutine(AnimationPoint());
    }

    /// <summary>
    /// A Coroutine function to Animate the Rank Label from the old rank to the new Rank
    /// </summary>
    /// <returns>None</returns>
    private IEnumerator AnimationRank()
    {
        this.isRankAnimationRunning = true;
        yield return 0;

        // the ranking has improved
        if (eventRank.rank_old > 0 && eventRank.rank_old > eventRank.rank_new)
       {
            this.lblEventRanking.text = eventRank.rank_old.ToString();
            this.iconArrow.gameObject.SetActive(true);
            this.upEffect.SetActive(true);
            this.upAnimation.SetActive(true);
            int i = eventRank.rank_old;
            while (i != eventRank.rank_new)
            {
                // Moves about 1/20 of the remaining gap each frame, at least 1, e.g. 200 to 100
                // steps by 5 first.
                int step_rank = (i - eventRank.rank_new) / 20;
               if (step_rank <= 1)
               {
                   step_rank = 1;
               }
                i = Mathf.Clamp(i - step_rank, eventRank.rank_new, eventRank.rank_old);

                // Cleared by a tap, which ends the loop after the label has already been set to
                // the final rank.
                if (this.isRankAnimationRunning)
                {
                    this.lblEventRanking.text = i.ToString();
                    if (i == eventRank.rank_new)
                    {
                        this.isRankAnimationRunning = false;
                        //Punch animation 
                        Punch2dGameObject(this.lblEventRanking.gameObject);

                    }

                    yield return new WaitForEndOfFrame();
                }
                else
                {
                    break;
                }
            }
        }
       else if (eventRank.rank_old == 0)
       {
            // the first time has no previous rank data
            this.lblEventRanking.text = eventRank.rank_new.ToString();
            this.isRankAnimationRunning = false;
        }
       else
       {
            //just show the previous rank
           this.lblEventRanking.text = eventRank.rank_old.ToString();
           this.iconArrow.gameObject.SetActive(false);
           this.upEffect.SetActive(false);
           this.upAnimation.SetActive(false);
           this.isRankAnimationRunning = false;
       }

    }


    /// <summary>
    /// A Coroutine function to Animate the Point Label of the player to a new Score
    /// </summary>
    /// <returns>None</returns>
    private IEnumerator AnimationPoint()
    {
        this.isPointAnimationRunning = true;
       
        yield return 0;

        int i = eventRank.point_old;
        // The step is clamped to poin_new, so i reaches it and the running flag ends the loop.
        // Points are expected not to decrease: if point_old is above poin_new the loop never runs
        // and nothing follows.
        while (i <= eventRank.poin_new)
        {
            // Same easing as the rank: 1/20 of what is left, at least 1, e.g. 0 to 1000 adds 50
            // first.
            int step_point = (eventRank.poin_new - i) / 20;
           if (step_point <= 1)
           {
               step_point = 1;
           }
            i = Mathf.Clamp(i + step_point, eventRank.point_old, eventRank.poin_new);

            if (this.isPointAnimationRunning)
            {
                this.lblEventPoint.text = i.ToString();

                if (i == eventRank.poin_new)
                {
                    this.isPointAnimationRunning = false;
                    //Punch animation 
                    Punch2dGameObject(this.lblEventPoint.gameObject);
                    // The rank animation starts only once the point count reaches its end or is
                    // skipped.
                    StartCoroutine(AnimationRank());
                }

                yield return new WaitForEndOfFrame();
            }
            else
            {
                break;
            }
        }
    }

    /// <summary>
    /// Called to Play Punch Animation with given gameObject as the Animating Object
    /// </summary>
    /// <param name="target">the gameObject to diplay punch animation</param>
    private void Punch2dGameObject(GameObject target)
    {
        this.StartCoroutine(_Punch2dGameObject(target));
    }

    /// <summary>
    /// Coroutine Called to animate the given gameObject to punch animation
    /// </summary>
    /// <param name="target">the gameObject to diplay punch animation</param>
    /// <returns>None</returns>
    private IEnumerator _Punch2dGameObject(GameObject target)
    {
        // The flag index is taken before adding, so each punch clears only its own entry; the list
        // is only cleared on close.
        int PunchingFlagIndex = punchingList.Count;
        punchingList.Add(true);
        yield return null;
        // Scales to 2x in 0.125s, holds until 0.25s, eases back over 0.25s, and the flag drops
        // 0.5s later.
        TweenScale.Begin(target, 0.125f, new Vector3(2f, 2f, 1f));
        yield return new WaitForSeconds(0.25f);
        TweenScale.Begin(target, 0.25f, Vector3.one);

        yield return new WaitForSeconds(0.5f);
        punchingList[PunchingFlagIndex] = false;
    }
}
