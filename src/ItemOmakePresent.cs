/*
 * Fills one bonus-present row with the item's name, amount and icon image.
 */
using UnityEngine;

public class ItemOmakePresent : MonoBehaviour {

    [SerializeField]
    private UILabel lblNameItem;

    [SerializeField]
    private UITexture iconItem;

    [SerializeField]
    private UILabel lblAmount;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void SetData(OmakeEntity omakeData)
    {
        // A positive amount gives "x" with the number in yellow NGUI markup, so 3 gives
        // "x[c][ffff00]3[-][/c]"; zero or less shows nothing.
        string textAmount = omakeData.amount > 0 ? "x[c][ffff00]" + omakeData.amount + "[-][/c]" : string.Empty;

        lblNameItem.text = omakeData.text;

        lblAmount.text = textAmount;

        ModuleHandler.CacheImage.Load(iconItem, omakeData.img_url, 100f, true);
    }
}
