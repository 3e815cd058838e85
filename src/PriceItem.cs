/*
 * Holds a price button's price label, unit label, button text texture and pay-type icon, exposing
 * each through a read-only getter so other code can fill them.
 */
using UnityEngine;

public class PriceItem : MonoBehaviour {

	[SerializeField]
	private UILabel lblPrice;

	[SerializeField]
	private UILabel lblUnit;

    [SerializeField]
    private UITexture btnTextGacha;

    [SerializeField]
    private UITexture IconPayType;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public UILabel GetPrice { get { return lblPrice; } }
    public UITexture GetBtnTextGacha { get { return btnTextGacha; } }
    public UILabel GetUnit { get { return lblUnit; } }
    public UITexture GetIconPayType { get { return IconPayType; } }
}
