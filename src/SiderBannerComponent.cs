/*
 * An event banner slider. CreateBanner builds an NGUI scroll view with wrap content and left and
 * right arrow buttons, then fills it with the image items that belong to one banner entity. After
 * that, Update advances one cell every interval seconds. _DoSlideBanner animates each move over
 * half a second, either from the timer or from an arrow press. Dragging pauses the auto-advance
 * until the scroll view stops moving. Nothing moves until CreateBanner has set data.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SiderBannerComponent : MonoBehaviour
{

    /// <summary>
    /// This is not const because CreateBanner overwrites it with the banner's interval.
    /// </summary>
    private float TIME_AUTO_SLIDER = 3f;
    private const float TIME_DO_SLIDER = 0.5f;
    private const int TEXTURE_WITH = 26;
    private const int TEXTURE_HIEGT = 56;
    private const float SPACE = 5f;

    /// <summary>
    /// The index of the banner currently shown by the auto-advance.
    /// </summary>
    private int currentindex;
    private float countDown = 0;
    private bool isSwipe = false;
    private int cellWith;
    private EventImageItemEntity data;

    // Update is called once per frame
    void Update()
    {
        // The auto-advance is paused while the user is dragging, or before CreateBanner has run.
        if (!isSwipe && data != null)
        {
            countDown += Time.deltaTime;
            if (countDown >= TIME_AUTO_SLIDER)
            {
                countDown = 0;
                currentindex++;
                var items = gameObject.GetComponentsInChildren<EventBannerComponent>();
                // With 3 banners, the index goes 1, 2, then 3, which resets it to -1 without
                // sliding. The next interval brings it to 0 and slides again, so one interval is
                // skipped at each wrap.
                if (currentindex < items.Length)
                {
                    StartCoroutine(_DoSlideBanner());
                }
                else
                    currentindex = -1;
            }
        }
    }

    IEnumerator _DoSlideBanner(int direction = 0)
    {
        var uiscrollView = gameObject.GetComponentInChildren<UIScrollView>();
        float cellWidth = gameObject.GetComponentInChildren<UIWrapContent>().itemSize;

        // Arrow presses pass ±1. The timer passes 0, which uses +1 for LEFT_TO_RIGHT or
        // BOTTOM_TO_TOP and -1 for every other direction.
        if (direction == 0)
            direction = (data.Direction == SLIDER_DIRECTION.LEFT_TO_RIGHT || data.Direction == SLIDER_DIRECTION.BOTTOM_TO_TOP) ? 1 : -1;

        float countdown = TIME_DO_SLIDER;
        float total = 0;

        while (true)
        {
            countdown -= Time.deltaTime;
            float val = 0;
            // Each frame moves a share of cellWidth proportional to the frame time. Any overshoot
            // is undone by one negative step, and the loop ends once total equals cellWidth
            // exactly. With cellWidth 100 and frames of 0.12 s, steps of 24 reach 120, then -20
            // returns to 100, then it stops.
            if (total < cellWidth)
            {
                val = cellWidth * Time.deltaTime / TIME_DO_SLIDER;
                total += val;
            }
            else if (total > cellWidth)
            {
                val = cellWidth - total;
                total = cellWidth;
            }
            else
                break;

            uiscrollView.MoveRelative(data.IsSliderHorizontal ? new Vector3(direction * val, 0, 0) : new Vector3(0, direction * val, 0));
            yield return new WaitForEndOfFrame();
        }

        // Resetting here restarts the auto timer after any slide, including one from an arrow
        // press.
        countDown = 0;
    }

    public void CreateBanner(EventBannerComponent dataView, EventImageItemEntity[] listSliderBanner)
    {
        data = dataView.Entity;
        TIME_AUTO_SLIDER = data.interval;
        for (int i = 0; i < listSliderBanner.Length; i++)
        {
            var itemData = listSliderBanner[i];
            // Only items whose parent_id matches this banner's id are added.
            if (itemData.parent_id == dataView.Entity.id)
            {
                UIWrapContent wrapContent = null;
                UIScrollView scrollContent = null;
                UIPanel panel = null;

                // The first matching item builds the soft-clipped panel sized from size[0] and
                // size[1], plus the wrap content and the two arrows. Later items reuse the wrap
                // content already under dataView.
                if (dataView.transform.childCount == 0)
                {
                    GameObject go = new GameObject("ListItemSlide", typeof(UIScrollView));
                    go.transform.parent = dataView.transform;
                    scrollContent = go.GetComponent<UIScrollView>();
                    panel = go.GetComponent<UIPanel>();
                    panel.clipping = UIDrawCall.Clipping.SoftClip;
                    panel.depth = dataView.Entity.depth;
                    panel.baseClipRegion = new Vector4(0, 0, dataView.Entity.size[0], dataView.Entity.size[1]);
                    go.transform.localScale = Vector3.one;
                    go.transform.gameObject.layer = 5;
                    go.transform.localPosition = Vector3.zero;
                    scrollContent.movement = dataView.Entity.IsSliderHorizontal ? UIScrollView.Movement.Horizontal : UIScrollView.Movement.Vertical;

                    GameObject goTable = new GameObject("Table", typeof(UIWrapContent), typeof(UICenterOnChild));
                    wrapContent = goTable.GetComponent<UIWrapContent>();
                    wrapContent.transform.parent = go.transform;
                    wrapContent.transform.localScale = Vector3.one;
                    wrapContent.transform.gameObject.layer = 5;
                    wrapContent.transform.localPosition = Vector3.zero;
                    // The cell size is the width for horizontal sliders and the height otherwise.
                    // It is parsed as an integer, so a size that is not an integer string throws.
                    wrapContent.itemSize = int.Parse(dataView.Entity.size[data.IsSliderHorizontal ? 0 : 1].ToString());
                    cellWith = wrapContent.itemSize;
                    scrollContent.onStoppedMoving = OnChooseItem;
                    scrollContent.onDragging = OnDragging;

                    CreateNaviButton(scrollContent, 1);
                    CreateNaviButton(scrollContent, -1);
                }
                else
                {
                    wrapContent = dataView.transform.GetComponentInChildren<UIWrapContent>();
                }

                FENVELIX.Singleton<EventImageManager>.Instance.CreateSliderItem(wrapContent.transform, itemData);
            }
        }
    }

    void OnChooseItem()
    {
        isSwipe = false;
        countDown = 0;
    }

    void OnDragging()
    {
        isSwipe = true;
        countDown = 0;
    }

    void CreateNaviButton(UIScrollView scrollview, int direction)
    {
        UITexture texture = null;
        var go = new GameObject("ButtonNext", typeof(BoxCollider), typeof(UITexture), typeof(TweenColor), typeof(UITweener));
        texture = go.GetComponent<UITexture>();
        var btnNext = go.AddComponent<GUIButton>();
        var panel = scrollview.transform.GetComponent<UIPanel>();
        go.GetComponent<UIButton>().tweenTarget = go;
        texture.mainTexture = ResourcesManager.Load(direction > 0 ? "Images/cursor_toRight" : "Images/cursor_toLeft", true) as Texture2D;
        go.transform.parent = scrollview.transform.parent;
        go.transform.localScale = Vector3.one;
        texture.width = TEXTURE_WITH;
        texture.height = TEXTURE_HIEGT;
        texture.depth = panel.depth;

        go.GetComponent<BoxCollider>().size = new Vector3(texture.width, texture.height);

        int scale = direction > 0 ? 1 : -1;
        // The arrow sits beside the panel edge. A panel at x 0 with width 300 gives 0 + 150 + 5 +
        // 13 = 168, which puts the right arrow at 168 and the left one at -168.
        go.transform.localPosition = new Vector3(scale * (panel.transform.localPosition.x + panel.width / 2f + SPACE + texture.width / 2), 0);

        if (direction > 0)
        {
            btnNext.onClick = SwipeRight;
        }
        else
        {
            btnNext.onClick = SwipeLeft;
        }

    }

    void SwipeRight()
    {
        // The direction is fixed at +1 regardless of the banner's configured direction, and
        // SwipeLeft below uses -1.
        StartCoroutine(_DoSlideBanner(1));
    }

    void SwipeLeft()
    {
        StartCoroutine(_DoSlideBanner(-1));
    }

}
