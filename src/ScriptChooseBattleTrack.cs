/*
 * Runs a centred scroll list of battle track items in which the first and last children act as
 * edge spacers, so centring is steered away from them onto the nearest inner child. AddBattleTrack
 * fills the grid, and the centre-on-child callback is hooked half a second after Start. Each
 * accepted centring updates currentTarget and raises OnSelect, and readers then take the selection
 * from currentTarget or the centred object.
 */
using UnityEngine;

public class ScriptChooseBattleTrack : MonoBehaviour {

	public Transform BattleTrackItemPrefab;
	public ScriptChoosePartnerManager ChoosePartner;
	public ScriptTrackSelectorManager trackSelector;

	public UIScrollView scrollView;

    public delegate void OnSelectTarget(GameObject target);
	
	public OnSelectTarget OnSelect;

    public UIGrid Grid;

    public GameObject currentTarget;

	// Use this for initialization
	void Start () {
	
        // Takes the grid from the first child, replacing any value set in the inspector.
        Grid = transform.GetChild(0).GetComponent<UIGrid>();
        // The onCenter hook is set in LateStart, 0.5 seconds later, so centring before then does
        // not reach OnCenterChildCallback.
        Invoke("LateStart", 0.5f);
    }

    private void LateStart()
    {
        GetComponent<UIScrollView>().centerOnChild.onCenter = OnCenterChildCallback;
    }

    /// <summary>
    /// Creates the battle track. Setting up all value.
    /// </summary>
    /// <param name="key">Key.</param>
    /// <param name="name">Name.</param>
    /// <param name="listGrass">List grass.</param>
    /// <param name="listDirt">List dirt.</param>
	public void AddBattleTrack(string key, string name, System.Collections.Generic.List<BattleTrackValueEntity> listGrass, System.Collections.Generic.List<BattleTrackValueEntity> listDirt)
    {
        Transform trackItem = Instantiate(BattleTrackItemPrefab) as Transform;
		trackItem.GetComponent<ScriptBattleTrackItem>().SetData(key, name, listGrass, listDirt);
        trackItem.name = key;
        trackItem.parent = Grid.transform;
        trackItem.localScale = Vector3.one;
		// Once there are at least two items, each add centres child 1 and marks it current,
		// skipping the spacer at index 0.
		if (Grid.transform.childCount >= 2)
		{
            GetComponent<UIScrollView>().centerOnChild.CenterOn(Grid.GetChild(1)); 
			currentTarget = Grid.GetChild(1).gameObject;
    	}
    }

    //start index is zero.
    void OnCenterChildCallback(GameObject target)
    {
        
        // Ignores a centring on the child already selected, which includes the child this method
        // has just re-centred onto.
        if(currentTarget != target){
            if (target.transform.GetSiblingIndex() == 0 && Grid.transform.childCount >= 2)
            {
                GetComponent<UIScrollView>().centerOnChild.CenterOn(Grid.GetChild(1));

                target = Grid.GetChild(1).gameObject;
            }
            
            // With 5 children, a centring on index 4 moves to index 3; this step needs at least 3
            // children.
            if (target.transform.GetSiblingIndex() == target.transform.parent.childCount - 1 && Grid.transform.childCount >= 3)
            {
                GetComponent<UIScrollView>().centerOnChild.CenterOn(Grid.GetChild(target.transform.parent.childCount - 2));

                target = Grid.GetChild(target.transform.parent.childCount - 2).gameObject;
            }
        
            currentTarget = target;
		
            // OnSelect is called with no null check, so a handler must be assigned before the
            // callback is hooked.
            OnSelect(target);

        }
    }

	public ScriptBattleTrackItem GetSelectedTrackItem()
	{
		return currentTarget.GetComponent<ScriptBattleTrackItem> ();
	}

    /// <summary>
    /// Sets the value.
    /// </summary>
    /// <param name="trackType">Track type.</param>
    public void SetValue(int trackType)
    {
        // Children without a ScriptTrainingTrackItem are skipped, and each one whose TrackID
        // matches is centred in turn.
        foreach (Transform child in Grid.transform)
        {
            if (child.GetComponent<ScriptTrainingTrackItem>() != null)
            {
                if (child.GetComponent<ScriptTrainingTrackItem>().TrackID == trackType)
                {
                    GetComponent<UIScrollView>().centerOnChild.CenterOn(child);
                }
            }
        }
    }

    /// <summary>
    /// Sets the value by index.
    /// </summary>
    /// <param name="index">Index with 0 up to n.</param>
    public void SetValueByIndex(int index)
    {
        // Moves index 0 and childCount - 1 one step inward. With 5 children, 0 becomes 1 and 4
        // becomes 3, while 7 stays out of range and nothing is centred.
        if (index == 0)
        {
            index = 1;
        }
        if (index == Grid.transform.childCount - 1)
        {
            index--;
        }

        if (index > 0 && index < Grid.transform.childCount - 1)
        {
            GetComponent<UIScrollView>().centerOnChild.CenterOn(Grid.GetChild(index));
        }
    }

    /// <summary>
    /// Gets the facility type of the centered track.
    /// </summary>
    /// <returns>The selected track type.</returns>
    public int GetSelectedTrackType()
    {
		// Returns 0 with one child or none. Otherwise it reads facility_type from the centred
		// object's ScriptTrainingTrackItem entity.
		if (Grid.transform.childCount > 1) {
			int trackType = GetComponent<UIScrollView>().centerOnChild.centeredObject.GetComponent<ScriptTrainingTrackItem>().entity.facility_type;

			return trackType;
		} else {

			return 0;
		}
    }
}
