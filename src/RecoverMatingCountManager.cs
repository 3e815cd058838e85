/*
 * Drives the material-choice step of recovering a base horse's mating count. It loads candidate
 * cards with predicted experience from the server, filters them, keeps a running experience total
 * as cards are chosen, and posts the chosen cards as upgrade material. SetListMaterialCardsData
 * opens the step and starts the sort/filter request. Responses arrive in OnLoadListMaterial or
 * OnLoadMoreHorse and feed the endless list through the overridden pool hooks.
 * AddHorseToListOnChoose and RemoveHorseInListOnChoose keep listMaterialOnChoose and matingExp in
 * step, and SetHorseBaseChangeSkill, ShowEditSkillObject and OnCommitSkill then run the upgrade
 * and skill choice.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;
using MiniJSON;

public class RecoverMatingCountManager : ListDataFilterAbstract
{
    /// <summary>
    /// Most cards that may be chosen at once; AddHorseToListOnChoose refuses an eleventh with a
    /// message.
    /// </summary>
    private const int MAX_MATERIAL = 10;

    #region Script
    /// <summary>
    /// Set in Awake to the latest instance so other components can reach this manager.
    /// </summary>
    public static RecoverMatingCountManager Instance;

    [SerializeField]
    private GameObject titleChooseHorseBaseObj;
    [SerializeField]
    private HorseBaseForRecoverMating horseBaseToRecoverMatingObj;
    [SerializeField]
    private GUIButton btnShowListMaterialForRecover;
    [SerializeField]
    private ListMaterialForRecoverManager panelOfListMaterialForRecover;
    [SerializeField]
    private HorseBaseChooseSkillManager horseBaseChooseSkillObj;
    [SerializeField]
    private GameObject chooseMaterialObj;
    [SerializeField]
    private GUIButton backButton;
    [SerializeField]
    private UIGrid gridOfListMaterial;
    [SerializeField]
    private UIScrollBar slbList;
    [SerializeField]
    private GameObject recommendUseItemObj;
    [SerializeField]
    private UILabel lblRecommendUseItemRecover;
    #endregion

    #region Private Fields
    private BlockFingerGestures blockFinger;
    /// <summary>
    /// Info page index of ListCarryHorseManager, saved on entering material choice and restored by
    /// BackToBeforeAction.
    /// </summary>
    private int onPageInfoNumber;
    /// <summary>
    /// Steers BackToBeforeAction: CHOOSE_MATERIALS on entry, CONFIRM_RECOVER when the confirm panel
    /// opens, and EDIT_SKILL once the upgrade is posted.
    /// </summary>
    public RECOVER_MATING_PHASE currentPhase;
    private HorseEntity horseBaseData;
    /// <summary>
    /// Running experience: the base horse's experience_point plus the predicted exp of every chosen
    /// card. It goes back to the base value whenever the selection is cleared or the list is
    /// reloaded.
    /// </summary>
    private int matingExp;
    /// <summary>
    /// Only written through OldMatingCount; AddHorseToListOnChoose adds matingExp / 100 to it to
    /// test the count limit.
    /// </summary>
    private int oldMatingCount;
    private int newMatingCount;
    private int oldMatingExp;
    private int newMatingExp;
    private bool isEditSkill;
    private bool isUseItemForHorseBase;
    /// <summary>
    /// Confirmation text from the upgrade response, sent back with the skill commit in
    /// OnCommitSkill.
    /// </summary>
    private string messageConfirm;
    private SkillUpgrade skillUpgradeData;
    /// <summary>
    /// Cards dropped by the client-side filter across all loaded pages, reported to the base
    /// through NumberCardRemoved.
    /// </summary>
    private int numberCardRemoved;

    public List<HorseEntity> listMaterialsData = new List<HorseEntity>();
    public List<HorseEntity> listMaterialOnChoose = new List<HorseEntity>();
    /// <summary>
    /// Server predictions matched to cards by user_card_id, looked up when a card is chosen or
    /// removed.
    /// </summary>
    private List<PredictExpMating> listPredictExp = new List<PredictExpMating>();
    private Vector3 firstPosOfListMaterial = new Vector3(0f, 205f, 0f);
    #endregion

    #region Properties
    public int OldMatingCount
    {
        get { return this.oldMatingCount; }
        set { this.oldMatingCount = value; }
    }

    public int NewMatingCount
    {
        get { return this.newMatingCount; }
        set { this.newMatingCount = value; }
    }

    public int OldMatingExp
    {
        get { return this.oldMatingExp; }
        set { this.oldMatingExp = value; }
    }

    public int NewMatingExp
    {
        get { return this.newMatingExp; }
        set { this.newMatingExp = value; }
    }

    public bool IsEditSkill
    {
        get { return this.isEditSkill; }
        set { this.isEditSkill = value; }
    }

    public bool IsUseItemForHorseBase
    {
        get { return this.isUseItemForHorseBase; }
        set { this.isUseItemForHorseBase = value; }
    }
    #endregion

    #region Method: MonoBehaviour
    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// When opened from the mating screen, the list's own back handler is swapped for one that runs
    /// BackToBeforeAction.
    /// </summary>
    void Start()
    {
        this.btnShowListMaterialForRecover.onClick = this.ShowListMaterialsForRecover;
        this.backButton.onClick = this.BackToBeforeAction;

        // if recover from mating => back button ~ mating top page
        if (DataManager.isShowRecoverFromMating)
        {
            // remove close (back) by self
            ScriptBackButtonManager.Remove("HorseList");

            // and add back to breeding
            ScriptBackButtonManager.AddBackFunction("BackToMating", BackToBeforeAction);
        }
    }

    void Update()
    {

    }
    #endregion

    /// <summary>
    /// Steps back one level. Only the CHOOSE_MATERIALS phase has a step: it hides the material
    /// panel, restores the saved info page and returns ListCarryHorseManager to the base-horse list
    /// with its own scrollbar. In every phase the swipe-info button is moved back and all loaded
    /// materials lose their chosen flag.
    /// </summary>
    void BackToBeforeAction()
    {
        switch (this.currentPhase)
        {
            case RECOVER_MATING_PHASE.CHOOSE_MATERIALS:
                {
                    this.chooseMaterialObj.SetActive(false);
                    this.titleChooseHorseBaseObj.SetActive(true);
                    this.horseBaseToRecoverMatingObj.gameObject.SetActive(false);

                    // Back to old page
                    ListCarryHorseManager.Instance.onInfoNumber = this.onPageInfoNumber;

                    ListCarryHorseManager.Instance.SetStateListBaseForRecover();
                    ListCarryHorseManager.Instance.slbObject.gameObject.SetActive(true);
                    this.slbList.gameObject.SetActive(false);
                }
                break;
            default:
                break;
        }
        ListCarryHorseManager.Instance.GetSwipeAllInfoButton.transform.localPosition = new Vector3(322f, 0f, 0f);

        this.listMaterialsData.ForEach(p => { p.isChooseToSwipe = false; });
    }

    #region Sub Methods

    /// <summary>
    /// Opens material choice for a base horse. The current info page is saved and reset to 0 so
    /// material rows start on the first page. The selection is emptied and input is blocked while
    /// the sort/filter request starts, and the confirm button stays disabled until a card is
    /// chosen.
    /// </summary>
    public void SetListMaterialCardsData(HorseEntity pHorseBaseData, List<HorseEntity> pListMaterialsData)
    {
        onPageInfoNumber = ListCarryHorseManager.Instance.onInfoNumber;
        ListCarryHorseManager.Instance.onInfoNumber = 0;

        ListCarryHorseManager.Instance.CanSwipeHorseItem = true;

        this.horseBaseData = pHorseBaseData;

        this.chooseMaterialObj.SetActive(true);
        this.titleChooseHorseBaseObj.SetActive(false);

        this.horseBaseToRecoverMatingObj.gameObject.SetActive(true);
        this.horseBaseToRecoverMatingObj.SetData(this.horseBaseData, false);

        this.listMaterialOnChoose.Clear();
        this.currentPhase = RECOVER_MATING_PHASE.CHOOSE_MATERIALS;

        GetDataGuessExpMating();

        // matingExp starts from the base horse's own experience, so the chosen cards add on top of
        // it.
        this.matingExp = this.horseBaseData.experience_point;

        this.btnShowListMaterialForRecover.GetComponent<UIButton>().isEnabled = false;

        // The component's own scrollbar replaces the list's while materials are shown;
        // BackToBeforeAction swaps them back.
        this.slbList.gameObject.SetActive(true);
        if (ListCarryHorseManager.Instance.slbObject != null)
            ListCarryHorseManager.Instance.slbObject.gameObject.SetActive(false);
    }

    /// <summary>
    /// Replaces the materials with the given list and rebuilds the endless list from it.
    /// </summary>
    public void SetShowListMaterialsData(List<HorseEntity> listHorseMetarial)
    {
        this.listMaterialsData = listHorseMetarial;

        EndlessStart();
    }

    /// <summary>
    /// Binds the card at index i to a row. Locked cards skip CheckMatingCount, and each row is
    /// turned to the info page shared through ListCarryHorseManager so all rows show the same page.
    /// </summary>
    protected override void AfterCreatedItem(int i, GameObject obj)
    {
        HorseEntity _aHorse = listMaterialsData[i];
        obj.name = "HorseDetailItem";

        HorseInfoItemManager _horseInfo = obj.GetComponent<HorseInfoItemManager>();
        _horseInfo.SetHorseData(_aHorse, HorseInfoItemManager.HORSE_CHOOSE_CASE.ITEM, i, false, false);

        if (!_aHorse.is_locked)
        {
            _horseInfo.CheckMatingCount();
        }

        _horseInfo.SwipeInfoByIndexImmediate(ListCarryHorseManager.Instance.onInfoNumber);
    }

    /// <summary>
    /// Reused pool objects are rebound exactly like newly created ones.
    /// </summary>
    protected override void AfterGetPool(int index, GameObject obj)
    {
        AfterCreatedItem(index, obj);
    }

    protected override UnityEngine.GameObject ProviderItem(int index)
    {
        return ResourcesManager.Load("Prefabs/ListHorse/HorseInfoItem", true) as GameObject;
    }

    /// <summary>
    /// Item count for the endless list is the loaded materials after client-side filtering.
    /// </summary>
    protected override int TotalItem
    {
        get
        {
            return listMaterialsData.Count;
        }
    }

    #endregion

    /// <summary>
    /// Adds a chosen card. With ten already chosen it shows a message and unswipes the row's
    /// background. Otherwise a card already chosen (same user_card_id) is ignored, and a new one
    /// adds its predicted exp to matingExp and is checked against the count limit. The confirm
    /// button ends up enabled exactly when the selection is non-empty.
    /// </summary>
    public void AddHorseToListOnChoose(HorseInfoItemManager horseObj)
    {
        if (listMaterialOnChoose.Count >= MAX_MATERIAL)
        {
            MessageBoxCommon.Instance.Show(MessageBoxCommon.MessageType.YES, TextDefine.MESSAGE_MAX_SELECT_CARD, null,
            (System.Action)(() =>
            {
                //remove offset
                horseObj.OnlyUnswipeBackground(false);

                MessageBoxCommon.Instance.Hide();
            }),
            null);
        }
        else
        {
            bool haveInserted = true;

            // Check exist to add in list
            for (int i = 0; i < listMaterialOnChoose.Count; i++)
            {
                if (horseObj.horseData.user_card_id == listMaterialOnChoose[i].user_card_id)
                {
                    haveInserted = false;
                }
            }

            if (haveInserted)
            {
                // The loop keeps the last matching prediction, then Find replaces it with the
                // first. With one prediction per card both give the same value, and a card with
                // none adds 0.
                int expAdd = 0;

                foreach (PredictExpMating pre in this.listPredictExp)
                {
                    if (pre.user_card_id == horseObj.horseData.user_card_id)
                    {
                        expAdd = pre.predict_exp;
                    }
                }

                PredictExpMating predictExpChange = listPredictExp.Find(p => { return p.user_card_id == horseObj.horseData.user_card_id; });
                if (predictExpChange != null)
                {
                    Utils.PrintObject(predictExpChange, true, true);
                    expAdd = predictExpChange.predict_exp;
                }

                this.matingExp += expAdd;

                // Projected count is the old count plus whole hundreds of exp. Example: with
                // oldMatingCount 90, matingExp 850 gives 98, which passes; 900 gives 99 with no
                // remainder, which passes; 950 gives 99 with 50 left over, which is refused.
                int checkMating = this.oldMatingCount + this.matingExp / 100;

                Debug.Log("Check: " + checkMating);

                bool canSelect = true;

                if (checkMating < 99)
                {
                    canSelect = true;
                }
                else
                {
                    if (checkMating == 99 && matingExp % 100 == 0)
                    {
                        canSelect = true;
                    }
                    else
                    {
                        canSelect = false;
                    }
                }

                // The card is added and its exp kept even when refused. The refusal path shows the
                // message, blocks swiping meanwhile, and on close calls OnSwipeToUnChoose on the
                // row.
                this.listMaterialOnChoose.Add(horseObj.horseData);

                if (canSelect)
                {
                    // On success the row shows its place among the chosen cards, and the base
                    // panel previews the new exp and any predicted skill level-up.
                    horseObj.SetCountValue(this.listMaterialOnChoose);

                    this.horseBaseToRecoverMatingObj.SetExpAfterValue(this.matingExp);

                    if (predictExpChange != null)
                    {
                        this.horseBaseToRecoverMatingObj.SetSkillLevelUp(predictExpChange.predict_skill, false);
                    }
                }
                else
                {
                    ListCarryHorseManager.Instance.CanSwipeHorseItem = false;

                    MessageBoxCommon.Instance.Show(MessageBoxCommon.MessageType.YES, TextDefine.MESSAGE_LIMIT_COUNT_MATING, null,
                        (System.Action)(() =>
                            {
                                MessageBoxCommon.Instance.Hide();

                                horseObj.OnSwipeToUnChoose();

                                ListCarryHorseManager.Instance.CanSwipeHorseItem = true;
                            }),
                        null);
                }
            }
        }

        if (this.listMaterialOnChoose.Count > 0)
        {
            this.btnShowListMaterialForRecover.GetComponent<UIButton>().isEnabled = true;
        }
        else
        {
            this.btnShowListMaterialForRecover.GetComponent<UIButton>().isEnabled = false;
        }
    }

    // remove horse from list on chose
    public void RemoveHorseInListOnChoose(HorseInfoItemManager horseObj)
    {
        // Drops entries with the card's user_card_id, then subtracts the first matching prediction
        // from matingExp and passes true to SetSkillLevelUp, where adding passes false. Example:
        // base 40 with a chosen card predicted at 120 gives 160; removing it returns to 40.
        if (this.listMaterialOnChoose.Count > 0)
        {
            for (int i = 0; i < this.listMaterialOnChoose.Count; i++)
            {
                if (this.listMaterialOnChoose[i].user_card_id == horseObj.horseData.user_card_id)
                {
                    this.listMaterialOnChoose.RemoveAt(i);
                }
            }

            PredictExpMating horseBreed = null;

            foreach (PredictExpMating pre in this.listPredictExp)
            {
                if (pre.user_card_id == horseObj.horseData.user_card_id)
                {
                    this.matingExp -= pre.predict_exp;

                    horseBreed = pre;
                    break;
                }
            }

            this.horseBaseToRecoverMatingObj.SetExpAfterValue(this.matingExp);

            if (horseBreed != null)
            {
                this.horseBaseToRecoverMatingObj.SetSkillLevelUp(horseBreed.predict_skill, true);
            }
        }

        if (this.listMaterialOnChoose.Count > 0)
        {
            this.btnShowListMaterialForRecover.GetComponent<UIButton>().isEnabled = true;
        }
        else
        {
            this.btnShowListMaterialForRecover.GetComponent<UIButton>().isEnabled = false;
        }
    }

    void ShowListMaterialsForRecover()
    {
        // Moves to CONFIRM_RECOVER and lists the chosen cards in the confirm panel; the button
        // calling this is only enabled while at least one card is chosen.
        this.currentPhase = RECOVER_MATING_PHASE.CONFIRM_RECOVER;

        this.panelOfListMaterialForRecover.gameObject.SetActive(true);
        this.panelOfListMaterialForRecover.SetListMaterialData(this.listMaterialOnChoose);

    }

    // Override from load more
    protected override EnumSortFilterScene GetSortFilterType()
    {
        // Names the scene whose sort and filter options are requested for this list.
        return EnumSortFilterScene.Breeding_Count_Up_Material;
    }

    // Override request handler (new - more)
    protected override void OnRequestListHorse(Dictionary<string, object> postData, bool isLoadMore)
    {
        // A load-more request appends a page through OnLoadMoreHorse. A fresh request discards the
        // selection, resets matingExp and the previews to the base horse, and blocks swiping until
        // AfterEndlessStart or the failure path in OnLoadListMaterial turns it back on.
        if (isLoadMore)
        {
            ModuleHandler.API.Horse.ListCardPredictBreedPoint(this.horseBaseData.user_card_id, postData, OnLoadMoreHorse);
        }
        else
        {
            // Request sort+filter

            this.matingExp = this.horseBaseData.experience_point;

            this.horseBaseToRecoverMatingObj.SetExpAfterValue(matingExp);
            this.horseBaseToRecoverMatingObj.ResetSkillLevelUp();

            this.listMaterialOnChoose.Clear();
            this.btnShowListMaterialForRecover.GetComponent<UIButton>().isEnabled = this.listMaterialOnChoose.Count > 0;

            ListCarryHorseManager.Instance.CanSwipeHorseItem = false;

            ModuleHandler.API.Horse.ListCardPredictBreedPoint(this.horseBaseData.user_card_id, postData, OnLoadListMaterial);
        }
    }

    // Override number card  removed
    protected override int NumberCardRemoved
    {
        get { return this.numberCardRemoved; }
    }

    // override complete sort filter
    protected override void AfterEndlessStart()
    {
        base.AfterEndlessStart();

        ListCarryHorseManager.Instance.CanSwipeHorseItem = true;
    }



    /// <summary>
    /// Handles the first page. Failure or missing data unblocks input and swiping. On success the
    /// server list is filtered, the loaded lists are replaced and the endless list is rebuilt.
    /// Example: 20 cards with 3 dropped leaves 17 rows and numberCardRemoved 3.
    /// </summary>
    void OnLoadListMaterial(string errorCode, string errorMessage, DataRow data)
    {
        if (!string.IsNullOrEmpty(errorCode) || data == null)
        {
            if (null != this.blockFinger)
            {
                this.blockFinger.SetBlock(false);

                GameObject.Destroy(blockFinger);
            }

            ListCarryHorseManager.Instance.CanSwipeHorseItem = true;
        }

        if (string.IsNullOrEmpty(errorCode))
        {
            HorsePredictBreedEntity _horsePredictBreed = new HorsePredictBreedEntity();

            if (data != null)
            {
                _horsePredictBreed = (HorsePredictBreedEntity)data;

                int numberOfHorse = _horsePredictBreed.listHorse.Count;
                // Counted before filtering, so the hint shows only when the server sent no cards,
                // not when the filter emptied the page.
                recommendUseItemObj.SetActive(numberOfHorse == 0);
                lblRecommendUseItemRecover.text = TextDefine.MESSAGE_RECOMMEND_USE_RECOVER_MATING_ITEM;

                if (_horsePredictBreed.listHorse.Count > 0)
                {
                    // Drops the base horse itself, any card not of type BLOOD_RETIRE, and any card
                    // with no breeding count left.
                    _horsePredictBreed.listHorse.RemoveAll(p => p.user_card_id == horseBaseData.user_card_id ||
                                                                p.Type != Define.HORSE_TYPE.BLOOD_RETIRE ||
                                                                !(p.count_breeding > 0));
                }

                // Copies replace the loaded lists, so materials and predictions from earlier pages
                // are discarded.
                this.listMaterialsData = new List<HorseEntity>(_horsePredictBreed.listHorse);
                this.listPredictExp = new List<PredictExpMating>(_horsePredictBreed.listPredictExp);
                this.numberCardRemoved = numberOfHorse - _horsePredictBreed.listHorse.Count;

                this.DonePredictExpMating(true);

                // Passes the server's cache key and total count to the base.
                SetNumberAfterFilter(_horsePredictBreed.cache_key, _horsePredictBreed.list_total_count);
            }
        }
    }

    /// <summary>
    /// Appends a further page filtered the same way, with numberCardRemoved accumulating across
    /// pages. The list is only extended when the page had cards, but the cache key and total are
    /// passed on either way.
    /// </summary>
    void OnLoadMoreHorse(string errorCode, string errorMessage, DataRow data)
    {
        if (string.IsNullOrEmpty(errorCode))
        {
            HorsePredictBreedEntity _horsePredictBreed = new HorsePredictBreedEntity();

            if (data != null)
            {
                _horsePredictBreed = (HorsePredictBreedEntity)data;

                int numberOfHorse = _horsePredictBreed.listHorse.Count;

                if (_horsePredictBreed.listHorse.Count > 0)
                {
                    _horsePredictBreed.listHorse.RemoveAll(p => p.user_card_id == horseBaseData.user_card_id ||
                                                                p.Type != Define.HORSE_TYPE.BLOOD_RETIRE ||
                                                                !(p.count_breeding > 0));

                    this.listMaterialsData.AddRange(_horsePredictBreed.listHorse);
                    this.listPredictExp.AddRange(_horsePredictBreed.listPredictExp);
                    this.numberCardRemoved += numberOfHorse - _horsePredictBreed.listHorse.Count;

                    this.DonePredictExpMating(false);
                }

                SetNumberAfterFilter(_horsePredictBreed.cache_key, _horsePredictBreed.list_total_count);
            }
        }
    }

    /// <summary>
    /// Removes the input blocker, then rebuilds the endless list for a fresh load or extends it
    /// after an append.
    /// </summary>
    void DonePredictExpMating(bool isLoadNew)
    {
		if (null != this.blockFinger) {
			this.blockFinger.SetBlock(false);

			GameObject.Destroy (blockFinger);
		}

        if (isLoadNew)
        {
            EndlessStart();
        }
        else
        {
            EndlessUpdate();
        }
    }

    #region Choose Materials

    /// <summary>
    /// Blocks input on this object until the material list arrives, then asks the base for the
    /// sort/filter options, placed under the material panel.
    /// </summary>
    private void GetDataGuessExpMating()
    {
        //Add button block then disable it
        this.blockFinger = BlockFingerGestures.Get(this.gameObject, false);

        // Disable
        this.blockFinger.SetBlock(true);

        // Request sortfilter option
        this.RequestSortFilter(this.chooseMaterialObj.transform, Vector3.zero, 90 + 145, true, true);
    }

    #endregion

    // Choose skill
    public void SetHorseBaseChangeSkill()
    {
        // Post list upgrade card to server
        OnRecoverCardMatingCount();

        // Set show button save
        this.currentPhase = RECOVER_MATING_PHASE.EDIT_SKILL;
    }

    void OnRecoverCardMatingCount()
    {
        // Posts the chosen cards as upgrade material for the base horse. The payload holds
        // ListCard with one user_card_id table per chosen card in selection order; it is
        // serialized with MiniJSON and encoded with Utils.EncodeSafeBase64. Input stays blocked
        // until OnUpgradeCard.
        var dataForSend = new Hashtable[this.listMaterialOnChoose.Count];

        for (int i = 0; i < this.listMaterialOnChoose.Count; i++)
        {
            dataForSend[i] = new Hashtable();
            dataForSend[i].Add("user_card_id", this.listMaterialOnChoose[i].user_card_id);
        }

        Dictionary<string, object> postData = new Dictionary<string, object>();
        postData.Add("ListCard", dataForSend);

        string json = Json.Serialize(postData);

        //Add button block then disable it
        this.blockFinger = BlockFingerGestures.Get(this.gameObject, false);

        // Disable
        this.blockFinger.SetBlock(true);

        ModuleHandler.API.Card.GetUpgradeCard(this.horseBaseData.user_card_id, Utils.EncodeSafeBase64(json), OnUpgradeCard);
    }

    // Receive data upgrade
    void OnUpgradeCard(string errcode, string errmessage, DataRow data)
    {
        // On success the list switches to the upgrade view, and IsEditSkill records whether new
        // skills were offered. The shared selected horse takes the new breeding count and the exp
        // left over after whole hundreds; for example, a total of 1250 stores 50. The blocker is
        // removed whether or not the call failed.
        if (string.IsNullOrEmpty(errcode))
        {
            ListCarryHorseManager.Instance.SetShowUpgrade();

            this.chooseMaterialObj.SetActive(false);
            ListCarryHorseManager.Instance.SetDisableButtonObj(false);

            this.skillUpgradeData = (SkillUpgrade)data;

            IsEditSkill = this.skillUpgradeData.newSkill.Count > 0;

            // Play effect combinet card
            IncreaseCompoundingAnimationManager.Instance.ShowEffectCombieCard(this.skillUpgradeData);

            DataManager.selectedHorse.count_breeding = this.skillUpgradeData.breeding_count;
            DataManager.selectedHorse.experience_point = this.skillUpgradeData.total_experience_point % 100;
            DataManager.selectedHorse.itemOnChange = HorseEntity.ITEM_USE_CHANGE.BREEDING;
        }
        else
        {
            Debug.Log("Error: " + errcode);
        }

        if (null != this.blockFinger)
        {
            this.blockFinger.SetBlock(false);

            GameObject.Destroy(blockFinger);
        }
    }

    // Show object choose skill
    public void ShowEditSkillObject()
    {
        // Shows the skill editor. With upgrade data it fills the chooser, keeps message_confirm
        // for OnCommitSkill and confirms the upgrade's key, so it must run before OnCommitSkill.
        this.panelOfListMaterialForRecover.ActiveEditSkillObj();

        if (this.skillUpgradeData != null)
        {
            this.horseBaseChooseSkillObj.SetData(this.horseBaseData, this.matingExp, this.skillUpgradeData);

            this.messageConfirm = this.skillUpgradeData.message_confirm;
            ConfirmAction(this.skillUpgradeData.confirm_key);
        }
    }

    public void OnCommitSkill(List<HorseSkillEnity> listSkill)
    {
        // Sends the chosen skills together with the confirmation text stored by
        // ShowEditSkillObject.
        ModuleHandler.API.Card.CommitCardSkill(this.horseBaseData.user_card_id, this.messageConfirm, listSkill, OnReceiveSkillChange);
    }

    void OnReceiveSkillChange(string errorCode, string errorMessage, DataRow data)
    {
        // On success refreshes the skill list and text from currentSkill and confirms the new key;
        // failures are ignored.
        if (string.IsNullOrEmpty(errorCode))
        {
            MessageBoxCommon.Instance.Show(TextDefine.MESSAGE_CHANGE_SKILL_SUCCESSFUL);

            this.horseBaseChooseSkillObj.ShowSkillChangeResult();

            SkillUpgrade skillUpdate = (SkillUpgrade)data;

            HorseBaseChooseSkillManager.Instance.SetShowListSkill(skillUpdate.currentSkill, true);

            HorseBaseChooseSkillManager.Instance.SetContentTalkAfterChangeSkill(skillUpdate.currentSkill);

            ConfirmAction(skillUpdate.confirm_key);
        }
    }

    private void ConfirmAction(string confirmKey)
    {
        ModuleHandler.API.Horse.ConfirmAction(confirmKey, OnGetConfirmActionInfo);
    }

    void OnGetConfirmActionInfo(string errorCode, string errorMessage, DataRow data)
    {
        // Only logs success; nothing else reads the reply.
        if (string.IsNullOrEmpty(errorCode))
        {
            Debug.Log("Confirm successful");
        }
    }

    /// <summary>
    /// Flips the info page on every row in the grid, then copies the first row's page into
    /// ListCarryHorseManager so rows made later by AfterCreatedItem start on the same page.
    /// </summary>
    public void SwipeInfoOfMaterial()
    {
        int childCount = this.gridOfListMaterial.transform.childCount;

        for (int i = 0; i < childCount; i++)
        {
            HorseInfoItemManager _horseInfo = this.gridOfListMaterial.GetChild(i).GetComponent<HorseInfoItemManager>();

            if (_horseInfo != null)
            {
                _horseInfo.OnSwipeInfoButtonPress();
            }
        }

        if (childCount > 0)
        {
            ListCarryHorseManager.Instance.onInfoNumber = this.gridOfListMaterial.GetChild(0).GetComponent<HorseInfoItemManager>().onInfoNumber;
        }
    }



    #region Public Properties
    public GameObject GetchooseMaterialObj
    {
        get { return this.chooseMaterialObj; }
    }
    #endregion

    public void SetHorseBaseData(HorseEntity pHorseBaseData)
    {
        // Rebinds the base horse and resets matingExp to its experience, leaving the chosen cards
        // untouched.
        horseBaseData = pHorseBaseData;

        horseBaseToRecoverMatingObj.SetData(horseBaseData, false);

        matingExp = horseBaseData.experience_point;
    }

    public void UnChooseAllListMaterials()
    {
        // Unswipes grid rows still marked chosen and clears the chosen flag on every selected
        // card, including cards off screen. It then empties the selection, allows swiping again
        // and resets matingExp to the base horse.
        foreach (Transform T in this.gridOfListMaterial.transform) 
        {
            HorseInfoItemManager _horseInfo = T.GetComponent<HorseInfoItemManager>();

            if (_horseInfo != null && _horseInfo.horseData.isChooseToSwipe)
            {
                _horseInfo.OnSwipeToUnChoose();
            }
        }

        this.listMaterialOnChoose.ForEach(a => { a.isChooseToSwipe = false; });
        this.listMaterialOnChoose.Clear();

        ListCarryHorseManager.Instance.CanSwipeHorseItem = true;

        this.matingExp = this.horseBaseData.experience_point;
    }
}
