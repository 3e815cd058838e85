/*
 * Shows one jockey as a pressable card in a grid. SetData stores the jockey and its grid position,
 * fills the card through SetJockeyInfo, and tags the object with ButtonNameCustom names built from
 * the jockey id and DataManager.raceID. Pressing the card passes the stored jockey and position to
 * RaceRegisterManager's register window, unless the card is info-only. ShowMore slides two info
 * panels between a basic and an expanded layout with iTween, and isShowBasicInfo records which
 * layout is showing.
 */
using UnityEngine;

public class JockeyObjectManager : GUIButton
{
    /// <summary>
    /// When true, presses are ignored and the card only displays data.
    /// </summary>
    [SerializeField]
    private bool isOnlyShowInfo = false;

    private JockeyEntity jockeyData;

    [SerializeField]
    private UITexture jockeyIcon;
    [SerializeField]
    private UISprite recommendIcon;

    [SerializeField]
    private UILabel lblJockeyName;
    [SerializeField]
    private ComponentChangeActive alwaysRide;
    [SerializeField]
    private ComponentChangeActive rideBeforeRace;
    [SerializeField]
    private UILabel lblCompatible;
    [SerializeField]
    private UILabel lblRideCount;

    [SerializeField]
    private JockeyObjectSkillItem JockeySkill1;
    [SerializeField]
    private JockeyObjectSkillItem[] listSkill;

    [SerializeField]
    private GameObject infoObj1;
    [SerializeField]
    private GameObject infoObj2;

    [SerializeField]
    private GameObject priceObject;
    [SerializeField]
    private UILabel lblPrice;
    [SerializeField]
    private UILabel lblLoadingText;

    /// <summary>
    /// Position of this card in its grid, passed on to the register window when the card is
    /// pressed.
    /// </summary>
    private int numInGrid = 0;

    [SerializeField]
    private Texture defaultJockeyIcon;

    [SerializeField]
    UITexture iconTicketIjockey;
    [SerializeField]
    UILabel lblNumberTicket;
    [SerializeField]
    GameObject ticketObj;
    [SerializeField]
    UILabel lblTotalTicket;

    /// <summary>
    /// True while the basic layout is showing. It starts true, so the first ShowMore call expands
    /// the card.
    /// </summary>
    private bool isShowBasicInfo = true;

    /// <summary>
    /// These three name tags are added to this object on the first SetData and reused afterwards,
    /// so repeated calls don't stack components.
    /// </summary>
    private ButtonNameCustom jockeyButtonNameItem = null;
    private ButtonNameCustom jockeyRaceButtonNameItem = null;
    private ButtonNameCustom raceButtonNameItem = null;

    public override void OnButtonPress()
    {
        if(isOnlyShowInfo == false)
        {
            RaceRegisterManager.Instance.ShowRegisterWindow(jockeyData, numInGrid);
        }
    }

    public void SetData(JockeyEntity pJockeyData, int pNumInGrid)
    {
        // A null jockey is ignored, and the card keeps showing its previous data.
        if (pJockeyData != null)
        {
            jockeyData = pJockeyData;
            numInGrid = pNumInGrid;
            SetJockeyInfo();
            if (jockeyButtonNameItem == null)
            {
                jockeyButtonNameItem = this.gameObject.AddComponent<ButtonNameCustom>();
            }
            jockeyButtonNameItem.SetNameWithIDItemList(TextDefine.EventItemNaming.jockeyItem + pJockeyData.id);

            if (jockeyRaceButtonNameItem == null)
            {
                jockeyRaceButtonNameItem = this.gameObject.AddComponent<ButtonNameCustom>();
            }
            // The combined tag joins the jockey tag and the race tag with an underscore, so it
            // differs for each jockey and race pair.
            jockeyRaceButtonNameItem.SetNameWithIDItemList(TextDefine.EventItemNaming.jockeyItem + pJockeyData.id + "_" + TextDefine.EventItemNaming.raceJockeyItem + DataManager.raceID);

            if (raceButtonNameItem == null)
            {
                raceButtonNameItem = this.gameObject.AddComponent<ButtonNameCustom>();
            }
            raceButtonNameItem.SetNameWithIDItemList(TextDefine.EventItemNaming.raceJockeyItem + DataManager.raceID);
        }
    }

    private void SetJockeyInfo()
    {
        recommendIcon.gameObject.SetActive(jockeyData.is_recommended);

        // A paid jockey shows either its ticket count, when tickets are held, or its price. A free
        // jockey shows neither.
        if(jockeyData.is_free == false)
        {
            if (jockeyData.ticket_having > 0)
            {
                priceObject.SetActive(false);
                ticketObj.SetActive(true);
                lblNumberTicket.text = jockeyData.ticket_number.ToString();
                // The held count follows a slash: ticket_number 1 and ticket_having 3 show as "1"
                // and "/3".
                lblTotalTicket.text = "/" + jockeyData.ticket_having.ToString();

                if (jockeyData.jockey_ticket_url != string.Empty)
                    ModuleHandler.CacheImage.Load(iconTicketIjockey,jockeyData.jockey_ticket_url,60f,true);
            }
            else
            {
                priceObject.SetActive(true);
                ticketObj.SetActive(false);
                lblPrice.text = jockeyData.price.ToString();
            }
        }
        else
        {
            priceObject.SetActive(false);
            ticketObj.SetActive(false);
        }

        lblJockeyName.text = jockeyData.name;
        lblCompatible.text = jockeyData.influence + "";

        if(jockeyData.is_pre_jockey)
        {
            alwaysRide.SetState(false);
            rideBeforeRace.SetState(true);
        }
        else
        {
            alwaysRide.SetState(true);
            rideBeforeRace.SetState(false);
        }

        // This block runs after the previous one and sets alwaysRide again. So alwaysRide ends up
        // following is_main_jockey alone, while rideBeforeRace follows is_pre_jockey.
        if(jockeyData.is_main_jockey)
        {
            alwaysRide.SetState(true);
        }
        else
        {
            alwaysRide.SetState(false);
        }

        lblRideCount.text = jockeyData.use_count + "";

        // Shows no data when the skill list is empty or its first entry is null.
        JockeySkill1.SetData(jockeyData.jockeySkill.Count > 0 && jockeyData.jockeySkill[0] != null ? jockeyData.jockeySkill[0].name : TextDefine.LABEL_NO_DATA, (jockeyData.jockeySkill.Count > 0 && jockeyData.jockeySkill[0] != null ? jockeyData.jockeySkill[0].level.ToString() : "-"));

        // Each skill fills the listSkill slot with the same index, so listSkill needs at least as
        // many entries as jockeySkill. A skill with level 0 or less shows "-" for its level.
        for (int i = 0; i < jockeyData.jockeySkill.Count; i++)
        {
            listSkill[i].SetData(jockeyData.jockeySkill[i].name != null ? jockeyData.jockeySkill[i].name : TextDefine.LABEL_NO_DATA, jockeyData.jockeySkill[i].level > 0 ? jockeyData.jockeySkill[i].level.ToString() : "-");
        }

        // The default icon is set first, so the card shows it when there's no image URL. The
        // loading text is hidden only when a load is started.
        SetDefaultJockeyIcon();

        if (string.IsNullOrEmpty(jockeyData.img_url) == false)
        {
            ModuleHandler.CacheImage.Load(jockeyIcon, jockeyData.img_url, 130f, true);
            lblLoadingText.gameObject.SetActive(false);
        }
    }

    public void SetDefaultJockeyIcon()
    {
        jockeyIcon.gameObject.SetActive(true);
        jockeyIcon.mainTexture = defaultJockeyIcon;
    }

    public void ShowMore()
    {
        if (isShowBasicInfo)
        {
            // Expanded layout: the panels move to local y 150 and 95 over 0.5 s with a spring
            // ease.
            iTween.MoveTo(infoObj1, iTween.Hash("y", 150, "islocal", true, "time", 0.5f, "looptype", "none", "easetype", "spring"));
            iTween.MoveTo(infoObj2, iTween.Hash("y", 95, "islocal", true, "time", 0.5f, "looptype", "none", "easetype", "spring"));
            isShowBasicInfo = false;
        }
        else
        {
            // Basic layout: the panels move back to local y 0 and -50.
            iTween.MoveTo(infoObj1, iTween.Hash("y", 0, "islocal", true, "time", 0.5f, "looptype", "none", "easetype", "spring"));
            iTween.MoveTo(infoObj2, iTween.Hash("y", -50, "islocal", true, "time", 0.5f, "looptype", "none", "easetype", "spring"));
            isShowBasicInfo = true;
        }
    }
}
