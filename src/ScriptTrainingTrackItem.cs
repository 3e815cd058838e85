/*
 * Represents one facility item in the scrolling track grid. SetDataFromEntity and SetPartner fill
 * its sprites, and SetSelected and SetUnselected toggle its highlighted look. Every frame, Update
 * measures how far the item lies from the scroll panel's clip offset and, within four cell widths,
 * tilts and lowers its positionRoot in proportion. OnClick passes the item's transform to whatever
 * OnClickItem holds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ScriptTrainingTrackItem : MonoBehaviour
{
    public FacilityEntity entity;
    public List<HorseEntity> partnerList;

    public delegate void OnClickFuncion(UnityEngine.Transform ob);
    public OnClickFuncion OnClickItem;
    public int TrackID;
    [SerializeField]
    private UISprite Image;
    [SerializeField]
    private UILabel TextName;
    [SerializeField]
    private Transform positionRoot;
    [SerializeField]
    private UISprite partnerSprite;
    [SerializeField]
    private UISprite partnerCount;
    [SerializeField]
    private GameObject traningEffectObject;
    [SerializeField]
    private UILabel lblFacilityLevel;
    [SerializeField]
    private UILabel lblFacilityEffect;
    public UISprite nameSprite;

    private float gridWidth;
    Vector3 orgTextPosition;
    public bool isSelected = false;
    float counter = 0f;

    [SerializeField]
    private float Zoffset = 0.012f;
    [SerializeField]
    private float Yoffset = 0.045f;
    public float distanceToCenter = 1f;

	// Use this for initialization
	void Start ()
    {
        // Scale and Update depend on the cell width and starting position cached here.
        gridWidth = base.transform.parent.GetComponentInParent<UIGrid>().cellWidth;
        orgTextPosition = positionRoot.localPosition;
        if (base.GetComponent<UIDragScrollView>().scrollView != null)
        {
            distanceToCenter = base .GetComponent<UIDragScrollView>().scrollView.panel.clipOffset.x - base.transform.localPosition.x + gridWidth;
            Scale();
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
        // Unlike Start and Refresh, this also subtracts the grid parent's local x plus one cell
        // width. Items more than four cell widths away keep their last tilt and height.
        distanceToCenter = base.GetComponent<UIDragScrollView>().scrollView.panel.clipOffset.x - base.transform.localPosition.x + gridWidth - (base.transform.parent.localPosition.x + gridWidth);
        if (gridWidth * 4 >= Mathf.Abs(distanceToCenter) )
        {
            Scale();
        }
    }

    public void Refresh()
    {
        if (base.GetComponent<UIDragScrollView>().scrollView != null)
        {
            distanceToCenter = base.GetComponent<UIDragScrollView>().scrollView.panel.clipOffset.x - base.transform.localPosition.x + gridWidth;
            Scale();
        }
    }

    public void RefreshScaling()
    {  
        // Invoke calls Refresh by name 0.2 seconds later, so renaming Refresh breaks this without
        // a compile error.
        Invoke("Refresh", 0.2f); 
    }

    public void OnClick()
    {
        if (OnClickItem != null)
            OnClickItem(base.transform);
    }

    /// <summary>
    /// Tilt grows with the signed distance and the drop with the absolute distance. With the
    /// default offsets, a distance of 200 gives a z angle of 2.4 degrees and lowers the root by 9
    /// from its starting y.
    /// </summary>
    void Scale()
    {
        Vector3 vec = positionRoot.localEulerAngles;
        vec.z = (Zoffset  )* distanceToCenter;
        positionRoot.localEulerAngles = vec;

        Vector3 localPos = positionRoot.localPosition;
        localPos.y = orgTextPosition.y - (Yoffset ) * Mathf.Abs(distanceToCenter);
        positionRoot.localPosition = localPos;
    }

    /// <summary>
    /// TrackID is the facility type, which also names the item sprite and, appended to the item
    /// naming prefix, the ButtonNameCustom id.
    /// </summary>
    public void SetDataFromEntity(FacilityEntity data)
    {
        entity = data;
        TrackID = entity.facility_type;

        ButtonNameCustom buttonNameCustom = NGUITools.AddMissingComponent<ButtonNameCustom>(base.gameObject);
        buttonNameCustom.SetNameWithIDItemList(TextDefine.EventItemNaming.trainingItem + TrackID);

        nameSprite.spriteName = entity.NameSpriteName;
        nameSprite.MakePixelPerfect();
        Image.spriteName = data.facility_type.ToString();
    }

    /// <summary>
    /// The count sprite name ends in the list size, e.g. three partners give "num_Pink_L_3". An
    /// empty or null list clears the existing list in place and hides the partner sprite.
    /// </summary>
    public void SetPartner(IList list)
    {
        if (list != null && list.Count > 0)
        {
            partnerSprite.gameObject.SetActive(true);
            partnerCount.spriteName = "num_Pink_L_" + list.Count;
            partnerCount.MakePixelPerfect();
            partnerList = Utils.GetList<HorseEntity>(list);
        }
        else
        {
            if (partnerList != null)
                partnerList.Clear();
            partnerSprite.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Keeps the image's current alpha while swapping its tint to white, enlarges the image and the
    /// count's grandparent to 1.3, raises the depth to 5 and lifts the item to y 30. SetUnselected
    /// reverses each of these.
    /// </summary>
    public void SetSelected()
    {
        float a = Image.color.a;
        nameSprite.gameObject.SetActive(true);
        TextName.gameObject.SetActive(false);
        Color ColorSelect = Color.white;
        ColorSelect.a = a;
        Image.color = ColorSelect;
        isSelected = true;
        partnerCount.transform.parent.parent.localScale = new Vector3(1.3f, 1.3f, 1.0f);
        Image.transform.localScale = new Vector3(1.3f, 1.3f, 1.0f);
        Image.depth = 5;
        Vector3 pos = base.transform.localPosition;
        pos.y = 30f;
        base.transform.localPosition = pos;
    }

    public void SetUnselected()
    {
        isSelected = false;

        float a = Image.color.a;
        Color ColorSelect = new Color(0.7f, 0.7f, 0.7f);
        Image.depth = 2;
        ColorSelect.a = a;
        Image.color = ColorSelect;

        partnerCount.transform.parent.parent.localScale = Vector3.one;
        Image.transform.localScale = Vector3.one;

        Vector3 pos = base.transform.localPosition;
        pos.y = 0f;
        base.transform.localPosition = pos;
    }
    /// <summary>
    /// The effect badge shows only for a level above 0 and a non-zero effect; a positive effect of
    /// 5 reads "+5%".
    /// </summary>
    public void SetEffectValue(int facility_level, int facility_effect)
    {
        traningEffectObject.gameObject.SetActive((facility_level > 0 && facility_effect != 0));
        lblFacilityLevel.text = facility_level.ToString();
        lblFacilityEffect.text = string.Format("{0}{1}%", (facility_effect > 0 ? "+" : "-"), facility_effect.ToString());
    }
}
