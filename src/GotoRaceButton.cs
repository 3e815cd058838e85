/*
 * A button that registers for a race and then opens the race or result scene. SetIsFromBeforeRace
 * must run first: it sets the race-point cost and rearms a one-shot guard. After that guard is
 * set, later presses send no request. The regular flow sends GetRaceByID with the special flag.
 * When DataManager.isFromBattle is set, GetViewRaceByID is sent instead.
 */
using Meta.APP.Constants;
using UnityEngine;

public class GotoRaceButton : GUIButton {

    public bool isEnterRaceFromBeforeRace = false;
    public bool isSkip;
    public bool isSpecial = true;
    private int pointNeed;
    private int minusRP;
    private bool isPressRegister;

    /// <summary>
    /// Unused assets are unloaded and cached DataManager lists cleared on every press, including
    /// presses that only open the confirm popup.
    /// </summary>
    public override void OnButtonPress ()
    {
        int specialValue = (isSpecial ? 1 : 0);
        DataManager.isSpecialRace = specialValue;
        if (!DataManager.isFromBattle) {
            if(minusRP > DataManager.loginUserInfo.racePoint.point) {
                BeforeRaceManager.Instance.SetConfirmPopupWindow();
            } else if (!isPressRegister) {
                // A special race also needs needRacePointSpecial points. When the user falls
                // short, needPointForRegen is set from the event bonus's need_Drcoin before the
                // popup opens.
                if(specialValue > 0 && BeforeRaceManager.Instance.needRacePointSpecial > DataManager.loginUserInfo.racePoint.point) {
                    BeforeRaceManager.Instance.needPointForRegen = BeforeRaceManager.Instance.BeforRaceData.eventRaceBonus.need_Drcoin;
                    BeforeRaceManager.Instance.SetConfirmPopupWindow();
                } else {
                    GameManager.GetRaceByID(DataManager.raceID + string.Empty, specialValue, GetResult);
                    isPressRegister = true;
                }
            }
        } else {
            if(minusRP > DataManager.loginUserInfo.racePoint.point) {
                BeforeRaceManager.Instance.SetConfirmPopupWindow();
            } else if (!isPressRegister) {
                GameManager.GetViewRaceByID(DataManager.raceID + string.Empty, GetResult);
                isPressRegister = true;
            }
        }

        Resources.UnloadUnusedAssets();
        ClearUnUsedData();
    }

    public void SetIsFromBeforeRace(int pPointNeed, int pMinusRP)
    {
        isEnterRaceFromBeforeRace = true;
        pointNeed = pPointNeed;
        minusRP = pMinusRP;
        isPressRegister = false;
    }

    /// <summary>
    /// errCode is not checked; isSkip alone picks the scene.
    /// </summary>
    void GetResult (string errCode)
    {
        if (!isSkip) {
            GameManager.LoadScene(Scene.GamePlay);
        } else {
            GameManager.LoadScene(Scene.RaceResultFinal);
        }
    }

    private void ClearUnUsedData()
    {
        DataManager.LoginBonus = null;
        DataManager.HorseGachaResultNew = null;
        DataManager.commonBattleRaceEntity = null;
        DataManager.horseList = null;
    }
}
