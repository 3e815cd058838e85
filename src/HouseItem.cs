/*
 * Fills one shop entry for a facility and opens its detail screen when clicked. Display chooses
 * the icon path from the facility type, monument status and actived flag. It then sets the name,
 * level, background sprite, build button, new badge, and either the build-requirement pair or a
 * description. The click handler is attached in OnEnable and removed in OnDisable on a GUIButton
 * added in Awake. OnEnable also starts _Delay, which rebuilds the icon 0.4 s later from the stored
 * data, so Display must have run before that wait ends.
 */
using UnityEngine;
using System.Collections;

public class HouseItem : MonoBehaviour
{
    readonly string[] spriteNames = new string[] {
		"btn_baseB_farm1",
		"btn_baseB_farm_off"
	};

    [SerializeField]
    UILabel lblName;
    [SerializeField]
    UILabel lblDesc;
    [SerializeField]
    UILabel lblBuildRequireTitle;
    [SerializeField]
    UILabel lblBuildRequireValue;
    [SerializeField]
    UITexture imgIcon;
    [SerializeField]
    GameObject newIcon;
    [SerializeField]
    UIButton btnBuild;
    [SerializeField]
    UISprite imgBackground;
    [SerializeField]
    GameObject facilityLevelObj;
    [SerializeField]
    UILabel facilityLevel;

    private const float HOUSE_TEXTURE_HEIGHT = 160f;

    FacilityEntity data;
    GUIButton thisButton;

    void Awake()
    {
        // Created in Awake so it already exists when OnEnable attaches the click handler.
        thisButton = gameObject.AddMissingComponent<GUIButton>();
    }

    // facilityLevelActivity: show or hide the level
    public void Display(DataRow pData,bool facilityLevelActivity)
    {
        data = (FacilityEntity)pData;
        ButtonNameCustom btnName = gameObject.AddMissingComponent<ButtonNameCustom>();
        // Names the object from a prefix plus data.id, so each entry is identified by its facility
        // id.
        btnName.SetNameWithIDItemList(TextDefine.EventItemNaming.houseItem + data.id);
        if (imgIcon != null)
        {
            // Active non-monuments load On/<type> and inactive ones Off/<type>. Monuments use the
            // Monuments subfolder with the name from monumentIconDict, choosing On or Off by
            // actived in the same way.
            string path = "Textures/Farm/House/On/" + data.facility_type;
            if (FACILITY_TYPE.IsHouseMonument(data.facility_type))
            {
                //Monument
                path = "Textures/Farm/House/On/Monuments/" + FACILITY_TYPE.monumentIconDict[data.facility_type];
                if (data.actived == false)
                {
                    //Monument Off
                    path = "Textures/Farm/House/Off/Monuments/" + FACILITY_TYPE.monumentIconDict[data.facility_type];
                }
            }
            // cac house tru monument
            else if (data.actived == false)
            {
                path = "Textures/Farm/House/Off/" + data.facility_type;
            }
            imgIcon.mainTexture = ResourcesManager.Load(path, true) as Texture;
            imgIcon.MakePixelPerfect();
        }

        //Set name
        lblName.text = data.facility_name;

        //Set level
        facilityLevel.text = string.Empty + data.facility_level;
        facilityLevelObj.SetActive(facilityLevelActivity);

        //Set desc
        //Neu can build the
        if (data.extra_info != null && data.actived == false)
        {
            lblDesc.gameObject.SetActive(false);

            lblBuildRequireTitle.gameObject.SetActive(true);
            lblBuildRequireValue.gameObject.SetActive(true);

            lblBuildRequireTitle.text = data.extra_info.title;
            lblBuildRequireValue.text = data.extra_info.value;
        }
        //Neu khong can build thi de binh thuong
        else
        {
            lblDesc.gameObject.SetActive(true);

            lblBuildRequireTitle.gameObject.SetActive(false);
            lblBuildRequireValue.gameObject.SetActive(false);

            // The text defaults to money. An inactive facility instead shows the level it needs
            // when next_level_can_build is positive (5 is formatted into
            // LABEL_FARM_BUILD_REQUIRED), the maximum text when count_built equals count_max, and
            // otherwise the locked text.
            string txt = data.money;
            if (data.actived == false)
            {
                if (data.next_level_can_build > 0)
                {
                    txt = string.Format(TextDefine.LABEL_FARM_BUILD_REQUIRED, data.next_level_can_build);
                }
                else if (data.count_built == data.count_max)
                {
                    txt = TextDefine.LABEL_FARM_BUILD_MAXIMUM;
                }
                else
                {
                    txt = TextDefine.LABEL_FARM_BUILD_LOCKED;
                }
            }
            lblDesc.text = txt;
        }

        // Runs after both branches and overrides their choice: the description is shown only when
        // IsUseMoney is true.
        lblDesc.gameObject.SetActive(data.IsUseMoney);

        //Set khung nen
        imgBackground.spriteName = data.actived ? spriteNames[0] : spriteNames[1];

        //Set is active btn build
        btnBuild.enabled = data.actived;

        //Set New Icon
        newIcon.SetActive(data.is_new);
    }

    void OnItemClick()
    {
        if (data != null)
        {
            ShopHouseDetail.selectedFaciclity = data;
            HomeGUIManager.Instance.ChangeToState(FARM_GUI_STATE.DetailShopHouse);
        }
    }

    void OnEnable()
    {
        // Adding here and removing in OnDisable keeps one subscription for each enabled period.
        thisButton.onClick += OnItemClick;
        StartCoroutine(_Delay());
    }

    void OnDisable()
    {
        thisButton.onClick -= OnItemClick;
    }

    IEnumerator _Delay()
    {
        yield return new WaitForSeconds(0.4f);
        // Clears the texture, then applies the same path rule as Display to the stored data and
        // loads the icon again.
        if (imgIcon != null)
        {
            imgIcon.mainTexture = null;
            string path = "Textures/Farm/House/On/" + data.facility_type;
            if (FACILITY_TYPE.IsHouseMonument(data.facility_type))
            {
                //Monument
                path = "Textures/Farm/House/On/Monuments/" + FACILITY_TYPE.monumentIconDict[data.facility_type];
                if (data.actived == false)
                {
                    //Monument Off
                    path = "Textures/Farm/House/Off/Monuments/" + FACILITY_TYPE.monumentIconDict[data.facility_type];
                }
            }
            // cac house tru monument
            else if (data.actived == false)
            {
                path = "Textures/Farm/House/Off/" + data.facility_type;
            }
            imgIcon.mainTexture = ResourcesManager.Load(path, true) as Texture;
            imgIcon.MakePixelPerfect();
        }
    }
}
