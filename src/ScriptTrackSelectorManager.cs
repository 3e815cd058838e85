/*
 * Hides the scroll list's sprite while its scroll view is dragged and restores it to originalAlpla
 * when movement stops. AddBattleTrackItem passes items straight to the list.
 */
using UnityEngine;

public class ScriptTrackSelectorManager : MonoBehaviour {

    public ScriptScrollableListManager scrollList;

    private UIScrollView dragScrollView;

    /// <summary>
    /// Limited to 0 to 1 in the inspector; this is the alpha restored after each drag.
    /// </summary>
    [Range(0, 1)]
    public float originalAlpla = 1;

	void Awake () {
	}

    // Use this for initialization
    void Start () {
        // Reads the scroll view from the list's UIDragScrollView in Start, so the drag handlers
        // exist only after Start.
        dragScrollView = scrollList.GetComponent<UIDragScrollView>().scrollView;

        dragScrollView.onDragStarted += OnDragStarted;
        dragScrollView.onStoppedMoving += OnDragStopped;
	}

    void OnDragStarted()
    {
        Debug.Log("strted");
        scrollList.GetComponent<UISprite>().alpha = 0;
    }

    void OnDragStopped()
    {
        scrollList.GetComponent<UISprite>().alpha = originalAlpla;
    }

    /// <summary>
    /// Adds the battle track item.
    /// </summary>
    /// <param name="value">Value.</param>
    /// <param name="spriteName">Sprite name.</param>
    public void AddBattleTrackItem(BattleTrackValueEntity value, string spriteName)
    {
        scrollList.AddTrackListItem(value, spriteName);
    }

}
