/*
 * Shows a family-tree panel for the pair of horses currently held by MatingManagar_New.Instance.
 * showData makes the panel visible and requests blood data for the male and female ids. GetData is
 * the callback, and it writes names, colours, stock badges and card info into labels and cards
 * wired in the inspector. Entry 0 of the response feeds the lblMoreTiti* labels,
 * listCardMaleHorseInfo and the Titi-side stock labels; entry 1 feeds the lblMoreHaha* labels,
 * listCardFemaleHorseInfo and the Haha-side stock labels. Start hides the rarity icons until data
 * arrives, and Awake wires the background click to OnCloseTableBlood, which hides the panel again.
 */
using UnityEngine;
using System.Collections.Generic;

public class TreeMatingInfo : MonoBehaviour
{
    /// <summary>
    /// Clicking this button closes the panel; Awake assigns OnCloseTableBlood as its onClick
    /// handler.
    /// </summary>
    public GUIButton filterBackground;

    /// <summary>
    /// Root object of the tree view. showData activates it before the request is sent, and
    /// OnCloseTableBlood deactivates it.
    /// </summary>
    public Transform panelTreeMating;
    public Transform mainMating;

    public bool isRequest = false;

    /// <summary>
    /// In every name label below, the first segment after "More" picks the response entry (Titi
    /// reads horseData[0], Haha reads horseData[1]), and the remaining segments map to the field
    /// path. For example, lblMoreHahaTitiHahaName gets horseData[1].familyTreeName.titi_haha, and
    /// lblMoreTitiTitiHahaName gets horseData[0].familyTreeName.titi_haha. The two roots take their
    /// text from MatingManagar_New instead. Each label needs a child at the index SetStockType
    /// uses, and that child must carry a UISprite.
    /// </summary>
    public UILabel lblMoreTitiName;
    public UILabel lblMoreHahaName;

    public UILabel lblMoreTitiTitiName;
    public UILabel lblMoreTitiHahaName;

    public UILabel lblMoreHahaTitiName;
    public UILabel lblMoreHahaHahaName;

    public UILabel lblMoreTitiTitiTitiName;
    public UILabel lblMoreTitiTitiHahaName;

    public UILabel lblMoreTitiTitiTitiTitiName;
    public UILabel lblMoreTitiTitiTitiHahaName;
    public UILabel lblMoreTitiTitiHahaTitiName;
    public UILabel lblMoreTitiTitiHahaHahaName;

    public UILabel lblMoreTitiHahaTitiName;
    public UILabel lblMoreTitiHahaHahaName;

    public UILabel lblMoreTitiHahaTitiTitiName;
    public UILabel lblMoreTitiHahaTitiHahaName;
    public UILabel lblMoreTitiHahaHahaTitiName;
    public UILabel lblMoreTitiHahaHahaHahaName;

    public UILabel lblMoreHahaTitiTitiName;
    public UILabel lblMoreHahaTitiHahaName;

    public UILabel lblMoreHahaTitiTitiTitiName;
    public UILabel lblMoreHahaTitiTitiHahaName;
    public UILabel lblMoreHahaTitiHahaTitiName;
    public UILabel lblMoreHahaTitiHahaHahaName;

    public UILabel lblMoreHahaHahaTitiName;
    public UILabel lblMoreHahaHahaHahaName;

    public UILabel lblMoreHahaHahaTitiTitiName;
    public UILabel lblMoreHahaHahaTitiHahaName;
    public UILabel lblMoreHahaHahaHahaTitiName;
    public UILabel lblMoreHahaHahaHahaHahaName;

    /// <summary>
    /// Fourth-level labels read four-segment fields such as titi_titi_titi_titi. Their SetStockType
    /// calls use child index 0, as the third-level labels do.
    /// </summary>
    public UILabel lblMoreTitiTitiTitiTitiTitiName;
    public UILabel lblMoreTitiTitiTitiTitiHahaName;
    public UILabel lblMoreTitiTitiTitiHahaTitiName;
    public UILabel lblMoreTitiTitiTitiHahaHahaName;

    public UILabel lblMoreTitiTitiHahaTitiTitiName;
    public UILabel lblMoreTitiTitiHahaTitiHahaName;
    public UILabel lblMoreTitiTitiHahaHahaTitiName;
    public UILabel lblMoreTitiTitiHahaHahaHahaName;

    public UILabel lblMoreTitiHahaTitiTitiTitiName;
    public UILabel lblMoreTitiHahaTitiTitiHahaName;
    public UILabel lblMoreTitiHahaTitiHahaTitiName;
    public UILabel lblMoreTitiHahaTitiHahaHahaName;

    public UILabel lblMoreTitiHahaHahaTitiTitiName;
    public UILabel lblMoreTitiHahaHahaTitiHahaName;
    public UILabel lblMoreTitiHahaHahaHahaTitiName;
    public UILabel lblMoreTitiHahaHahaHahaHahaName;


    public UILabel lblMoreHahaTitiTitiTitiTitiName;
    public UILabel lblMoreHahaTitiTitiTitiHahaName;
    public UILabel lblMoreHahaTitiTitiHahaTitiName;
    public UILabel lblMoreHahaTitiTitiHahaHahaName;

    public UILabel lblMoreHahaTitiHahaTitiTitiName;
    public UILabel lblMoreHahaTitiHahaTitiHahaName;
    public UILabel lblMoreHahaTitiHahaHahaTitiName;
    public UILabel lblMoreHahaTitiHahaHahaHahaName;

    public UILabel lblMoreHahaHahaTitiTitiTitiName;
    public UILabel lblMoreHahaHahaTitiTitiHahaName;
    public UILabel lblMoreHahaHahaTitiHahaTitiName;
    public UILabel lblMoreHahaHahaTitiHahaHahaName;

    public UILabel lblMoreHahaHahaHahaTitiTitiName;
    public UILabel lblMoreHahaHahaHahaTitiHahaName;
    public UILabel lblMoreHahaHahaHahaHahaTitiName;
    public UILabel lblMoreHahaHahaHahaHahaHahaName;


    /// <summary>
    /// The two root stock labels take MatingManagar_New's blood names. The others copy
    /// horseData[n].familyTreeStock using the same segment mapping as the name labels. For example,
    /// lblMoreHahaTitiHahaStock gets horseData[1].familyTreeStock.titi_haha. Stock text only goes
    /// two segments deep.
    /// </summary>
    public UILabel lblMoreTitiStock;
    public UILabel lblMoreHahaStock;

    public UILabel lblMoreTitiTitiStock;
    public UILabel lblMoreTitiHahaStock;

    public UILabel lblMoreHahaTitiStock;
    public UILabel lblMoreHahaHahaStock;

    public UILabel lblMoreTitiTitiTitiStock;
    public UILabel lblMoreTitiTitiHahaStock;
    public UILabel lblMoreTitiHahaTitiStock;
    public UILabel lblMoreTitiHahaHahaStock;

    public UILabel lblMoreHahaTitiTitiStock;
    public UILabel lblMoreHahaTitiHahaStock;
    public UILabel lblMoreHahaHahaTitiStock;
    public UILabel lblMoreHahaHahaHahaStock;

	
	/// <summary>
	/// GetData raises this as its first step, before the entry-count check, so subscribers are
	/// notified even when the response is then rejected. Being static, it is shared by every
	/// instance and keeps its handlers until they are removed.
	/// </summary>
	public static event DelegateUpdateData EventResponseUpdate;
	public delegate void DelegateUpdateData();
	
    /// <summary>
    /// Filled by index from horseData[1].listCardInfo. That list must hold at least as many entries
    /// as this array, or GetData throws partway through filling.
    /// </summary>
    [SerializeField]
    private CardHorseBloodTableInfo[] listCardFemaleHorseInfo;
    /// <summary>
    /// Filled by index from horseData[0].listCardInfo, which must hold at least as many entries as
    /// this array.
    /// </summary>
    [SerializeField]
    private CardHorseBloodTableInfo[] listCardMaleHorseInfo;

    /// <summary>
    /// Shows the card built from MatingManagar_New.Instance.horseFemale.
    /// </summary>
    [SerializeField]
    private CardHorseBloodTableInfo CardTitiInfo;
    /// <summary>
    /// Shows the card built from MatingManagar_New.Instance.horseMale.
    /// </summary>
    [SerializeField]
    private CardHorseBloodTableInfo CardHahaInfo;

    /// <summary>
    /// Hides every rarity icon so cards show none until GetData turns them on. The loop indexes
    /// both card arrays with the male array's length, so the female array must hold at least that
    /// many entries.
    /// </summary>
    void Start()
    {
        CardHahaInfo.GetRarityIcon.gameObject.SetActive(false);
        CardTitiInfo.GetRarityIcon.gameObject.SetActive(false);

        for (int i = 0; i < listCardMaleHorseInfo.Length; i++)
        {
            listCardFemaleHorseInfo[i].GetRarityIcon.gameObject.SetActive(false);
            listCardMaleHorseInfo[i].GetRarityIcon.gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// The panel becomes visible before the request returns. Until GetData runs, the labels keep
    /// whatever a previous call wrote into them.
    /// </summary>
    public void showData()
    {
        panelTreeMating.gameObject.SetActive(true);

        // The ids are passed male first, then female. That order matches GetData, which treats
        // entry 0 as the male-side tree and entry 1 as the female-side tree.
        ModuleHandler.API.Horse.GetBloodHorseData(MatingManagar_New.Instance.GetHorseMaleId, MatingManagar_New.Instance.GetHorseFemaleId, GetData);
    }

    /// <summary>
    /// errorCode and errorMessage are never read, so success is judged only by the size of
    /// horseData. A null list throws at the Count check. Entries past index 1 are ignored.
    /// </summary>
    public void GetData(string errorCode, string errorMessage, List<HorseBloodEntity> horseData)
    {
		if (EventResponseUpdate != null)
        	EventResponseUpdate();
		
        // Requiring more than one entry makes indexes 0 and 1 valid for everything below. For
        // example, a one-entry list falls to the else branch.
        if (horseData.Count > 1)
        {
            // The two top stock labels come from MatingManagar_New, not from the response.
            lblMoreTitiStock.text = MatingManagar_New.Instance.GetBloodMaleName;
            lblMoreHahaStock.text = MatingManagar_New.Instance.GetBloodFemaleName;
            // Second-level stock text is copied straight from each entry's familyTreeStock.
            lblMoreTitiTitiStock.text = horseData[0].familyTreeStock.titi;
            lblMoreTitiHahaStock.text = horseData[0].familyTreeStock.haha;
            lblMoreHahaTitiStock.text = horseData[1].familyTreeStock.titi;
            lblMoreHahaHahaStock.text = horseData[1].familyTreeStock.haha;

            // Third-level stock text uses two-segment fields, filling the Titi labels from entry
            // 0.
            lblMoreTitiTitiTitiStock.text = horseData[0].familyTreeStock.titi_titi;
            lblMoreTitiTitiHahaStock.text = horseData[0].familyTreeStock.titi_haha;
            lblMoreTitiHahaTitiStock.text = horseData[0].familyTreeStock.haha_titi;
            lblMoreTitiHahaHahaStock.text = horseData[0].familyTreeStock.haha_haha;

            // The same two-segment fields from entry 1 fill the Haha labels.
            lblMoreHahaTitiTitiStock.text = horseData[1].familyTreeStock.titi_titi;
            lblMoreHahaTitiHahaStock.text = horseData[1].familyTreeStock.titi_haha;
            lblMoreHahaHahaTitiStock.text = horseData[1].familyTreeStock.haha_titi;
            lblMoreHahaHahaHahaStock.text = horseData[1].familyTreeStock.haha_haha;

            // The female root label shows GetNameFemale, but its colour comes from entry 1's
            // textColor.haha. The male root at the later call uses textColor.titi of entry 0
            // instead.
            SetHorseNameAndTextColor(horseData[1].textColor.haha, MatingManagar_New.Instance.GetNameFemale, lblMoreHahaName);
			
			// Builds the female card from six horseFemale fields in the order the
			// CardHorseBloodInfo constructor takes them.
			CardHorseBloodInfo cardHorseBlood = new CardHorseBloodInfo(MatingManagar_New.Instance.horseFemale.name, MatingManagar_New.Instance.horseFemale.card_id, MatingManagar_New.Instance.horseFemale.card_type, MatingManagar_New.Instance.horseFemale.rarity, MatingManagar_New.Instance.horseFemale.horse_id, MatingManagar_New.Instance.horseFemale.user_card_id);				
            
            // The icon is switched on here because Start hid it.
            CardTitiInfo.GetRarityIcon.gameObject.SetActive(true);
            CardTitiInfo.SetCardInfo(cardHorseBlood, MatingManagar_New.Instance.horseFemale.horse_id);

            // Turns on the icons of both card lists at once, before either list is filled, so the
            // male loop further down does not repeat this. It is indexed by the male array's
            // length.
            for (int j = 0; j < listCardMaleHorseInfo.Length; j++)
            {
                listCardFemaleHorseInfo[j].GetRarityIcon.gameObject.SetActive(true);
                listCardMaleHorseInfo[j].GetRarityIcon.gameObject.SetActive(true);
            }

            // Each female-list card gets entry 1's card info at the same index, with
            // horseMale.horse_id passed as the second argument.
            for (int j = 0; j < listCardFemaleHorseInfo.Length; j++)
            {
                listCardFemaleHorseInfo[j].SetCardInfo(horseData[1].listCardInfo[j], MatingManagar_New.Instance.horseMale.horse_id);
            }

            // check blank horse
            SetStockType(horseData[1].horse_stock_type, horseData[1].stockType, lblMoreHahaName, 1);

            // From here on, each relative gets two calls that read the same field path: one sets
            // the name and colour, the other sets the stock badge. The one- and two-segment fields
            // pass child index 1.
            SetHorseNameAndTextColor(horseData[1].textColor.titi, horseData[1].familyTreeName.titi, lblMoreHahaTitiName);
            SetStockType(horseData[1].stockType.titi, horseData[1].stockType, lblMoreHahaTitiName, 1);
            
            SetHorseNameAndTextColor(horseData[1].textColor.haha, horseData[1].familyTreeName.haha, lblMoreHahaHahaName);
            SetStockType(horseData[1].stockType.haha, horseData[1].stockType, lblMoreHahaHahaName,1);

            SetHorseNameAndTextColor(horseData[1].textColor.titi_titi, horseData[1].familyTreeName.titi_titi, lblMoreHahaTitiTitiName);
            SetStockType(horseData[1].stockType.titi_titi, horseData[1].stockType, lblMoreHahaTitiTitiName,1);
            
            SetHorseNameAndTextColor(horseData[1].textColor.titi_haha, horseData[1].familyTreeName.titi_haha, lblMoreHahaTitiHahaName);
            SetStockType(horseData[1].stockType.titi_haha, horseData[1].stockType, lblMoreHahaTitiHahaName, 1);

            SetHorseNameAndTextColor(horseData[1].textColor.haha_titi, horseData[1].familyTreeName.haha_titi, lblMoreHahaHahaTitiName);
            SetStockType(horseData[1].stockType.haha_titi, horseData[1].stockType, lblMoreHahaHahaTitiName, 1);

            SetHorseNameAndTextColor(horseData[1].textColor.haha_haha, horseData[1].familyTreeName.haha_haha, lblMoreHahaHahaHahaName);
            SetStockType(horseData[1].stockType.haha_haha, horseData[1].stockType, lblMoreHahaHahaHahaName, 1);

            // Three-segment fields switch to child index 0, so these labels only need one child.
            SetHorseNameAndTextColor(horseData[1].textColor.titi_titi_titi, horseData[1].familyTreeName.titi_titi_titi, lblMoreHahaTitiTitiTitiName);
            SetStockType(horseData[1].stockType.titi_titi_titi, horseData[1].stockType, lblMoreHahaTitiTitiTitiName, 0);

            SetHorseNameAndTextColor(horseData[1].textColor.titi_titi_haha, horseData[1].familyTreeName.titi_titi_haha, lblMoreHahaTitiTitiHahaName);
            SetStockType(horseData[1].stockType.titi_titi_haha, horseData[1].stockType, lblMoreHahaTitiTitiHahaName, 0);

            SetHorseNameAndTextColor(horseData[1].textColor.titi_haha_titi, horseData[1].familyTreeName.titi_haha_titi, lblMoreHahaTitiHahaTitiName);
            SetStockType(horseData[1].stockType.titi_haha_titi, horseData[1].stockType, lblMoreHahaTitiHahaTitiName, 0);

            SetHorseNameAndTextColor(horseData[1].textColor.titi_haha_haha, horseData[1].familyTreeName.titi_haha_haha, lblMoreHahaTitiHahaHahaName);
            SetStockType(horseData[1].stockType.titi_haha_haha, horseData[1].stockType, lblMoreHahaTitiHahaHahaName, 0);

            SetHorseNameAndTextColor(horseData[1].textColor.haha_titi_titi, horseData[1].familyTreeName.haha_titi_titi, lblMoreHahaHahaTitiTitiName);
            SetStockType(horseData[1].stockType.haha_titi_titi, horseData[1].stockType, lblMoreHahaHahaTitiTitiName, 0);

            SetHorseNameAndTextColor(horseData[1].textColor.haha_titi_haha, horseData[1].familyTreeName.haha_titi_haha, lblMoreHahaHahaTitiHahaName);
            SetStockType(horseData[1].stockType.haha_titi_haha, horseData[1].stockType, lblMoreHahaHahaTitiHahaName, 0);

            SetHorseNameAndTextColor(horseData[1].textColor.haha_haha_titi, horseData[1].familyTreeName.haha_haha_titi, lblMoreHahaHahaHahaTitiName);
            SetStockType(horseData[1].stockType.haha_haha_titi, horseData[1].stockType, lblMoreHahaHahaHahaTitiName, 0);

            SetHorseNameAndTextColor(horseData[1].textColor.haha_haha_haha, horseData[1].familyTreeName.haha_haha_haha, lblMoreHahaHahaHahaHahaName);
            SetStockType(horseData[1].stockType.haha_haha_haha, horseData[1].stockType, lblMoreHahaHahaHahaHahaName, 0);

            #region

            // Four-segment fields follow the same pattern with child index 0. They cover all 16
            // paths from titi_titi_titi_titi to haha_haha_haha_haha.
            SetHorseNameAndTextColor(horseData[1].textColor.titi_titi_titi_titi, horseData[1].familyTreeName.titi_titi_titi_titi, lblMoreHahaTitiTitiTitiTitiName);
            SetStockType(horseData[1].stockType.titi_titi_titi_titi, horseData[1].stockType, lblMoreHahaTitiTitiTitiTitiName,0);

            SetHorseNameAndTextColor(horseData[1].textColor.titi_titi_titi_haha, horseData[1].familyTreeName.titi_titi_titi_haha, lblMoreHahaTitiTitiTitiHahaName);
            SetStockType(horseData[1].stockType.titi_titi_titi_haha, horseData[1].stockType, lblMoreHahaTitiTitiTitiHahaName, 0);

            SetHorseNameAndTextColor(horseData[1].textColor.titi_titi_haha_titi, horseData[1].familyTreeName.titi_titi_haha_titi, lblMoreHahaTitiTitiHahaTitiName);
            SetStockType(horseData[1].stockType.titi_titi_haha_titi, horseData[1].stockType, lblMoreHahaTitiTitiHahaTitiName, 0);

            SetHorseNameAndTextColor(horseData[1].textColor.titi_titi_haha_haha, horseData[1].familyTreeName.titi_titi_haha_haha, lblMoreHahaTitiTitiHahaHahaName);
            SetStockType(horseData[1].stockType.titi_titi_haha_haha, horseData[1].stockType, lblMoreHahaTitiTitiHahaHahaName,0);

            SetHorseNameAndTextColor(horseData[1].textColor.titi_haha_titi_titi, horseData[1].familyTreeName.titi_haha_titi_titi, lblMoreHahaTitiHahaTitiTitiName);
            SetStockType(horseData[1].stockType.titi_haha_titi_titi, horseData[1].stockType, lblMoreHahaTitiHahaTitiTitiName, 0);

            SetHorseNameAndTextColor(horseData[1].textColor.titi_haha_titi_haha, horseData[1].familyTreeName.titi_haha_titi_haha, lblMoreHahaTitiHahaTitiHahaName);
            SetStockType(horseData[1].stockType.titi_haha_titi_haha, horseData[1].stockType, lblMoreHahaTitiHahaTitiHahaName, 0);

            SetHorseNameAndTextColor(horseData[1].textColor.titi_haha_haha_titi, horseData[1].familyTreeName.titi_haha_haha_titi, lblMoreHahaTitiHahaHahaTitiName);
            SetStockType(horseData[1].stockType.titi_haha_haha_titi, horseData[1].stockType, lblMoreHahaTitiHahaHahaTitiName, 0);

            SetHorseNameAndTextColor(horseData[1].textColor.titi_haha_haha_haha, horseData[1].familyTreeName.titi_haha_haha_haha, lblMoreHahaTitiHahaHahaHahaName);
            SetStockType(horseData[1].stockType.titi_haha_haha_haha, horseData[1].stockType, lblMoreHahaTitiHahaHahaHahaName, 0);

            SetHorseNameAndTextColor(horseData[1].textColor.haha_titi_titi_titi, horseData[1].familyTreeName.haha_titi_titi_titi, lblMoreHahaHahaTitiTitiTitiName);
            SetStockType(horseData[1].stockType.haha_titi_titi_titi, horseData[1].stockType, lblMoreHahaHahaTitiTitiTitiName, 0);

            SetHorseNameAndTextColor(horseData[1].textColor.haha_titi_titi_haha, horseData[1].familyTreeName.haha_titi_titi_haha, lblMoreHahaHahaTitiTitiHahaName);
            SetStockType(horseData[1].stockType.haha_titi_titi_haha, horseData[1].stockType, lblMoreHahaHahaTitiTitiHahaName, 0);

            SetHorseNameAndTextColor(horseData[1].textColor.haha_titi_haha_titi, horseData[1].familyTreeName.haha_titi_haha_titi, lblMoreHahaHahaTitiHahaTitiName);
            SetStockType(horseData[1].stockType.haha_titi_haha_titi, horseData[1].stockType, lblMoreHahaHahaTitiHahaTitiName, 0);

            SetHorseNameAndTextColor(horseData[1].textColor.haha_titi_haha_haha, horseData[1].familyTreeName.haha_titi_haha_haha, lblMoreHahaHahaTitiHahaHahaName);
            SetStockType(horseData[1].stockType.haha_titi_haha_haha, horseData[1].stockType, lblMoreHahaHahaTitiHahaHahaName, 0);

            SetHorseNameAndTextColor(horseData[1].textColor.haha_haha_titi_titi, horseData[1].familyTreeName.haha_haha_titi_titi, lblMoreHahaHahaHahaTitiTitiName);
            SetStockType(horseData[1].stockType.haha_haha_titi_titi, horseData[1].stockType, lblMoreHahaHahaHahaTitiTitiName, 0);

            SetHorseNameAndTextColor(horseData[1].textColor.haha_haha_titi_haha, horseData[1].familyTreeName.haha_haha_titi_haha, lblMoreHahaHahaHahaTitiHahaName);
            SetStockType(horseData[1].stockType.haha_haha_titi_haha, horseData[1].stockType, lblMoreHahaHahaHahaTitiHahaName, 0);

            SetHorseNameAndTextColor(horseData[1].textColor.haha_haha_haha_titi, horseData[1].familyTreeName.haha_haha_haha_titi, lblMoreHahaHahaHahaHahaTitiName);
            SetStockType(horseData[1].stockType.haha_haha_haha_titi, horseData[1].stockType, lblMoreHahaHahaHahaHahaTitiName, 0);

            SetHorseNameAndTextColor(horseData[1].textColor.haha_haha_haha_haha, horseData[1].familyTreeName.haha_haha_haha_haha, lblMoreHahaHahaHahaHahaHahaName);
            SetStockType(horseData[1].stockType.haha_haha_haha_haha, horseData[1].stockType, lblMoreHahaHahaHahaHahaHahaName, 0);
            #endregion

            // The male root label shows GetNameMale, coloured by entry 0's textColor.titi.
            SetHorseNameAndTextColor(horseData[0].textColor.titi, MatingManagar_New.Instance.GetNameMale, lblMoreTitiName);

			// Builds the male card from horseMale in the same field order as the female card.
			CardHorseBloodInfo cardHorseBloodHaha = new CardHorseBloodInfo(MatingManagar_New.Instance.horseMale.name, MatingManagar_New.Instance.horseMale.card_id, MatingManagar_New.Instance.horseMale.card_type, MatingManagar_New.Instance.horseMale.rarity, MatingManagar_New.Instance.horseMale.horse_id, MatingManagar_New.Instance.horseMale.user_card_id);				
            
			CardHahaInfo.GetRarityIcon.gameObject.SetActive(true);
            CardHahaInfo.SetCardInfo(cardHorseBloodHaha, MatingManagar_New.Instance.horseMale.horse_id);

            // Each male-list card gets entry 0's card info at the same index, with
            // horseFemale.horse_id as the second argument. The icons were already enabled above.
            for (int j = 0; j < listCardMaleHorseInfo.Length; j++)
            {
                listCardMaleHorseInfo[j].SetCardInfo(horseData[0].listCardInfo[j], MatingManagar_New.Instance.horseFemale.horse_id);
            }

            // check blank horse
            SetStockType(horseData[0].horse_stock_type, horseData[0].stockType, lblMoreTitiName, 1);

            // The Haha branch is set before the Titi branch here. The order has no effect, because
            // each pair of calls writes only its own label.
            SetHorseNameAndTextColor(horseData[0].textColor.haha, horseData[0].familyTreeName.haha, lblMoreTitiHahaName);
            SetStockType(horseData[0].stockType.haha, horseData[0].stockType, lblMoreTitiHahaName, 1);

            SetHorseNameAndTextColor(horseData[0].textColor.titi, horseData[0].familyTreeName.titi, lblMoreTitiTitiName);
            SetStockType(horseData[0].stockType.titi, horseData[0].stockType, lblMoreTitiTitiName, 1);

            SetHorseNameAndTextColor(horseData[0].textColor.titi_titi, horseData[0].familyTreeName.titi_titi, lblMoreTitiTitiTitiName);
            SetStockType(horseData[0].stockType.titi_titi, horseData[0].stockType, lblMoreTitiTitiTitiName, 1);

            SetHorseNameAndTextColor(horseData[0].textColor.titi_haha, horseData[0].familyTreeName.titi_haha, lblMoreTitiTitiHahaName);
            SetStockType(horseData[0].stockType.titi_haha, horseData[0].stockType, lblMoreTitiTitiHahaName, 1);

            SetHorseNameAndTextColor(horseData[0].textColor.haha_titi, horseData[0].familyTreeName.haha_titi, lblMoreTitiHahaTitiName);
            SetStockType(horseData[0].stockType.haha_titi, horseData[0].stockType, lblMoreTitiHahaTitiName, 1);

            SetHorseNameAndTextColor(horseData[0].textColor.haha_haha, horseData[0].familyTreeName.haha_haha, lblMoreTitiHahaHahaName);
            SetStockType(horseData[0].stockType.haha_haha, horseData[0].stockType, lblMoreTitiHahaHahaName, 1);

            // Three-segment fields of entry 0 pass child index 0, mirroring the Haha side.
            SetHorseNameAndTextColor(horseData[0].textColor.titi_titi_titi, horseData[0].familyTreeName.titi_titi_titi, lblMoreTitiTitiTitiTitiName);
            SetStockType(horseData[0].stockType.titi_titi_titi, horseData[0].stockType, lblMoreTitiTitiTitiTitiName, 0);

            SetHorseNameAndTextColor(horseData[0].textColor.titi_titi_haha, horseData[0].familyTreeName.titi_titi_haha, lblMoreTitiTitiTitiHahaName);
            SetStockType(horseData[0].stockType.titi_titi_haha, horseData[0].stockType, lblMoreTitiTitiTitiHahaName, 0);

            SetHorseNameAndTextColor(horseData[0].textColor.titi_haha_titi, horseData[0].familyTreeName.titi_haha_titi, lblMoreTitiTitiHahaTitiName);
            SetStockType(horseData[0].stockType.titi_haha_titi, horseData[0].stockType, lblMoreTitiTitiHahaTitiName, 0);

            SetHorseNameAndTextColor(horseData[0].textColor.titi_haha_haha, horseData[0].familyTreeName.titi_haha_haha, lblMoreTitiTitiHahaHahaName);
            SetStockType(horseData[0].stockType.titi_haha_haha, horseData[0].stockType, lblMoreTitiTitiHahaHahaName, 0);

            SetHorseNameAndTextColor(horseData[0].textColor.haha_titi_titi, horseData[0].familyTreeName.haha_titi_titi, lblMoreTitiHahaTitiTitiName);
            SetStockType(horseData[0].stockType.haha_titi_titi, horseData[0].stockType, lblMoreTitiHahaTitiTitiName, 0);

            SetHorseNameAndTextColor(horseData[0].textColor.haha_titi_haha, horseData[0].familyTreeName.haha_titi_haha, lblMoreTitiHahaTitiHahaName);
            SetStockType(horseData[0].stockType.haha_titi_haha, horseData[0].stockType, lblMoreTitiHahaTitiHahaName, 0);

            SetHorseNameAndTextColor(horseData[0].textColor.haha_haha_titi, horseData[0].familyTreeName.haha_haha_titi, lblMoreTitiHahaHahaTitiName);
            SetStockType(horseData[0].stockType.haha_haha_titi, horseData[0].stockType, lblMoreTitiHahaHahaTitiName, 0);

            SetHorseNameAndTextColor(horseData[0].textColor.haha_haha_haha, horseData[0].familyTreeName.haha_haha_haha, lblMoreTitiHahaHahaHahaName);
            SetStockType(horseData[0].stockType.haha_haha_haha, horseData[0].stockType, lblMoreTitiHahaHahaHahaName, 0);

            #region

            // Four-segment fields of entry 0 fill the deepest Titi labels, again with child index
            // 0.
            SetHorseNameAndTextColor(horseData[0].textColor.titi_titi_titi_titi, horseData[0].familyTreeName.titi_titi_titi_titi, lblMoreTitiTitiTitiTitiTitiName);
            SetStockType(horseData[0].stockType.titi_titi_titi_titi, horseData[0].stockType, lblMoreTitiTitiTitiTitiTitiName, 0);

            SetHorseNameAndTextColor(horseData[0].textColor.titi_titi_titi_haha, horseData[0].familyTreeName.titi_titi_titi_haha, lblMoreTitiTitiTitiTitiHahaName);
            SetStockType(horseData[0].stockType.titi_titi_titi_haha, horseData[0].stockType, lblMoreTitiTitiTitiTitiHahaName, 0);

            SetHorseNameAndTextColor(horseData[0].textColor.titi_titi_haha_titi, horseData[0].familyTreeName.titi_titi_haha_titi, lblMoreTitiTitiTitiHahaTitiName);
            SetStockType(horseData[0].stockType.titi_titi_haha_titi, horseData[0].stockType, lblMoreTitiTitiTitiHahaTitiName, 0);

            SetHorseNameAndTextColor(horseData[0].textColor.titi_titi_haha_haha, horseData[0].familyTreeName.titi_titi_haha_haha, lblMoreTitiTitiTitiHahaHahaName);
            SetStockType(horseData[0].stockType.titi_titi_haha_haha, horseData[0].stockType, lblMoreTitiTitiTitiHahaHahaName, 0);

            SetHorseNameAndTextColor(horseData[0].textColor.titi_haha_titi_titi, horseData[0].familyTreeName.titi_haha_titi_titi, lblMoreTitiTitiHahaTitiTitiName);
            SetStockType(horseData[0].stockType.titi_haha_titi_titi, horseData[0].stockType, lblMoreTitiTitiHahaTitiTitiName, 0);

            SetHorseNameAndTextColor(horseData[0].textColor.titi_haha_titi_haha, horseData[0].familyTreeName.titi_haha_titi_haha, lblMoreTitiTitiHahaTitiHahaName);
            SetStockType(horseData[0].stockType.titi_haha_titi_haha, horseData[0].stockType, lblMoreTitiTitiHahaTitiHahaName, 0);

            SetHorseNameAndTextColor(horseData[0].textColor.titi_haha_haha_titi, horseData[0].familyTreeName.titi_haha_haha_titi, lblMoreTitiTitiHahaHahaTitiName);
            SetStockType(horseData[0].stockType.titi_haha_haha_titi, horseData[0].stockType, lblMoreTitiTitiHahaHahaTitiName, 0);

            SetHorseNameAndTextColor(horseData[0].textColor.titi_haha_haha_haha, horseData[0].familyTreeName.titi_haha_haha_haha, lblMoreTitiTitiHahaHahaHahaName);
            SetStockType(horseData[0].stockType.titi_haha_haha_haha, horseData[0].stockType, lblMoreTitiTitiHahaHahaHahaName, 0);

            SetHorseNameAndTextColor(horseData[0].textColor.haha_titi_titi_titi, horseData[0].familyTreeName.haha_titi_titi_titi, lblMoreTitiHahaTitiTitiTitiName);
            SetStockType(horseData[0].stockType.haha_titi_titi_titi, horseData[0].stockType, lblMoreTitiHahaTitiTitiTitiName, 0);

            SetHorseNameAndTextColor(horseData[0].textColor.haha_titi_titi_haha, horseData[0].familyTreeName.haha_titi_titi_haha, lblMoreTitiHahaTitiTitiHahaName);
            SetStockType(horseData[0].stockType.haha_titi_titi_haha, horseData[0].stockType, lblMoreTitiHahaTitiTitiHahaName, 0);

            SetHorseNameAndTextColor(horseData[0].textColor.haha_titi_haha_titi, horseData[0].familyTreeName.haha_titi_haha_titi, lblMoreTitiHahaTitiHahaTitiName);
            SetStockType(horseData[0].stockType.haha_titi_haha_titi, horseData[0].stockType, lblMoreTitiHahaTitiHahaTitiName, 0);

            SetHorseNameAndTextColor(horseData[0].textColor.haha_titi_haha_haha, horseData[0].familyTreeName.haha_titi_haha_haha, lblMoreTitiHahaTitiHahaHahaName);
            SetStockType(horseData[0].stockType.haha_titi_haha_haha, horseData[0].stockType, lblMoreTitiHahaTitiHahaHahaName, 0);

            SetHorseNameAndTextColor(horseData[0].textColor.haha_haha_titi_titi, horseData[0].familyTreeName.haha_haha_titi_titi, lblMoreTitiHahaHahaTitiTitiName);
            SetStockType(horseData[0].stockType.haha_haha_titi_titi, horseData[0].stockType, lblMoreTitiHahaHahaTitiTitiName, 0);

            SetHorseNameAndTextColor(horseData[0].textColor.haha_haha_titi_haha, horseData[0].familyTreeName.haha_haha_titi_haha, lblMoreTitiHahaHahaTitiHahaName);
            SetStockType(horseData[0].stockType.haha_haha_titi_haha, horseData[0].stockType, lblMoreTitiHahaHahaTitiHahaName, 0);

            SetHorseNameAndTextColor(horseData[0].textColor.haha_haha_haha_titi, horseData[0].familyTreeName.haha_haha_haha_titi, lblMoreTitiHahaHahaHahaTitiName);
            SetStockType(horseData[0].stockType.haha_haha_haha_titi, horseData[0].stockType, lblMoreTitiHahaHahaHahaTitiName, 0);

            SetHorseNameAndTextColor(horseData[0].textColor.haha_haha_haha_haha, horseData[0].familyTreeName.haha_haha_haha_haha, lblMoreTitiHahaHahaHahaHahaName);
            SetStockType(horseData[0].stockType.haha_haha_haha_haha, horseData[0].stockType, lblMoreTitiHahaHahaHahaHahaName, 0);
            #endregion
        }
        else
        {
            // Only a log line is written. The panel stays open because showData already activated
            // it, and the labels and icons keep their earlier state.
            Debug.Log("error");
        }
    }

    /// <summary>
    /// A type of 0 hides the child at index; any other value shows that child and sets its sprite
    /// to the name HorseFamilyStockType returns for type. Callers pass the entry's whole stockType
    /// object together with one field of it as type. For example, SetStockType(0, st,
    /// lblMoreTitiTitiTitiName, 1) hides child 1 of that label.
    /// </summary>
    private void SetStockType(int type, HorseFamilyStockType horseStockiType, UILabel lblName,int index)
    {
        if (type == 0)
        {
            // GetChild throws if the label has no child at index, so label hierarchies must match
            // the indexes used in GetData.
            lblName.transform.GetChild(index).gameObject.SetActive(false);
        }
        else
        {
            lblName.transform.GetChild(index).gameObject.SetActive(true);
            // The child is looked up again and must carry a UISprite component; concatenating with
            // "" turns SetStockTypeName's return value into a string for spriteName.
            lblName.transform.GetChild(index).GetComponent<UISprite>().spriteName = "" + horseStockiType.SetStockTypeName(type);
        }
    }

    /// <summary>
    /// The name is always written, and only the colour depends on bloodType. For example, 2 gives
    /// red, while 0, 1 or any other value gives black.
    /// </summary>
    private void SetHorseNameAndTextColor(int bloodType, string horseName, UILabel nameLabel)
    {
        nameLabel.text = horseName;
        if (bloodType == 2)
            nameLabel.color = Color.red;
        else
            nameLabel.color = Color.black;
    }

    void Update()
    {

    }

    /// <summary>
    /// Awake runs before Start and before the panel can be shown, so the close handler is in place
    /// for the first open. Assigning with = replaces any handler set on onClick before.
    /// </summary>
    void Awake()
    {
        this.filterBackground.onClick = OnCloseTableBlood;
    }

    /// <summary>
    /// Undoes the popup's UI state in four steps: it unlocks buttons, hides the panel, turns off
    /// the camera blur and removes the back-button entry keyed "CloseTableBlood". That key must
    /// match the one it was added under. Labels are not cleared, so reopening shows old values
    /// until GetData returns.
    /// </summary>
    public void OnCloseTableBlood()
    {
        GUIButtonManager.unlockAll();
        panelTreeMating.gameObject.SetActive(false);
        ScriptCameraPopup.Instance.BlurOff();
        ScriptBackButtonManager.Remove("CloseTableBlood");
    }

}
