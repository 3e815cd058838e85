/*
 * Confirms cancelling the selected horse's race entry and then releases the horse to grazing.
 * Start fills the date header and race display from DataManager.selectedHorse.raceRegistered, so
 * that entry must be set before the dialog first starts. RequestCancelRace disables the buttons
 * and sends the cancel request. Its callback sends the release request, whose own callback plays a
 * grazing animation and updates the stable and navigation. isShowing follows the enabled state.
 */
using System.Collections;
using UnityEngine;

public class ScripCancelRaceConfirm : MonoBehaviour {

    [SerializeField]
    private Transform RequiredReleasePanel;

    [SerializeField]
    private RaceObjectManager raceObject;

    [SerializeField]
    private UIButton btnRequestAccept;

    [SerializeField]
    private UIButton btnCancel;

    [SerializeField]
    private UIButton btnBack;

    [SerializeField]
    private WeekTitleInListRaceManager dateTimeObj;
    void Start()
    {
        dateTimeObj.SetData(DataManager.selectedHorse.
                        raceRegistered.race_week, DataManager.selectedHorse.raceRegistered.race_month, DataManager.selectedHorse.raceRegistered.race_weather, DataManager.selectedHorse.raceRegistered.race_weather, true);
        raceObject.SetRaceData(DataManager.selectedHorse.raceRegistered);

    }

    /// <summary>
    /// Sent with the release request and later stored as the horse's pasturage_week; 0 selects the
    /// hot spring animation.
    /// </summary>
    public int targetTime = 0;
    public static bool isShowing = false;

    void OnEnable()
    {
        isShowing = true;
        // Registered at highest priority so the back key closes this dialog first;
        // BackToReleasePanel removes it again.
        ScriptBackButtonManager.AddHighestPriorityFunction("CancelRace", BackToReleasePanel);
    }

    void OnDisable()
    {
        isShowing = false;
    }

    public void BackToReleasePanel()
    {
        ScriptBackButtonManager.Remove("CancelRace");
        CloseThisPanel();
    }

    public void CloseThisPanel()
    {
        gameObject.SetActive(false);
        ScriptCameraPopup.Instance.BlurOff();

        if (ScriptTrainingPrepareManager.Instance != null)
        {
            ScriptTrainingPrepareManager.Instance.readyToNext = true;
        }
    }

    private void DisableAllButton()
    {
        btnRequestAccept.isEnabled = false;
        btnCancel.isEnabled = false;
        btnBack.isEnabled = false;
    }

    private void EnableAllButton()
    {
        btnRequestAccept.isEnabled = true;
        btnCancel.isEnabled = true;
        btnBack.isEnabled = true;
    }

    public void RequestCancelRace()
    {
        // The buttons stay disabled until a callback re-enables them, which blocks repeat requests
        // while one is in flight.
        DisableAllButton();

        LoadingManager.SetCustomBlackness(0);
        ModuleHandler.API.Horse.RequestCancelRace(
            DataManager.selectedHorse.horse_id,
            OnRequestCancelRaceCallback);

        // These run right after the request is sent, without waiting for the response.
        Utils.DestroyDesposableParticles();

        if (StableManager.Instance != null)
            StableManager.Instance.SwitchToStableMode(null);
    }

    private void OnRequestCancelRaceCallback(string errorCode, string errorMessage, System.Collections.IDictionary data)
    {

        // Any non-null data counts as a cancelled entry: the cached effect is cleared, the release
        // is requested, and raceRegistered is cleared at once, before the release answer arrives.
        if (data != null)
        {
            ScriptTrainingPrepareManager.ClearCacheTrainingEffect(DataManager.selectedHorse.horse_id);
            ModuleHandler.API.Horse.RequestReleaseHorse(DataManager.selectedHorse.horse_id, targetTime, OnSuccessCallback);
            DataManager.selectedHorse.raceRegistered = null;
            MainMenuManager.Instance.UpdateStatus();
        }
        else
        {
            MessageBoxCommon.Instance.Show(MessageBoxCommon.MessageType.YES, TextDefine.MESSAGE_CANNOT_CANCEL_RACE, null, null, null);
            this.gameObject.SetActive(false);
            EnableAllButton();
        }

    }

    private void OnSuccessCallback(string errorCode, string errorMessage, System.Collections.IDictionary data)
    {
        // On failure the dialog closes with its buttons enabled again.
        if (data != null && (bool)data["result"])
        {
            // targetTime 0 picks the hot spring animation, and any other value picks the ordinary
            // grazing one.
            if (targetTime == 0)
            {
                GrazingAnimationManager.Show("Prefabs/Grazing/GrazingHotSpring_Onsen_AnimationObject");
            }
            else
            {
                GrazingAnimationManager.Show("Prefabs/Grazing/GrazingAnimationObject");
            }
            Debug.Log("Release and release Successfully");
            DataManager.selectedHorse.needToGraze = false;
            if (DataManager.selectedHorse.NeedToFeed())
            {
                FeedingItemManager.Instance.Show();
            }
            EnableAllButton();
            this.gameObject.SetActive(false);
            ScriptCameraPopup.Instance.BlurOff();
            StableManager.Instance.GetCurrentHorseModel().gameObject.SetActive(false);
            // The info panel is filled before pasturage_week is updated, while DisplayHorseInfo
            // runs after it and sees the new value.
            HorseInfoPanel.Instance.SetHorseInfo(DataManager.selectedHorse);
            DataManager.selectedHorse.pasturage_week = targetTime;
            StableGUIManager.Instance.DisplayHorseInfo(DataManager.selectedHorse);
            NaviManager.Instance.Hide();
            NaviManager.Instance.Show(NaviState.GRAZING_SELECTION, NaviPatternType.PATTERN_10);
        }
        else
        {
            EnableAllButton();
            this.gameObject.SetActive(false);
            ScriptCameraPopup.Instance.BlurOff();
        }
    }

    /// <summary>
    /// Fades alpha to zero over about one second of real time, unaffected by time scale because
    /// realtimeSinceStartup is used. Color.Lerp clamps its factor at 1, so the loop ends once a
    /// full second has passed, and an already transparent target skips the loop.
    /// </summary>
    private IEnumerator FadeOutTarget(UI2DSprite target)
    {
        float startTime = Time.realtimeSinceStartup;
        Color original = target.color;
        Color nothing = target.color;
        nothing.a = 0;
        while (target.color.a > 0)
        {
            target.color = Color.Lerp(original, nothing, Time.realtimeSinceStartup - startTime);
            yield return new WaitForEndOfFrame();
        }
    }
}
