/*
 * Drives a horse detail screen. At Start the component wires its buttons, and SetHorseInfoBase
 * reads static DataManager flags (trophy web view, card or raised horse, horse type) to choose the
 * server request and the tab layout. Every detail request reports to OnGetData, which caches the
 * HorseDetailEntity, may replace DataManager.selectedHorse, loads the 3D model and photo, fills
 * the basic tab and sets button states. Tab buttons then fill their tabs from that cache. Lock,
 * retire, sell and save actions call the server and chain into ConfirmAction, message boxes or
 * scene loads, and the back handlers reset the DataManager flags they consumed.
 */
using Meta.APP.Constants;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scene controller whose public members are called by other scripts. Every server reply reaches it
/// as a callback with an error code, a message and a data object; most handlers act only when the
/// error code is empty.
/// </summary>
public class HorseInformationDetailManager : MonoBehaviour
{

    /// <summary>
    /// Assigned in Start rather than Awake, so it stays null until this component's Start has run;
    /// a later instance overwrites it.
    /// </summary>
    public static HorseInformationDetailManager Instance;
    private const int RANGE_BETWEEN_MENU_BUTTONS = 136;

    [SerializeField] private GameObject titleObj;
    [SerializeField] private GameObject horseInfo2DObj;
    [SerializeField] private GameObject horse3DObj;
    [SerializeField] private GameObject buttonsObj;
    [SerializeField] private GameObject foalEnterCageInfoObj;

    // button
    [SerializeField] private GUIButton retireBtn;
    [SerializeField] private GUIButton backBtn;
    [SerializeField] private GUIButton saveHorseBtn;
    [SerializeField] private GUIButton enterCageBtn;
    [SerializeField] private GUIButton returnTo2DInfoBtn;
    [SerializeField] private GUIButton lockButton;
    [SerializeField] private GUIButton btnViewFarm;
    [SerializeField] private GUIButton btnViewTrophy;
    [SerializeField] private GUIButton btnAddMatingCount;
    [SerializeField] private GUIButton btnUpRarity;
    [SerializeField] private GUIButton btnSale;
    [SerializeField] private GameObject lockBackgroundObj;
    [SerializeField] private GameObject unlockBackgroundObj;
    [SerializeField] private GUIButton sellButton;
    [SerializeField] private GUIButton matingButton;

    [SerializeField] private UILabel lblHorse3DName;
    [SerializeField] HorseBasicInfoTab horseBasicInfoTab;
    [SerializeField] PartnerInfoTab partnerInfoTab;
    [SerializeField] HorseRaceHistoryTab horseRaceHistoryTab;
    [SerializeField] HorseBloodSimpleTab horseBloodLineTab;
    [SerializeField] RealHorseHistoryTab realHorseHistoryTab;
    [SerializeField] HorseOwnerTab horseOwnerTab;
    [SerializeField] private Transform horseObject;
    [SerializeField] private GameObject grass3DObject;
    [SerializeField] private GUIButton[] listMenu;
    [SerializeField] private UIButton randomNameButton;
    [SerializeField] private UITexture realHorseAvatar;
    [SerializeField] private GameObject raceRecordAndPrizeObj;
    [SerializeField] private GameObject matingAndTrainingObj;
    [SerializeField] private GameObject rankIconObj;
    [SerializeField] private HorseSubMenu horseSubMenu;

    [SerializeField] private GUIButton btnCloseTranparent;

    [SerializeField] private GameObject strengthenCount;
    [SerializeField] private GameObject mainJockey;
    [SerializeField] private ListHorseToSellManager listCarryHorseToSell;
    /// <summary>
    /// Main entity from the last successful OnGetData; null before that, so ShowListItem,
    /// OnClickSaveHorse and OnClickBestSaveHorse depend on a reply having arrived.
    /// </summary>
    private HorseEntity horseData;
    /// <summary>
    /// The selectedHorse that was on display when a card horse was opened over it; OnBackToBefore
    /// puts it back into DataManager.selectedHorse when returning from partner info.
    /// </summary>
    private HorseEntity oldHorseData;
    [SerializeField] private GUIButton btnRemoveHorseSave;
    [SerializeField] private GUIButton btnRaceRegister;
    [SerializeField] private GUIButton btnSaveHorse;
    [SerializeField] private GUIButton btnBestSaveHorse;
    
    [SerializeField] private GUIButton listItemBtn;
    [SerializeField] private GUIButton btnRegisterHorseSaveForBattleRace;
    /// <summary>
    /// Full reply cached by OnGetData; the tab fill methods read its partner, history, real-history
    /// and bloodline lists.
    /// </summary>
    private HorseDetailEntity horseDetailData;
    /// <summary>
    /// Lock state that DisableButtonOnLock flips before asking the server; OnGetData seeds it from
    /// selectedHorse.lock_temp, and OnLockHorse resets it to that value when the request fails.
    /// </summary>
    private bool isLock;
    private bool isLockRaceHorse = true;
    /// <summary>
    /// Local x positions that close the gaps left by hidden tab buttons. With the partner tab
    /// (index 1) hidden, race history moves to x=121 and family to x=242; for saved horses,
    /// partner-slot index 3 goes to 245 and owner index 4 to 368.
    /// </summary>
    private Vector3 Postion_Menu_Race_History = new Vector3(121, 0, 0);
    private Vector3 Postion_Menu_Horse_Blood = new Vector3(242, 0, 0);
    private Vector3 Postion_Menu_Horse_Partner = new Vector3(245, 0, 0);
    private Vector3 Postion_Menu_Profile = new Vector3(368, 0, 0);

    [SerializeField]
    GameObject camera2DObj;
    [SerializeField]
    GameObject stockBgObj;
    [SerializeField]
    GameObject grassAnimObj;
    /// <summary>
    /// True only after SwitchHorseInformation has handled a FOAL; CheckTypeHorseFromWebView always
    /// clears it. OnGetData passes it to horseBasicInfoTab.SetHorseData.
    /// </summary>
    private bool isFoal;
    /// <summary>
    /// Set to false when OnGetData opens the cage panel straight away because of
    /// DataManager.isEnterCage, and to true otherwise; read and written by other scripts through
    /// the property.
    /// </summary>
    private bool isDirectFromHorseDetail;
    /// <summary>
    /// Owner shown by the owner tab; it is set on the horse-save path of SetHorseInfoBase and in
    /// CheckShowOwnerInfo, and stays 0 otherwise.
    /// </summary>
    private int ownerId;

    [SerializeField]
    private GameObject[] listObjectIsActiveInCamera;
    private const string TAIL_STRING_BASIC_TAB = " 1";

    /// <summary>
    /// Id of the other user whose data is on screen. It is taken from the web view request, or from
    /// the owner of a saved horse.
    /// </summary>
    public int userIdOther;

    public bool IsDirectFromHorseDetail
    {
        get { return isDirectFromHorseDetail; }
        set { isDirectFromHorseDetail = value; }
    }

    /// <summary>
    /// Shows or hides the info panels by horse type and refreshes the sub-menu for the entity's
    /// client_list_type. For example, a FOAL hides race record, mating, rank, strengthen count and
    /// jockey and sets isFoal; a RETIRE horse shows race record and mating but hides rank,
    /// strengthen and jockey.
    /// </summary>
    private void SwitchHorseInformation(HorseEntity entitiy)
    {
        horseSubMenu.SwitchHorseSubMenuBtnActivity(entitiy.client_list_type, true, false);
        switch (entitiy.Type)
        {
            case Define.HORSE_TYPE.FOAL:
                raceRecordAndPrizeObj.SetActive(false);
                matingAndTrainingObj.SetActive(false);
                rankIconObj.SetActive(false);
                strengthenCount.SetActive(false);
                mainJockey.SetActive(false);
                isFoal = true;
                break;
            case Define.HORSE_TYPE.RACING_HORSE:
                raceRecordAndPrizeObj.SetActive(true);
                matingAndTrainingObj.SetActive(false);
                rankIconObj.SetActive(false);
                strengthenCount.SetActive(false);
                mainJockey.SetActive(true);
                isFoal = false;
                break;
            case Define.HORSE_TYPE.RACING_HORSE_SAVE:
                raceRecordAndPrizeObj.SetActive(true);
                matingAndTrainingObj.SetActive(false);
                rankIconObj.SetActive(false);
                strengthenCount.SetActive(false);
                mainJockey.SetActive(true);
                isFoal = false;
                break;
            case Define.HORSE_TYPE.BLOOD_RETIRE:
                raceRecordAndPrizeObj.SetActive(false);
                matingAndTrainingObj.SetActive(true);
                rankIconObj.SetActive(true);
                strengthenCount.SetActive(true);
                mainJockey.SetActive(false);
                isFoal = false;
                break;
            case Define.HORSE_TYPE.RETIRE:
                raceRecordAndPrizeObj.SetActive(true);
                matingAndTrainingObj.SetActive(true);
                rankIconObj.SetActive(false);
                strengthenCount.SetActive(false);
                mainJockey.SetActive(false);
                isFoal = false;
                break;
            default:
                raceRecordAndPrizeObj.SetActive(true);
                matingAndTrainingObj.SetActive(true);
                rankIconObj.SetActive(true);
                strengthenCount.SetActive(false);
                isFoal = false;
                break;

        }
    }

    /// <summary>
    /// Instance is published before anything else so that scripts reached during setup can find it.
    /// backBtn is not wired here: SetHorseInfoBase and OnGetData assign it, depending on trophy
    /// mode.
    /// </summary>
    private void Start()
    {
        Instance = this;
        SetHorseInfoBase();
        returnTo2DInfoBtn.onClick = Return2DInfoButtonPress;
        lockButton.onClick = OnLockRetireHorse;
        retireBtn.onClick = RetireHorse;
        saveHorseBtn.onClick = SaveHorse;
        sellButton.onClick = SellHorse;
        enterCageBtn.onClick = EnterCage;
        btnAddMatingCount.onClick = GotoRecoverMatingPoint;
        btnUpRarity.onClick = ShowAddRarity;
        matingButton.onClick = OnClickMating;
        btnRemoveHorseSave.onClick = OnClickRemoveHorseSave;
        btnSaveHorse.onClick = OnClickSaveHorse;
        btnBestSaveHorse.onClick = OnClickBestSaveHorse;
        listItemBtn.onClick = ShowListItem;
        btnRegisterHorseSaveForBattleRace.onClick = GoToRegisterBattleRaceWithHorseData;
        btnCloseTranparent.onClick = OnclickCloseTranparent;
    }

    /// <summary>
    /// Two-way layout for horses opened from the trophy web view. Only RACING_HORSE gets the race
    /// record and jockey panels; every other type gets the mating, rank and strengthen panels.
    /// isFoal is cleared in both cases.
    /// </summary>
    private void CheckTypeHorseFromWebView(Define.HORSE_TYPE type)
    {
        if (type == Define.HORSE_TYPE.RACING_HORSE)
        {
            raceRecordAndPrizeObj.SetActive(true);
            matingAndTrainingObj.SetActive(false);
            rankIconObj.SetActive(false);
            strengthenCount.SetActive(false);
            mainJockey.SetActive(true);
        }
        else
        {
            raceRecordAndPrizeObj.SetActive(false);
            matingAndTrainingObj.SetActive(true);
            rankIconObj.SetActive(true);
            strengthenCount.SetActive(true);
            mainJockey.SetActive(false);
        }
        isFoal = false;
    }
    /// <summary>
    /// Tab layout for a retired card opened from the web view: the partner tab is hidden, race
    /// history sits at x=121 and family at x=242. It does not change the selected tab; it relies on
    /// the SetDefaultTab call made just before in SetHorseInfoBase.
    /// </summary>
    private void SetTabMenuForCard(int type)
    {

        listMenu[0].onClick = OnBasicDetailTabButtonPress;
        listMenu[1].gameObject.SetActive(false);
        listMenu[2].gameObject.SetActive(true);
        listMenu[2].onClick = OnRaceHistoryTabButtonPress;
        listMenu[2].transform.localPosition = Postion_Menu_Race_History;
        listMenu[3].gameObject.SetActive(true);
        listMenu[3].onClick = OnFamilyTabButtonPress;
        listMenu[3].transform.localPosition = Postion_Menu_Horse_Blood;
    }
    /// <summary>
    /// Chooses the request and layout for the screen. The trophy web view branch parses ids from
    /// DataManager.recentWebview. The normal branch works from DataManager.selectedHorse, or from
    /// horseSaveBattleID when no horse is selected. Each request it sends is answered in OnGetData,
    /// which finishes the setup.
    /// </summary>
    public void SetHorseInfoBase()
    {
        if (DataManager.isShowWebViewTropy)
        {
            ScriptBackButtonManager.AddBackFunctionWithoutKey(OnClickBackFromTrophy);
            horseSubMenu.gameObject.SetActive(false);
            retireBtn.gameObject.SetActive(false);
            listItemBtn.gameObject.SetActive(false);
            // int.Parse throws a FormatException if horse_type is not numeric, so the web view
            // record must carry a number here.
            int typeHorse = int.Parse(DataManager.recentWebview.horse_type);
            // The loading overlay started here is stopped only by WaitLittleTime, which runs after
            // a successful OnGetData.
            LoadingManager.Instance.StartProlong();
            SetDefaultTab();
            // A type value of 3 asks for basic info by the web view's action_value and user_id,
            // and a value of 11 asks for a retired card. Any other value sends no request and
            // shows only the default tab.
            if (typeHorse == 3)
            {
                GetDataHorseRaceFromWebview(int.Parse(DataManager.recentWebview.action_value), int.Parse(DataManager.recentWebview.user_id));
                CheckTypeHorseFromWebView((Define.HORSE_TYPE)typeHorse);
            }
            if (typeHorse == 11)
            {
                GetHorseRetireCardFromWebView();
                SetTabMenuForCard(typeHorse);
                CheckTypeHorseFromWebView((Define.HORSE_TYPE)typeHorse);
            }

            backBtn.onClick = OnClickBackFromTrophy;
        }
        else
        {
            ScriptBackButtonManager.AddBackFunctionWithoutKey(OnBackToBefore);
            backBtn.onClick = OnBackToBefore;
            // A card horse opened from another horse's screen temporarily takes
            // DataManager.selectedHorse. The old horse is kept in oldHorseData, and every button
            // under buttonsObj is hidden except back.
            if (DataManager.selectedCardHorse != null && DataManager.selectedHorse != null)
            {
                oldHorseData = DataManager.selectedHorse;
                DataManager.selectedHorse = DataManager.selectedCardHorse;
                foreach (Transform element in buttonsObj.transform)
                {
                    element.gameObject.SetActive(false);
                }
                backBtn.gameObject.SetActive(true);
            }

            if (DataManager.selectedHorse != null)
            {
                AutoFade.Prolong();
                LoadingManager.Instance.StartProlong();
                // A user_card_id of 0 takes the horse, save and foal requests; any other value is
                // treated as a card and goes to the real-horse or retired-card request.
                if (DataManager.selectedHorse.user_card_id == 0)
                {
                    if (DataManager.selectedHorse.Type == Define.HORSE_TYPE.RACING_HORSE)
                    {
                        GetHorseRaceData();
                        SetDefaultGroupMenu();
                        SwitchHorseInformation(DataManager.selectedHorse);
                    }
                    //Nếu là kỉ niệm phối giống
                    if (DataManager.selectedHorse.Type == Define.HORSE_TYPE.RACING_HORSE_SAVE)
                    {
                        GetHorseRaceSave();
                        SetDefaultGroupMenu();
                        // For a saved horse viewed before a race, the owner and trophy URL are
                        // copied into DataManager. The owner tab, farm and trophy buttons appear
                        // only when the owner is not the logged-in user. This repeats
                        // CheckShowOwnerInfo but skips its trophy-mode check.
                        if (DataManager.showHorseSaveBeforeRace)
                        {
                            DataManager.ownerId = DataManager.selectedHorse.owner_id;
                            DataManager.trophyUrl = DataManager.selectedHorse.trophy_url;
                            ownerId = DataManager.selectedHorse.owner_id;

                            if (DataManager.selectedHorse.owner_id != DataManager.loginUserInfo.id)
                            {
                                horseOwnerTab.ShowProfile(DataManager.selectedHorse.owner_id);
                            }

                            horseSubMenu.gameObject.SetActive(false);
                            listMenu[4].gameObject.SetActive(DataManager.selectedHorse.owner_id == DataManager.loginUserInfo.id ? false : true);

                            btnViewFarm.gameObject.SetActive(DataManager.selectedHorse.owner_id == DataManager.loginUserInfo.id ? false : true);
                            btnViewTrophy.gameObject.SetActive(DataManager.selectedHorse.owner_id == DataManager.loginUserInfo.id ? false : true);
                            btnViewFarm.onClick = OnClickViewFarm;
                            btnViewTrophy.onClick = OnClickViewTrophy;
                            userIdOther = ownerId;
                        }
                        SwitchHorseInformation(DataManager.selectedHorse);
                        if(null != BattleRaceManager.Instance)
                        {
                            // The register-for-battle button shows only when a BattleRaceManager
                            // exists and is in REGISTER_BATTLE_RACE mode.
                            btnRegisterHorseSaveForBattleRace.gameObject.SetActive(BattleRaceManager.Instance.OnChooseModeView == BattleRaceTopView.ON_MODE.REGISTER_BATTLE_RACE);

                        }
                    }
                    //Nếu là Foal
                    else if (DataManager.selectedHorse.Type == Define.HORSE_TYPE.FOAL)
                    {
                        GetFoalData();
                        SetDefaultGroupMenu();
                        SwitchHorseInformation(DataManager.selectedHorse);
                        retireBtn.gameObject.SetActive(false);
                        // The enter-cage button needs an unlocked foal and an owned-stallion count
                        // below owner_max_card_race; for example, 5 of 5 hides it.
                        enterCageBtn.gameObject.SetActive(!DataManager.selectedHorse.is_locked && DataManager.loginUserInfo.userStatus.owner_horse_stallion < DataManager.loginUserInfo.userStatus.owner_max_card_race);
                        sellButton.gameObject.SetActive(true);
                    }
                }
                else
                {
                    Debug.Log("Is card");
                    // Outside partner-info browsing, a card gets a sell button and a mating button
                    // (only when unlocked), and its retire button is hidden.
                    if (!DataManager.isFromViewPartnerInfo)
                    {
                        sellButton.gameObject.SetActive(true);
                        matingButton.SetActive(DataManager.selectedHorse.is_locked ? false : true);
                        retireBtn.gameObject.SetActive(false);
                    }
                    if (DataManager.selectedHorse.real_horse)
                    {

                        Debug.Log("Is real horse");
                        GetRealHorseCardData();
                        SetCaseBreedHorseGroupMenu();
                        SwitchHorseInformation(DataManager.selectedHorse);
                    }
                    else
                    {
                        GetHorseRetireCardData();
                        SetCaseBreedHorseGroupMenu();
                        SwitchHorseInformation(DataManager.selectedHorse);
                    }
                }
            }
            else
            {
                Debug.Log("Horse data: null");
                // With no selected horse, only a pending horse-save battle id with
                // showHorseSaveBeforeRace triggers a request. Otherwise nothing is fetched and no
                // loading overlay starts.
                if (DataManager.horseSaveBattleID != 0 && DataManager.showHorseSaveBeforeRace)
                {
                    AutoFade.Prolong();
                    LoadingManager.Instance.StartProlong();
                    GetHorseRaceSave();
                    horseSubMenu.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Back handler for trophy mode. It navigates only when isViewTrophyFromHorseDetail is set, but
    /// it always clears isShowWebViewTropy.
    /// </summary>
    private void OnClickBackFromTrophy()
    {

        if (DataManager.isViewTrophyFromHorseDetail)
        {
            bool isUserId0 = false;
            // An origin user_id of 0 sends the user to the last scene, as a farm view does.
            // int.Parse throws if that value is not numeric.
            if (DataManager.recentWebview != null && DataManager.recentWebview.originData.Contains("user_id"))
            {
                if (int.Parse(DataManager.recentWebview.originData["user_id"].ToString()) == 0)
                {
                    isUserId0 = true;
                }
            }

            if (isUserId0 || DataManager.isViewFarmFromHorseDetail || DataManager.isShowFarmFriend)
            {
                SceneManager.Instance.LoadLastScene();
            }
            else
            {
                // Otherwise this scene is reloaded; isShowWebViewTropy is cleared below, so the
                // reload takes the normal branch of SetHorseInfoBase.
                AutoFade.LoadLevelQuick("HorseInformationDetail");
            }

            if (DataManager.showHorseSaveBeforeRace)
            {
                DataManager.selectedHorse = DataManager.selectedHorseFromBattle;
            }
            DataManager.isViewTrophyFromHorseDetail = false;
        }

        DataManager.isShowWebViewTropy = false;
    }

    /// <summary>
    /// Shared reply handler for every detail request. On an error or null data it does nothing, so
    /// the loading overlay started by the caller keeps running.
    /// </summary>
    private void OnGetData(string errorCode, string errorMessage, DataRow data)
    {
        if (string.IsNullOrEmpty(errorCode) && data != null)
        {
            horseDetailData = (HorseDetailEntity)data;
            //Get main data of horse
            horseData = horseDetailData.horseData;
            //Khi load xem trophy từ môđn võ đài
            int result = 0;

            // When the web view carries a numeric action_value, the fetched horse replaces
            // DataManager.selectedHorse. The else-if does the same for farm views and for retired,
            // blood-retired and saved horses. Later lines read selectedHorse, so this order
            // matters.
            if (DataManager.recentWebview != null && DataManager.recentWebview.originData.Contains("action_value") && int.TryParse(DataManager.recentWebview.originData["action_value"].ToString(), out result))
            {
                DataManager.selectedHorse = horseData;
            }
            else if (DataManager.isViewFarmFromHorseDetail || horseData.Type == Define.HORSE_TYPE.BLOOD_RETIRE || horseData.Type == Define.HORSE_TYPE.RETIRE || horseData.Type == Define.HORSE_TYPE.RACING_HORSE_SAVE)
            {
                DataManager.selectedHorse = horseData;
            }

            // A pending horse-save battle id outside trophy mode forces the type to
            // RACING_HORSE_SAVE and applies the save layout and owner checks, since this path
            // skipped SetHorseInfoBase's per-type setup.
            if (DataManager.horseSaveBattleID != 0 && !DataManager.isShowWebViewTropy)
            {
                DataManager.selectedHorse.Type = Define.HORSE_TYPE.RACING_HORSE_SAVE;
                SetDefaultGroupMenu();
                horseSubMenu.gameObject.SetActive(false);
                SwitchHorseInformation(DataManager.selectedHorse);
                CheckShowOwnerInfo();
                userIdOther = DataManager.selectedHorse.owner_id;
            }

            //Load horse skin
            if (horseData.Type == Define.HORSE_TYPE.FOAL)
            {
                HorseObjectBase horseObjectFoal = HorseLoader.LoadHorseFoal(horseObject);
                horseObjectFoal.UpdateSkin(horseData);
                // The foal model is scaled up four times on each axis after loading; the morpher
                // model keeps its scale.
                horseObjectFoal.transform.localScale *= 4;
            }
            else
            {
                HorseMorpher horseData3D = HorseLoader.LoadHorseMorpher(horseObject);
                horseData3D.UpdateSkin(horseData);
            }
            // get photo
            if (string.IsNullOrEmpty(DataManager.selectedHorse.img_url_small))
            {
                ScriptHorsePhotoBoothManager instancePhotoBoothManager = horseData.Type == Define.HORSE_TYPE.FOAL
                    ? ScriptFoalPhotoBoothManager.Instance
                    : ScriptHorsePhotoBoothManager.Instance;

                instancePhotoBoothManager.GetPhoto(horseData, realHorseAvatar);
            }else
            {
                ModuleHandler.CacheImage.Load(realHorseAvatar, DataManager.selectedHorse.img_url_small, 0f, true);
            }
            lblHorse3DName.text = horseData.name;
            // set horse detail information
            horseBasicInfoTab.SetHorseData(horseData, isFoal);
            // Writes the fetched breeding count back to DataManager.selectedHorse so that screens
            // reading the shared entity see the server value.
            DataManager.selectedHorse.count_breeding = horseData.count_breeding;
            if (horseDetailData != null)
            {
                // A locked horse disables retire, lock, add-mating, rarity and sale together; one
                // is_locked value drives all five.
                retireBtn.GetComponent<UIButton>().isEnabled = !horseDetailData.horseData.is_locked;
                lockButton.GetComponent<UIButton>().isEnabled = !horseDetailData.horseData.is_locked;
                btnAddMatingCount.GetComponent<UIButton>().isEnabled = !horseDetailData.horseData.is_locked;
                btnUpRarity.GetComponent<UIButton>().isEnabled = !horseDetailData.horseData.is_locked;
                btnSale.GetComponent<UIButton>().isEnabled = !horseDetailData.horseData.is_locked;
                StartCoroutine(WaitLittleTime());
            }
            Debug.Log("Check enter cage: " + DataManager.isEnterCage);
            // isEnterCage is a one-shot flag that OnBackToBefore sets when returning from partner
            // info. It opens the cage panel at once and is then cleared so a later load shows the
            // normal detail.
            if (DataManager.isEnterCage)
            {
                EnterCage();
                isDirectFromHorseDetail = false;
                DataManager.isEnterCage = false;
            }
            else
            {
                isDirectFromHorseDetail = true;
            }
            if (horseData.Type == Define.HORSE_TYPE.RETIRE || horseData.Type == Define.HORSE_TYPE.BLOOD_RETIRE)
            {
                // Only retired horses ask the server whether rarity upgrade is possible.
                CheckEnableButton();
            }
            if (horseData.Type == Define.HORSE_TYPE.RACING_HORSE_SAVE)
            {
                retireBtn.gameObject.SetActive(horseData.Type == Define.HORSE_TYPE.RACING_HORSE_SAVE ? false : true);
                btnRaceRegister.SetEnable(false);
            }
            // Seeds the local lock toggle from the shared entity before CheckIsLockHorse draws the
            // lock backgrounds from the same value.
            isLock = DataManager.selectedHorse.lock_temp;
            CheckIsLockHorse();
            CheckStateButtonListItem();
            // In trophy mode the lock button is hidden and back returns through
            // OnClickBackFromTrophy, so the back handler set in SetHorseInfoBase is reapplied
            // after the reply.
            if (DataManager.isShowWebViewTropy)
            {
                lockButton.gameObject.SetActive(false);
                backBtn.onClick = OnClickBackFromTrophy;
            }
            else
            {
                backBtn.onClick = OnBackToBefore;
            }
        }
    }

    /// <summary>
    /// Enables the item-list button from per-type DataManager flags. Saved horses always get it
    /// disabled and shown only in battle-race register mode; any type not listed keeps its previous
    /// state.
    /// </summary>
    private void CheckStateButtonListItem()
    {
        if (horseData != null)
        {
            switch (DataManager.selectedHorse.Type)
            {
                case Define.HORSE_TYPE.FOAL:
                    listItemBtn.GetComponent<UIButton>().isEnabled = DataManager.activeFoalHorseItem;
                    break;
                case Define.HORSE_TYPE.RACING_HORSE:
                    listItemBtn.GetComponent<UIButton>().isEnabled = DataManager.activeRaceHorseItem;
                    break;
                case Define.HORSE_TYPE.RACING_HORSE_SAVE:
                    listItemBtn.GetComponent<UIButton>().isEnabled = false;
                    listItemBtn.gameObject.SetActive(BattleRaceManager.Instance.OnChooseModeView == BattleRaceTopView.ON_MODE.REGISTER_BATTLE_RACE);
                    break;
                case Define.HORSE_TYPE.BLOOD_RETIRE:
                case Define.HORSE_TYPE.RETIRE:
                    listItemBtn.GetComponent<UIButton>().isEnabled = DataManager.activeRetireHorseItem;
                    break;
            }
        }
    }

    /// <summary>
    /// Keeps the fade and loading overlay for one second after data is applied before releasing
    /// them.
    /// </summary>
    IEnumerator WaitLittleTime()
    {
        yield return new WaitForSeconds(1f);
        AutoFade.StartFadeOut();
        LoadingManager.Instance.StopProlong();
    }

    /// <summary>
    /// Resets the tabs, then hides the ones that do not apply. A foal loses partner and race
    /// history, and family moves to x=121. A saved horse loses partner, and the remaining tabs
    /// shift to 121, 245 and 368.
    /// </summary>
    private void SetDefaultGroupMenu()
    {
        SetDefaultTab();
        if (DataManager.selectedHorse.Type == Define.HORSE_TYPE.FOAL)
        {
            listMenu[1].gameObject.SetActive(false);
            listMenu[2].gameObject.SetActive(false);
            listMenu[3].transform.localPosition = Postion_Menu_Race_History;
        }
        else if (DataManager.selectedHorse.Type == Define.HORSE_TYPE.RACING_HORSE_SAVE)
        {
            listMenu[1].gameObject.SetActive(false);
            listMenu[2].transform.localPosition = Postion_Menu_Race_History;
            listMenu[3].transform.localPosition = Postion_Menu_Horse_Partner;
            listMenu[4].transform.localPosition = Postion_Menu_Profile;
        }
    }

    /// <summary>
    /// Returns to the 2D view with the basic tab selected and all five tab handlers assigned. The
    /// owner tab button (index 4) is hidden until an owner check shows it again.
    /// </summary>
    private void SetDefaultTab()
    {
        horse3DObj.SetActive(false);
        horseObject.gameObject.SetActive(false);
        grass3DObject.SetActive(false);
        horseInfo2DObj.SetActive(true);
        horseRaceHistoryTab.gameObject.SetActive(false);
        horseBloodLineTab.gameObject.SetActive(false);
        listMenu[0].onClick = OnBasicDetailTabButtonPress;
        listMenu[1].onClick = OnPartnerInfoTabButtonPress;
        listMenu[2].onClick = OnRaceHistoryTabButtonPress;
        listMenu[3].onClick = OnFamilyTabButtonPress;
        listMenu[4].onClick = OnOwnerTabButtonPress;
        SetMenuOnChooseByIndex(0);
        horseBasicInfoTab.gameObject.SetActive(true);
        partnerInfoTab.gameObject.SetActive(false);
        listMenu[4].gameObject.SetActive(false);
    }

    /// <summary>
    /// Tab layout for cards. Both branches hide partner and owner and put slots 2 and 3 at x=121
    /// and x=242. Slot 2 opens race history for a retired card and real-horse history for a real
    /// horse; only the real-horse branch reactivates slots 2 and 3.
    /// </summary>
    private void SetCaseBreedHorseGroupMenu()
    {
        horse3DObj.SetActive(false);
        horseObject.gameObject.SetActive(false);
        grass3DObject.SetActive(false);
        horseInfo2DObj.SetActive(true);
        horseRaceHistoryTab.gameObject.SetActive(false);
        horseBloodLineTab.gameObject.SetActive(false);
        if(!DataManager.selectedHorse.real_horse)
        {
            listMenu[0].onClick = OnBasicDetailTabButtonPress;
            listMenu[1].gameObject.SetActive(false);
            listMenu[2].onClick = OnRaceHistoryTabButtonPress;
            listMenu[2].transform.localPosition = Postion_Menu_Race_History;
            listMenu[3].onClick = OnFamilyTabButtonPress;
            listMenu[3].transform.localPosition = Postion_Menu_Horse_Blood;
        }else
        {
            listMenu[0].onClick = OnBasicDetailTabButtonPress;
            listMenu[1].gameObject.SetActive(false);
            listMenu[2].gameObject.SetActive(true);
            listMenu[2].onClick = OnRealHorseHistoryTabButtonPress;
            listMenu[2].transform.localPosition = Postion_Menu_Race_History;
            listMenu[3].gameObject.SetActive(true);
            listMenu[3].onClick = OnFamilyTabButtonPress;
            listMenu[3].transform.localPosition = Postion_Menu_Horse_Blood;
        }
        listMenu[4].gameObject.SetActive(false);
        SetMenuOnChooseByIndex(0);
        horseBasicInfoTab.gameObject.SetActive(true);
        partnerInfoTab.gameObject.SetActive(false);
    }

    /// <summary>
    /// Deselects every tab button, then highlights the one at index. Every listMenu entry needs a
    /// ButtonTabMenuManager, and an index outside the array throws.
    /// </summary>
    private void SetMenuOnChooseByIndex(int index)
    {
        for (int i = 0; i < listMenu.Length; i++)
        {
            listMenu[i].GetComponent<ButtonTabMenuManager>().SetEnable(false);
        }
        listMenu[index].GetComponent<ButtonTabMenuManager>().SetEnable(true);
    }

    private void GetHorseRaceData()
    {
        // Passes 0 as the user id, as GetHorseRetireCardData does; the reply goes to OnGetData.
        ModuleHandler.API.HorseDetail.GetHorseBasicInfo(DataManager.selectedHorse.horse_id, 0, OnGetData);
    }

    private void GetDataHorseRaceFromWebview(int horseId, int userId)
    {
        userIdOther = userId;
        ModuleHandler.API.HorseDetail.GetHorseBasicInfo(horseId, userId, OnGetData);
    }

    /// <summary>
    /// Asks by the selected entry's id unless a battle id is pending. On the null-selection path of
    /// SetHorseInfoBase a battle id is guaranteed, so selectedHorse is never read there.
    /// </summary>
    private void GetHorseRaceSave()
    {
        if (DataManager.horseSaveBattleID == 0)
        {
            ModuleHandler.API.HorseDetail.GetHorseBasicInfoHorseSave(DataManager.selectedHorse.id, OnGetData);
        }
        else
        {
            ModuleHandler.API.HorseDetail.GetHorseBasicInfoHorseSave(DataManager.horseSaveBattleID, OnGetData);
        }
    }

    private void GetHorseRetireCardData()
    {
        ModuleHandler.API.HorseDetail.GetHorseRetiredCardBasicInfo(DataManager.selectedHorse.user_card_id, 0, OnGetData);
    }

    private void GetHorseRetireCardFromWebView()
    {
        // Only the user id has a null guard; the card id is read from recentWebview directly and
        // parsed with int.Parse.
        int userId = DataManager.recentWebview != null ? int.Parse(DataManager.recentWebview.user_id):0;
        userIdOther = userId;
        ModuleHandler.API.HorseDetail.GetHorseRetiredCardBasicInfo(int.Parse(DataManager.recentWebview.new_user_card_id), userId, OnGetData);
    }

    private void GetRealHorseCardData()
    {
        // When the logged-in user is the partner, 0 is sent as the user id; otherwise the
        // partner's id is sent.
        if (DataManager.selectedHorse.partner_id == DataManager.loginUserInfo.id)
        {
            ModuleHandler.API.HorseDetail.GetRealHorseCardBasicInfo(DataManager.selectedHorse.user_card_id, 0, OnGetData);
        }
        else
        {
            ModuleHandler.API.HorseDetail.GetRealHorseCardBasicInfo(DataManager.selectedHorse.user_card_id, DataManager.selectedHorse.partner_id, OnGetData);
        }
    }

    private void GetFoalData()
    {
        ModuleHandler.API.HorseDetail.GetFoalBasicInfo(DataManager.selectedHorse.id, OnGetData);
    }

    /// <summary>
    /// These four fill helpers read lists from horseDetailData, so they need a successful OnGetData
    /// first.
    /// </summary>
    private void GetPartnerHorseData()
    {
        partnerInfoTab.SetListPartnerData(horseDetailData.horsePartnerData);
    }

    private void GetRealHorseHistoryData()
    {
        realHorseHistoryTab.SetRealHorseHistoryData(horseDetailData.realHorseHistoryData);
    }

    private void GetHorseRaceHistory()
    {
        horseRaceHistoryTab.SetRaceHistoryData(horseDetailData.horseRaceHistoryData);
    }

    private void GetHorseRaceBloodInfo()
    {
        horseBloodLineTab.SetBloodLineData(horseDetailData.horseBloodData);
    }

    /// <summary>
    /// Re-requests basic info unless the tab reports isRequest. The request always goes through
    /// GetHorseRaceData, by horse_id, whatever type was loaded first.
    /// </summary>
    private void OnBasicDetailTabButtonPress()
    {
        SetMenuOnChooseByIndex(0);
        if (!horseBasicInfoTab.isRequest)
        {
            GetHorseRaceData();
        }

        horseBasicInfoTab.gameObject.SetActive(true);
        partnerInfoTab.gameObject.SetActive(false);
        horseRaceHistoryTab.gameObject.SetActive(false);
        horseBloodLineTab.gameObject.SetActive(false);
        realHorseHistoryTab.gameObject.SetActive(false);
        horseOwnerTab.gameObject.SetActive(false);
    }

    private void OnPartnerInfoTabButtonPress()
    {
        SetMenuOnChooseByIndex(1);
        if (!partnerInfoTab.isRequest)
        {
            GetPartnerHorseData();
        }

        horseBasicInfoTab.gameObject.SetActive(false);
        partnerInfoTab.gameObject.SetActive(true);
        horseRaceHistoryTab.gameObject.SetActive(false);
        horseBloodLineTab.gameObject.SetActive(false);
        horseOwnerTab.gameObject.SetActive(false);
    }

    private void OnRaceHistoryTabButtonPress()
    {
        SetMenuOnChooseByIndex(2);
        if (!horseRaceHistoryTab.isRequest)
        {
            GetHorseRaceHistory();
        }

        horseBasicInfoTab.gameObject.SetActive(false);
        partnerInfoTab.gameObject.SetActive(false);
        horseRaceHistoryTab.gameObject.SetActive(true);
        horseBloodLineTab.gameObject.SetActive(false);
        horseOwnerTab.gameObject.SetActive(false);
    }

    /// <summary>
    /// Unlike the other tabs, family rebuilds the bloodline every time it is opened; there is no
    /// isRequest check.
    /// </summary>
    private void OnFamilyTabButtonPress()
    {
        SetMenuOnChooseByIndex(3);

        GetHorseRaceBloodInfo();

        horseBloodLineTab.gameObject.SetActive(true);
        horseBasicInfoTab.gameObject.SetActive(false);
        partnerInfoTab.gameObject.SetActive(false);
        horseRaceHistoryTab.gameObject.SetActive(false);
        realHorseHistoryTab.gameObject.SetActive(false);
        horseOwnerTab.gameObject.SetActive(false);
    }

    /// <summary>
    /// Loads the profile for ownerId, which stays 0 unless a horse-save or owner check has set it.
    /// </summary>
    private void OnOwnerTabButtonPress()
    {
        SetMenuOnChooseByIndex(4);
        if(!horseOwnerTab.isRequest)
        {
            horseOwnerTab.ShowProfile(ownerId);
        }

        horseBasicInfoTab.gameObject.SetActive(false);
        partnerInfoTab.gameObject.SetActive(false);
        horseRaceHistoryTab.gameObject.SetActive(false);
        horseBloodLineTab.gameObject.SetActive(false);
        horseOwnerTab.gameObject.SetActive(true);
    }

    /// <summary>
    /// Occupies tab slot 2, the slot used by race history for non-real cards.
    /// </summary>
    private void OnRealHorseHistoryTabButtonPress()
    {
        SetMenuOnChooseByIndex(2);

        if (!realHorseHistoryTab.isRequest)
        {
            GetRealHorseHistoryData();
        }

        horseBloodLineTab.gameObject.SetActive(false);
        horseBasicInfoTab.gameObject.SetActive(false);
        partnerInfoTab.gameObject.SetActive(false);
        realHorseHistoryTab.gameObject.SetActive(true);
        horseOwnerTab.gameObject.SetActive(false);
    }

    /// <summary>
    /// Back handler for the normal mode. Simple-view mode returns to the carry list, partner-info
    /// browsing reloads this scene for the previous horse, and the main branch picks the scene from
    /// the last scene and the battle flags before clearing the shared selections.
    /// </summary>
    private void OnBackToBefore()
    {
        if(DataManager.isShowSimpleView)
        {
            AutoFade.LoadLevelQuick("ListCarryHorse");
        }else if (!DataManager.isFromViewPartnerInfo)
        {
            if (horseData != null && (horseData.Type == Define.HORSE_TYPE.FOAL || horseData.Type == Define.HORSE_TYPE.BLOOD_RETIRE))
            {
                DataManager.isFromFullDetail = true;
            }
            DataManager.isEnterCage = false;
            DataManager.isShowHorseDetail = false;

            // Coming from the farm, the battle horse is restored, and the next scene is chosen
            // from the pending save id and the tournament flag. The tournament flags are swapped
            // so the battle scene knows it is re-entering.
            if (SceneManager.Instance.GetLastScene() == "Farm")
            {
                DataManager.selectedHorse = DataManager.selectedHorseFromBattle;
                if (DataManager.horseSaveBattleID != 0 && DataManager.showHorseSaveBeforeRace)
                {
                    if(!DataManager.isFromTournament)
                    {
                        ScriptLongLoadingManager.Instance.LoadSceneQuick("RaceResultFinal");
                    }else
                    {
                        ScriptLongLoadingManager.Instance.LoadSceneQuick("BattleRace");
                        DataManager.isFromTournament = false;
                        DataManager.isToTournament = true;
                    }
                    
                }
                else
                {
                    ScriptLongLoadingManager.Instance.LoadSceneQuick("BeforeRace");
                }
            }
            else
            {
                SceneManager.Instance.LoadLastScene();
                if (DataManager.showHorseSaveBeforeRace)
                {
                    DataManager.selectedHorse = DataManager.selectedHorseFromBattle;
                }
            }
            // Partner choices are cleared here; listPartnerOnChoose becomes a fresh six-slot
            // array.
            DataManager.selectedPartnerList = null;
            DataManager.listPartnerOnChoose = new HorseEntity[6];
            DataManager.partnerFriendOnChoose = null;
            DataManager.horseSaveBattleID = 0;
            // Returning to race preparation or results clears the save preview flag and the
            // selected horse, so the next detail visit starts empty.
            if(SceneManager.Instance.GetLastScene() == "BeforeRace" || SceneManager.Instance.GetLastScene() == "RaceResultFinal")
            {
                if(DataManager.showHorseSaveBeforeRace)
                {
                    DataManager.showHorseSaveBeforeRace = false;
                }
                DataManager.selectedHorse = null;
            }
            // Saved horses opened from the battle race screen step its mode back. A detailed view
            // drops to the simple view, and register mode clears the pending register flag.
            if (SceneManager.Instance.GetLastScene() == "BattleRace")
            {
                if (horseData != null && horseData.Type == Define.HORSE_TYPE.RACING_HORSE_SAVE && null != BattleRaceManager.Instance)
                {
                    if(BattleRaceManager.Instance.OnChooseModeView == BattleRaceTopView.ON_MODE.VIEW_HORSE_SAVE_DETAIL_INFO)
                    {
                        BattleRaceManager.Instance.OnChooseModeView = BattleRaceTopView.ON_MODE.VIEW_HORSE_SAVE_SIMPLE_DETAIL;
                    }
                    else if(BattleRaceManager.Instance.OnChooseModeView == BattleRaceTopView.ON_MODE.REGISTER_BATTLE_RACE)
                    {
                        BattleRaceManager.Instance.isRegisterHorseSaveForBattle = false;
                    }
                }
                if (DataManager.isFromTournament)
                {
                    DataManager.isFromTournament = false;
                    DataManager.isToTournament = true;
                }
                else
                {
                    DataManager.isFromTournament = false;
                }
            }
            else if (horseData != null && horseData.Type == Define.HORSE_TYPE.RACING_HORSE)
            {
               DataManager.isShowHorseDetail = false;
            }

        }
        else
        {
            // Reloads this scene with isEnterCage set and the pre-card horse restored. The
            // reload's OnGetData then opens the cage panel for that horse.
            AutoFade.LoadLevel("HorseInformationDetail");
            DataManager.isEnterCage = true;
            DataManager.selectedCardHorse = null;
            DataManager.selectedHorse = oldHorseData;
            DataManager.isShowButtonLock = false;
        }
    }

    /// <summary>
    /// The lock button shows only for BLOOD_RETIRE horses, and only when
    /// DataManager.isShowButtonLock is false; in that case the sell state is drawn from lock_temp.
    /// </summary>
    private void CheckIsLockHorse()
    {
        bool isShow = false;
        if(DataManager.isShowButtonLock)
        {
            lockButton.gameObject.SetActive(false);
        }else
        {
            if (DataManager.selectedHorse.Type == Define.HORSE_TYPE.BLOOD_RETIRE)
            {
                isShow = true;
                CheckDisableSell();
            }
            else
            {
                isShow = false;
            }

            lockButton.gameObject.SetActive(isShow);
        }
        
    }

    /// <summary>
    /// Draws the lock backgrounds and sell button from the server-confirmed lock_temp, not from the
    /// local isLock toggle.
    /// </summary>
    private void CheckDisableSell()
    {
        if (DataManager.selectedHorse.lock_temp)
        {
            lockBackgroundObj.SetActive(true);
            unlockBackgroundObj.SetActive(false);
            sellButton.SetEnable(false);
        }
        else
        {
            lockBackgroundObj.SetActive(false);
            unlockBackgroundObj.SetActive(true);
            sellButton.SetEnable(true);
        }
    }

    private void LockHorse(bool lock_temp)
    {
        // The request carries the card id, so it applies to card horses, the only kind the toggle
        // is offered for.
        ModuleHandler.API.Horse.LockHorseTemp(lock_temp, DataManager.selectedHorse.user_card_id, OnLockHorse);
    }

    /// <summary>
    /// Copies the server's lock state back; on an error the lock and its buttons return to the
    /// state the server last confirmed.
    /// </summary>
    private void OnLockHorse(string error, string message, DataRow data)
    {
        if (!string.IsNullOrEmpty(error) || data == null)
        {
            isLock = DataManager.selectedHorse.lock_temp;
            CheckDisableSell();
            return;
        }
        HorseEntity horse = (HorseEntity)data;
        // On success only the confirmed flag is stored; the UI already matches it because
        // DisableButtonOnLock redrew before sending.
        DataManager.selectedHorse.lock_temp = horse.lock_temp;
    }

    /// <summary>
    /// Hides the detail UI while the simple bloodline view is shown; ReturnShowHorseDetail undoes
    /// exactly these three changes.
    /// </summary>
    public void OnShowHorseSimpleBlood()
    {
        SetListButtonEnable(false);
        titleObj.gameObject.SetActive(false);
        horseInfo2DObj.gameObject.SetActive(false);
    }

    public void ReturnShowHorseDetail()
    {
        SetListButtonEnable(true);
        titleObj.gameObject.SetActive(true);
        horseInfo2DObj.gameObject.SetActive(true);
    }

    /// <summary>
    /// Switches to the 3D view of the loaded model and hides the main buttons;
    /// Return2DInfoButtonPress restores them.
    /// </summary>
    public void OnAvatarPress()
    {
        returnTo2DInfoBtn.gameObject.SetActive(true);
        horseInfo2DObj.SetActive(false);
        horse3DObj.SetActive(true);
        horseObject.gameObject.SetActive(true);
        grass3DObject.SetActive(true);
        SetListButtonEnable(false);
    }

    private void Return2DInfoButtonPress()
    {
        returnTo2DInfoBtn.gameObject.SetActive(false);
        horseInfo2DObj.SetActive(true);
        horse3DObj.SetActive(false);
        horseObject.gameObject.SetActive(false);
        grass3DObject.SetActive(false);
        SetListButtonEnable(true);
    }

    /// <summary>
    /// Lock button click handler. Only BLOOD_RETIRE horses flip the lock; for any other type the
    /// button is simply hidden.
    /// </summary>
    private void OnLockRetireHorse()
    {
        bool isShow = false;
        if (DataManager.selectedHorse.Type == Define.HORSE_TYPE.BLOOD_RETIRE)
        {
            isShow = true;
            DisableButtonOnLock();
        }
        else
        {
            isShow = false;
        }

        lockButton.gameObject.SetActive(isShow);
    }

    private void DisableButtonRetire()
    {
        if (!isLockRaceHorse)
        {
            isLockRaceHorse = true;
            retireBtn.SetEnable(true);
            lockBackgroundObj.SetActive(false);
            unlockBackgroundObj.SetActive(true);
        }
        else
        {
            retireBtn.SetEnable(false);
            isLockRaceHorse = false;
            lockBackgroundObj.SetActive(true);
            unlockBackgroundObj.SetActive(false);
        }
    }

    /// <summary>
    /// Redraws the UI before the server answers. For example, with isLock false it shows the locked
    /// background, disables sell, sets isLock true and sends LockHorse(true). On failure
    /// OnLockHorse redraws from lock_temp.
    /// </summary>
    private void DisableButtonOnLock()
    {
        if (!isLock)
        {
            lockBackgroundObj.SetActive(true);
            unlockBackgroundObj.SetActive(false);
            sellButton.SetEnable(false);
            isLock = true;
        }
        else
        {
            lockBackgroundObj.SetActive(false);
            unlockBackgroundObj.SetActive(true);
            sellButton.SetEnable(true);
            isLock = false;
        }

        LockHorse(isLock);
    }

    /// <summary>
    /// Checked in order: a card horse only logs, a race registration first asks to cancel it, a
    /// racing horse asks to confirm retirement, and a blood-retired horse retires through the breed
    /// list. Other types do nothing.
    /// </summary>
    private void RetireHorse()
    {
        if (DataManager.selectedHorse == null) return;

        if (DataManager.selectedHorse.from_card)
        {
            Debug.Log("this horse card");
        }
        else if (DataManager.selectedHorse.raceRegistered != null)
        {
            MessageBoxCommon.Instance.Show(
                    MessageBoxCommon.MessageType.YES_NO
                    , TextDefine.MESSAGE_AlREADY_REGISTERED_RACE_WANT_CANCEL
                    , null
                    , OnClickYesToCancel
                    , null);
        }
        else if (DataManager.selectedHorse.Type == Define.HORSE_TYPE.RACING_HORSE)
        {
            RequestRetire();
        }
        else if (DataManager.selectedHorse.Type == Define.HORSE_TYPE.BLOOD_RETIRE)
        {
            // The second callback, the slot that holds OnClickYesToCancel above, sends the
            // breed-list retirement; the first only closes the box.
            MessageBoxCommon.Instance.Show(MessageBoxCommon.MessageType.YES_NO, TextDefine.MESSAGE_RETIRE_HORSE
                , () =>
                {
                    MessageBoxCommon.Instance.Hide();
                }
                , () =>
                {
                    OnClickBreed();
                    MessageBoxCommon.Instance.Hide();
                }
                , null);
        }
    }

    private void OnClickYesToCancel()
    {
        ModuleHandler.API.Horse.RequestCancelRace(DataManager.selectedHorse.horse_id, OnRequestCancelRace);
    }

    /// <summary>
    /// Only data["error"] is checked; the error code argument is ignored. A cancelled registration
    /// continues into the same retire confirmation as an unregistered horse.
    /// </summary>
    private void OnRequestCancelRace(string errorCode, string errorMess, IDictionary data)
    {
        if(data != null && data["error"] == null)
        {
            RequestRetire();
        }

    }

    private void RequestRetire()
    {
        MessageBoxCommon.Instance.Show(MessageBoxCommon.MessageType.YES_NO, TextDefine.MESSAGE_CONFIRM_RETIRE
          , null
          ,
          () =>
          {
              string confirm_key = "breeding";
              // The confirm key "breeding" is sent with the retirement. The reply's own
              // confirm_key is later passed to ConfirmAction.
              ModuleHandler.API.Horse.SetHorseRetire(DataManager.selectedHorse.horse_id, confirm_key, OnRetireCallback);
              MessageBoxCommon.Instance.Hide();
          }
          , null);
    }

    /// <summary>
    /// Replaces the selected horse with the retired entity and refreshes the user's turn data. It
    /// then confirms the action, which leads to the retirement ceremony or straight to the friend
    /// invite.
    /// </summary>
    private void OnRetireCallback(string error, string message, DataRow data)
    {
        if(data != null && string.IsNullOrEmpty(error))
        {
            HorseEntity retireHorse =(HorseEntity)data;
            DataManager.selectedHorse = retireHorse;
            ModuleHandler.API.User.GetUserStatus(OnGetUserStatus);
            ConfirmAction(retireHorse.confirm_key);
        }
    }
    
    private void OnGetUserStatus(string errorCode, string errorMessage, DataRow data)
    {
        if(string.IsNullOrEmpty(errorCode))
        {
            UserEntity userResult = (UserEntity)data;
            // Only turnEntity is copied from the refreshed user; the rest of loginUserInfo is
            // kept.
            DataManager.loginUserInfo.turnEntity = userResult.turnEntity;
        }
    }

    private void SaveHorse()
    {
        if (horseData != null)
        {
            ModuleHandler.API.Horse.SaveHorseBattle(horseData.horse_id, OnSaveHorseCallback);
        }
        else
        {
            Debug.Log("null horse ID");
        }
    }

    private void ShowListItem()
    {
        horseSubMenu.HideHorseSubMenu();
        if (horseData.Type == Define.HORSE_TYPE.RACING_HORSE)
        {
            ListItemForHorseManager.Instance.GetListItemForHorse((int)ListItemForHorseManager.PushType.VIEW_FROM_RACE_HORSE, DataManager.selectedHorse.horse_id, horseData.type);
        }
        if (horseData.Type == Define.HORSE_TYPE.BLOOD_RETIRE || horseData.Type == Define.HORSE_TYPE.RETIRE)
        {
            ListItemForHorseManager.Instance.GetListItemForHorse((int)ListItemForHorseManager.PushType.VIEW_FROM_RETIRE_HORSE, DataManager.selectedHorse.user_card_id, horseData.type);
        }
        if (horseData.Type == Define.HORSE_TYPE.FOAL)
        {
            ListItemForHorseManager.Instance.GetListItemForHorse((int)ListItemForHorseManager.PushType.VIEW_FROM_FORAL, DataManager.selectedHorse.horse_id, horseData.type);
        }
        if(horseData.Type == Define.HORSE_TYPE.RACING_HORSE_SAVE)
        {
            ListItemForHorseManager.Instance.GetListItemForHorse((int)ListItemForHorseManager.PushType.VIEW_FROM_SAVE_HORSE, DataManager.selectedHorse.id, horseData.type);
        }
        ListItemForHorseManager.Instance.initHideHorseDetail();
    }

    private void OnClickBreed()
    {
        if (DataManager.selectedHorse == null)
        {
            return;
        }

        ModuleHandler.API.Horse.SetHorseRetireInBreedList(DataManager.selectedHorse.horse_id, RetireCallbackBreed);
    }

    /// <summary>
    /// After a breed-list retirement every button of the result box, including close, loads the
    /// Stables scene.
    /// </summary>
    private void RetireCallbackBreed(string error, string message, DataRow data)
    {
        if(data != null && string.IsNullOrEmpty(error))
        {
            ConfirmAction(((HorseEntity)data).confirm_key);
            MessageBoxCommon.Instance.Show(MessageBoxCommon.MessageType.YES, "Retired"
                , () =>
                {
                    AutoFade.LoadLevelQuick("Stables");
                }
                , () =>
                {
                    AutoFade.LoadLevelQuick("Stables");
                }
                , () =>
                {
                    AutoFade.LoadLevelQuick("Stables");
                });
        }
    }

    /// <summary>
    /// A null key skips confirmation, so nothing after ConfirmActionInfo runs, neither the ceremony
    /// nor the invite.
    /// </summary>
    private void ConfirmAction(string confirm_key)
    {
        if (confirm_key != null)
        {
            ModuleHandler.API.Horse.ConfirmAction(confirm_key, ConfirmActionInfo);
        }
    }

    /// <summary>
    /// Full, WinG1 and Common flows load the retirement ceremony with InviteFriend as its
    /// follow-up, while None invites straight away. Any other flow value, or an error, stops here.
    /// </summary>
    private void ConfirmActionInfo(string errorCode, string errorMessage, DataRow data)
    {
        if(string.IsNullOrEmpty(errorCode))
        {
            switch(DataManager.selectedHorse.Flow)
            {
                case RetireFlow.Full:
                case RetireFlow.WinG1:
                case RetireFlow.Common:
                    GameManager.LoadScene(Scene.RetireCeremony, InviteFriend);
                    break;
                case RetireFlow.None:
                    InviteFriend();
                    break;
            }
        }
        else
        {
            Debug.Log("Error : " + errorCode);
        }
    }

    /// <summary>
    /// Offers friendship with the first recorded partner. Every button, and the friend request
    /// whatever its result, ends in BackToHome. The recommend-text request is sent with a null
    /// callback in every case.
    /// </summary>
    private void InviteFriend()
    {
        if (DataManager.selectedHorse.history.lstPartner.Count > 0)
        {
            string id_partner = DataManager.selectedHorse.history.lstPartner[0].item1;
            string message = string.Format(TextDefine.TEXT_INVITE_FRIEND, DataManager.selectedHorse.history.lstPartner[0].item2);
            MessageBoxCommon.Instance.Show(MessageBoxCommon.MessageType.YES_NO, message, () =>
            {
                BackToHome();
            },
            () =>
            {
                ModuleHandler.API.User.OnRequestMakeFriend(id_partner, (string errorCode, string errorMessage, DataRow data) =>
                {
                    BackToHome();
                });
            },
                () =>
                {
                    BackToHome();
                }
            );
        }
        else
        {
            BackToHome();
        }
        ModuleHandler.API.RecommendText.GetRecommendTextRetire(DataManager.selectedHorse.horse_id, null);
    }

    private void BackToHome()
    {
        // Loads the farm and then clears GameManager.endSceneCallBack.
        AutoFade.LoadLevel("Farm");
        GameManager.endSceneCallBack = null;
    }

    private void OnSaveHorseCallback(string error, string message, IDictionary data)
    {
        if(string.IsNullOrEmpty(error))
        {
            MessageBoxCommon.Instance.Show(MessageBoxCommon.MessageType.YES, TextDefine.MESSAGE_SAVE_HORSE);
        }
    }

    /// <summary>
    /// Wraps the selected horse in a one-item list for the sell popup; if no popup is assigned, the
    /// click does nothing.
    /// </summary>
    private void SellHorse()
    {
        List<HorseEntity> listHorseToSell = new List<HorseEntity>();
        listHorseToSell.Add(DataManager.selectedHorse);
        if(listCarryHorseToSell != null)
        {
            ScriptCameraPopup.Instance.BlurOff();
            listCarryHorseToSell.gameObject.SetActive(true);
            listCarryHorseToSell.ShowListHorseToSell(listHorseToSell, true);
        }
    }

    private void SellHorseByID()
    {
        if (DataManager.selectedHorse.user_card_id == 0)
        {
            List<int> listHorseIdToSell = new List<int>();
            listHorseIdToSell.Add(DataManager.selectedHorse.horse_id);
            ModuleHandler.API.Trading.SellHorse(listHorseIdToSell, OnGetSetSellHorseInfo);
        }
        else
        {
            List<int> listUserCardIdToSell = new List<int>();
            listUserCardIdToSell.Add(DataManager.selectedHorse.user_card_id);
            ModuleHandler.API.Trading.SellCard(listUserCardIdToSell, OnGetSetSellHorseInfo);
        }
    }

    private void OnGetSetSellHorseInfo(string errorCode, string errorMessage, DataRow data)
    {
        if (string.IsNullOrEmpty(errorCode))
        {
            HorseEntity horseSelled = (HorseEntity)data;
            ConfirmAction(horseSelled.confirm_key);
            MessageBoxCommon.Instance.Show(MessageBoxCommon.MessageType.YES, TextDefine.MESSAGE_SELL_HORSE_SUCCESS);
        }
        else
        {
            Debug.Log("Sell horse fail, error: " + errorCode);
        }
    }

    /// <summary>
    /// Swaps the detail view for the cage panel, fed with horseData, so it needs a completed
    /// OnGetData. The tutorial check is invoked by method name after 0.1 s, so renaming
    /// ActiveTutorialButton breaks it silently.
    /// </summary>
    private void EnterCage()
    {
        titleObj.SetActive(false);
        horseInfo2DObj.SetActive(false);
        SetListButtonEnable(false);
        horse3DObj.SetActive(false);
        foalEnterCageInfoObj.SetActive(true);
        foalEnterCageInfoObj.GetComponent<FoalSelectPartner>().SetHorseObject3DData(horseData);
        Invoke("ActiveTutorialButton", 0.1f);

    }
    private void ActiveTutorialButton()
    {
        if (TutorialControl.currentState == TutorialPharse.HORSE_ENTER_STABLE)
        {
            // The random-name button is hidden while the tutorial button is shown and then
            // reactivated.
            randomNameButton.gameObject.SetActive(false);
            TutorialButton.Instance(ButtonID.HORSE_ENTER_STABLE_CHOOSE_PARTNER).Show();
            randomNameButton.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Undoes EnterCage, except that horse3DObj is turned on here although EnterCage turned it off.
    /// </summary>
    public void DisableEnterCageObj()
    {
        titleObj.SetActive(true);
        horseInfo2DObj.SetActive(true);
        SetListButtonEnable(true);
        horse3DObj.SetActive(true);
        foalEnterCageInfoObj.SetActive(false);
    }

    public void SetListButtonEnable(bool isActive)
    {
        buttonsObj.SetActive(isActive);
    }

    /// <summary>
    /// Sets the carry-list mode and tab before loading the list scene, which reads them;
    /// isFromFullDetail is cleared for this path.
    /// </summary>
    private void GotoRecoverMatingPoint()
    {
        DataManager.chooseListCarryHorseMode = LIST_CARRY_HORSE_MODE.RECOVER_MATING_COUNT_FROM_HORSE_INFORMATION_DETAIL;
        DataManager.onTabCarryListButton = ListCarryHorseManager.HORSE_KIND_TAB.HORSE_BREED;
        DataManager.isFromFullDetail = false;
        AutoFade.LoadLevel("ListCarryHorse");
    }

    private void ShowAddRarity()
    {
        DataManager.chooseListCarryHorseMode = LIST_CARRY_HORSE_MODE.UPGRADE_RARITY;
        DataManager.isUpgrade = true;
        DataManager.onTabCarryListButton = ListCarryHorseManager.HORSE_KIND_TAB.HORSE_BREED;
        ScriptLongLoadingManager.Instance.LoadScene("ListCarryHorse");
    }

    /// <summary>
    /// Only the owner, outside partner-info browsing, asks whether rarity upgrade is possible;
    /// otherwise the button keeps the state set in OnGetData.
    /// </summary>
    public void CheckEnableButton()
    {
        if(DataManager.loginUserInfo.id == DataManager.selectedHorse.owner_id && !DataManager.isFromViewPartnerInfo)
        {
            ModuleHandler.API.Card.CheckAtiveUpgradeRarity(DataManager.selectedHorse.user_card_id, OnRequestTotalBattleRace);
        }
    }

    private void OnRequestTotalBattleRace(string error, string message, IDictionary data)
    {
        if (data != null)
        {
            // Needs the key rarity_up_possibility with the text True or False; bool.Parse throws
            // on any other text.
            btnUpRarity.transform.GetComponent<UIButton>().isEnabled = bool.Parse(data["rarity_up_possibility"].ToString());
        }
    }
    
    private void OnClickMating()
    {
        ScriptLongLoadingManager.Instance.LoadScene("Mating_New");
        // The simple-view flag makes OnBackToBefore return to the carry list the next time this
        // screen is left.
        DataManager.isShowSimpleView = true;
    }

    private void OnClickRemoveHorseSave()
    {
        horseSubMenu.HideHorseSubMenu();
        // A saved horse still entered in a battle race (exists_in_battle_race not 0) cannot be
        // deleted; only a warning is shown.
        if (DataManager.selectedHorse.exists_in_battle_race == 0)
        {
            MessageBoxCommon.Instance.Show(MessageBoxCommon.MessageType.YES_NO, TextDefine.MESSAGE_DELETE_HORSE_SAVE
              , () =>
              {
                  MessageBoxCommon.Instance.Hide();
              }
              ,
              () =>
              {
                  MessageBoxCommon.Instance.Hide();
                  ModuleHandler.API.Horse.RemoveSaveHorseRace(DataManager.selectedHorse.id, OnRemoveHorseCallBack);
              }
              , () =>
              {
                  MessageBoxCommon.Instance.Hide();
              });
        }
        else
        {
            MessageBoxCommon.Instance.Show(MessageBoxCommon.MessageType.YES, TextDefine.MESSAGE_CANNOT_DELETE_HORSE_SAVE, null, null, null, DataManager.defaultCharacterBattleRaceUrl, null, MessageBoxCommon.MessagePos.MIDDLE);
        }
    }

    /// <summary>
    /// After deletion the battle screen is set to horse-save management and the selection is
    /// cleared before loading it.
    /// </summary>
    private void OnRemoveHorseCallBack(string errCode, string message, DataRow data)
    {
        if(string.IsNullOrEmpty(errCode))
        {
            if (null != BattleRaceManager.Instance)
            {

                BattleRaceManager.Instance.OnChooseModeView = BattleRaceTopView.ON_MODE.HORSE_SAVE_MANAGEMENT;
            }
            DataManager.selectedHorse = null;
            ScriptLongLoadingManager.Instance.LoadSceneQuick("BattleRace");
        }
    }

    private void OnClickSaveHorse()
    {
        // Saving needs a jockey on the loaded horse; the request uses the selected entry's id, not
        // its horse_id.
        if(horseData.have_jockey)
        {
            ModuleHandler.API.Horse.SaveHorseRace(DataManager.selectedHorse.id, OnSaveHorseCallBack);
        }else
        {
            MessageBoxCommon.Instance.Show(TextDefine.MESSAGE_WARNING_CANNOT_SAVE_NEW_HORSE);
        }
    }

    private void OnClickBestSaveHorse()
    {
        if (horseData.have_jockey)
        {
            // User assets are fetched first, and the confirm popup prefab is created only after a
            // successful reply.
            ModuleHandler.API.User.GetUserAssets((err, message, data) => {
                if(string.IsNullOrEmpty(err))
                {
                   var prefbs = Instantiate(ResourcesManager.Load("Prefabs/Popup/BestSaveConfirmPopup", true)) as GameObject;
                }
               });
            
        }else
        {
            MessageBoxCommon.Instance.Show(TextDefine.MESSAGE_WARNING_CANNOT_SAVE_NEW_HORSE);
        }
    }

    private void OnSaveHorseCallBack(string errCode, string message, DataRow data)
    {
        if(string.IsNullOrEmpty(errCode))
        {
            MessageBoxCommon.Instance.Show(MessageBoxCommon.MessageType.YES, TextDefine.MESSAGE_SAVE_SUCCESS);
            horseSubMenu.HideHorseSubMenu();
        }
    }

    /// <summary>
    /// Sets the register flag on the live BattleRaceManager before loading its scene, so a manager
    /// must exist.
    /// </summary>
    private void GoToRegisterBattleRaceWithHorseData()
    {
        BattleRaceManager.Instance.isRegisterHorseSaveForBattle = true;
        AutoFade.LoadLevel("BattleRace");
    }

    private void OnclickCloseTranparent()
    {
        horseSubMenu.HideHorseSubMenu();
    }

    /// <summary>
    /// Shows the listed objects when isActive is false and hides them when it is true.
    /// </summary>
    public void DeactiveObjectWhenShowEffectUseItem(bool isActive)
    {
        foreach (GameObject element in listObjectIsActiveInCamera)
        {
            element.SetActive(!isActive);
        }
    }

    private void OnClickViewTrophy()
    {
        WebViewManager.Instance.Show(DataManager.selectedHorse.trophy_url, false, false, false, string.Empty);
    }

    private void OnClickViewFarm()
    {
        // This flag makes OnGetData adopt the fetched horse and OnClickBackFromTrophy return to
        // the last scene.
        DataManager.isViewFarmFromHorseDetail = true;
        ScriptLongLoadingManager.Instance.LoadSceneLong("Farm");
    }

    /// <summary>
    /// Owner layout for saved horses outside trophy mode. The profile, owner tab and farm and
    /// trophy buttons apply only when the owner is another user; the sub-menu is hidden either way.
    /// </summary>
    public void CheckShowOwnerInfo()
    {
        if (!DataManager.isShowWebViewTropy)
        {
            ownerId = DataManager.selectedHorse.owner_id;
            if (DataManager.selectedHorse.owner_id != DataManager.loginUserInfo.id)
            {
                horseOwnerTab.ShowProfile(DataManager.selectedHorse.owner_id);
            }

            horseSubMenu.gameObject.SetActive(false);
            listMenu[4].gameObject.SetActive(DataManager.selectedHorse.owner_id == DataManager.loginUserInfo.id ? false : true);

            btnViewFarm.gameObject.SetActive(DataManager.selectedHorse.owner_id == DataManager.loginUserInfo.id ? false : true);
            btnViewTrophy.gameObject.SetActive(DataManager.selectedHorse.owner_id == DataManager.loginUserInfo.id ? false : true);
            btnViewFarm.onClick = OnClickViewFarm;
            btnViewTrophy.onClick = OnClickViewTrophy;
        }
    }
}
