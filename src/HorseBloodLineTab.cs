/*
 * Shows a pedigree popup for one horse card. OnGetMoreBloodInfo(int) stores the card id, hides
 * each card row's rarity icon and requests blood info from ModuleHandler.API.HorseDetail, and the
 * three-argument overload receives the reply. On success the overload stores the HorseBloodEntity
 * in horseBloodData and activates the popup. It then passes parts of the entity to DataManager for
 * the inbreeding, theory and full-inbreeding views, fills the five-depth name, colour and
 * stock-icon grid through SetFullFamilyTreeData, and refills the card rows. The stored entity is
 * shared state: SetStockType reads its stockType to resolve sprite names, so the grid can only be
 * filled after it is assigned. The back button, wired in Start, destroys the popup and resets
 * HorseBloodSimpleTab's isShowFullTableBlood flag.
 */
using UnityEngine;

[FENVELIX.Resource("Prefabs/HorseBloodLineObj", IsDontDestroy = false, IsChildOfUIRoot = true)]
public class HorseBloodLineTab : FENVELIX.Singleton<HorseBloodLineTab>
{
    [SerializeField]
    GameObject contentBreedObj;
    //the table infomation
    [SerializeField]
    UIScrollView scrollViewOfFullBreed;
    [SerializeField]
    GameObject TheoryObj;
    [SerializeField]
    GameObject listTheoryObj;
    /// <summary>
    /// Holds the entity from the latest successful reply and is assigned in the reply handler
    /// before SetFullFamilyTreeData runs. SetStockType and the first two grid depths read this
    /// field rather than a parameter. Until a reply arrives it is null, so calling SetStockType
    /// with a nonzero type before then would throw a NullReferenceException.
    /// </summary>
    HorseBloodEntity horseBloodData;
    public bool isRequest = false;

    [SerializeField]
    UILabel s_F1_Name;
    [SerializeField]
    UILabel s_M1_Name;
    [SerializeField]
    UILabel s_F1_Stock;
    [SerializeField]
    UILabel s_M1_Stock;
    [SerializeField]
    UISprite s_F1_BloodType;
    [SerializeField]
    UISprite s_M1_BloodType;
    [SerializeField]
    UILabel s_F1_F2_Name;
    [SerializeField]
    UILabel s_F1_M2_Name;
    [SerializeField]
    UILabel s_M1_F2_Name;
    [SerializeField]
    UILabel s_M1_M2_Name;
    [SerializeField]
    UILabel s_F1_F2_Stock;
    [SerializeField]
    UILabel s_F1_M2_Stock;
    [SerializeField]
    UILabel s_M1_F2_Stock;
    [SerializeField]
    UILabel s_M1_M2_Stock;
    [SerializeField]
    UISprite s_F1_F2_BloodType;
    [SerializeField]
    UISprite s_F1_M2_BloodType;
    [SerializeField]
    UISprite s_M1_F2_BloodType;
    [SerializeField]
    UISprite s_M1_M2_BloodType;

    /// <summary>
    /// One- and two-segment cells. SetFullFamilyTreeData fills them from the fields of
    /// this.horseBloodData whose path has the same shape; for example, F1_M2_Name takes
    /// familyTreeName.titi_haha. Each cell at these depths has a Stock label that gets text.
    /// </summary>
    [SerializeField]
    UILabel F1_Name;
    [SerializeField]
    UILabel M1_Name;
    [SerializeField]
    UILabel F1_Stock;
    [SerializeField]
    UILabel M1_Stock;
    [SerializeField]
    UISprite F1_BloodType;
    [SerializeField]
    UISprite M1_BloodType;
    [SerializeField]
    UILabel F1_F2_Name;
    [SerializeField]
    UILabel F1_M2_Name;
    [SerializeField]
    UILabel M1_F2_Name;
    [SerializeField]
    UILabel M1_M2_Name;
    [SerializeField]
    UILabel F1_F2_Stock;
    [SerializeField]
    UILabel F1_M2_Stock;
    [SerializeField]
    UILabel M1_F2_Stock;
    [SerializeField]
    UILabel M1_M2_Stock;
    [SerializeField]
    UISprite F1_F2_BloodType;
    [SerializeField]
    UISprite F1_M2_BloodType;
    [SerializeField]
    UISprite M1_F2_BloodType;
    [SerializeField]
    UISprite M1_M2_BloodType;

    /// <summary>
    /// Three-segment cells, filled from the parameter of SetFullFamilyTreeData. This is the deepest
    /// level whose Stock labels are written.
    /// </summary>
    [SerializeField]
    UILabel F1_F2_F3_Name;
    [SerializeField]
    UILabel F1_F2_M3_Name;
    [SerializeField]
    UILabel F1_M2_F3_Name;
    [SerializeField]
    UILabel F1_M2_M3_Name;
    [SerializeField]
    UILabel M1_F2_F3_Name;
    [SerializeField]
    UILabel M1_F2_M3_Name;
    [SerializeField]
    UILabel M1_M2_F3_Name;
    [SerializeField]
    UILabel M1_M2_M3_Name;
    [SerializeField]
    UILabel F1_F2_F3_Stock;
    [SerializeField]
    UILabel F1_F2_M3_Stock;
    [SerializeField]
    UILabel F1_M2_F3_Stock;
    [SerializeField]
    UILabel F1_M2_M3_Stock;
    [SerializeField]
    UILabel M1_F2_F3_Stock;
    [SerializeField]
    UILabel M1_F2_M3_Stock;
    [SerializeField]
    UILabel M1_M2_F3_Stock;
    [SerializeField]
    UILabel M1_M2_M3_Stock;
    [SerializeField]
    UISprite F1_F2_F3_BloodType;
    [SerializeField]
    UISprite F1_F2_M3_BloodType;
    [SerializeField]
    UISprite F1_M2_F3_BloodType;
    [SerializeField]
    UISprite F1_M2_M3_BloodType;
    [SerializeField]
    UISprite M1_F2_F3_BloodType;
    [SerializeField]
    UISprite M1_F2_M3_BloodType;
    [SerializeField]
    UISprite M1_M2_F3_BloodType;
    [SerializeField]
    UISprite M1_M2_M3_BloodType;


    /// <summary>
    /// Four-segment name labels. From this depth down the grid has only names and icons, with no
    /// stock text.
    /// </summary>
    [SerializeField]
    UILabel F1_F2_F3_F4_Name;
    [SerializeField]
    UILabel F1_F2_F3_M4_Name;
    [SerializeField]
    UILabel F1_F2_M3_F4_Name;
    [SerializeField]
    UILabel F1_F2_M3_M4_Name;
    [SerializeField]
    UILabel F1_M2_F3_F4_Name;
    [SerializeField]
    UILabel F1_M2_F3_M4_Name;
    [SerializeField]
    UILabel F1_M2_M3_F4_Name;
    [SerializeField]
    UILabel F1_M2_M3_M4_Name;
    [SerializeField]
    UILabel M1_F2_F3_F4_Name;
    [SerializeField]
    UILabel M1_F2_F3_M4_Name;
    [SerializeField]
    UILabel M1_F2_M3_F4_Name;
    [SerializeField]
    UILabel M1_F2_M3_M4_Name;
    [SerializeField]
    UILabel M1_M2_F3_F4_Name;
    [SerializeField]
    UILabel M1_M2_F3_M4_Name;
    [SerializeField]
    UILabel M1_M2_M3_F4_Name;
    [SerializeField]
    UILabel M1_M2_M3_M4_Name;

    /// <summary>
    /// Four-segment stock icons, each shown or hidden by SetStockType according to its stock type.
    /// </summary>
    [SerializeField]
    UISprite F1_F2_F3_F4_BloodType;
    [SerializeField]
    UISprite F1_F2_F3_M4_BloodType;
    [SerializeField]
    UISprite F1_F2_M3_F4_BloodType;
    [SerializeField]
    UISprite F1_F2_M3_M4_BloodType;
    [SerializeField]
    UISprite F1_M2_F3_F4_BloodType;
    [SerializeField]
    UISprite F1_M2_F3_M4_BloodType;
    [SerializeField]
    UISprite F1_M2_M3_F4_BloodType;
    [SerializeField]
    UISprite F1_M2_M3_M4_BloodType;
    [SerializeField]
    UISprite M1_F2_F3_F4_BloodType;
    [SerializeField]
    UISprite M1_F2_F3_M4_BloodType;
    [SerializeField]
    UISprite M1_F2_M3_F4_BloodType;
    [SerializeField]
    UISprite M1_F2_M3_M4_BloodType;
    [SerializeField]
    UISprite M1_M2_F3_F4_BloodType;
    [SerializeField]
    UISprite M1_M2_F3_M4_BloodType;
    [SerializeField]
    UISprite M1_M2_M3_F4_BloodType;
    [SerializeField]
    UISprite M1_M2_M3_M4_BloodType;

    /// <summary>
    /// Five-segment names for the sixteen paths that start with F1, filled from the familyTreeName
    /// fields that start with titi.
    /// </summary>
    [SerializeField]
    UILabel F1_F2_F3_F4_F5_Name;
    [SerializeField]
    UILabel F1_F2_F3_F4_M5_Name;
    [SerializeField]
    UILabel F1_F2_F3_M4_F5_Name;
    [SerializeField]
    UILabel F1_F2_F3_M4_M5_Name;
    [SerializeField]
    UILabel F1_F2_M3_F4_F5_Name;
    [SerializeField]
    UILabel F1_F2_M3_F4_M5_Name;
    [SerializeField]
    UILabel F1_F2_M3_M4_F5_Name;
    [SerializeField]
    UILabel F1_F2_M3_M4_M5_Name;
    [SerializeField]
    UILabel F1_M2_F3_F4_F5_Name;
    [SerializeField]
    UILabel F1_M2_F3_F4_M5_Name;
    [SerializeField]
    UILabel F1_M2_F3_M4_F5_Name;
    [SerializeField]
    UILabel F1_M2_F3_M4_M5_Name;
    [SerializeField]
    UILabel F1_M2_M3_F4_F5_Name;
    [SerializeField]
    UILabel F1_M2_M3_F4_M5_Name;
    [SerializeField]
    UILabel F1_M2_M3_M4_F5_Name;
    [SerializeField]
    UILabel F1_M2_M3_M4_M5_Name;

    /// <summary>
    /// Stock icons for the same sixteen F1 paths, in the same order as the labels above.
    /// </summary>
    [SerializeField]
    UISprite F1_F2_F3_F4_F5_BloodType;
    [SerializeField]
    UISprite F1_F2_F3_F4_M5_BloodType;
    [SerializeField]
    UISprite F1_F2_F3_M4_F5_BloodType;
    [SerializeField]
    UISprite F1_F2_F3_M4_M5_BloodType;
    [SerializeField]
    UISprite F1_F2_M3_F4_F5_BloodType;
    [SerializeField]
    UISprite F1_F2_M3_F4_M5_BloodType;
    [SerializeField]
    UISprite F1_F2_M3_M4_F5_BloodType;
    [SerializeField]
    UISprite F1_F2_M3_M4_M5_BloodType;
    [SerializeField]
    UISprite F1_M2_F3_F4_F5_BloodType;
    [SerializeField]
    UISprite F1_M2_F3_F4_M5_BloodType;
    [SerializeField]
    UISprite F1_M2_F3_M4_F5_BloodType;
    [SerializeField]
    UISprite F1_M2_F3_M4_M5_BloodType;
    [SerializeField]
    UISprite F1_M2_M3_F4_F5_BloodType;
    [SerializeField]
    UISprite F1_M2_M3_F4_M5_BloodType;
    [SerializeField]
    UISprite F1_M2_M3_M4_F5_BloodType;
    [SerializeField]
    UISprite F1_M2_M3_M4_M5_BloodType;

    /// <summary>
    /// Five-segment names for the sixteen paths that start with M1, filled from the familyTreeName
    /// fields that start with haha.
    /// </summary>
    [SerializeField]
    UILabel M1_F2_F3_F4_F5_Name;
    [SerializeField]
    UILabel M1_F2_F3_F4_M5_Name;
    [SerializeField]
    UILabel M1_F2_F3_M4_F5_Name;
    [SerializeField]
    UILabel M1_F2_F3_M4_M5_Name;
    [SerializeField]
    UILabel M1_F2_M3_F4_F5_Name;
    [SerializeField]
    UILabel M1_F2_M3_F4_M5_Name;
    [SerializeField]
    UILabel M1_F2_M3_M4_F5_Name;
    [SerializeField]
    UILabel M1_F2_M3_M4_M5_Name;
    [SerializeField]
    UILabel M1_M2_F3_F4_F5_Name;
    [SerializeField]
    UILabel M1_M2_F3_F4_M5_Name;
    [SerializeField]
    UILabel M1_M2_F3_M4_F5_Name;
    [SerializeField]
    UILabel M1_M2_F3_M4_M5_Name;
    [SerializeField]
    UILabel M1_M2_M3_F4_F5_Name;
    [SerializeField]
    UILabel M1_M2_M3_F4_M5_Name;
    [SerializeField]
    UILabel M1_M2_M3_M4_F5_Name;
    [SerializeField]
    UILabel M1_M2_M3_M4_M5_Name;
    /// <summary>
    /// Stock icons for the sixteen M1 paths at depth five.
    /// </summary>
    [SerializeField]
    UISprite M1_F2_F3_F4_F5_BloodType;
    [SerializeField]
    UISprite M1_F2_F3_F4_M5_BloodType;
    [SerializeField]
    UISprite M1_F2_F3_M4_F5_BloodType;
    [SerializeField]
    UISprite M1_F2_F3_M4_M5_BloodType;
    [SerializeField]
    UISprite M1_F2_M3_F4_F5_BloodType;
    [SerializeField]
    UISprite M1_F2_M3_F4_M5_BloodType;
    [SerializeField]
    UISprite M1_F2_M3_M4_F5_BloodType;
    [SerializeField]
    UISprite M1_F2_M3_M4_M5_BloodType;
    [SerializeField]
    UISprite M1_M2_F3_F4_F5_BloodType;
    [SerializeField]
    UISprite M1_M2_F3_F4_M5_BloodType;
    [SerializeField]
    UISprite M1_M2_F3_M4_F5_BloodType;
    [SerializeField]
    UISprite M1_M2_F3_M4_M5_BloodType;
    [SerializeField]
    UISprite M1_M2_M3_F4_F5_BloodType;
    [SerializeField]
    UISprite M1_M2_M3_F4_M5_BloodType;
    [SerializeField]
    UISprite M1_M2_M3_M4_F5_BloodType;
    [SerializeField]
    UISprite M1_M2_M3_M4_M5_BloodType;

    [SerializeField]
    GameObject moreInfoObj;
    /// <summary>
    /// Its onClick is assigned in Start and points at OnBackToSmallInfoButtonPress.
    /// </summary>
    [SerializeField]
    private GUIButton backToSmallInfoBtn;

    /// <summary>
    /// Assigns the handler with = rather than adding to it, so any earlier onClick is replaced.
    /// Unity calls Start once, before the first frame the enabled script updates, so the button
    /// works from the popup's first shown frame.
    /// </summary>
    private void Start()
    {
        backToSmallInfoBtn.onClick = OnBackToSmallInfoButtonPress;
    }

    /// <summary>
    /// Shows or hides one stock icon. A type of 0 only deactivates the sprite's GameObject and
    /// leaves its old spriteName in place. Any other value activates the sprite and asks
    /// horseBloodData.stockType.SetStockTypeName to turn the number into a sprite name; for
    /// example, type 3 shows whatever name SetStockTypeName(3) returns. The lookup uses the stored
    /// field, not an argument, so it depends on a reply having been stored first, even for outside
    /// callers of this public method.
    /// </summary>
    public void SetStockType(int type, UISprite familiy_stock_icon)
    {
        if (type == 0)
        {
            familiy_stock_icon.gameObject.SetActive(false);
        }
        else
        {
            familiy_stock_icon.gameObject.SetActive(true);
            familiy_stock_icon.spriteName = "" + horseBloodData.stockType.SetStockTypeName(type);
        }
    }
    /// <summary>
    /// Writes the name, then picks the colour from bloodType: 2 gives red, and every other value,
    /// such as 0, 1 or 3, gives black. Both branches assign a colour, so a label refilled for
    /// another horse never keeps an earlier red.
    /// </summary>
    private void SetHorseNameAndTextColor(int bloodType, string horseName, UILabel nameLabel)
    {
        nameLabel.text = horseName;

        if (bloodType == 2)
        {
            nameLabel.color = Color.red;
        }
        else
        {
            nameLabel.color = Color.black;
        }
    }

    /// <summary>
    /// Writes every cell of the five-depth grid. For each path it sends the textColor and
    /// familyTreeName values to SetHorseNameAndTextColor and the stockType value to SetStockType;
    /// for depths one to three it also copies familyTreeStock into the Stock label. Depths one and
    /// two read the horseBloodData field, while depths three to five read pHorseBloodData. The only
    /// caller here passes the same object it has just stored, so both halves describe one horse.
    /// Passing a different entity would mix two pedigrees in one grid.
    /// </summary>
    private void SetFullFamilyTreeData(HorseBloodEntity pHorseBloodData)
    {
        // Depth one has two cells, each with a name, a colour, an icon and stock text, all read
        // from the stored field.
        SetHorseNameAndTextColor(horseBloodData.textColor.titi, horseBloodData.familyTreeName.titi, F1_Name);
        SetStockType(horseBloodData.stockType.titi, F1_BloodType);
        F1_Stock.text = horseBloodData.familyTreeStock.titi;
        SetHorseNameAndTextColor(horseBloodData.textColor.haha, horseBloodData.familyTreeName.haha, M1_Name);
        SetStockType(horseBloodData.stockType.haha, M1_BloodType);
        M1_Stock.text = horseBloodData.familyTreeStock.haha;

        // Depth two has four cells, still read from the field. For example, textColor.titi_haha,
        // familyTreeName.titi_haha, stockType.titi_haha and familyTreeStock.titi_haha all land in
        // the F1_M2 cell.
        SetHorseNameAndTextColor(horseBloodData.textColor.titi_titi, horseBloodData.familyTreeName.titi_titi, F1_F2_Name);
        SetStockType(horseBloodData.stockType.titi_titi, F1_F2_BloodType);
        F1_F2_Stock.text = horseBloodData.familyTreeStock.titi_titi;
        SetHorseNameAndTextColor(horseBloodData.textColor.titi_haha, horseBloodData.familyTreeName.titi_haha, F1_M2_Name);
        SetStockType(horseBloodData.stockType.titi_haha, F1_M2_BloodType);
        F1_M2_Stock.text = horseBloodData.familyTreeStock.titi_haha;
        SetHorseNameAndTextColor(horseBloodData.textColor.haha_titi, horseBloodData.familyTreeName.haha_titi, M1_F2_Name);
        SetStockType(horseBloodData.stockType.haha_titi, M1_F2_BloodType);
        M1_F2_Stock.text = horseBloodData.familyTreeStock.haha_titi;
        SetHorseNameAndTextColor(horseBloodData.textColor.haha_haha, horseBloodData.familyTreeName.haha_haha, M1_M2_Name);
        SetStockType(horseBloodData.stockType.haha_haha, M1_M2_BloodType);
        M1_M2_Stock.text = horseBloodData.familyTreeStock.haha_haha;

        // From here on the source is the parameter, not the field. Depth three has eight cells,
        // and each of them still gets stock text.
        SetHorseNameAndTextColor(pHorseBloodData.textColor.titi_titi_titi, pHorseBloodData.familyTreeName.titi_titi_titi, F1_F2_F3_Name);
        SetStockType(pHorseBloodData.stockType.titi_titi_titi, F1_F2_F3_BloodType);
        F1_F2_F3_Stock.text = pHorseBloodData.familyTreeStock.titi_titi_titi;
        SetHorseNameAndTextColor(pHorseBloodData.textColor.titi_titi_haha, pHorseBloodData.familyTreeName.titi_titi_haha, F1_F2_M3_Name);
        SetStockType(pHorseBloodData.stockType.titi_titi_haha, F1_F2_M3_BloodType);
        F1_F2_M3_Stock.text = pHorseBloodData.familyTreeStock.titi_titi_haha;
        SetHorseNameAndTextColor(pHorseBloodData.textColor.titi_haha_titi, pHorseBloodData.familyTreeName.titi_haha_titi, F1_M2_F3_Name);
        SetStockType(pHorseBloodData.stockType.titi_haha_titi, F1_M2_F3_BloodType);
        F1_M2_F3_Stock.text = pHorseBloodData.familyTreeStock.titi_haha_titi;
        SetHorseNameAndTextColor(pHorseBloodData.textColor.titi_haha_haha, pHorseBloodData.familyTreeName.titi_haha_haha, F1_M2_M3_Name);
        SetStockType(pHorseBloodData.stockType.titi_haha_haha, F1_M2_M3_BloodType);
        F1_M2_M3_Stock.text = pHorseBloodData.familyTreeStock.titi_haha_haha;
        SetHorseNameAndTextColor(pHorseBloodData.textColor.haha_titi_titi, pHorseBloodData.familyTreeName.haha_titi_titi, M1_F2_F3_Name);
        SetStockType(pHorseBloodData.stockType.haha_titi_titi, M1_F2_F3_BloodType);
        M1_F2_F3_Stock.text = pHorseBloodData.familyTreeStock.haha_titi_titi;
        SetHorseNameAndTextColor(pHorseBloodData.textColor.haha_titi_haha, pHorseBloodData.familyTreeName.haha_titi_haha, M1_F2_M3_Name);
        SetStockType(pHorseBloodData.stockType.haha_titi_haha, M1_F2_M3_BloodType);
        M1_F2_M3_Stock.text = pHorseBloodData.familyTreeStock.haha_titi_haha;
        SetHorseNameAndTextColor(pHorseBloodData.textColor.haha_haha_titi, pHorseBloodData.familyTreeName.haha_haha_titi, M1_M2_F3_Name);
        SetStockType(pHorseBloodData.stockType.haha_haha_titi, M1_M2_F3_BloodType);
        M1_M2_F3_Stock.text = pHorseBloodData.familyTreeStock.haha_haha_titi;
        SetHorseNameAndTextColor(pHorseBloodData.textColor.haha_haha_haha, pHorseBloodData.familyTreeName.haha_haha_haha, M1_M2_M3_Name);
        SetStockType(pHorseBloodData.stockType.haha_haha_haha, M1_M2_M3_BloodType);
        M1_M2_M3_Stock.text = pHorseBloodData.familyTreeStock.haha_haha_haha;


        // Depth four has sixteen cells. Only the name, colour and icon are set, so any text in the
        // four-segment Stock labels is not written by this method.
        SetHorseNameAndTextColor(pHorseBloodData.textColor.titi_titi_titi_titi, pHorseBloodData.familyTreeName.titi_titi_titi_titi, F1_F2_F3_F4_Name);
        SetStockType(pHorseBloodData.stockType.titi_titi_titi_titi, F1_F2_F3_F4_BloodType);
        SetHorseNameAndTextColor(pHorseBloodData.textColor.titi_titi_titi_haha, pHorseBloodData.familyTreeName.titi_titi_titi_haha, F1_F2_F3_M4_Name);
        SetStockType(pHorseBloodData.stockType.titi_titi_titi_haha, F1_F2_F3_M4_BloodType);
        SetHorseNameAndTextColor(pHorseBloodData.textColor.titi_titi_haha_titi, pHorseBloodData.familyTreeName.titi_titi_haha_titi, F1_F2_M3_F4_Name);
        SetStockType(pHorseBloodData.stockType.titi_titi_haha_titi, F1_F2_M3_F4_BloodType);
        SetHorseNameAndTextColor(pHorseBloodData.textColor.titi_titi_haha_haha, pHorseBloodData.familyTreeName.titi_titi_haha_haha, F1_F2_M3_M4_Name);
        SetStockType(pHorseBloodData.stockType.titi_titi_haha_haha, F1_F2_M3_M4_BloodType);
        SetHorseNameAndTextColor(pHorseBloodData.textColor.titi_haha_titi_titi, pHorseBloodData.familyTreeName.titi_haha_titi_titi, F1_M2_F3_F4_Name);
        SetStockType(pHorseBloodData.stockType.titi_haha_titi_titi, F1_M2_F3_F4_BloodType);
        SetHorseNameAndTextColor(pHorseBloodData.textColor.titi_haha_titi_haha, pHorseBloodData.familyTreeName.titi_haha_titi_haha, F1_M2_F3_M4_Name);
        SetStockType(pHorseBloodData.stockType.titi_haha_titi_haha, F1_M2_F3_M4_BloodType);
        SetHorseNameAndTextColor(pHorseBloodData.textColor.titi_haha_haha_titi, pHorseBloodData.familyTreeName.titi_haha_haha_titi, F1_M2_M3_F4_Name);
        SetStockType(pHorseBloodData.stockType.titi_haha_haha_titi, F1_M2_M3_F4_BloodType);
        SetHorseNameAndTextColor(pHorseBloodData.textColor.titi_haha_haha_haha, pHorseBloodData.familyTreeName.titi_haha_haha_haha, F1_M2_M3_M4_Name);
        SetStockType(pHorseBloodData.stockType.titi_haha_haha_haha, F1_M2_M3_M4_BloodType);
        SetHorseNameAndTextColor(pHorseBloodData.textColor.haha_titi_titi_titi, pHorseBloodData.familyTreeName.haha_titi_titi_titi, M1_F2_F3_F4_Name);
        SetStockType(pHorseBloodData.stockType.haha_titi_titi_titi, M1_F2_F3_F4_BloodType);
        SetHorseNameAndTextColor(pHorseBloodData.textColor.haha_titi_titi_haha, pHorseBloodData.familyTreeName.haha_titi_titi_haha, M1_F2_F3_M4_Name);
        SetStockType(pHorseBloodData.stockType.haha_titi_titi_haha, M1_F2_F3_M4_BloodType);
        SetHorseNameAndTextColor(pHorseBloodData.textColor.haha_titi_haha_titi, pHorseBloodData.familyTreeName.haha_titi_haha_titi, M1_F2_M3_F4_Name);
        SetStockType(pHorseBloodData.stockType.haha_titi_haha_titi, M1_F2_M3_F4_BloodType);
        SetHorseNameAndTextColor(pHorseBloodData.textColor.haha_titi_haha_haha, pHorseBloodData.familyTreeName.haha_titi_haha_haha, M1_F2_M3_M4_Name);
        SetStockType(pHorseBloodData.stockType.haha_titi_haha_haha, M1_F2_M3_M4_BloodType);
        SetHorseNameAndTextColor(pHorseBloodData.textColor.haha_haha_titi_titi, pHorseBloodData.familyTreeName.haha_haha_titi_titi, M1_M2_F3_F4_Name);
        SetStockType(pHorseBloodData.stockType.haha_haha_titi_titi, M1_M2_F3_F4_BloodType);
        SetHorseNameAndTextColor(pHorseBloodData.textColor.haha_haha_titi_haha, pHorseBloodData.familyTreeName.haha_haha_titi_haha, M1_M2_F3_M4_Name);
        SetStockType(pHorseBloodData.stockType.haha_haha_titi_haha, M1_M2_F3_M4_BloodType);
        SetHorseNameAndTextColor(pHorseBloodData.textColor.haha_haha_haha_titi, pHorseBloodData.familyTreeName.haha_haha_haha_titi, M1_M2_M3_F4_Name);
        SetStockType(pHorseBloodData.stockType.haha_haha_haha_titi, M1_M2_M3_F4_BloodType);
        SetHorseNameAndTextColor(pHorseBloodData.textColor.haha_haha_haha_haha, pHorseBloodData.familyTreeName.haha_haha_haha_haha, M1_M2_M3_M4_Name);
        SetStockType(pHorseBloodData.stockType.haha_haha_haha_haha, M1_M2_M3_M4_BloodType);

        // Depth five has thirty-two cells: first the sixteen paths starting with titi, then the
        // sixteen starting with haha. Again only the name, colour and icon are set.
        SetHorseNameAndTextColor(pHorseBloodData.textColor.titi_titi_titi_titi_titi, pHorseBloodData.familyTreeName.titi_titi_titi_titi_titi, F1_F2_F3_F4_F5_Name);
        SetStockType(pHorseBloodData.stockType.titi_titi_titi_titi_titi, F1_F2_F3_F4_F5_BloodType);
        SetHorseNameAndTextColor(pHorseBloodData.textColor.titi_titi_titi_titi_haha, pHorseBloodData.familyTreeName.titi_titi_titi_titi_haha, F1_F2_F3_F4_M5_Name);
        SetStockType(pHorseBloodData.stockType.titi_titi_titi_titi_haha, F1_F2_F3_F4_M5_BloodType);
        SetHorseNameAndTextColor(pHorseBloodData.textColor.titi_titi_titi_haha_titi, pHorseBloodData.familyTreeName.titi_titi_titi_haha_titi, F1_F2_F3_M4_F5_Name);
        SetStockType(pHorseBloodData.stockType.titi_titi_titi_haha_titi, F1_F2_F3_M4_F5_BloodType);
        SetHorseNameAndTextColor(pHorseBloodData.textColor.titi_titi_titi_haha_haha, pHorseBloodData.familyTreeName.titi_titi_titi_haha_haha, F1_F2_F3_M4_M5_Name);
        SetStockType(pHorseBloodData.stockType.titi_titi_titi_haha_haha, F1_F2_F3_M4_M5_BloodType);
        SetHorseNameAndTextColor(pHorseBloodData.textColor.titi_titi_haha_titi_titi, pHorseBloodData.familyTreeName.titi_titi_haha_titi_titi, F1_F2_M3_F4_F5_Name);
        SetStockType(pHorseBloodData.stockType.titi_titi_haha_titi_titi, F1_F2_M3_F4_F5_BloodType);
        SetHorseNameAndTextColor(pHorseBloodData.textColor.titi_titi_haha_titi_haha, pHorseBloodData.familyTreeName.titi_titi_haha_titi_haha, F1_F2_M3_F4_M5_Name);
        SetStockType(pHorseBloodData.stockType.titi_titi_haha_titi_haha, F1_F2_M3_F4_M5_BloodType);
        SetHorseNameAndTextColor(pHorseBloodData.textColor.titi_titi_haha_haha_titi, pHorseBloodData.familyTreeName.titi_titi_haha_haha_titi, F1_F2_M3_M4_F5_Name);
        SetStockType(pHorseBloodData.stockType.titi_titi_haha_haha_titi, F1_F2_M3_M4_F5_BloodType);
        SetHorseNameAndTextColor(pHorseBloodData.textColor.titi_titi_haha_haha_haha, pHorseBloodData.familyTreeName.titi_titi_haha_haha_haha, F1_F2_M3_M4_M5_Name);
        SetStockType(pHorseBloodData.stockType.titi_titi_haha_haha_haha, F1_F2_M3_M4_M5_BloodType);
        SetHorseNameAndTextColor(pHorseBloodData.textColor.titi_haha_titi_titi_titi, pHorseBloodData.familyTreeName.titi_haha_titi_titi_titi, F1_M2_F3_F4_F5_Name);
        SetStockType(pHorseBloodData.stockType.titi_haha_titi_titi_titi, F1_M2_F3_F4_F5_BloodType);
        SetHorseNameAndTextColor(pHorseBloodData.textColor.titi_haha_titi_titi_haha, pHorseBloodData.familyTreeName.titi_haha_titi_titi_haha, F1_M2_F3_F4_M5_Name);
        SetStockType(pHorseBloodData.stockType.titi_haha_titi_titi_haha, F1_M2_F3_F4_M5_BloodType);
        SetHorseNameAndTextColor(pHorseBloodData.textColor.titi_haha_titi_haha_titi, pHorseBloodData.familyTreeName.titi_haha_titi_haha_titi, F1_M2_F3_M4_F5_Name);
        SetStockType(pHorseBloodData.stockType.titi_haha_titi_haha_titi, F1_M2_F3_M4_F5_BloodType);
        SetHorseNameAndTextColor(pHorseBloodData.textColor.titi_haha_titi_haha_haha, pHorseBloodData.familyTreeName.titi_haha_titi_haha_haha, F1_M2_F3_M4_M5_Name);
        SetStockType(pHorseBloodData.stockType.titi_haha_titi_haha_haha, F1_M2_F3_M4_M5_BloodType);
        SetHorseNameAndTextColor(pHorseBloodData.textColor.titi_haha_haha_titi_titi, pHorseBloodData.familyTreeName.titi_haha_haha_titi_titi, F1_M2_M3_F4_F5_Name);
        SetStockType(pHorseBloodData.stockType.titi_haha_haha_titi_titi, F1_M2_M3_F4_F5_BloodType);
        SetHorseNameAndTextColor(pHorseBloodData.textColor.titi_haha_haha_titi_haha, pHorseBloodData.familyTreeName.titi_haha_haha_titi_haha, F1_M2_M3_F4_M5_Name);
        SetStockType(pHorseBloodData.stockType.titi_haha_haha_titi_haha, F1_M2_M3_F4_M5_BloodType);
        SetHorseNameAndTextColor(pHorseBloodData.textColor.titi_haha_haha_haha_titi, pHorseBloodData.familyTreeName.titi_haha_haha_haha_titi, F1_M2_M3_M4_F5_Name);
        SetStockType(pHorseBloodData.stockType.titi_haha_haha_haha_titi, F1_M2_M3_M4_F5_BloodType);
        SetHorseNameAndTextColor(pHorseBloodData.textColor.titi_haha_haha_haha_haha, pHorseBloodData.familyTreeName.titi_haha_haha_haha_haha, F1_M2_M3_M4_M5_Name);
        SetStockType(pHorseBloodData.stockType.titi_haha_haha_haha_haha, F1_M2_M3_M4_M5_BloodType);
        SetHorseNameAndTextColor(pHorseBloodData.textColor.haha_titi_titi_titi_titi, pHorseBloodData.familyTreeName.haha_titi_titi_titi_titi, M1_F2_F3_F4_F5_Name);
        SetStockType(pHorseBloodData.stockType.haha_titi_titi_titi_titi, M1_F2_F3_F4_F5_BloodType);
        SetHorseNameAndTextColor(pHorseBloodData.textColor.haha_titi_titi_titi_haha, pHorseBloodData.familyTreeName.haha_titi_titi_titi_haha, M1_F2_F3_F4_M5_Name);
        SetStockType(pHorseBloodData.stockType.haha_titi_titi_titi_haha, M1_F2_F3_F4_M5_BloodType);
        SetHorseNameAndTextColor(pHorseBloodData.textColor.haha_titi_titi_haha_titi, pHorseBloodData.familyTreeName.haha_titi_titi_haha_titi, M1_F2_F3_M4_F5_Name);
        SetStockType(pHorseBloodData.stockType.haha_titi_titi_haha_titi, M1_F2_F3_M4_F5_BloodType);
        SetHorseNameAndTextColor(pHorseBloodData.textColor.haha_titi_titi_haha_haha, pHorseBloodData.familyTreeName.haha_titi_titi_haha_haha, M1_F2_F3_M4_M5_Name);
        SetStockType(pHorseBloodData.stockType.haha_titi_titi_haha_haha, M1_F2_F3_M4_M5_BloodType);
        SetHorseNameAndTextColor(pHorseBloodData.textColor.haha_titi_haha_titi_titi, pHorseBloodData.familyTreeName.haha_titi_haha_titi_titi, M1_F2_M3_F4_F5_Name);
        SetStockType(pHorseBloodData.stockType.haha_titi_haha_titi_titi, M1_F2_M3_F4_F5_BloodType);
        SetHorseNameAndTextColor(pHorseBloodData.textColor.haha_titi_haha_titi_haha, pHorseBloodData.familyTreeName.haha_titi_haha_titi_haha, M1_F2_M3_F4_M5_Name);
        SetStockType(pHorseBloodData.stockType.haha_titi_haha_titi_haha, M1_F2_M3_F4_M5_BloodType);
        SetHorseNameAndTextColor(pHorseBloodData.textColor.haha_titi_haha_haha_titi, pHorseBloodData.familyTreeName.haha_titi_haha_haha_titi, M1_F2_M3_M4_F5_Name);
        SetStockType(pHorseBloodData.stockType.haha_titi_haha_haha_titi, M1_F2_M3_M4_F5_BloodType);
        SetHorseNameAndTextColor(pHorseBloodData.textColor.haha_titi_haha_haha_haha, pHorseBloodData.familyTreeName.haha_titi_haha_haha_haha, M1_F2_M3_M4_M5_Name);
        SetStockType(pHorseBloodData.stockType.haha_titi_haha_haha_haha, M1_F2_M3_M4_M5_BloodType);
        SetHorseNameAndTextColor(pHorseBloodData.textColor.haha_haha_titi_titi_titi, pHorseBloodData.familyTreeName.haha_haha_titi_titi_titi, M1_M2_F3_F4_F5_Name);
        SetStockType(pHorseBloodData.stockType.haha_haha_titi_titi_titi, M1_M2_F3_F4_F5_BloodType);
        SetHorseNameAndTextColor(pHorseBloodData.textColor.haha_haha_titi_titi_haha, pHorseBloodData.familyTreeName.haha_haha_titi_titi_haha, M1_M2_F3_F4_M5_Name);
        SetStockType(pHorseBloodData.stockType.haha_haha_titi_titi_haha, M1_M2_F3_F4_M5_BloodType);
        SetHorseNameAndTextColor(pHorseBloodData.textColor.haha_haha_titi_haha_titi, pHorseBloodData.familyTreeName.haha_haha_titi_haha_titi, M1_M2_F3_M4_F5_Name);
        SetStockType(pHorseBloodData.stockType.haha_haha_titi_haha_titi, M1_M2_F3_M4_F5_BloodType);
        SetHorseNameAndTextColor(pHorseBloodData.textColor.haha_haha_titi_haha_haha, pHorseBloodData.familyTreeName.haha_haha_titi_haha_haha, M1_M2_F3_M4_M5_Name);
        SetStockType(pHorseBloodData.stockType.haha_haha_titi_haha_haha, M1_M2_F3_M4_M5_BloodType);
        SetHorseNameAndTextColor(pHorseBloodData.textColor.haha_haha_haha_titi_titi, pHorseBloodData.familyTreeName.haha_haha_haha_titi_titi, M1_M2_M3_F4_F5_Name);
        SetStockType(pHorseBloodData.stockType.haha_haha_haha_titi_titi, M1_M2_M3_F4_F5_BloodType);
        SetHorseNameAndTextColor(pHorseBloodData.textColor.haha_haha_haha_titi_haha, pHorseBloodData.familyTreeName.haha_haha_haha_titi_haha, M1_M2_M3_F4_M5_Name);
        SetStockType(pHorseBloodData.stockType.haha_haha_haha_titi_haha, M1_M2_M3_F4_M5_BloodType);
        SetHorseNameAndTextColor(pHorseBloodData.textColor.haha_haha_haha_haha_titi, pHorseBloodData.familyTreeName.haha_haha_haha_haha_titi, M1_M2_M3_M4_F5_Name);
        SetStockType(pHorseBloodData.stockType.haha_haha_haha_haha_titi, M1_M2_M3_M4_F5_BloodType);
        SetHorseNameAndTextColor(pHorseBloodData.textColor.haha_haha_haha_haha_haha, pHorseBloodData.familyTreeName.haha_haha_haha_haha_haha, M1_M2_M3_M4_M5_Name);
        SetStockType(pHorseBloodData.stockType.haha_haha_haha_haha_haha, M1_M2_M3_M4_M5_BloodType);
    }

    /// <summary>
    /// Set to true only in the success branch of the reply handler.
    /// </summary>
    bool isRequestMore = false;
    /// <summary>
    /// Kept from the request because the reply handler's signature carries no card id. The handler
    /// passes it to every card row, and it always holds the cardId of the most recent call.
    /// </summary>
    int horseId;
    /// <summary>
    /// Starts a blood-info load for one card. It stores the id, hides every card row's rarity icon
    /// so none shows while the reply is pending, and passes the three-argument overload below as
    /// the callback. If the reply reports an error the icons stay hidden, because only the success
    /// path turns them back on.
    /// </summary>
    public void OnGetMoreBloodInfo(int cardId)
    {
        horseId = cardId;
        for (int i = 0; i < listCardHorseInfo.Length; i++)
        {
            listCardHorseInfo[i].GetRarityIcon.gameObject.SetActive(false);
        }
        ModuleHandler.API.HorseDetail.GetHorseRaceBloodInfo(cardId, OnGetMoreBloodInfo);
    }

    /// <summary>
    /// Card rows filled by index from the reply's listCardInfo. The reply must provide an entry for
    /// every index of this array, or the fill loop reads past the end of its list.
    /// </summary>
    [SerializeField]
    CardHorseBloodTableInfo[] listCardHorseInfo;
    /// <summary>
    /// Handles the reply. A null or empty errorCode counts as success. Any other code is only
    /// logged, which leaves the stored entity, the grid and the card rows from an earlier reply as
    /// they were.
    /// </summary>
    void OnGetMoreBloodInfo(string errorCode, string errorMessage, DataRow data)
    {
        if (string.IsNullOrEmpty(errorCode))
        {
            // The popup is activated before any of it is filled. AddMissingComponent attaches the
            // camera popup component only when it is not already present, so repeated replies
            // don't add copies.
            gameObject.SetActive(true);
            gameObject.AddMissingComponent<AttachToCameraPopupComponent>();
            isRequestMore = true;
            // The cast throws an InvalidCastException if the DataRow is not a HorseBloodEntity.
            // The local variable shadows the field, so the next line is what makes the entity
            // visible to SetStockType and to the first two grid depths. That assignment must stay
            // ahead of SetFullFamilyTreeData.
            HorseBloodEntity horseBloodData = (HorseBloodEntity)data;
            this.horseBloodData = horseBloodData;
            // The inbreeding summary and the theory list are built into the serialized containers
            // contentBreedObj and listTheoryObj.
            DataManager.SetInBreedData(contentBreedObj, this.horseBloodData);
            DataManager.SetTheory(listTheoryObj, this.horseBloodData);

            //add data for full table
            SetFullFamilyTreeData(horseBloodData);
            // The full inbreeding list is placed into scrollViewOfFullBreed, after the grid has
            // been written.
            DataManager.SetFullInBreedData(horseBloodData, scrollViewOfFullBreed);
            // Rarity icons hidden when the request was sent come back only here, once the reply
            // has succeeded.
            for (int i = 0; i < listCardHorseInfo.Length; i++)
            {
                listCardHorseInfo[i].GetRarityIcon.gameObject.SetActive(true);
            }
            // Each row gets the entry at its own index together with the id stored at request
            // time. Row 0 takes listCardInfo[0], row 1 takes listCardInfo[1], and so on, so the
            // order of the rows on screen follows the order in the reply.
            for (int i = 0; i < listCardHorseInfo.Length; i++)
            {
                listCardHorseInfo[i].SetCardInfo(horseBloodData.listCardInfo[i], horseId);
            }
        }
        else
        {
            // A failure is written only to the Unity log. Nothing on screen changes, and the
            // rarity icons stay hidden.
            Debug.Log("Error when get more blood info: " + errorCode);
        }
    }
    #region event
    /// <summary>
    /// Closes the popup. Unity's Destroy takes effect at the end of the current frame, so the lines
    /// after it still run on a live object. The null check on HorseBloodSimpleTab.Instance lets the
    /// close finish even when that tab is not present.
    /// </summary>
    public void OnBackToSmallInfoButtonPress()
    {
        Destroy(gameObject);
        if(HorseBloodSimpleTab.Instance != null)
        {
            // Sets the simple tab's isShowFullTableBlood flag back to false after this popup is
            // destroyed.
            HorseBloodSimpleTab.Instance.isShowFullTableBlood = false;
        }
    }

    #endregion
}
