/*
 * Generic description popup. On a click it reads the clicked object's T component and the
 * subclass's Description text, places the panel above the item, and animates it in with iTween by
 * scaling and fading. Subclasses override Description and can reach the clicked component through
 * GetGenericComponent. After the show animation finishes, any new touch or left click hides it
 * with the reverse animation.
 */
using UnityEngine;

public class DialogDescriptionPopup<T> : DialogDescriptionBase where T : DialogDescriptionItem
{
    private const float ANIM_TIME_SHOW = 0.3f;
    private const float ANIM_TIME_HIDE = 0.2f;
    [SerializeField]
    private UILabel skillDetailLabel;
    [SerializeField]
    private UISprite backgroundSprite;
	[SerializeField]
	private UIPanel rootPanel;
    [SerializeField]
    private GameObject eventMask;

    private T dataComponent;

    private bool isShowing;

    protected virtual string Description
    {
        get { return string.Empty; }
    }

    protected T GetGenericComponent
    {
        get { return dataComponent; }
    }

    /// <summary>
    /// Removes the collider and event trigger from the mask, so the mask itself no longer catches
    /// input.
    /// </summary>
    private void Start()
    {
        if (eventMask != null)
        {
            if (eventMask.GetComponent<BoxCollider>() != null) Destroy(eventMask.GetComponent<BoxCollider>());
            if (eventMask.GetComponent<UIEventTrigger>() != null) Destroy(eventMask.GetComponent<UIEventTrigger>());
        }
    }

    public void ShowWithAnimation(Transform clickedTransform)
    {
        dataComponent = clickedTransform.gameObject.GetComponent<T>();
        // Description is read after dataComponent is set, so an override can build its text from
        // the clicked component. A missing T or empty text hides the panel instead.
        var detail = Description;
        if (dataComponent != null && !string.IsNullOrEmpty(detail))
        {
            skillDetailLabel.text = detail;
            
            rootPanel.gameObject.SetActive(true);
            // Keeps the panel's x and z and places it 100 units times the clicked item's world y
            // scale above the item. For a scale of 0.5 that is 50 units.
            rootPanel.transform.position = new Vector3(rootPanel.transform.position.x, clickedTransform.position.y +100f *clickedTransform.lossyScale.y, rootPanel.transform.position.z);
			
			rootPanel.transform.localScale = Vector3.zero;
			eventMask.gameObject.SetActive (true);
			// Stopping running tweens first keeps a hide that is still in progress from fighting
			// this show.
			iTween.Stop(rootPanel.gameObject);
			iTween.ScaleTo(rootPanel.gameObject, iTween.Hash("scale", Vector3.one, "time", ANIM_TIME_SHOW, "easetype", iTween.EaseType.easeOutSine,
									"oncomplete", "OnShowWithAnimationComplete", "oncompletetarget", this.gameObject, "ignoretimescale", true
								));

			iTween.ValueTo(rootPanel.gameObject, iTween.Hash("from", 0, "to", 1, "time", ANIM_TIME_SHOW, "easetype", iTween.EaseType.easeOutSine, 
			                                                 "onupdate", "SetRootPanelAlpha", "onupdatetarget", this.gameObject, "ignoretimescale", true
			                               ));
        }
        else
        {
            rootPanel.gameObject.SetActive(false);
        }
    }

    public void HideWithAnimation()
    {
		iTween.Stop(rootPanel.gameObject);
		iTween.ScaleTo(rootPanel.gameObject, iTween.Hash("scale", Vector3.zero, "time", ANIM_TIME_HIDE, "easetype", iTween.EaseType.easeInSine,
									"oncomplete", "OnHideWithAnimationComplete", "oncompletetarget", this.gameObject, "ignoretimescale", true
		              ));
		
		iTween.ValueTo(rootPanel.gameObject, iTween.Hash("from", 1, "to", 0, "time", ANIM_TIME_HIDE, "easetype", iTween.EaseType.easeInSine, 
                                                           "onupdate", "SetRootPanelAlpha", "onupdatetarget", this.gameObject, "ignoretimescale", true
                           ));      
    }

    private void SetRootPanelAlpha(float value)
    {
        rootPanel.alpha = value;
    }

    /// <summary>
    /// isShowing becomes true only here, so taps during the show animation do not start a hide.
    /// </summary>
    private void OnShowWithAnimationComplete()
    {
        Debug.Log("Show dialog with animation completed.");
        isShowing = true;
    }

    private void OnHideWithAnimationComplete()
    {
        Debug.Log("Hide dialog with animation completed.");
        // The mask stays on from the start of a show until the hide animation finishes.
        eventMask.gameObject.SetActive(false);
        isShowing = false;
    }

    public override void OnTouchDown(GameObject clickedItem)
    {
        ShowWithAnimation(clickedItem.transform);
    }

    public override void OnTouchUp()
    {
        HideWithAnimation();
    }

    private void Update()
    {
        if ((Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began) || Input.GetMouseButtonDown(0))
        {
            if (isShowing)
            {
                HideWithAnimation();
            }       
        }
    }
}
