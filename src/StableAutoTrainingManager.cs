/*
 * Runs the auto-training popup. A lazily created singleton fills its fixed item slots with the
 * horses given to SetData, pairing each one with its training record by horse id. It slides the
 * title and items in and lets each item run its own animation. Once every item reports Finished,
 * it slides them out, invokes the stored callback and hides itself. SetData must be called before
 * StartTraining, because listHorse is read there. Update forwards every tap or click to the items.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StableAutoTrainingManager : MonoBehaviour
{
    static StableAutoTrainingManager _instance;

    [SerializeField]
    Transform titleObject;

    [SerializeField]
    UILabel lblTitle;

    [SerializeField]
    UIGrid containerObject;

    [SerializeField]
    HorseAutoTrainingItem[] trainingItems;

    List<HorseEntity> listHorse;

    AutoTrainingEnity entity;

    /// <summary>
    /// Invoked once the slide-out completes.
    /// </summary>
    System.Action callback;

    /// <summary>
    /// True from StartTraining until the slide-out completion handler runs.
    /// </summary>
    public bool isShowing = false;

    public static StableAutoTrainingManager Instance
    {
        get
        {
            // Lookup order is the cached field, then a scene object named AutoTrainingObjects,
            // then a fresh prefab instance placed under UIRoot at z -2000.
            if (_instance == null)
            {
                GameObject go = GameObject.Find("AutoTrainingObjects");
                if (go == null)
                {
                    go = Instantiate(
                        ResourcesManager.Load("Prefabs/AutoTrainingObjects", true)) as GameObject;
                    go.name = "AutoTrainingObjects";
                    go.transform.parent = UIRoot.Instance.transform;
                    go.transform.localPosition = new Vector3(0, 0, -2000);
                    go.transform.localScale = Vector3.one;

                    go.AddMissingComponent<AttachToCameraPopupComponent>();
                }

                // Stays null if the found object lacks this component.
                _instance = go.GetComponent<StableAutoTrainingManager>();
            }

            return _instance;
        }
    }

    public void SetData(List<HorseEntity> data)
    {
        listHorse = data;
    }

    List<HorseAutoTrainingItem> _items;
    public List<HorseAutoTrainingItem> Items
    {
        get
        {
            return _items;
        }
    }

    public void StartTraining(AutoTrainingEnity entity, System.Action callback)
    {
        this.entity = entity;
        this.callback = callback;
        StableManager.Instance.BlockInput(true);
        gameObject.SetActive(true);
        isShowing = true;
        _items = new List<HorseAutoTrainingItem>();
        for (int i = 0; i < trainingItems.Length; i++)
        {
            // Slots beyond the horse count are hidden and left out of _items; with 5 slots and 3
            // horses, slots 3 and 4 are hidden.
            if (i <= listHorse.Count - 1)
            {
                var horseInfo = listHorse[i];
                // Find yields null when the entity holds no record for this horse id, so the item
                // receives a null training.
                DoTrainingEntity training = entity.horses.Find(p => p.horse_id == horseInfo.horse_id);
                trainingItems[i].SetData(horseInfo, training, i);
                _items.Add(trainingItems[i]);
            }
            else
            {
                trainingItems[i].gameObject.SetActive(false);
            }
        }

        // The y is -20 only when every slot holds a horse and 70 otherwise.
        containerObject.transform.localPosition = new Vector3(0, trainingItems.Length <= _items.Count ? -20 : 70);
        containerObject.Reposition();
        // Moves each laid-out item to x -1500, keeping its grid y, so the slide-in starts
        // offscreen. The title is briefly parented beside the items so that 170 is measured in
        // their space. Reparenting keeps its world position.
        containerObject.onReposition = () =>
        {
            if (_items.Count > 0)
            {
                for (int i = 0; i < _items.Count; i++)
                {
                    _items[i].transform.localPosition =
                        new Vector3(-1500, _items[i].transform.localPosition.y);
                }
                
                titleObject.transform.parent = _items[0].transform.parent;

                titleObject.transform.localPosition =
                    new Vector3(-1500, _items[0].transform.localPosition.y + 170f);
                
                titleObject.transform.parent = containerObject.transform.parent;
            }
        };

        StartCoroutine(doAnimation(_items));
    }

    #region Animation

    IEnumerator doAnimation(List<HorseAutoTrainingItem> list)
    {
        // Waits 0.3 seconds, slides in, and polls each frame until all items are Finished.
        // TrueForAll is true for an empty list, so an empty popup slides straight out.
        yield return new WaitForSeconds(0.3f);

        SlideAnimation(true, list);

        while (!list.TrueForAll(p => p.currentState == HorseAutoTrainingItem.State.Finished))
        {
            yield return new WaitForEndOfFrame();
        }

        SlideAnimation(false, list);
    }

    /// <summary>
    /// Slide-in targets x 0 and slide-out targets x 1500, with y kept. Items start 0.2s*(i+1)
    /// apart, so the third item starts at 0.6s.
    /// </summary>
    void SlideAnimation(bool isSlideIn, List<HorseAutoTrainingItem> list)
    {
        var titleTween = TweenPosition.Begin(titleObject.gameObject, 0.2f, new Vector3(isSlideIn ? 0 : 1500, titleObject.transform.localPosition.y));
        titleTween.ignoreTimeScale = true;
        titleTween.method = isSlideIn ? UITweener.Method.EaseOut : UITweener.Method.EaseIn;
        // Begin can return a tweener already on the object, so old handlers are cleared first.
        titleTween.onFinished.Clear();
        // With no items, no position tween can carry the completion, so the title tween runs it.
        if (!isSlideIn && list.Count == 0)
        {
            titleTween.onFinished.Add(new EventDelegate(() =>
                {
                    if (callback != null)
                        callback();

                    isShowing = false;
                    gameObject.SetActive(false);
                }));
        }

        for (int i = 0; i < list.Count; i++)
        {
            // Fades in from 0 over 1 second, or out from 1 over 0.2 seconds.
            TweenAlpha ta = TweenAlpha.Begin(list[i].gameObject, isSlideIn ? 1 : 0.2f, isSlideIn ? 1 : 0);
            ta.from = isSlideIn ? 0 : 1;
            ta.method = UITweener.Method.EaseInOut;
            ta.ignoreTimeScale = true;
            ta.delay = 0.2f * (i + 1);
            Vector3 to = new Vector3(isSlideIn ? 0 : 1500, list[i].transform.localPosition.y);
            TweenPosition tp = TweenPosition.Begin(list[i].gameObject, 0.4f, to);
            tp.ignoreTimeScale = true;
            tp.method = isSlideIn ? UITweener.Method.EaseOut : UITweener.Method.EaseIn;
            tp.delay = 0.2f * (i + 1);
            tp.onFinished.Clear();
            // Only the last item, which finishes last, gets the handler. On slide-in it starts
            // every item's animation, and on slide-out it closes the popup.
            if (i == list.Count - 1)
            {
                tp.onFinished.Add(new EventDelegate(() =>
                    {
                        if (isSlideIn)
                        {
                            list.ForEach(p =>
                                {
                                    p.StartAnimation();
                                });
                        }
                        else
                        {
                            if (callback != null)
                                callback();
                            
                            isShowing = false;
                            gameObject.SetActive(false);
                        }
                    }));
            }
            tp.PlayForward();
        }
    }

    #endregion

    void Update()
    {
        // The press reaches every slot, including the hidden ones.
        if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began || 
            Input.GetMouseButtonDown(0))
        {
            foreach (var item in this.trainingItems)
            {
                item.OnPress();
            }
        }
    }
}
