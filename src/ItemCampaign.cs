/*
 * Builds one campaign row from the shop campaign prefab, fills its two labels and appends it to
 * the UIGrid on the given panel.
 */
using UnityEngine;

public class ItemCampaign : MonoBehaviour {

    [SerializeField]
    private UILabel lblCampaignName;
    [SerializeField]
    private UILabel lblCampaignTime;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public static void CreateItemCampaign(Transform panel, CampaignShopEntity campaign)
    {
        GameObject obj = (GameObject)Instantiate(ResourcesManager.Load("Prefabs/Shop/CampaignItem", true));
        obj.transform.localPosition = new Vector3(0, 0, -1);
        ItemCampaign itemCampaign = obj.GetComponent<ItemCampaign>();
        itemCampaign.SetData(campaign);
        panel.GetComponent<UIGrid>().AddChild(obj.transform);
        // Scale is reset after the grid takes the child, so the row keeps unit scale under its new
        // parent.
        obj.transform.localScale = Vector3.one;
    }

    private void SetData(CampaignShopEntity campaign)
    {
        lblCampaignName.text = campaign.campaign_name;
        lblCampaignTime.text = campaign.description;
    }
}
