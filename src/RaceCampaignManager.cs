/*
 * Shows a pop-up list of race campaigns behind a toggle button. SetData places the button,
 * background and scroll view, then requests the campaign list and rebuilds everything in Repaint
 * when the response arrives. Repaint keeps the object only while some campaign is still running
 * and the tutorial state allows it; otherwise it destroys the whole GameObject. Clicking the
 * button flips isShowing and runs a height tween on the background, and the tween's finish
 * callback shows or hides the grid and badge to match.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using FENVELIX;
using UnityEngine;

[Resource("Prefabs/RaceCampaign/RaceCampaignPrefab", IsChildOfUIRoot = true, IsDontDestroy = false)]
public class RaceCampaignManager : Singleton<RaceCampaignManager>
{
    [SerializeField]
    private GUIButton btnClose;
    [SerializeField]
    private GUIButton mainButton;
    [SerializeField]
    private UIScrollView scrollView;
    [SerializeField]
    private UIGrid gridCampaign;
    [SerializeField]
    private BadgeNumber badgeNumber;
    [SerializeField]
    private CombinationTimer recentTimer;
    [SerializeField]
    private UISprite background;
    private TweenHeight tweenHeight;
    /// <summary>
    /// True while the list is open or opening; ViewEnable reads it to decide whether the badge is
    /// shown.
    /// </summary>
    private bool isShowing = false;

    /// <summary>
    /// Open height of the background; SetData also uses it to offset the upward layout.
    /// </summary>
    [SerializeField]
    private int girdMaxHeight = 450;
    [SerializeField]
    private int girdMinHeight = 160;
    [SerializeField]
    private float animationTime = 0.2f;

    public void SetData(Vector3 position, bool isPopupDown = true)
    {
        mainButton.transform.localPosition = position;

        background.pivot = isPopupDown ? UIWidget.Pivot.Top : UIWidget.Pivot.Bottom;
        // Pointing down, the background sits 25 units above the button; pointing up, it is offset
        // by 420 minus girdMaxHeight, which is -30 with the default 450.
        background.transform.localPosition = new Vector3(0, mainButton.transform.localPosition.y + (isPopupDown ? 25 : 420 - girdMaxHeight));
        // The scroll view starts at the button when the list opens downward, or at the top edge of
        // the upward background otherwise (button y 0 with defaults gives -30 + 450 = 420).
        scrollView.transform.localPosition = new Vector3(0, isPopupDown ? mainButton.transform.localPosition.y : background.transform.localPosition.y + girdMaxHeight);

        // The loading indicator is turned off only while this list request is issued and is
        // switched back on right after.
        HttpRequest.isShowLoading = false;
        ModuleHandler.API.Race.GetListCampaign((_, __, ___) =>
        {
            Repaint();
        });
        HttpRequest.isShowLoading = true;
    }

    /// <summary>
    /// Requires a non-empty campaign list and a tutorial state of at least 127 when cast to int.
    /// </summary>
    private bool IsActive
    {
        get
        {
            if (DataManager.listRaceCampaign == null || DataManager.listRaceCampaign.Count == 0)
                return false;
            if ((int)TutorialControl.currentState < 127)
                return false;
            return true;
        }
    }

    private void Repaint()
    {
        if (IsActive)
        {
            // Keeps campaigns whose end, timeRequestRaceCampaign plus time_to_end_dt seconds, is
            // still in the future; a campaign with 300 seconds counts until 300 seconds after that
            // request time.
            IEnumerable<float> campaigns = DataManager.listRaceCampaign
                .Where(c =>
                {
                    return DataManager.timeRequestRaceCampaign.AddSeconds(Convert.ToInt64(c.time_to_end_dt)) > DateTime.Now;
                })
                .Select(c => c.time_to_end_dt);

            if (campaigns != null)
            {
                if (campaigns.ToArray().Length > 0)
                {
                    // The soonest remaining end drives the countdown; when the countdown fires,
                    // the list is fetched again and Repaint runs afresh.
                    var recentTimeEnd = campaigns.Min();

                    // The badge shows the count only when more than one campaign is running; a
                    // single campaign passes 0.
                    badgeNumber.SetNumber(campaigns.ToArray().Length > 1 ? campaigns.ToArray().Length : 0, 999);

                    Utils.DestroyAllChilren(gridCampaign.transform);
                    // After the old children are destroyed, items are built from the whole list
                    // for every campaign with time_to_end_dt above zero, not from the filtered
                    // sequence.
                    foreach (var campaign in DataManager.listRaceCampaign)
                    {
                        if (campaign.time_to_end_dt > 0)
                        {
                            var go = Instantiate(ResourcesManager.Load("Prefabs/RaceCampaign/RaceCampaignItem", true)) as GameObject;
                            go.transform.parent = gridCampaign.transform;
                            go.transform.localScale = Vector3.one;
                            go.transform.localPosition = Vector3.zero;
                            go.name = "RaceCampaignItem_" + campaign.campaign_id;

                            var item = go.GetComponent<RaceCampaignItem>();
                            item.SetData(campaign);
                        }
                    }
                    gridCampaign.Reposition();
                    recentTimer.SetTimer(recentTimeEnd);
                    recentTimer.onTimeOut = () =>
                    {
                        ModuleHandler.API.Race.GetListCampaign((_, __, ___) =>
                        {
                            Repaint();
                        });
                    };
                    mainButton.gameObject.SetActive(true);
                    return;
                }
            }
        }
        // Reached when the manager is not active or no campaign is still running; the manager
        // removes its object instead of just hiding it.
        if (this.gameObject != null)
            DestroyImmediate(this.gameObject);
    }

    void Awake()
    {
        // Starts closed: the grid and background are hidden and the badge is shown.
        ViewEnable(isShowing);

        mainButton.onClick = OnClickMainButton;

        // Close only acts while the list is open, so it can never trigger an opening toggle.
        btnClose.onClick = () =>
        {
            if (isShowing) OnClickMainButton();
        };
    }

    void OnClickMainButton()
    {
        isShowing = !isShowing;
        // The grid and badge stay hidden during the tween; the finish callback brings back
        // whichever matches the new state.
        badgeNumber.gameObject.SetActive(false);
        gridCampaign.gameObject.SetActive(false);
        background.gameObject.SetActive(true);
        MakeAnimation();
    }

    void MakeAnimation()
    {

        // Opening tweens from girdMinHeight to girdMaxHeight over animationTime, and closing runs
        // the reverse in half that time; with the defaults that is 160→450 in 0.2 s and 450→160 in
        // 0.1 s.
        background.height = isShowing ? girdMinHeight : girdMaxHeight;
        var fromTime = isShowing ? animationTime : animationTime / 2;
        var toValue = isShowing ? girdMaxHeight : girdMinHeight;
        tweenHeight = TweenHeight.Begin(background, fromTime, toValue);
        tweenHeight.enabled = true;

        // Cleared so that only the callback added here remains on onFinished.
        tweenHeight.onFinished.Clear();
        tweenHeight.onFinished.Add(new EventDelegate(() =>
        {
            ViewEnable(isShowing);
        }));
    }

    private void ViewEnable(bool value)
    {
        gridCampaign.gameObject.SetActive(value);
        background.gameObject.SetActive(value);
        // The badge follows the isShowing field, not the parameter; every call site here passes
        // isShowing.
        badgeNumber.gameObject.SetActive(!isShowing);
    }

    public void SetEnable(bool active)
    {
        // Stays hidden whenever IsActive is false, whatever the caller requests.
        gameObject.SetActive(active && IsActive);
    }
}
