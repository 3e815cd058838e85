/*
 * Fills one list entry for a facility group and opens that group's house list when clicked. A
 * group counts as active only when it has at least one facility, and that flag enables the button
 * and chooses the normal sprite, the icon texture and a grey or white tint. Clicking stores the
 * group in the static HouseGroupPopup.selectedGroup before switching to the HouseList state, so
 * the next screen reads the selection from there.
 */
using UnityEngine;

public class HouseGroupItem : MonoBehaviour
{
    readonly string[] spriteNames = new string[] { "btn_baseB_farm2", "btn_baseB_farm2_off" };

    [SerializeField]
    GUIButton btnGroup;
    [SerializeField]
    UILabel lblName;
    [SerializeField]
    UILabel lblDesc;
    [SerializeField]
    UILabel lblNumber;

    [SerializeField]
    UISprite facilityIcon;
    [SerializeField]
    UITexture facilityIconTexture;
    [SerializeField]
    Texture[] listTextureOn;
    [SerializeField]
    Texture[] listTextureOff;

    FacilityGroupEntity data;

    public void Display(DataRow pData)
    {
        this.data = (FacilityGroupEntity)pData;
        bool activeButton = data.facilities != null && data.facilities.Count > 0;

        btnGroup.SetEnable(activeButton);
        btnGroup.onClick = OnItemClick;

        GetComponent<UIButton>().normalSprite = activeButton ? spriteNames[0] : spriteNames[1];

        lblName.text = data.group_name;

        lblDesc.text = data.description;

        // A zero count hides the label, but its text is still set below.
        if (data.actived_number == 0)
        {
            lblNumber.gameObject.SetActive(false);
        }
        else
        {
            lblNumber.gameObject.SetActive(true);
        }
        lblNumber.text = string.Empty + data.actived_number;

        if (!activeButton)
        {
            // group_id is 1-based: group 1 uses element 0, so each texture array needs at least as
            // many entries as the largest group_id.
            facilityIconTexture.mainTexture = listTextureOff[data.group_id - 1];
            facilityIconTexture.color = new Color(144f / 255f, 144f / 255f, 144f / 255f, 1f);
        }
        else
        {
            facilityIconTexture.mainTexture = listTextureOn[data.group_id - 1];
            facilityIconTexture.color = new Color(1f, 1f, 1f, 1f);
        }

        // Groups 1 to 3 have their icon mirrored by a 180° turn about Y. Other groups are reset to
        // no turn, so an item displayed again for a different group does not keep the mirroring.
        if (data.group_id == 1 || data.group_id == 2 || data.group_id == 3)
        {
            facilityIconTexture.gameObject.transform.localEulerAngles = new Vector3(0, 180f, 0);
        }
        else
        {
            facilityIconTexture.gameObject.transform.localEulerAngles = new Vector3(0, 0, 0);
        }
        facilityIconTexture.MakePixelPerfect();
    }

    void OnItemClick()
    {
        if (data != null)
        {
            HouseGroupPopup.selectedGroup = data;
            HomeGUIManager.Instance.ChangeToState(FARM_GUI_STATE.HouseList);
        }
    }
}
