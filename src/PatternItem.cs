using UnityEngine;

public class PatternItem : MonoBehaviour {

	[SerializeField]
	private UITexture shirt;

	[SerializeField]
	private UIButton selectPattern;

	[SerializeField]
	private UILabel lblNamePattern;



	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Shirt items are created with isShirt true, which makes SetData pick shirt names; the last
	/// argument is the sleeve pattern used in the preview.
	/// </summary>
	public static void CreateShirt (Transform parent,int index,bool isShirt,UserStatusEntity userEntity,int hand) {
		GameObject item = (GameObject)Instantiate (ResourcesManager.Load ("Prefabs/Profile/PatternItem", true));
		item.name = "PatternItem";
		item.transform.parent = parent;
		
		item.transform.localPosition = new Vector3 (0, 0, -1);
		item.transform.localScale = Vector3.one;
		PatternItem comp = item.GetComponent<PatternItem>(  );
		comp.SetData (index,isShirt, userEntity,hand);
	}
	/// <summary>
	/// Sleeve items are created with isShirt false, so they get sleeve names; the last argument is
	/// the shirt pattern.
	/// </summary>
	public static void CreateHand (Transform parent,int index,bool isShirt,UserStatusEntity userEntity,int cloth) {
		GameObject item = (GameObject)Instantiate (ResourcesManager.Load ("Prefabs/Profile/PatternItem", true));
		item.name = "PatternItem";
		item.transform.parent = parent;

		item.transform.localPosition = new Vector3 (0, 0, -1);
		item.transform.localScale = Vector3.one;
		PatternItem comp = item.GetComponent<PatternItem>(  );
		comp.SetData (index,isShirt, userEntity,cloth);
	}

	/// <summary>
	/// index is 1-based; the label reads slot index-1, so item 1 shows name 0.
	/// </summary>
	private void SetData(int index,bool isShirt,UserStatusEntity userEnity,int coth){
		CaptureTextureJockey.Instance.GetPhoto (index, shirt, isShirt,userEnity,coth);
		// NGUI finds SelectPattern by name, so renaming that method breaks the click. Parameter
		// order must match (index, isShirt).
		EventDelegate eventSelectPattern = new EventDelegate (this, "SelectPattern");
		eventSelectPattern.parameters [0].value = index;
		eventSelectPattern.parameters [1].value = isShirt;
		
		// Clears listeners first so only one select handler stays on a reused button.
		selectPattern.onClick.Clear (  );
		selectPattern.onClick.Add (eventSelectPattern);
		if (isShirt) {
			SetNamePatternShirt (index);
		} else {
			SetNamePatternHand (index);
		}
	}	

	private void SetNamePatternShirt (int id) {
		lblNamePattern.text = TextDefine.Jockey_Shirth [id - 1];
	}
	
	private void SetNamePatternHand (int id) {
		lblNamePattern.text = TextDefine.Jockey_Hand [id - 1];
	}
	/// <summary>
	/// Index 1 is the plain choice: it stores 0 and repaints the base colour instead of applying a
	/// pattern.
	/// </summary>
	private void SelectPattern(int index,bool isShirt){
		
		if (index > 1) {
			if (isShirt) {
				ProfileManager.Instance.UpdateJockeyPattern (PanelChangeJockeyColor.Instance.Jockey, index);
				PanelChangeJockeyColor.Instance.Jockey_Pattern = index;
				PanelChangeJockeyColor.Instance.getBodyPatternName.text = TextDefine.Jockey_Shirth[index -1];
			} else {
				ProfileManager.Instance.UpdateJockeyArmPattern (PanelChangeJockeyColor.Instance.Jockey, index);
				PanelChangeJockeyColor.Instance.Jockey_Arm_Pattern = index;
				PanelChangeJockeyColor.Instance.getArmPatternName.text = TextDefine.Jockey_Hand[index -1];
			}

		} else {
			if (isShirt) {
				ProfileManager.Instance.updateBgcolor(PanelChangeJockeyColor.Instance.BgColor);
				PanelChangeJockeyColor.Instance.Jockey_Pattern = 0;
				ProfileManager.Instance.UpdateJockeyPattern (PanelChangeJockeyColor.Instance.Jockey,0);
				PanelChangeJockeyColor.Instance.getBodyPatternName.text = TextDefine.Jockey_Shirth[0];
			} else {
				ProfileManager.Instance.UpdateFcolor(PanelChangeJockeyColor.Instance.FColor);
				PanelChangeJockeyColor.Instance.Jockey_Arm_Pattern = 0;
				ProfileManager.Instance.UpdateJockeyArmPattern (PanelChangeJockeyColor.Instance.Jockey,0);
				PanelChangeJockeyColor.Instance.getArmPatternName.text = TextDefine.Jockey_Hand[0];
			}
		}
	}
}
