/*
 * Shows one selectable name row. SetData stores the row's SelectName and binds the click with its
 * name and index. The click writes the name into ProfileEditFamilyName's label, shows this row's
 * tick, hides the list's scroll view, records the index and marks the entry as selected.
 */
using UnityEngine;

public class ItemSelect : MonoBehaviour {

    [SerializeField]
    private UILabel lblName;
    [SerializeField]
    private UISprite tickSprite;
    [SerializeField]
    private UIButton btnSelected;
    public static ItemSelect Instance;
    public SelectName Sname;

	// Use this for initialization
	void Start () {
        // Each row overwrites the static Instance in Start, so with several rows it refers to
        // whichever started last.
        Instance = this;
        tickSprite.gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    public UISprite getSelected
    {
        get { return tickSprite; }
    }
    public void SetData(SelectName sltName ,int index) {

        lblName.text = sltName.name;
        Sname = sltName;

        EventDelegate eventDelegate = new EventDelegate(this, "OnClickSelected");
        eventDelegate.parameters[0].value = sltName.name;
        eventDelegate.parameters[1].value = index;
        btnSelected.onClick.Clear();
        btnSelected.onClick.Add(eventDelegate);
	}

    /// <summary>
    /// Shows this row's tick but does not hide ticks on other rows.
    /// </summary>
    public void OnClickSelected(string sltName,int index) {
        ProfileEditFamilyName.Instance.getName.text = sltName;
        tickSprite.gameObject.SetActive(true);
        ProfileEditFamilyName.Instance.getSrollView.gameObject.SetActive(false);
        ProfileEditFamilyName.Instance.index = index;
        Sname.isSlect = true;
    }
}

/// <summary>
/// Holds a name and its selected flag. The flag is set to true by ItemSelect.OnClickSelected.
/// </summary>
public class SelectName {
    public string name;
    public bool isSlect;

    public SelectName() {
    }
    
    public SelectName(string name , bool isSlect) {
        this.name = name;
        this.isSlect = isSlect;
    }
}
