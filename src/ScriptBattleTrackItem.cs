/*
 * One course in the horizontally scrolling course carousel. SetData stores the course ID, the
 * sprite and name, and the turf and dirt distance lists that the preparation screen reads. Each
 * frame, the item measures its horizontal offset from the scroll panel's clip offset and tilts and
 * lowers its name label in proportion to that offset.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScriptBattleTrackItem : MonoBehaviour {
	[SerializeField]
	public FacilityEntity entity;
	[SerializeField]
	public UISprite Image;
	[SerializeField]
	public UILabel TextName;
	[SerializeField]
	public int TrackID;
	[SerializeField]
    public List<BattleTrackValueEntity> listGrass;
    [SerializeField]
    public List<BattleTrackValueEntity> listDirt;
	
    /// <summary>
    /// These values are stored as BattleTrackValueEntity.raceType and sent as the race type when a
    /// battle is created.
    /// </summary>
    public enum raceType {
        turf = 1,
        dirt = 2
    }
	
	private float gridWidth;
	private Vector3 orgTextPosition;
	
	public float Zoffset = 0.012f;
	public float Yoffset = 0.045f;
	
	private float distanceToCenter = 1f;
	
	void Awake(){
	}

	// Use this for initialization
	void Start () {
		gridWidth = GetComponentInParent<UIGrid>().cellWidth;
		orgTextPosition = TextName.transform.localPosition;
		Scale();
	}
	
	// Update is called once per frame
	void Update () {
		// Offset of the item from the clip offset, shifted by one cell. Example: with a cell width
		// of 200, a clip offset of 400 and the item at 600, the result is 0.
		distanceToCenter = GetComponent<UIDragScrollView>().scrollView.panel.clipOffset.x - transform.localPosition.x + gridWidth;
		// Rescales only within two cell widths of centre, and only when the offset modulo (cell
		// width - 0.8) is above 1.6.
		if(gridWidth * 2 >= Mathf.Abs(distanceToCenter) && Mathf.Abs(distanceToCenter) % (gridWidth - 0.8f) > 1.6f)
			Scale();
	}
	
	public void Refresh(){
		// Skips the update while the drag component has no scroll view.
		if(GetComponent<UIDragScrollView>().scrollView != null){
			distanceToCenter = GetComponent<UIDragScrollView>().scrollView.panel.clipOffset.x - transform.localPosition.x + gridWidth;
			Scale();
		}
	}
	
	public void RefreshScaling(){
		// Refresh runs one second later.
		Invoke("Refresh",1f);
	}
	
	private void Scale(){
		Vector3 eulerAngle = TextName.transform.localEulerAngles;
		// Example: with offset 100, the label is rotated 1.2 degrees about z.
		eulerAngle.z = Zoffset * distanceToCenter;
		TextName.transform.localEulerAngles = eulerAngle;
		
		Vector3 texPos = TextName.transform.localPosition;
		// Example: with offset 100, the label sits 4.5 units below its starting height.
		texPos.y = orgTextPosition.y - Yoffset * Mathf.Abs(distanceToCenter);
		TextName.transform.localPosition = texPos;
		
		TextName.enabled = false;
		TextName.enabled = true;
	}
	
	public void SetData(string key, string name ,List<BattleTrackValueEntity> Grass,List<BattleTrackValueEntity> Dirt){
		// int.Parse throws if the key is not numeric.
		TrackID = int.Parse(key);
		// When the atlas lists no sprite for the key, the "default" sprite is used.
		if(Image.atlas.GetListOfSprites(key).size == 0)
	        Image.spriteName = "default";
	    else
	        Image.spriteName = key;
		TextName.text = name;
        listGrass = Grass;
        listDirt = Dirt;
	}
}
