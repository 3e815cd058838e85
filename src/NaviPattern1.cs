/*
 * Lays out navigation bubbles in a scrollable history. Older bubbles are disabled, reparented into
 * the scroll grid and animated into a downward stack. The scroll view is offset by the height of
 * the newest bubble.
 */
using UnityEngine;

public class NaviPattern1 : NaviPatternBase {

	[SerializeField]
	private UIScrollView scrollView;

	[SerializeField]
	private Transform grid;

	private float moveTime = 0.25f;

	/// <summary>
	/// Next stacking y in the grid; it is kept between calls, so each batch continues below the
	/// last.
	/// </summary>
	private float currentY = -50;

	private float cellDistance = 50;

	private float defaultY = -170f;

	/// <summary>
	/// Hides the last navi messages.
	/// </summary>
	public override float HideLastNaviMessages()
	{
		for (int i = naviObjects.Count - 1; i >= 0; i--)
        {
			naviObjects[i].Disable();
            naviObjects[i].HideYesCenterButton();
			naviObjects[i].transform.parent = grid;
			naviObjects[i].ChangedParent();
			UIDragScrollView uiDragScrollView = naviObjects[i].GetComponent<UIDragScrollView>();
			uiDragScrollView.scrollView = scrollView;
			iTween.MoveTo(naviObjects[i].gameObject, iTween.Hash("position", new Vector3(0, currentY, 0),
            									   "time", moveTime,
           						                   "islocal", true));
			// With currentY at -50 and a bubble of local height 120, the next one goes to -220.
			currentY -= naviObjects[i].LocalHeight + cellDistance;
		}

        // Returned so callers know how long the move takes.
        return moveTime;
	}

    /// <summary>
    /// Updates the GUI.
    /// </summary>
    public override void UpdateGUI()
    {
        if (naviObjects.Count > 0)
        {
            Vector3 localPos = scrollView.transform.localPosition;
            NaviGUIBase naviBase = naviObjects[naviObjects.Count - 1];
            // A newest bubble of local height 200 puts the scroll view at -370.
            localPos.y = defaultY - naviBase.LocalHeight;
            scrollView.transform.localPosition = localPos;
            scrollView.GetComponent<UIPanel>().clipOffset = Vector2.zero; 
        }
    }

    public override void SetBlackBackground(bool blackBackground)
    {
        if(images.Length >0)
        {
            if (blackBackground == false)
            {
                // Only the first image is changed: a null texture when black is off, the
                // Images/black resource otherwise.
                images[0].mainTexture = null;
            }
            else
            {
                images[0].mainTexture = ResourcesManager.Load("Images/black", true) as Texture;
            }
        }
    }
}
