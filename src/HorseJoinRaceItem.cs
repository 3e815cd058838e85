/*
 * Creates one gate row in the race-entry list. It spawns the row prefab under a parent and shows
 * the gate number, colored by that gate and the total gate count.
 */
using UnityEngine;

/// <summary>
/// Horse Join race item.
/// </summary>
public class HorseJoinRaceItem : MonoBehaviour
{
    #region PRIVATE_MEMBER
    [SerializeField]
    private UISprite rankObj;
	[SerializeField]
	private UILabel lblPosition;
    protected bool isFromBattleView;
    #endregion

    #region PUBLIC_MEMBER
    protected int index;
    protected int countHorse;
    protected int tactic;
	#endregion

	void Display() {
		lblPosition.text = index + string.Empty;
		// The color is chosen from the gate index and the number of horses in the race.
		rankObj.color = Utils.GetColorByGate(index, countHorse);
	}

    public static void CreateJoinRaceItem(Transform parent, int ix, int full_gate, HorseEntity pData)
    {
		// The cast assumes the loaded resource is a GameObject. The row is placed at z -1 under
		// the parent.
		GameObject item = (GameObject)Instantiate(ResourcesManager.Load("Prefabs/RacesRegister/HorseJoinRaceInfo1", true));
		item.transform.parent = parent;
		item.transform.localScale = Vector3.one;
		HorseJoinRaceItem itemScript = item.GetComponent<HorseJoinRaceItem>();
		item.transform.localPosition = new Vector3 (0, 0, -1);
		itemScript.SetDataItem (ix, full_gate, pData);
    }

    private void SetDataItem(int ix, int full_gate, HorseEntity pHorseData)
    {
        countHorse = full_gate;
        index = ix;
        Display();
    }
}
