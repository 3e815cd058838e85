/*
 * Confirmation panel for sending DataManager.selectedHorse to grazing for four or eight weeks, or
 * to the onsen using an item, chosen by DataManager.trainingGrazingId 1000, 1001 or 1002. OnEnable
 * fills in the horse and race info and wires Ok and Cancel. Ok routes to the matching grazing
 * method, which disables the buttons and sends a request whose reply arrives in OnRequiredRelease.
 * grazingTime and isPremium are set alongside the request and read in that callback. A registered
 * race due within the grazing span opens a cancel-race prompt instead, and a lack of onsen items
 * opens a purchase prompt that continues into OnClickYes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;

public class ScriptRequiredReleasePanel : MonoBehaviour
{
    [SerializeField]
    private Transform CancelRacePrefab;
    [SerializeField]
    private Transform SuccessLabelPrefab;
    [SerializeField]
    private GUIButton btnOk;
    [SerializeField]
    private GUIButton btnCancel;
    [SerializeField]
    private HorseInfoItemManager horseDetailItem;
    [SerializeField]
    private LastRaceOfHorseManager lastRaceItem;

    [SerializeField]
    private UILabel CharacterMessage;   
    [SerializeField]
    private GameObject onSenObject;
    [SerializeField]
    private UILabel lblNameTicket;

    /// <summary>
    /// Set when an onsen item request is sent; cleared in the callback once a turn point is spent.
    /// </summary>
    private bool isPremium;
    /// <summary>
    /// Weeks requested, 4 or 8, or 0 for the onsen; the callback uses 0 to choose the onsen path.
    /// </summary>
    private int grazingTime;

    private StableManager Manager;

    void Start()
    {
        Manager = GameObject.Find("Managers/StableManager").GetComponent<StableManager>();
        if (Manager == null)
        {
            Debug.LogError("Manager has been change, please update");
        }
    }

    void OnEnable()
    {
        // Registered under "GrazingPanel"; ClosePanel and a successful release remove it under the
        // same key.
        ScriptBackButtonManager.AddSceneFunction("GrazingPanel", ClosePanel);
        CheckOnsenItemCount();
        horseDetailItem.SelectDisplayingInfoPages(new int[] { 9 });
        horseDetailItem.SetHorseData(DataManager.selectedHorse);
        horseDetailItem.DisableRankObj();
        // The last-race item is hidden when the horse has no registered race.
        if (DataManager.selectedHorse.raceRegistered != null)
        {
            lastRaceItem.SetRaceInfo(DataManager.selectedHorse.raceRegistered);
        }
        else
        {
            lastRaceItem.gameObject.SetActive(false);
        }

        // Assignment rather than adding, so enabling the panel again does not stack handlers.
        btnCancel.onClick = OnClickCancel;
        btnOk.onClick = OnClickOk;
    }

    #region On button click

    void OnClickOk()
    {
        // Any other id sends nothing. The back button is locked after every branch, and
        // OnRequiredRelease clears the lock.
        if (DataManager.trainingGrazingId == 1000)
        {
            OnGrazingFourWeeks();
        }
        else if (DataManager.trainingGrazingId == 1001)
        {
            OnGrazingEightWeek();
        }
        else if (DataManager.trainingGrazingId == 1002) 
        {
            OnGrazingPremium();
        }
        ScriptBackButtonManager.isLocked = true;
    }

    void OnClickCancel()
    {
        ClosePanel();
        if (ScriptTrainingPrepareManager.Instance != null)
        {
            ScriptTrainingPrepareManager.Instance.readyToNext = true;
        }
    }

    void CheckOnsenItemCount()
    {
        // The limit text is appended only while count_limit is above zero.
        lblNameTicket.text = DataManager.ItemOnsenData.count_limit > 0 ? TextDefine.TEXT_NAME_TICKET_ONSEN + TextDefine.TEXT_ITEM_LIMIT : TextDefine.TEXT_NAME_TICKET_ONSEN;
    }

    public void OnClickPurchaseOnsen()
    {
        ModuleHandler.API.Item.RequestBuyOnsen(OnPurchaseOnsen);
    }

    public void ClosePanel()
    {
        // Unity delays Destroy until the end of the frame, so the steps below still run.
        ScriptBackButtonManager.Remove("GrazingPanel");
        Destroy(gameObject);
        ScriptCameraPopup.Instance.BlurOff();
        NaviManager.Instance.Hide();
        if (ScriptTrainingPrepareManager.Instance != null)
        {
            ScriptTrainingPrepareManager.Instance.readyToNext = true;
        }
    }

    public void OpenCancelRacePanel(int targetTime)
    {
        // Parented under "UI Root/Camera" with its scale and position reset; targetTime carries
        // the weeks (4 or 8) that triggered it.
        Transform panelGo = Instantiate(CancelRacePrefab) as Transform;
        panelGo.parent = GameObject.Find("UI Root/Camera").transform;
        panelGo.localScale = Vector3.one;
        panelGo.localPosition = Vector3.zero;
        panelGo.name = "CancelRaceConfirm";
        panelGo.GetComponent<ScripCancelRaceConfirm>().targetTime = targetTime;
        ScriptCameraPopup.Instance.AddToCamera(panelGo.gameObject);
    }

    #endregion

    #region Callback

    private void OnPurchaseOnsen(string errorCode, string errorMessage, IDictionary data)
    {
        Debug.Log(Json.Serialize(data));
        if (data != null)
        {
            if (data.Contains("point_change"))
            {
                // point_change replaces the item count, while money_change is added to
                // charge_point. MiniJSON yields integers as long, hence the cast through long.
                DataManager.ItemOnsenData.count = (int)(long)data["point_change"];
            }
            if (data.Contains("money_change"))
            {
                DataManager.loginUserInfo.userStatus.charge_point = DataManager.loginUserInfo.userStatus.charge_point + (int)(long)data["money_change"];
                MainMenuManager.Instance.RefreshChargePoint();
            }
            // A successful purchase goes straight into OnClickYes, which sends the use request; a
            // null reply closes the panel.
            MessageBoxCommon.Instance.Hide();
            OnClickYes();
        }
        else
        {
            ClosePanel();
        }
    }

    void OnRequiredRelease(string errorCode, string errorMessage, IDictionary data)
    {
        // The success branch needs a reply containing "result"; a false result skips to the unlock
        // at the end.
        if (data != null && data.Contains("result"))
        {
            // Tracking tokens are sent whenever "result" arrives, whether it is true or false.
            AdjustWrapper.SendToken(AdjustToken.token.SPA);
			GAWrapper.SendToken(GAToken.token.SPA);
            if ((bool)data["result"])
            {
                // Stores the requested weeks, or 0 for the onsen.
                DataManager.selectedHorse.pasturage_week = grazingTime;
                Debug.Log("Release Successfully");

                StableGUIManager.Instance.DisplayHorseInfo(DataManager.selectedHorse);
                DataManager.selectedHorse.needToGraze = false;
                if (DataManager.selectedHorse.NeedToFeed())
                {
                    FeedingItemManager.Instance.Show();
                }
                // A turn point is spent only for an onsen request, and only while points remain;
                // for example, 3 becomes 2 and the label shows "2".
                if (DataManager.loginUserInfo.turnEntity.point > 0 && isPremium)
                {
                    DataManager.loginUserInfo.turnEntity.point--;
                    isPremium = false;
                }
                MainMenuManager.Instance.TurnPointValue = DataManager.loginUserInfo.turnEntity.point.ToString();
                // grazingTime 0 plays the onsen animation, refreshes the onsen count and marks the
                // training flow as onsen.
                if (grazingTime == 0)
                {              
                    GrazingAnimationManager.Show("Prefabs/Grazing/GrazingHotSpring_Onsen_AnimationObject");
                    StableManager.Instance.GetOnsenCount();
                    ScriptTrainingPrepareManager.Instance.isOnsen = true;
                }
                else
                {                
                    GrazingAnimationManager.Show("Prefabs/Grazing/GrazingAnimationObject");
                }

                // The tutorial grazing button is hidden while the tutorial is before the
                // stable-cleaning stage.
                if (TutorialControl.currentState < TutorialControl.TutorialState.STABLE_STABLE_CLEANING)
                {
                    TutorialButton.Instance(ButtonID.STABLE_GRAZING_FOUR).Hide();
                } 
                this.gameObject.SetActive(false);
                Destroy(this.gameObject);
                ScriptBackButtonManager.Remove("GrazingPanel");
            }
        }
        else
        {
            // On failure the buttons come back, and for an onsen request the user's assets are
            // requested again.
            Debug.Log("Data request unsucessful");
            EnableAllButton();
            if (grazingTime == 0)
            {
                ModuleHandler.API.User.GetUserAssets();
            }
        }
        // The lock is cleared on every reply, success or not.
        ScriptBackButtonManager.isLocked = false;
    }
    #endregion
    public void OnGrazingFourWeeks()
    {
        NaviManager.Instance.Hide();
        int horseID = DataManager.selectedHorse.horse_id;
        DisableAllButton();
        //-- For Out Race Register Grazing
        if (DataManager.selectedHorse.raceRegistered != null && DataManager.selectedHorse.raceRegistered.turn_left <= 4)
        {
            EnableAllButton();
            OpenCancelRacePanel(4);
            this.gameObject.SetActive(false);
        }
        else
        {
            LoadingManager.SetCustomBlackness(0f);
            ModuleHandler.API.Horse.RequestReleaseHorse(horseID, 4, OnRequiredRelease);
            grazingTime = 4;
        }
    }

	public void OnGrazingEightWeek()
	{
		NaviManager.Instance.Hide();
		int horseID = DataManager.selectedHorse.horse_id;
		DisableAllButton();
        //-- For Out Race Register Grazing
        if (DataManager.selectedHorse.raceRegistered != null && DataManager.selectedHorse.raceRegistered.turn_left <= 8)
        {
            EnableAllButton();
            OpenCancelRacePanel(8);
            this.gameObject.SetActive(false);
        }
        else
        {
            LoadingManager.SetCustomBlackness(0f);
            ModuleHandler.API.Horse.RequestReleaseHorse(horseID, 8, OnRequiredRelease); 
            grazingTime = 8;
        }
		
	}

    public void OnGrazingPremium()
    {
        // Goes ahead when any item stock or a limit is present. Otherwise the purchase prompt's
        // cancel hides it and frees the training flow, and its purchase button calls
        // OnClickPurchaseOnsen.
        if (DataManager.ItemOnsenData.count > 0 || DataManager.ItemOnsenData.count_limit > 0)
        {
            OnClickYes();
        }
        else
        {
            MessageBoxCommon.Instance.Show(MessageBoxCommon.MessageType.PURCHASE, TextDefine.MESSAGE_OUT_OF_ITEM_ONSEN, () => 
            {
                MessageBoxCommon.Instance.Hide();
                ScriptTrainingPrepareManager.Instance.readyToNext = true;
            }, OnClickPurchaseOnsen, null);
            MessageBoxCommon.Instance.SetPurchaseCurrency(TextDefine.LABEL_CURRENCY_MAI);
            MessageBoxCommon.Instance.SetPurchaseValue(DataManager.ItemOnsenData.item_price.ToString());
        }
    }

    public void OnClickYes()
    {
        int horseID = DataManager.selectedHorse.horse_id;
        DisableAllButton();
        LoadingManager.SetCustomBlackness(0f);
        // Without stock no request is sent, but the buttons still stay disabled and grazingTime is
        // still reset.
        if (DataManager.ItemOnsenData.count > 0 || DataManager.ItemOnsenData.count_limit > 0)
        {
            ModuleHandler.API.Item.RequestUseOnsen(horseID, DataManager.ItemOnsenData.item_id, OnRequiredRelease);
            isPremium = true;
        }        
        // 0 marks the onsen for OnRequiredRelease.
        grazingTime = 0;     
        StableGUIManager.Instance.DisplayHorseInfo(DataManager.selectedHorse);
        MessageBoxCommon.Instance.Hide();
    }

	void DisableAllButton()
	{
		btnOk.GetComponent<UIButton>().isEnabled = false;
		btnCancel.GetComponent<UIButton>().isEnabled = false;
	}

    void EnableAllButton()
    {
        btnOk.GetComponent<UIButton>().isEnabled = true;
        btnCancel.GetComponent<UIButton>().isEnabled = true;
    }

    /// <summary>
    /// Same effect as DisableAllButton, but callable from other classes.
    /// </summary>
    public void SetGrazeButtonDisable()
    {
        btnOk.GetComponent<UIButton>().isEnabled = false;
        btnCancel.GetComponent<UIButton>().isEnabled = false;
    }

    public void SetEnableItemOnSen()
    {
        // The onsen item block is shown only for id 1002.
        onSenObject.gameObject.SetActive(DataManager.trainingGrazingId == 1002);
    }

    public void SetTextMessage()
    {
        string MesageText = string.Empty;
        if (DataManager.trainingGrazingId == 1002)
        {
            // The onsen message shows count_limit when it is above zero, otherwise count; ids 1001
            // and 1000 show 8 and 4 weeks, and any other id leaves the text empty.
            MesageText = DataManager.ItemOnsenData.count_limit > 0 ? string.Format(TextDefine.MESSAGE_USING_ONSEN_LIMIT_CONFIRMATION, DataManager.ItemOnsenData.count_limit) : string.Format(TextDefine.MESSAGE_USING_ONSEN_CONFIRMATION, DataManager.ItemOnsenData.count);
        }
        else if (DataManager.trainingGrazingId == 1001)
        {
            MesageText = string.Format(TextDefine.MESS_GRAZING_WEEK, 8);
        }
        else if (DataManager.trainingGrazingId == 1000)
        {
            MesageText = string.Format(TextDefine.MESS_GRAZING_WEEK, 4);
        }
        CharacterMessage.text = MesageText;
    }
}
