/*
 * Shows one horse as a card in lists, on NGUI widgets, and turns taps and swipes on the card into
 * selection, locking and navigation. SetHorseData runs three steps in order: BeforeSetHorseData,
 * Show and AfterSetHorseData. Together they write the HorseEntity into many labels and sprites,
 * pick which stacked info pages the card can cycle through, and show lock, material or origin
 * overlays. The page layout in displayingPageIndices is kept between refreshes and is cleared only
 * when the horse type changes. Taps and swipes go to scene singletons such as
 * ListCarryHorseManager, RecoverMatingCountManager, RarityUpgradeManager and the battle-race
 * managers. The card's selected look is kept in step with horseData.isChooseToSwipe.
 */
using System.Collections.Generic;
using UnityEngine;

public class HorseInfoItemManager : GUIButton
{
    /// <summary>
    /// Vertical step between stacked info pages. SelectDisplayingInfoPages places page i at y =
    /// -150 * i, and the swipe methods move the panel to y = +150 * n, so page n lines up where
    /// page 0 started.
    /// </summary>
    const int WIDTH_BETWEEN_INFO_OBJECT = 150;
    const int HEIGHT_SPRITE_OF_HORSE_STATS = 30;
    /// <summary>
    /// Divisor that turns experience_point into the progress bar value. For example, 33 gives 33 /
    /// 99 ≈ 0.333, and 99 gives 1.0.
    /// </summary>
    const float LENGTH_OF_EXP = 99f;
    /// <summary>
    /// The setter writes one value into the main label and the five per-page copies. The getter
    /// reads back only the main label. Show writes these labels directly rather than going through
    /// this property.
    /// </summary>
    public string HorseName
    {
        set
        {
            this.lblHorseName.text = value;
            this.horseNameForPage6.text = value;
            this.horseNameForPage7.text = value;
            this.horseNameForPage8.text = value;
            this.horseNameForPage9.text = value;
            this.horseNameForPage10.text = value;
        }

        get
        {
            return this.lblHorseName.text;
        }
    }

    [SerializeField]
    private UILabel lblHorseName;
    /// <summary>
    /// The ForPage fields that follow hold copies of a main label or sprite. Show writes the same
    /// value into every copy, so each info page shows the current horse.
    /// </summary>
    [SerializeField]
    private UILabel horseNameForPage6;
    [SerializeField]
    private UILabel horseNameForPage7;
    [SerializeField]
    private UILabel horseNameForPage8;
    [SerializeField]
    private UILabel horseNameForPage9;
    [SerializeField]
    private UILabel horseNameForPage10;
    [SerializeField]
    private UILabel horseAge10;
    [SerializeField]
    private UILabel lblHorseSex;
    [SerializeField]
    private UILabel horseSexForPage6;
    [SerializeField]
    private UILabel horseSexForPage7;
    [SerializeField]
    private UILabel horseSexForPage8;
    [SerializeField]
    private UILabel horseSexForPage9;
    [SerializeField]
    private UILabel horseSexForPage10;
    [SerializeField]
    private UILabel lblGrowthType;
    [SerializeField]
    private UILabel growthTypeForPage8;
    [SerializeField]
    private UILabel growthTypeForPage9;
    [SerializeField]
    private UILabel growthTypeForPage10;
    [SerializeField]
    private UILabel lblFavouriteTrack;
    [SerializeField]
    private UILabel favoriteForPage8;
    [SerializeField]
    private UILabel favoriteForPage9;
    [SerializeField]
    private UILabel favoriteForPage10;
    [SerializeField]
    private UILabel lblInstantaneous;
    [SerializeField]
    private UILabel instantaneousForPage8;
    [SerializeField]
    private UILabel instantaneousForPage9;
    [SerializeField]
    private UILabel instantaneousForPage10;
    [SerializeField]
    private UILabel lblGrassValue;
    [SerializeField]
    private UILabel grassValueForPage8;
    [SerializeField]
    private UILabel grassValueForPage9;
    [SerializeField]
    private UILabel grassValueForPage10;
    [SerializeField]
    private UILabel lblDirtValue;
    [SerializeField]
    private UILabel dirtValueForPage8;
    [SerializeField]
    private UILabel dirtValueForPage9;
    [SerializeField]
    private UILabel dirtValueForPage10;
    [SerializeField]
    private UILabel lblHorseBlood;
    [SerializeField]
    private UISprite bloodStockSprite;
    [SerializeField]
    private UILabel horseFatherName;
    [SerializeField]
    private UILabel horseMotherName;
    [SerializeField]
    private UILabel horseBloodName;
    [SerializeField]
    private UILabel lblTotalCount;
    [SerializeField]
    private UILabel totalCountForPage10;
    [SerializeField]
    private UILabel lblWinCount;
    [SerializeField]
    private UILabel winCountForPage10;
    [SerializeField]
    private GameObject battleResultContainer;
    [SerializeField]
    private UILabel lblAward;
    [SerializeField]
    private GameObject awardContainer;
    [SerializeField]
    private UILabel lblColor;
    [SerializeField]
    private UILabel furColorForPage8;
    [SerializeField]
    private UISprite speedSprite;
    [SerializeField]
    private UISprite staminaSprite;
    [SerializeField]
    private UISprite seiSprite;
    [SerializeField]
    private UISprite powerSprite;
    [SerializeField]
    private UISprite kuttoSprite;
    [SerializeField]
    private UISprite temperSprite;
    [SerializeField]
    private UISprite physicalSprite;
    [SerializeField]
    private UILabel lblFavouriteTraining;
    [SerializeField]
    private UILabel favouriteTrainingForPage7;
    [SerializeField]
    private UISprite favouriteTrainingSprite;
    [SerializeField]
    private UISprite favoriteTrainingSpriteForPage7;
    /// <summary>
    /// May be null. Show sets its value only when it is assigned in the scene.
    /// </summary>
    [SerializeField]
    private UIProgressBar exp;
    [SerializeField]
    private UILabel expValue;
    [SerializeField]
    private UISprite compatibilitySprite;
    [SerializeField]
    private UISprite rankSprite;
    /// <summary>
    /// Show turns on the first rankupStarNumber stars and turns off the rest, so 2 stars out of 5
    /// leaves slots 0 and 1 visible.
    /// </summary>
    [SerializeField]
    private UISprite[] rankStars;
    /// <summary>
    /// Skill slots. Show first disables every slot, then fills them in order from horseSkills, so
    /// skills left over from an earlier horse never remain.
    /// </summary>
    [SerializeField]
    private HorseSkillManager[] listSkillsObj;
    /// <summary>
    /// Its active state is the card's visible "chosen" flag. The press and swipe handlers check
    /// activeSelf to decide whether a tap chooses or unchooses the card.
    /// </summary>
    [SerializeField]
    private GameObject onChooseBackground;
    [SerializeField]
    private GameObject horseInfoObj;
    [SerializeField]
    private UILabel skillCountLabel;
    [SerializeField]
    private UILabel tiredLabel;
    [SerializeField]
    private UILabel healthLabel;
    [SerializeField]
    private UILabel lblConditionWeek;
    [SerializeField]
    private UISprite healthIcon;

    /// <summary>
    /// The entity currently on show. Most methods read it without a null check, so SetHorseData has
    /// to run before any press, swipe or lock call.
    /// </summary>
    public HorseEntity horseData;

    [SerializeField]
    private UITexture horseAvatar;

    [SerializeField]
    private UISprite isNew;

    [SerializeField]
    private UILabel lblLockTitle;

    [SerializeField]
    private UIPanel panelLock;
    
    [SerializeField]
    private UISprite rankCloneSprite1;
    
    [SerializeField]
    private UISprite rankCloneSprite2;

    [SerializeField]
    private UITexture horseAvatarClone;

    [SerializeField]
    private UISprite lockIcon;

    [SerializeField]
    private UILabel newSkillCount;

    /// <summary>
    /// These objects are created at runtime rather than set in the scene. AfterSetHorseData creates
    /// each one the first time it is needed and reuses it on later refreshes. HideMaterialHorseItem
    /// and HideOriginHorseItem switch them off again.
    /// </summary>
    UILabel                 lblMaterial;
    GameObject              panelMaterialHorse;
    GameObject              originHorseTitle;
    GameObject              rankAutoCombination;
    GameObject              rankUpArrow;

    /// <summary>
    /// Set only by the full SetHorseData overload. Of its cases, only PARTNER changes what Show
    /// does.
    /// </summary>
    private HORSE_CHOOSE_CASE horseChooseCase;

    [SerializeField]
    private GameObject horseBloodObj;

    [SerializeField]
    private GameObject friendIcon;

    [SerializeField]
    private GameObject activeUserIcon;

    /// <summary>
    /// Serialized, but the full SetHorseData overload overwrites it. OnButtonPress passes it to
    /// SetIsChooseLeader when the card was opened from horse detail.
    /// </summary>
    [SerializeField]
    private bool isLeader;

    /// <summary>
    /// When true, OnButtonPress picks this horse as a partner instead of routing by scene.
    /// </summary>
    private bool isFromHorseDetail;

    [SerializeField]
    private GameObject horseInfoPanelObj;

    [SerializeField]
    private GameObject matingInfoObj;

    [SerializeField]
    private GameObject skillObj;

    [SerializeField]
    private UILabel lblFriendName;

    [SerializeField]
    private UILabel lblOwnerName;

    /// <summary>
    /// Position within displayingPageIndices, not an index into infoPages. The panel is scrolled to
    /// y = 150 * onInfoNumber.
    /// </summary>
    public int onInfoNumber;

    [SerializeField]
    private UILabel lblTickValue;

    /// <summary>
    /// Set to true by the one-argument SetHorseData and to false by the full one. When true, Show
    /// skips the choose-case and partner-owner setup.
    /// </summary>
    [SerializeField]
    private bool isOnlyShow;

    [SerializeField]
    private GameObject unChooseObj;

    [SerializeField]
    private GameObject ageObj;

    [SerializeField]
    private CommonNumber commonNumber;
    
    [SerializeField]
    private UILabel[] matingTheoryLabels;

    /// <summary>
    /// Indexed by HorseInfoPage values cast to int. Each value in displayingPageIndices must be a
    /// valid index here.
    /// </summary>
    [SerializeField]
    private GameObject[] infoPages;

    [SerializeField]
    private CommonNumber matingCountForPage4;

    [SerializeField]
    private CommonNumber matingCountForPage1;

    [SerializeField]
    private CommonNumber matingCountForPage6;

    [SerializeField]
    private GameObject ranksObj;

    [SerializeField]
    private ColorNumber colorNumber;

    [SerializeField]
    private GameObject bgTranparent;

    [SerializeField]
    private UISprite rankUpgradeRarityCloneSprite1;

    [SerializeField]
    private UISprite rankUpgradeRarityCloneSprite2;

    [SerializeField]
    private UILabel lblLockTitleUpgradeRarity;

    [SerializeField]
    private GUIButton directRecoverMatingCountBtn;

    /// <summary>
    /// Ordered infoPages indices the card cycles through. When it is null, Show picks a default
    /// layout from the horse type and the loaded scene. BeforeSetHorseData resets it to null when
    /// the type changes.
    /// </summary>
    private int[] displayingPageIndices;

    /// <summary>
    /// The swipe choose and unchoose handlers reset this to true after they act.
    /// </summary>
    public bool canPress = true;

    /// <summary>
    /// Set horse data and refresh the item
    /// </summary>
    /// <param name="pHorseData">horse informations</param>
    public void SetHorseData(HorseEntity pHorseData, HORSE_CHOOSE_CASE pHorseChooseCase, int pNumInList = 0, bool pIsLeader = false, bool pIsFromHorseDetail = false)
    {
        // Must run while this.horseData still holds the previous entity, because it compares the
        // old and new Type to decide whether to drop the page layout.
        BeforeSetHorseData(pHorseData);
        this.horseData = pHorseData;
        this.horseChooseCase = pHorseChooseCase;
        isLeader = pIsLeader;
        this.isFromHorseDetail = pIsFromHorseDetail;

        // Full mode: Show also applies horseChooseCase and the partner owner icons.
        isOnlyShow = false;
        Show();
        AfterSetHorseData();
    }

    /// <summary>
    /// Display-only refresh. It keeps the previous horseChooseCase, isLeader and isFromHorseDetail,
    /// and sets isOnlyShow so that Show leaves the owner icons and blood object as they are.
    /// </summary>
    public void SetHorseData(HorseEntity pHorseData)
    {
        BeforeSetHorseData(pHorseData);
        horseData = pHorseData;
        isOnlyShow = true;
        Show();
        AfterSetHorseData();
    }

    /// <summary>
    /// Before Setting Horse Data
    /// </summary>
    /// <param name="newData">New horse data</param>
    void BeforeSetHorseData(HorseEntity newData)
    {
        if (directRecoverMatingCountBtn != null)
        {
            // Plain assignment replaces any earlier handler, so calling this on every refresh does
            // not stack click handlers.
            directRecoverMatingCountBtn.onClick = OnDirectRecoverMatingCount;
        }
        
        // On the first call horseData is null, so the layout is already null. A null newData would
        // throw here or at is_locked.
        if ((this.horseData != null) &&
            (this.horseData.Type != newData.Type))
        {
            // Need to change horse info tab kind:
            this.displayingPageIndices = null;
        }

        // Only unlocked horses clear the overlays here. For a locked horse they stay as they were,
        // and Show turns the lock panel back on only in the retired cases and the battle-race
        // case.
        if (!newData.is_locked)
        {
            panelLock.gameObject.SetActive(false);
            bgTranparent.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// After Setting Horse Data
    /// </summary>
    void AfterSetHorseData()
    {
        // Brings the card's offset and background in line with the entity's stored selection at
        // once (tween time 0), so a refreshed card shows the new horse's chosen state without
        // animating.
        if (horseData.isChooseToSwipe)
        {
            OnlySwipeBackground(true);
        }
        else
        {
            OnlyUnswipeBackground(true);
        }

        // The material badge is loaded from a prefab on first use and placed beside panelLock at
        // the origin. The rank sprite is then tinted to 200/255, about 0.78, on every color
        // channel and on alpha.
        if (horseData.IsMaterialHorse)
        {
            if (panelMaterialHorse == null)
            {
                panelMaterialHorse = Instantiate(ResourcesManager.Load("Prefabs/Gacha/MaterialHorseCardItem", true)) as GameObject;
                panelMaterialHorse.transform.parent = panelLock.transform.parent;
                panelMaterialHorse.transform.localPosition = Vector3.zero;
                panelMaterialHorse.transform.localScale = Vector3.one;
            }

            panelMaterialHorse.SetActive(true);

            // The label is looked up again on every refresh, so swapping the prefab instance still
            // finds its child.
            lblMaterial = panelMaterialHorse.transform.FindChild("Label").GetComponent<UILabel>();
			lblMaterial.text = TextDefine.TEXT_MATERIAL_HORSE_AUTO_COMBINATION;

            rankSprite.color = new Color( 200f / 255f, 200f / 255f, 200f / 255f, 200f / 255f );
        }

        // Origin horse: shows a title, places a copy of the rank sprite 180 units to the right
        // showing the new rank, and dims the original. When rarity_before is set, the original is
        // switched to the sprite of the earlier rarity, and an arrow is placed between the two.
        if (horseData.IsOriginHorse)
        {
            if (originHorseTitle == null)
            {
                originHorseTitle = Instantiate(ResourcesManager.Load("Prefabs/Gacha/OriginHorseTitle", true)) as GameObject;
                originHorseTitle.transform.parent = panelLock.transform.parent;
                originHorseTitle.transform.localPosition = new Vector3(-315f, 78f, 0f);
                originHorseTitle.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
            }

            originHorseTitle.SetActive(true);

            if (rankAutoCombination == null)
            {
                rankAutoCombination = Instantiate(rankSprite.gameObject) as GameObject;

                rankAutoCombination.transform.parent = rankSprite.transform.parent;
                rankAutoCombination.transform.localPosition = new Vector3(180, 0f, 0f);
                rankAutoCombination.transform.localScale = Vector3.one;
            }

            rankAutoCombination.SetActive(true);

            UISprite rankAutoCombination_Sprite = rankAutoCombination.GetComponent<UISprite>();
            rankAutoCombination_Sprite.spriteName = horseData.RankSprite;

            // The copy's alpha pulses between 0.5 and 1 in a ping-pong loop of 0.5 seconds each
            // way.
            TweenColor rankAutoCombinationTweenColor = rankAutoCombination.AddComponent<TweenColor>();
            rankAutoCombinationTweenColor.from = new Color(1f, 1f, 1f, 0.5f);
            rankAutoCombinationTweenColor.to = new Color(1f, 1f, 1f, 1f);
            rankAutoCombinationTweenColor.style = UITweener.Style.PingPong;
            rankAutoCombinationTweenColor.duration = 0.5f;

            rankSprite.color = new Color(200f / 255f, 200f / 255f, 200f / 255f, 200f / 255f);

            // When rarity_before is 0, the sprite keeps the RankSprite name Show set just before,
            // so both sides show the same rank.
            if (horseData.rarity_before > 0)
            {
                rankSprite.spriteName = horseData.RaritySpriteBefore;
            }

            // Sizing uses the atlas entries of both sprites. The earlier-rank sprite is limited to
            // a share of the new one's width: 0.75 by default, and 0.6 when going from N or R up
            // to SR or SCR.
            UISpriteData rarityBeforUISpriteData = rankSprite.atlas.GetSprite(rankSprite.spriteName);
            UISpriteData rarityAfterUISpriteData = rankSprite.atlas.GetSprite(horseData.RankSprite);

            int width = rarityBeforUISpriteData.width;
            int height = rarityBeforUISpriteData.height;

            float ratio = 0.75f;
            RANKS rarityBefor = (RANKS)horseData.rarity_before;
            RANKS rarityAfter = (RANKS)horseData.rarity;
            if (rarityBefor == RANKS.N || rarityBefor == RANKS.R)
            {
                if (rarityAfter == RANKS.SR || rarityAfter == RANKS.SCR)
                {
                    ratio = 0.6f;
                }
            }

            // Example: earlier sprite 100x50, new sprite 120 wide, ratio 0.75. The limit is 90;
            // since 100 > 90, distance = 10, width = 90 and height = 50 - (50 * 10) / 100 = 45.
            // This keeps the 2:1 aspect ratio.
            if (rarityBeforUISpriteData.width > (int)(rarityAfterUISpriteData.width * ratio))
            {
                float distance = rarityBeforUISpriteData.width - (rarityAfterUISpriteData.width * ratio);
                width = (int)(rarityAfterUISpriteData.width * ratio);
                height = rarityBeforUISpriteData.height - (int)((rarityBeforUISpriteData.height * distance) / rarityBeforUISpriteData.width);
            }

            rankSprite.width = width;
            rankSprite.height = height;
            rankSprite.transform.localPosition = new Vector3(-20, 0f, 0f);

            rankSprite.MakePixelPerfect();
            rankAutoCombination_Sprite.MakePixelPerfect();

            if (rankUpArrow == null)
            {
                rankUpArrow = Instantiate(ResourcesManager.Load("Prefabs/Gacha/RankUpArrow", true)) as GameObject;

                rankUpArrow.transform.parent = rankSprite.transform.parent;
                rankUpArrow.transform.localPosition = new Vector3(0f, 50f, 0f);
                rankUpArrow.transform.localScale = Vector3.one;
            }

            rankUpArrow.SetActive(true);
        }

        // When a refreshed card no longer holds a material or origin horse, badges created for an
        // earlier horse are switched off.
        if (!horseData.IsMaterialHorse)
            HideMaterialHorseItem();

        if (!horseData.IsOriginHorse)
            HideOriginHorseItem();

        // Gives the button a name that includes the horse's ID. In GachaFinal it uses card_id, or
        // user_card_id when card_id is 0, plus the rarity: card_id 0, user_card_id 512 and rarity
        // 3 give the prefix plus "512_3". Elsewhere it uses user_card_id, or horse_id when
        // user_card_id is 0.
        ButtonNameCustom script = NGUITools.AddMissingComponent<ButtonNameCustom>(gameObject);
        if ("GachaFinal" == Application.loadedLevelName)
            script.SetNameWithIDItemList(string.Format(TextDefine.EventItemNaming.horseInfoItem + "{0}_{1}", horseData.card_id != 0 ? horseData.card_id : horseData.user_card_id, horseData.rarity));
        else
            script.SetNameWithIDItemList(TextDefine.EventItemNaming.horseInfoItem + (horseData.user_card_id != 0 ? horseData.user_card_id : horseData.horse_id));
    }

    private void SetColorNumber(int Num)
    {
        // Anchors come in pairs at both ends of each band: 70 and 79 both map to entry 16, 80 and
        // 89 to entry 17, 90 and 99 to entry 18. Whatever the calculator does between anchors, a
        // value inside a band sits between two equal colors. The only changes come at 69→70,
        // 79→80, 89→90 and 99→100.
        ColorCalculator colorCalc = new ColorCalculator(ColorCalculator.CalcType.ANALOG);
        colorCalc.addColor(69, Define.BASE_COLORS[15]);
        colorCalc.addColor(70, Define.BASE_COLORS[16]);
        colorCalc.addColor(79, Define.BASE_COLORS[16]);
        colorCalc.addColor(80, Define.BASE_COLORS[17]);
        colorCalc.addColor(89, Define.BASE_COLORS[17]);
        colorCalc.addColor(90, Define.BASE_COLORS[18]);
        colorCalc.addColor(99, Define.BASE_COLORS[18]);
        colorCalc.addColor(100, Define.BASE_COLORS[19]);
        colorNumber.setPaintColorCalculator(colorCalc);
        colorNumber.setNumber(Num).reflesh();
    }

    public void SetMode(Define.HORSE_TYPE type)
    {
        // Only BLOOD_RETIRE has work here, and only in the Mating_New scene. There it shows
        // breed_total_point through colorNumber and lists theory names.
        switch (type)
        {
        case Define.HORSE_TYPE.FOAL:
            break;
        case Define.HORSE_TYPE.RACING_HORSE:
            break;
        case Define.HORSE_TYPE.RACING_HORSE_HAS_JOCKY:
            break;
        case Define.HORSE_TYPE.RACING_HORSE_DEAD:
            break;
        case Define.HORSE_TYPE.RETIRE:
            break;
        case Define.HORSE_TYPE.BLOOD_RETIRE:
            if (Application.loadedLevelName == "Mating_New")
            {
                this.colorNumber.gameObject.SetActive(true);
                SetColorNumber(this.horseData.breed_total_point);
                // Clears every theory label first, then fills as many as there are labels. Extra
                // theories are dropped, and unused labels stay empty.
                for (int i = 0; i < matingTheoryLabels.Length; i++)
                {
                    matingTheoryLabels[i].text = string.Empty;
                }

                for (int i = 0; i < horseData.theoryEntity.Count; i++)
                {
                    if (i >= matingTheoryLabels.Length)
                    {
                        break;
                    }

                    matingTheoryLabels[i].text = horseData.theoryEntity[i].name;
                }
            }

            break;
        }

        // Re-applies the current layout, which shows the first page again. displayingPageIndices
        // must already be set, because SelectDisplayingInfoPages reads its Length.
        SelectDisplayingInfoPages(displayingPageIndices);
    }

    private void Show()
    {
        if (!isOnlyShow)
        {
            // Only PARTNER changes anything: it hides the blood object. MATING and ITEM leave the
            // card as it is.
            switch (horseChooseCase)
            {
                case HORSE_CHOOSE_CASE.PARTNER:
                    horseBloodObj.SetActive(false);
                    break;
                case HORSE_CHOOSE_CASE.MATING:
                    break;
                case HORSE_CHOOSE_CASE.ITEM:
                    break;
            }

            // 1 means no owner: icons off and name cleared. 2 turns on both icons and shows
            // partner_name. 3 shows partner_name with only the active-user icon. Any other value
            // leaves the icons and name from the previous horse.
            switch (horseData.kindHorseTrainingPartner)
            {
                case 1:
                    activeUserIcon.SetActive(false);
                    friendIcon.SetActive(false);
                    lblOwnerName.text = string.Empty;
                    break;

                case 2:

                    activeUserIcon.SetActive(true);
                    friendIcon.SetActive(true);
                    lblOwnerName.text = horseData.partner_name;
                    break;

                case 3:
                    activeUserIcon.SetActive(true);
                    friendIcon.SetActive(false);
                    lblOwnerName.text = horseData.partner_name;
                    break;
            }
        }

        // A retired horse that is locked or being chosen as a partner gets the lock overlay,
        // titled for another player's partner or one's own by LockType. Otherwise CheckMatingCount
        // decides the overlay from the breeding count.
        if (horseData.Type == Define.HORSE_TYPE.RETIRE || horseData.Type == Define.HORSE_TYPE.BLOOD_RETIRE)
        {
            if (horseData.is_locked || horseData.isOnChoosePartner)
            {
                SetLockItem(horseData.LockType == Define.HORSE_LOCK_TYPE.OTHER_PARTNER ? TextDefine.LABEL_LOCK_OTHERS_PARTNER : TextDefine.LABEL_LOCK_PARTNER);
            }
            else
            {
                CheckMatingCount();
            }
        }

        // Set default tabs (if not yet):
        if (this.displayingPageIndices == null)
        {
            if (this.horseData.Type == Define.HORSE_TYPE.FOAL)
            {
                // A foal shows only the Training page in HorseInformationDetail, and the team
                // training and race history pages elsewhere.
                if (Application.loadedLevelName == "HorseInformationDetail")
                {
                    displayingPageIndices = new int[] { (int)HorseInfoPage.Training };
                }
                else
                {
                    displayingPageIndices = new int[] { (int)HorseInfoPage.TeamPersonalTraining,
                                                        (int)HorseInfoPage.RaceHistory };
                }

                DisableRankObj();
            }
            else if ((this.horseData.Type == Define.HORSE_TYPE.RACING_HORSE) &&
                     (Application.loadedLevelName == "RaceRegister"))
            {
                displayingPageIndices = new int[] { (int)HorseInfoPage.BackgroundInformation };
                DisableRankObj();
            }
            else if (this.horseData.Type == Define.HORSE_TYPE.RACING_HORSE_SAVE)
            {
                displayingPageIndices = new int[] { (int)HorseInfoPage.TeamPersonalTraining,
                                                    (int)HorseInfoPage.RaceHistory,
                                                    (int)HorseInfoPage.Ability };
                DisableRankObj();
            }
            else if (this.horseData.Type == Define.HORSE_TYPE.BLOOD_RETIRE)
            {
                // A retired blood horse gets the Blood page in front, but only in
                // HorseInformationDetail. In both branches the battle result and award containers
                // are hidden.
                if (Application.loadedLevelName != "HorseInformationDetail")
                {
                    displayingPageIndices = new int[] { (int)HorseInfoPage.Information,
                                                        (int)HorseInfoPage.Performance,
                                                        (int)HorseInfoPage.Parent,
                                                        (int)HorseInfoPage.Memo,
                                                        (int)HorseInfoPage.TheoryBonus };
                }
                else
                {
                    displayingPageIndices = new int[] { (int)HorseInfoPage.Blood,
                                                        (int)HorseInfoPage.Information,
                                                        (int)HorseInfoPage.Performance,
                                                        (int)HorseInfoPage.Parent,
                                                        (int)HorseInfoPage.Memo,
                                                        (int)HorseInfoPage.TheoryBonus };
                }

                battleResultContainer.SetActive(false);
                awardContainer.SetActive(false);
            }
            else
            {
                displayingPageIndices = new int[] { (int)HorseInfoPage.Information,
                                                    (int)HorseInfoPage.Performance,
                                                    (int)HorseInfoPage.Parent,
                                                    (int)HorseInfoPage.Memo,
                                                    (int)HorseInfoPage.TheoryBonus,
                                                    (int)HorseInfoPage.TeamPersonalTraining,
                                                    (int)HorseInfoPage.RaceHistory };
            }

            SelectDisplayingInfoPages(displayingPageIndices);
        }

        // Appending string.Empty turns a null value into an empty label instead of passing null to
        // the widget.
        lblHorseName.text = horseData.name + string.Empty;
        horseNameForPage6.text = horseData.name + string.Empty;
        horseNameForPage7.text = horseData.name + string.Empty;
        horseNameForPage8.text = horseData.name + string.Empty;
        horseNameForPage9.text = horseData.name + string.Empty;
        horseNameForPage10.text = horseData.name + string.Empty;

        if (horseAge10 != null && horseData.ageEntities != null)
        {
            horseAge10.text = horseData.ageEntities.year + string.Empty;
        }

        // print_sex wins when present. Otherwise sex 2 shows MALE, sex 1 shows FEMALE, and any
        // other value clears all six labels.
        if (horseData.print_sex != null)
        {
            lblHorseSex.text = horseData.print_sex;
            horseSexForPage6.text = horseData.print_sex;
            horseSexForPage7.text = horseData.print_sex;
            horseSexForPage8.text = horseData.print_sex;
            horseSexForPage9.text = horseData.print_sex;
            horseSexForPage10.text = horseData.print_sex;
        }
        else if (horseData.sex == 2)
        {
            lblHorseSex.text = TextDefine.HorseSex.MALE;
            horseSexForPage6.text = TextDefine.HorseSex.MALE;
            horseSexForPage7.text = TextDefine.HorseSex.MALE;
            horseSexForPage8.text = TextDefine.HorseSex.MALE;
            horseSexForPage9.text = TextDefine.HorseSex.MALE;
            horseSexForPage10.text = TextDefine.HorseSex.MALE;
        }
        else if (horseData.sex == 1)
        {
            lblHorseSex.text = TextDefine.HorseSex.FEMALE;
            horseSexForPage6.text = TextDefine.HorseSex.FEMALE;
            horseSexForPage7.text = TextDefine.HorseSex.FEMALE;
            horseSexForPage8.text = TextDefine.HorseSex.FEMALE;
            horseSexForPage9.text = TextDefine.HorseSex.FEMALE;
            horseSexForPage10.text = TextDefine.HorseSex.FEMALE;
        }
        else
        {
            lblHorseSex.text = string.Empty;
            horseSexForPage6.text = string.Empty;
            horseSexForPage7.text = string.Empty;
            horseSexForPage8.text = string.Empty;
            horseSexForPage9.text = string.Empty;
            horseSexForPage10.text = string.Empty;
        }

        lblGrowthType.text = horseData.print_growth_type + string.Empty;
        growthTypeForPage8.text = horseData.print_growth_type + string.Empty;
        growthTypeForPage9.text = horseData.print_growth_type + string.Empty;
        growthTypeForPage10.text = horseData.print_growth_type + string.Empty;

        lblFavouriteTrack.text = horseData.print_distance + string.Empty;
        favoriteForPage8.text = horseData.print_distance + string.Empty;
        favoriteForPage9.text = horseData.print_distance + string.Empty;
        favoriteForPage10.text = horseData.print_distance + string.Empty;

        lblInstantaneous.text = horseData.tactics + string.Empty;
        instantaneousForPage8.text = horseData.tactics + string.Empty;
        instantaneousForPage9.text = horseData.tactics + string.Empty;
        instantaneousForPage10.text = horseData.tactics + string.Empty;

        lblGrassValue.text = horseData.print_turf + string.Empty;
        grassValueForPage8.text = horseData.print_turf + string.Empty;
        grassValueForPage9.text = horseData.print_turf + string.Empty;
        grassValueForPage10.text = horseData.print_turf + string.Empty;

        lblDirtValue.text = horseData.print_dirt + string.Empty;
        dirtValueForPage8.text = horseData.print_dirt + string.Empty;
        dirtValueForPage9.text = horseData.print_dirt + string.Empty;
        dirtValueForPage10.text = horseData.print_dirt + string.Empty;

        tiredLabel.text = horseData.tired.ToString();
        healthLabel.text = (horseData.condition / 100) + string.Empty;

        // The week count is shown only when positive. The trend icon is updated only when this
        // label exists.
        if (lblConditionWeek != null)
        {
            lblConditionWeek.text =
                horseData.condition_week > 0 ? horseData.condition_week.ToString() : string.Empty;
            healthIcon.spriteName = horseData.ConditionTrendSpriteName;

        }

        lblHorseBlood.text = horseData.bloodname + string.Empty;

        // Shown with a full-width percent sign. The bar value is experience_point / 99.
        expValue.text = horseData.experience_point.ToString() + "％";
        float valueExp = horseData.experience_point / LENGTH_OF_EXP;

        if (exp != null)
            exp.value = valueExp;

        horseFatherName.text = horseData.titi_name + string.Empty;
        horseMotherName.text = horseData.haha_name + string.Empty;
        horseBloodName.text = horseData.bloodname + string.Empty;

        // A retired blood horse with a small image URL loads that cached image at 94. Every other
        // case renders through a photo booth at 110x94, using the foal booth for foals and the
        // horse booth otherwise.
        if (!string.IsNullOrEmpty(horseData.img_url_small) && horseData.Type == Define.HORSE_TYPE.BLOOD_RETIRE)
        {
            ModuleHandler.CacheImage.Load(horseAvatar, horseData.img_url_small, 94f);
        }
        else
        {
            var scriptPhotoBoot = horseData.Type == Define.HORSE_TYPE.FOAL ?
                ScriptFoalPhotoBoothManager.Instance :
                ScriptHorsePhotoBoothManager.Instance;

            scriptPhotoBoot.SetTargetResolution(new Vector2(110f, 94f));
            scriptPhotoBoot.GetPhoto(horseData, horseAvatar);
        }

        // Sets the rank sprite here, before AfterSetHorseData, which may switch it to the
        // earlier-rarity sprite for origin horses.
        if (rankSprite != null)
        {
            rankSprite.spriteName = horseData.RankSprite;
            rankSprite.MakePixelPerfect();
        }

        int rankStarsCount = rankStars.Length;
        for (int i = 0; i < rankStarsCount; i++)
        {
            if (i < horseData.rankupStarNumber)
            {
                rankStars[i].gameObject.SetActive(true);
            }
            else
            {
                rankStars[i].gameObject.SetActive(false);
            }
        }

        // A negative race_count or win_count leaves the label as it was.
        if (horseData.race_count >= 0)
        {
            lblTotalCount.text = horseData.race_count + string.Empty;
            totalCountForPage10.text = horseData.race_count + string.Empty;
        }

        if (horseData.win_count >= 0)
        {
            lblWinCount.text = horseData.win_count + string.Empty;
            winCountForPage10.text = horseData.win_count + string.Empty; ;
        }

        // An award of 0 shows "-". Otherwise it is formatted by Utils.ConvertMoneyToOkuAndMan with
        // the yen suffix.
        if (horseData.award != 0)
        {
            lblAward.text = Utils.ConvertMoneyToOkuAndMan(horseData.award) + TextDefine.TEXT_YEN;
        }
        else
        {
            lblAward.text = "-";
        }

        if (isNew != null)
        {
            isNew.gameObject.SetActive(horseData.is_new);
        }

        lblColor.text = horseData.print_color;
        furColorForPage8.text = horseData.print_color;


        // Each stat sprite is chosen by name from the stat's rankLevel turned into a string.
        speedSprite.spriteName = horseData.speed.rankLevel + string.Empty;
        staminaSprite.spriteName = horseData.stamina.rankLevel + string.Empty;
        seiSprite.spriteName = horseData.guts.rankLevel + string.Empty;
        powerSprite.spriteName = horseData.power.rankLevel + string.Empty;
        kuttoSprite.spriteName = horseData.gate.rankLevel + string.Empty;
        temperSprite.spriteName = horseData.temper.rankLevel + string.Empty;
        physicalSprite.spriteName = horseData.physical.rankLevel + string.Empty;

        lblFavouriteTraining.text = Utils.GetFacilityNameByType(horseData.favourite_training_id);
        favouriteTrainingForPage7.text = Utils.GetFacilityNameByType(horseData.favourite_training_id);
        favouriteTrainingSprite.spriteName = string.Empty + horseData.favourite_training_id;
        favoriteTrainingSpriteForPage7.spriteName = string.Empty + horseData.favourite_training_id;


        // The same breeding count is written to the three page widgets in cyan.
        matingCountForPage4.SetValue(horseData.count_breeding, CommonNumber.CommonNumberColor.Cyan);
        matingCountForPage1.SetValue(horseData.count_breeding, CommonNumber.CommonNumberColor.Cyan);
        matingCountForPage6.SetValue(horseData.count_breeding, CommonNumber.CommonNumberColor.Cyan);

        compatibilitySprite.spriteName = horseData.CompatiableSpriteName;

        favouriteTrainingSprite.MakePixelPerfect();
        compatibilitySprite.MakePixelPerfect();

        speedSprite.MakePixelPerfect();
        staminaSprite.MakePixelPerfect();
        seiSprite.MakePixelPerfect();
        powerSprite.MakePixelPerfect();
        kuttoSprite.MakePixelPerfect();
        temperSprite.MakePixelPerfect();
        physicalSprite.MakePixelPerfect();

        for (int i = 0; i < listSkillsObj.Length; i++)
        {
            listSkillsObj[i].SetSkillDisable();
        }

        // Slots are filled only when the horse has at least one skill and there is more than one
        // slot. With 3 skills and 5 slots, slots 0–2 are filled and 3–4 stay disabled. The skill
        // count label is updated only on this path.
        if (horseData.horseSkills.Count > 0 && listSkillsObj.Length > 1)
        {
            for (int i = 0; i < horseData.horseSkills.Count && i < listSkillsObj.Length; i++)
            {
                listSkillsObj[i].SetSkillData(horseData.horseSkills[i], false);
            }

            skillCountLabel.text = horseData.skill_count + string.Empty;
        }

        // The badge's parent object is shown or hidden along with the count of new skill IDs.
        if (newSkillCount != null)
        {
            if (horseData.horseNewSkillIDs.Count > 0)
            {
                newSkillCount.transform.parent.gameObject.SetActive(true);
                newSkillCount.text = horseData.horseNewSkillIDs.Count.ToString();
            }
            else
            {
                newSkillCount.transform.parent.gameObject.SetActive(false);
            }
        }

        //Check can_join_race when battlerace scene
        if (!horseData.can_join_race &&
            "BattleRace" == SceneManager.Instance.currentScene && null != BattleRaceManager.Instance)
        {
            SetLockItem(TextDefine.LABEL_LOCK_CAN_NOT_JOIN_BATTLE_RACE);
        }
    }

    void OnDestroy()
    {
        // Both avatar textures are released when the card is destroyed.
        Utils.ReleaseTexture(horseAvatar);
        Utils.ReleaseTexture(horseAvatarClone);
    }

    public void SwipeOnChoose()
    {
        // Does nothing during an upgrade. ListCarryHorseManager is tried first, with the mating
        // list manager as the fallback.
        if (DataManager.isUpgrade == false)
        {
            if (ListCarryHorseManager.Instance != null)
                ListCarryHorseManager.Instance.ShowHorseInformation(horseData);
            else if (HorseListItemMatingManagar.Instance != null)
                HorseListItemMatingManagar.Instance.ShowHorseInformationMating(horseData);
        }
    }

    public void SwipeToUnChoose()
    {
        // Slides horseInfoObj back to x 0 over 0.75 seconds and hides the background. Unlike
        // OnSwipeToUnChoose, it leaves isChooseToSwipe unchanged.
        iTween.MoveTo(horseInfoObj, iTween.Hash("x", 0, "islocal", true, "time", 0.75f, "looptype", "none", "easetype", "spring"));
        onChooseBackground.SetActive(false);
    }

    public override void OnButtonPress()
    {
        // Material horses ignore taps.
        if (horseData.IsMaterialHorse)
            return;

        Debug.Log("OnButtonPress==" + isFromHorseDetail);

        if (isFromHorseDetail == false)
        {
            Debug.Log("horseData.Type==" + horseData.Type);

            // A saved racing horse in BattleRace becomes the selected horse. If it can join, it is
            // handed to the race list in register mode; create mode does nothing further. Outside
            // BattleRace it opens the simple view in the carry list.
            if (horseData.Type == Define.HORSE_TYPE.RACING_HORSE_SAVE)
            {
                if (null != BattleRaceTopView.Instance && "BattleRace" == Application.loadedLevelName)
                {
                    DataManager.selectedHorse = horseData;
                    if (horseData.can_join_race)
                    {
                        if (BattleRaceTopView.Instance.OnChooseMode == BattleRaceTopView.ON_MODE.CREATE_BATTLE_RACE)
                        {
                        }
                        // Register race
                        else if (BattleRaceTopView.Instance.OnChooseMode == BattleRaceTopView.ON_MODE.REGISTER_BATTLE_RACE)
                        {
                            BattleRaceManager.Instance.horseOnChoose = horseData;
                            ListBattleRaceView.Instance.ReceiveHorseSaveForBattle(horseData);
                        }
                    }
                }
                else
                {
                    DataManager.selectedHorse = horseData;
                    DataManager.chooseListCarryHorseMode = LIST_CARRY_HORSE_MODE.HORSE_SAVE_SIMPLE;
                    Debug.Log("show horse race");
                    ListCarryHorseManager.Instance.ShowHorseInformation(horseData);
                }
            }
            else if (SceneManager.Instance.currentScene == "ListCarryHorse")
            {
                OnPressItemInSceneListCarryHorse();
            }
            else if (SceneManager.Instance.currentScene == "Mating_New")
            {
                DataManager.selectedHorse = horseData;
                HorseListItemMatingManagar.Instance.ShowHorseInformationMating(horseData);
            }
        }
        else
        {
            // From horse detail, a horse that is locked or already being chosen as a partner
            // cannot be picked. Otherwise the "PickHorse" back-button entry is removed before the
            // choice is handed over.
            if (!horseData.is_locked && !horseData.isOnChoosePartner)
            {
                ScriptBackButtonManager.Remove("PickHorse");
                ListPartnerToChooseManager.Instance.SetIsChooseLeader(horseData, isLeader);
            }
        }
    }

    private void OnPressItemInSceneListCarryHorse()
    {
        // Switches on the list manager's CurrentMode. Modes not listed, SELL among them, do
        // nothing on tap here.
        switch (ListCarryHorseManager.Instance.CurrentMode)
        {
            case LIST_CARRY_HORSE_MODE.ONLY_SHOW:
            case LIST_CARRY_HORSE_MODE.FOAL_ENTER_STABLE:
                SwipeOnChoose();
                break;
            case LIST_CARRY_HORSE_MODE.RECOVER_MATING_COUNT:
            case LIST_CARRY_HORSE_MODE.RECOVER_MATING_COUNT_FROM_SIMPLE_VIEW:
            case LIST_CARRY_HORSE_MODE.RECOVER_MATING_COUNT_FROM_HORSE_INFORMATION_DETAIL:
            case LIST_CARRY_HORSE_MODE.RECOVER_MATING_COUNT_FROM_HORSE_MATING:
            case LIST_CARRY_HORSE_MODE.RECOVER_MATING_COUNT_FROM_HORSE_ITEM_INFO:
                // In the recover modes, an unlocked horse is sent as the base horse while swiping
                // is off. While swiping is on, the tap toggles the card by its background state.
                if (!horseData.is_locked)
                {
                    if (ListCarryHorseManager.Instance.CanSwipeHorseItem == false)
                    {
                        ListCarryHorseManager.Instance.GetHorseBase(horseData);
                    }
                    else
                    {
                        if (!onChooseBackground.activeSelf)
                        {
                            OnSwipeToChoose();
                        }
                        else
                        {
                            OnSwipeToUnChoose();
                        }
                    }
                }
                break;
            case LIST_CARRY_HORSE_MODE.UPGRADE_RARITY:
                if (!horseData.is_locked)
                {
                    // Rarity upgrade picks a base horse only while swiping is off and the material
                    // list is not shown. Otherwise it toggles like the recover modes.
                    if (ListCarryHorseManager.Instance.CanSwipeHorseItem == false && ListCarryHorseManager.Instance.isShowMaterial == false)
                    {
                        DataManager.selectedHorse = horseData;
                        ListCarryHorseManager.Instance.GetHorseBaseHorseRarity(horseData);
                    }
                    else
                    {
                        if (!onChooseBackground.activeSelf)
                        {
                            OnSwipeToChoose();
                        }
                        else
                        {
                            OnSwipeToUnChoose();
                        }
                    }
                }
                break;
        }
    }

    public void OnSwipeInfoButtonPress()
    {
        // Moves to the next page and wraps past the end. With 3 pages at position 2, the count
        // reaches 3, pages 2 and 1 are hidden, the count becomes 0 and page 0 is shown. Earlier
        // pages are not hidden when advancing. displayingPageIndices must be set.
        onInfoNumber++;

        if (onInfoNumber >= displayingPageIndices.Length)
        {
            infoPages[displayingPageIndices[onInfoNumber - 1]].SetActive(false);
            if (onInfoNumber - 2 >= 0)
            {
                infoPages[displayingPageIndices[onInfoNumber - 2]].SetActive(false);
            }
            onInfoNumber = 0;
            infoPages[displayingPageIndices[onInfoNumber]].SetActive(true);
        }
        else
        {
            if (infoPages[displayingPageIndices[onInfoNumber]] != null)
            {
                infoPages[displayingPageIndices[onInfoNumber]].SetActive(true);
            }
        }

        // Starts a tween only when the panel is not already at 150 * onInfoNumber. Otherwise it
        // just logs a warning.
        if (horseInfoPanelObj.transform.localPosition.y != WIDTH_BETWEEN_INFO_OBJECT * onInfoNumber)
        {
            iTween.MoveTo(horseInfoPanelObj, iTween.Hash("y", WIDTH_BETWEEN_INFO_OBJECT * onInfoNumber, "islocal", true, "time", 0.5f, "looptype", "none", "easetype", "spring"));
        }
        else
        {
            Debug.LogWarning("Optimized");
        }
    }

    public void SwipeInfoByIndex()
    {
        // For foals and racing horses, position 3 wraps to 0. Any other value must already be
        // within displayingPageIndices, or the lookup throws.
        if (horseData.Type == Define.HORSE_TYPE.FOAL || horseData.Type == Define.HORSE_TYPE.RACING_HORSE)
        {
            if (onInfoNumber == 3)
                onInfoNumber = 0;
        }

        Debug.Log("onInfoNumber==" + onInfoNumber);
        infoPages[displayingPageIndices[onInfoNumber]].SetActive(true);
        iTween.MoveTo(horseInfoPanelObj, iTween.Hash("y", WIDTH_BETWEEN_INFO_OBJECT * onInfoNumber, "islocal", true, "time", 0.5f, "looptype", "none", "easetype", "spring"));
    }

    /// <summary>
    /// Same as SwipeInfoByIndex, but it sets the panel position directly with no tween. The
    /// two-argument Vector3 sets z to 0.
    /// </summary>
    public void SwipeInfoByIndexImmediate(int index)
    {
        onInfoNumber = index;

        if (horseData.Type == Define.HORSE_TYPE.FOAL || horseData.Type == Define.HORSE_TYPE.RACING_HORSE)
        {
            if (onInfoNumber == 3)
                onInfoNumber = 0;
        }

        infoPages[displayingPageIndices[onInfoNumber]].SetActive(true);
        horseInfoPanelObj.transform.localPosition = new Vector3(horseInfoPanelObj.transform.localPosition.x, WIDTH_BETWEEN_INFO_OBJECT * onInfoNumber);
    }

    public void SetCountValue(List<HorseEntity> list)
    {
        // Shows the horse's 1-based position in the list. A horse not in the list gives IndexOf
        // -1, so the label reads "0".
        lblTickValue.text = (list.IndexOf(horseData) + 1) + string.Empty;
    }

    public void OnSwipeToChoose()
    {
        // A horse already picked as the mating male or female cannot be chosen here. A message is
        // shown instead. A temporarily locked horse is ignored without a message.
        if ((DataManager.SelectHorseMale != null && DataManager.SelectHorseMale.user_card_id == horseData.user_card_id) ||
             (DataManager.SelectHorseFemale != null && DataManager.SelectHorseFemale.user_card_id == horseData.user_card_id))
        {
            MessageBoxCommon.Instance.Show(MessageBoxCommon.MessageType.YES, TextDefine.MESSAGE_MATERIAL_LOCK);
            return;
        }

        if (horseData.lock_temp == true)
        {
            return;
        }

        if (!horseData.is_locked)
        {
            bool addSuccess = true;
            // Acts only when the card is not already chosen and the list allows swiping. The
            // background check comes first, so ListCarryHorseManager is not touched for a card
            // that is already chosen.
            if (!onChooseBackground.activeSelf && ListCarryHorseManager.Instance.CanSwipeHorseItem)
            {
                

                // Uses the global DataManager.chooseListCarryHorseMode, not the manager's
                // CurrentMode, to pick the manager that gets the card. OnSwipeToUnChoose switches
                // on the same value, so add and remove reach the same list.
                switch (DataManager.chooseListCarryHorseMode) 
                {
                    case LIST_CARRY_HORSE_MODE.ONLY_SHOW:
                    case LIST_CARRY_HORSE_MODE.SELL:
                        ListCarryHorseManager.Instance.AddHorseToListOnChoose(this);
                        ListCarryHorseManager.Instance.listCard.Add(this);
                        break;
                    case LIST_CARRY_HORSE_MODE.RECOVER_MATING_COUNT:
                    case LIST_CARRY_HORSE_MODE.RECOVER_MATING_COUNT_FROM_SIMPLE_VIEW:
                    case LIST_CARRY_HORSE_MODE.RECOVER_MATING_COUNT_FROM_HORSE_INFORMATION_DETAIL:
                    case LIST_CARRY_HORSE_MODE.RECOVER_MATING_COUNT_FROM_HORSE_MATING:
                    case LIST_CARRY_HORSE_MODE.RECOVER_MATING_COUNT_FROM_HORSE_ITEM_INFO:
                        // A horse with a breeding count of 0 is not added in the recover modes,
                        // and the card does not move.
                        if (horseData.count_breeding != 0)
                        {
                            RecoverMatingCountManager.Instance.AddHorseToListOnChoose(this);
                        }
                        else
                        {
                            addSuccess = false;
                        }
                        
                        break;

                    case LIST_CARRY_HORSE_MODE.UPGRADE_RARITY:
                        RarityUpgradeManager.Instance.AddHorseToListOnChoose(this);
                        break;
                }


                // After a successful add, the card slides unChooseObj to x 75, shows the
                // background and stores the choice on the entity.
                if (addSuccess)
                {
                    horseData.isChooseToSwipe = true;
                    iTween.MoveTo(unChooseObj, iTween.Hash("x", 75, "islocal", true, "time", 0.5, "looptype", "none", "easetype", "spring"));
                    onChooseBackground.SetActive(true);
                }
                
                if (!canPress)
                {
                    canPress = true;
                }
            }
        }
        else
        {
            Debug.Log("Data : " + horseData.name + " is locked");
        }
    }

    /// <summary>
    /// Visual only: it does not add the card to any manager list. With immediately set, the tween
    /// time is 0.
    /// </summary>
    public void OnlySwipeBackground(bool immediately = false)
    {
        if (!onChooseBackground.activeSelf)
        {
            horseData.isChooseToSwipe = true;
            iTween.MoveTo(unChooseObj, iTween.Hash("x", 75, "islocal", true, "time", immediately?0:0.5, "looptype", "none", "easetype", "spring"));
            onChooseBackground.SetActive(true);
        }
    }

    /// <summary>
    /// Reverses OnlySwipeBackground, visually only, and clears isChooseToSwipe.
    /// </summary>
    public void OnlyUnswipeBackground(bool immediately = false)
    {
        if (onChooseBackground.activeSelf)
        {
            onChooseBackground.SetActive(false);
            iTween.MoveTo(unChooseObj, iTween.Hash("x", 0, "islocal", true, "time", immediately ? 0 : 0.5, "looptype", "none", "easetype", "spring"));
            horseData.isChooseToSwipe = false;
        }
    }
    

    /// <summary>
    /// Temporarily locked horses cannot be unchosen. The call acts only when the card shows as
    /// chosen, and then removes it from the manager for the current mode.
    /// </summary>
    public void OnSwipeToUnChoose()
    {
        if (horseData.lock_temp == true)
            return;

        if (onChooseBackground.activeSelf)
        {
            onChooseBackground.SetActive(false);
            iTween.MoveTo(unChooseObj, iTween.Hash("x", 0, "islocal", true, "time", 0.5, "looptype", "none", "easetype", "spring"));
            horseData.isChooseToSwipe = false;

            switch (DataManager.chooseListCarryHorseMode)
            {
                case LIST_CARRY_HORSE_MODE.ONLY_SHOW:
                case LIST_CARRY_HORSE_MODE.SELL:
                    ListCarryHorseManager.Instance.RemoveHorseInListOnChoose(this);
                    // Removes the card from listCard only when it is present.
                    if (ListCarryHorseManager.Instance.listCard.Contains(this))
                    {
                        ListCarryHorseManager.Instance.listCard.Remove(this);
                    }
                    break;

                case LIST_CARRY_HORSE_MODE.RECOVER_MATING_COUNT:
                case LIST_CARRY_HORSE_MODE.RECOVER_MATING_COUNT_FROM_SIMPLE_VIEW:
                case LIST_CARRY_HORSE_MODE.RECOVER_MATING_COUNT_FROM_HORSE_INFORMATION_DETAIL:
                case LIST_CARRY_HORSE_MODE.RECOVER_MATING_COUNT_FROM_HORSE_MATING:
                case LIST_CARRY_HORSE_MODE.RECOVER_MATING_COUNT_FROM_HORSE_ITEM_INFO:
                    RecoverMatingCountManager.Instance.RemoveHorseInListOnChoose(this); 
                    break;

                case LIST_CARRY_HORSE_MODE.UPGRADE_RARITY:
                    RarityUpgradeManager.Instance.RemoveHorseInListOnChoose(this);
                    break;
            }


            if (!canPress)
            {
                canPress = true;
            }
        }
    }

    /// <summary>
    /// Handles a mating data response. If commonNumber is not assigned, it returns at once.
    /// </summary>
    public void SetMatingData(string errorCode, string errorMessage, DataRow data)
    {
        if (commonNumber == null)
        {
            return;
        }

        // Any error code shows a score of 0 in yellow instead of leaving the widget hidden.
        if (!string.IsNullOrEmpty(errorCode))
        {
            Debug.Log("Failed to get mating data. Horse id: " + horseData.horse_id);
            commonNumber.SetValue(0, CommonNumber.CommonNumberColor.Yellow);
            this.commonNumber.gameObject.SetActive(true);
            return;
        }

        // The row is cast straight to MatingEntity. A different row type would throw here.
        MatingEntity matingEntity = (MatingEntity)data;
        for (int i = 0; i < matingTheoryLabels.Length; i++)
        {
            matingTheoryLabels[i].text = string.Empty;
        }

        for (int i = 0; i < matingEntity.theoryEntity.Count; i++)
        {
            if (i >= matingTheoryLabels.Length)
            {
                break;
            }

            matingTheoryLabels[i].text = matingEntity.theoryEntity[i].name;
        }
        
        // Shows the special mating score in yellow, after the theory labels are filled the same
        // way as in SetMode.
        commonNumber.SetValue(matingEntity.spceialMating.mating_score, CommonNumber.CommonNumberColor.Yellow);
        this.commonNumber.gameObject.SetActive(true);
    }

    /// <summary>
    /// Hides every page, then places the chosen ones in list order, each 150 units below the
    /// previous one, and shows the first of them. This matches the y step that
    /// OnSwipeInfoButtonPress uses to scroll the panel and show the next page.
    /// Each index must be within infoPages, or it throws.
    /// </summary>
    public void SelectDisplayingInfoPages(int[] pageIndices)
    {
        this.displayingPageIndices = pageIndices;

        for (int i = 0; i < infoPages.Length; ++i)
        {
            // Hide all info pages:
            infoPages[i].SetActive(false);
        }

        for (int i = 0; i < pageIndices.Length; ++i)
        {
            // Moving each chosen page to sibling index i puts the chosen pages first among their
            // siblings, in layout order.
            infoPages[pageIndices[i]].transform.SetSiblingIndex(i);
            infoPages[pageIndices[i]].transform.localPosition = new Vector3(0, -WIDTH_BETWEEN_INFO_OBJECT * i, 0);
            infoPages[pageIndices[i]].SetActive(true);
        }
        
        // This loop hides every chosen page after the first, so only pageIndices[0] stays visible.
        for (int i = 1; i < pageIndices.Length; ++i)
        {
            infoPages[pageIndices[i]].SetActive(false);
        }
    }

    /// <summary>
    /// Hides both the rank sprite and the ranks group. EnableRankObj turns the same pair back on.
    /// </summary>
    public void DisableRankObj()
    {
        this.rankSprite.gameObject.SetActive(false);
        this.ranksObj.SetActive(false);
    }

    public void EnableRankObj()
    {
        this.rankSprite.gameObject.SetActive(true);
        this.ranksObj.SetActive(true);
    }

    public void SetLockItem(string titleLock)
    {
        // The title is always written. The panel itself is shown only outside breeding simulation.
        this.lblLockTitle.text = titleLock;

        if (!DataManager.isShowBreedingSimulation)
        {
            this.panelLock.gameObject.SetActive(true);
        }

        // Both rank copies on the overlay get the current RankSprite and are resized through
        // Utils.MakePixelPerfect with the same 86 argument.
        this.rankCloneSprite1.spriteName = this.horseData.RankSprite;
        this.rankCloneSprite2.spriteName = this.horseData.RankSprite;
        Utils.MakePixelPerfect(this.rankCloneSprite1, 86f);
        Utils.MakePixelPerfect(this.rankCloneSprite2, 86f);
    }

    /// <summary>
    /// Sets the rarity-upgrade lock title and its rank copies, but shows nothing.
    /// CheckLockUgradeRarity decides visibility through bgTranparent.
    /// </summary>
    private void SetLockItem()
    {
        this.lblLockTitleUpgradeRarity.text = TextDefine.LABEL_LOCK_NOT_UPGRADE_RARITY;
        this.rankUpgradeRarityCloneSprite1.spriteName = this.horseData.RankSprite;
        this.rankUpgradeRarityCloneSprite2.spriteName = this.horseData.RankSprite;
        Utils.MakePixelPerfect(this.rankUpgradeRarityCloneSprite1, 86f);
        Utils.MakePixelPerfect(this.rankUpgradeRarityCloneSprite2, 86f);
    }

    void HideMaterialHorseItem()
    {
        if (panelMaterialHorse != null)
            panelMaterialHorse.SetActive(false);
    }

    /// <summary>
    /// Each runtime object is checked for null, since it exists only after an origin horse was
    /// shown on this card.
    /// </summary>
    void HideOriginHorseItem()
    {
        if (originHorseTitle != null)
            originHorseTitle.SetActive(false);

        if (rankAutoCombination!= null)
            rankAutoCombination.SetActive(false);

        if (rankUpArrow != null)
            rankUpArrow.SetActive(false);
    }

    public void CheckMatingCount()
    {
        // Foals, saved racing horses and breeding simulation leave the lock state unchanged.
        if (horseData.Type == Define.HORSE_TYPE.FOAL || horseData.Type == Define.HORSE_TYPE.RACING_HORSE_SAVE)
        {
            return;
        }

        if (DataManager.isShowBreedingSimulation)
        {
            return;
        }

        // The direct recover button is hidden first and shown again only in the zero-count case
        // below.
        this.directRecoverMatingCountBtn.gameObject.SetActive(false);
        if (horseData.count_breeding == 0)
        {
            // Since && binds tighter than ||, this reads as: (list manager present and in
            // ONLY_SHOW or SELL) or the scene is Mating_New. There, an unlocked horse gets the
            // recover button and a "not enough mating count" lock, and a locked one gets the
            // partner lock.
            if (ListCarryHorseManager.Instance != null &&
                (ListCarryHorseManager.Instance.CurrentMode == LIST_CARRY_HORSE_MODE.ONLY_SHOW ||
                ListCarryHorseManager.Instance.CurrentMode == LIST_CARRY_HORSE_MODE.SELL) ||
                Application.loadedLevelName == "Mating_New")
            {
                this.directRecoverMatingCountBtn.gameObject.SetActive(!horseData.is_locked);
                SetLockItem(horseData.is_locked ? TextDefine.LABEL_LOCK_PARTNER : TextDefine.LABEL_LOCK_NOT_ENOUGH_MATING_COUNT);
            }

            // In RECOVER_MATING_COUNT with the card list active, a locked horse with no breeding
            // count gets the partner lock.
            if (ListCarryHorseManager.Instance != null &&
                ListCarryHorseManager.Instance.CurrentMode == LIST_CARRY_HORSE_MODE.RECOVER_MATING_COUNT &&
                ListCarryHorseManager.Instance.IsListCardObjActive && horseData.is_locked)
            {
                SetLockItem(TextDefine.LABEL_LOCK_PARTNER);
            }

            // HorseInformationDetail hides the panel even when a title was set above.
            if (SceneManager.Instance.currentScene == "HorseInformationDetail")
            {
                panelLock.gameObject.SetActive(false);
            }
        }
        else if (horseData.is_locked)
        {
            SetLockItem(TextDefine.LABEL_LOCK_PARTNER);
        }
        else
        {
            panelLock.gameObject.SetActive(false);
        }

        // A temporary lock in ListCarryHorse is shown only when no other overlay is active yet, so
        // it never replaces an earlier lock title.
        if (horseData.lock_temp && !horseData.is_locked && SceneManager.Instance.currentScene == "ListCarryHorse" && !panelLock.gameObject.activeInHierarchy)
        {
            SetLockItem(TextDefine.MESSAGE_LOCK_HORSE_TEMP);
        }
    }

    public void HideLock()
    {
        // Hides only the lock icon. panelLock and its title are left as they are.
        this.lockIcon.gameObject.SetActive(false);
    }

    /// <summary>
    /// Writes the upgrade-rarity lock texts, then shows or hides the transparent background by
    /// isLock.
    /// </summary>
    public void CheckLockUgradeRarity(bool isLock)
    {
        this.SetLockItem();
        bgTranparent.gameObject.SetActive(isLock);
    }

    protected override void OnLongPress()
    {
        // The base long-press behavior runs first. In BattleRace register mode, a saved horse that
        // can join is selected and passed to OnPressHorseBattleRaceItem. A plain tap uses
        // ReceiveHorseSaveForBattle instead.
        base.OnLongPress();
        if (horseData.Type == Define.HORSE_TYPE.RACING_HORSE_SAVE &&
                null != BattleRaceTopView.Instance && "BattleRace" == Application.loadedLevelName)
        {
            if (BattleRaceTopView.Instance.OnChooseMode == BattleRaceTopView.ON_MODE.REGISTER_BATTLE_RACE &&
                    horseData.can_join_race)
            {
                DataManager.selectedHorse = horseData;
                BattleRaceManager.Instance.horseOnChoose = horseData;
                BattleRaceManager.Instance.OnPressHorseBattleRaceItem();
            }
        }
    }
	
	/// <summary>
	/// Exposes the lock panel so callers can check or change the overlay.
	/// </summary>
	public UIPanel ActivePanelLock
	{
		get { 
			return this.panelLock;
		}
	}

    private void OnDirectRecoverMatingCount()
    {
        // In the carry list in ONLY_SHOW or SELL, this switches in place to the
        // recover-from-item-info mode and shows the background. From the mating list, it sets the
        // recover-from-mating mode, the breed tab and the isShowRecoverFromMating flag, then loads
        // ListCarryHorse with a fade. With neither manager present, nothing happens.
        if (ListCarryHorseManager.Instance != null &&
            (ListCarryHorseManager.Instance.CurrentMode == LIST_CARRY_HORSE_MODE.ONLY_SHOW ||
            ListCarryHorseManager.Instance.CurrentMode == LIST_CARRY_HORSE_MODE.SELL))
        {
            DataManager.selectedHorse = horseData;
            DataManager.chooseListCarryHorseMode = LIST_CARRY_HORSE_MODE.RECOVER_MATING_COUNT_FROM_HORSE_ITEM_INFO;
            ListCarryHorseManager.Instance.CheckMode();

            ListCarryHorseManager.Instance.backgroundHorse.SetActive(true);
        }
        else if (HorseListItemMatingManagar.Instance != null)
        {
            DataManager.selectedHorse = horseData;
            DataManager.chooseListCarryHorseMode = LIST_CARRY_HORSE_MODE.RECOVER_MATING_COUNT_FROM_HORSE_MATING;
            DataManager.onTabCarryListButton = ListCarryHorseManager.HORSE_KIND_TAB.HORSE_BREED;
            DataManager.isShowRecoverFromMating = true;

            AutoFade.LoadLevel("ListCarryHorse");
        }
    }

    /// <summary>
    /// Passed to the full SetHorseData overload. Show checks only PARTNER.
    /// </summary>
    public enum HORSE_CHOOSE_CASE
    {
        PARTNER,
        MATING,
        ITEM
    }
}
