/*
 * Drives the tutorial as a sequence of TutorialPharse steps. ShowTutorial records the step, both
 * in the static currentState and in CacheUserData, and then shows a navigation message, a
 * highlighted button or a scene load for that step. NextStep moves currentState forward by one
 * enum value. For some steps it first reports the new level to the server through
 * GameManager.NextTutorial and only shows the step inside the reply. GetNextLevel maps the current
 * phase onto TutorialLevel by matching names. The result decides whether the server is told.
 */
using UnityEngine;
using System.Collections;
using System;
using FENVELIX.WelleVik;
using System.Collections.Generic;
using Meta.APP.Constants;

/// <summary>
/// チュートリアルの管理
/// </summary>
public class TutorialControl : MonoBehaviour {

    /// <summary>
    /// Static, so the current phase survives scene loads and is shared by every caller.
    /// </summary>
    public static TutorialPharse currentState;

    [SerializeField] private GUIButton skipButton;

    #region Singleton
    private static TutorialControl instance = null;
    /// <summary>
    /// Looks up a GameObject named "TutorialManager". If none exists, it creates one and adds this
    /// component. Otherwise it takes the component already on that object.
    /// </summary>
    public static TutorialControl Instance { get
        {
            if (instance == null)
            {
                var go = GameObject.Find("TutorialManager");
                if(go == null)
                {
                    go = new GameObject();
                    go.name = "TutorialManager";
                    instance = go.AddComponent<TutorialControl>();
                }
                else
                {
                    instance = go.GetComponent<TutorialControl>();
                }
            }

            return instance;
        }
    }
    #endregion

    /// Older tutorial state names, kept as the phases they stand for.
    public static class TutorialState
    {
        public const TutorialPharse OPEN_GACHA = TutorialPharse.HORSE_GACHA_FINISH;
        public const TutorialPharse SKIP_END = TutorialPharse.HORSE_GACHA_FINISH;
        public const TutorialPharse HORSE_LIST_END = TutorialPharse.HORSE_BREED;
        public const TutorialPharse RunFiveRace = TutorialPharse.COMPLETE;
        public const TutorialPharse STABLE_STABLE_CLEANING = TutorialPharse.COMPLETE;
        public const TutorialPharse END = TutorialPharse.FINISH;
        public const TutorialPharse GM_MESSAGE_TIP_SHOW_ASK = TutorialPharse.FIRST_MEET_OWNER;
        public const TutorialPharse Tutorial_Bot_h1 = TutorialPharse.COMPLETE;
    }

    void Update() {
        

    }

    /// <summary>
    /// 状態と更新
    /// </summary>
    /// <param name="state"></param>
    public void SetTutorialState(TutorialPharse state) {

        // Writes both the static field and the cached user data, so the two stay the same.
        currentState = state;
        CacheUserData.Instance.TutorialLevel = state;
    }

    public void ShowTutorial(TutorialPharse state) {

        ShowTutorial(state, null);

    }

    public void ShowTutorial(TutorialPharse state, NaviManager.Callback callBack) {

        // The state is stored before anything is shown, so callbacks fired from the UI see the new
        // phase.
        SetTutorialState(state);

        switch (state) {
            case TutorialPharse.START:

                // With no callback given, finishing this message calls NextStep, so the intro
                // steps advance on their own.
                NaviManager.Instance.Show(NaviState.TUTORIAL_INTRO_1, NaviPatternType.PATTERN_1, callBack != null ? callBack : new NaviManager.Callback(NextStep));

                break;
            case TutorialPharse.FIRST_MEET_OWNER:

                NaviManager.Instance.Show(NaviState.TUTORIAL_INTRO_1, NaviPatternType.PATTERN_1, callBack != null ? callBack : new NaviManager.Callback(NextStep));

                break;
            case TutorialPharse.HORSE_GACHA:
                // The button is highlighted only after the recommendation message has been closed.
                NaviManager.Instance.ShowRecommend(NaviState.TUTORIAL_RECOMMEND_1, NaviPatternType.PATTERN_1, new NaviManager.Callback(()=> {

                    TutorialButton.Instance(ButtonID.GACHA_PLAY).Show();

                }));
                break;
            case TutorialPharse.HORSE_GACHA_FINISH:
                break;
            case TutorialPharse.HORSE_BREED:
                NaviManager.Instance.ShowRecommend(NaviState.TUTORIAL_RECOMMEND_2, NaviPatternType.PATTERN_1, new NaviManager.Callback(()=> {
                    TutorialButton.Instance(ButtonID.MENU_HORSE_LIST).Show();
                }));
                break;

            case TutorialPharse.HORSE_MATING:
                break;
            case TutorialPharse.HORSE_ENTER_STABLE:
                // AutoFade.LoadLevel sends "ListCarryHorse", "Stables" and "Farm" to the long
                // loading screen. Other scene names go to the quick loading screen.
                AutoFade.LoadLevel("ListCarryHorse");
                break;
            case TutorialPharse.HORSE_ENTER_STABLE_CHOOSE_PARTNER:
                break;
            case TutorialPharse.REQUIRE_TRAINING_FIRST:
                NaviManager.Instance.ShowRecommend(NaviState.TUTORIAL_RECOMMEND_5, NaviPatternType.PATTERN_1, new NaviManager.Callback(()=> {

                    TutorialButton.Instance(ButtonID.STABLE_TRAINING).Show();

                }));
                break;
            case TutorialPharse.TRAINING_FIRST:
                TutorialButton.Instance(ButtonID.TRAINING_PREPARE).Show();
                break;
            case TutorialPharse.TRAINING_FIRST_END:
                break;
            case TutorialPharse.NEXT_TURN_FIRST:
                // The next-turn steps show nothing here and hand over to
                // MainMenuManager.CheckNextTurn.
                MainMenuManager.Instance.CheckNextTurn();
                break;
            case TutorialPharse.REQUIRE_TRAINING_SECOND:
                NaviManager.Instance.ShowRecommend(NaviState.TUTORIAL_RECOMMEND_6, NaviPatternType.PATTERN_1, new NaviManager.Callback(()=> {

                    TutorialButton.Instance(ButtonID.STABLE_TRAINING).Show();

                }));
                break;
            case TutorialPharse.TRAINING_SECOND:
                NaviManager.Instance.ShowRecommend(NaviState.TUTORIAL_RECOMMEND_7, NaviPatternType.PATTERN_1, new NaviManager.Callback(()=> {

                    TutorialButton.Instance(ButtonID.TRAINING_PREPARE).Show();

                }));
                break;
            case TutorialPharse.NEXT_TURN_SECOND:
                MainMenuManager.Instance.CheckNextTurn();
                break;
            case TutorialPharse.RACE_REGISTER:
                NaviManager.Instance.ShowRecommend(NaviState.TUTORIAL_RECOMMEND_8, NaviPatternType.PATTERN_1, new NaviManager.Callback(()=> {

                    TutorialButton.Instance(ButtonID.STABLE_REGISTER).Show();

                }));
                break;
            case TutorialPharse.CHOOSE_JOKEY:
                TutorialButton.Instance(ButtonID.RACE_REGISTER_JOCKEY).Show();
                break;
            case TutorialPharse.CONFIRM_REGISTER:
                TutorialButton.Instance(ButtonID.RACE_JOCKEY_CONFIRM).Show();
                break;
            case TutorialPharse.JOCKEY_IMPORTANCE:

                // チュートリアル中に騎手ボタンが表示されたままになるのを防ぐ
                if (TutorialButton.Instance(ButtonID.RACE_JOCKEY_CONFIRM) != null) {
                    TutorialButton.Instance(ButtonID.RACE_JOCKEY_CONFIRM).Hide();
                }

                GameManager.LoadScene(Meta.APP.Constants.Scene.Stables);
                break;
            case TutorialPharse.REQUIRE_TRAINING_THIRD:
                NaviManager.Instance.ShowRecommend(NaviState.TUTORIAL_RECOMMEND_9, NaviPatternType.PATTERN_1, new NaviManager.Callback(()=> {

                    TutorialButton.Instance(ButtonID.STABLE_TRAINING).Show();

                }));
                break;
            case TutorialPharse.TRAINING_THIRD:
                TutorialButton.Instance(ButtonID.TRAINING_PREPARE).Show();
                break;
            case TutorialPharse.TRAINING_THIRD_END:
                break;
            case TutorialPharse.FEEDING:
                NaviManager.Instance.ShowRecommend(NaviState.TUTORIAL_RECOMMEND_10, NaviPatternType.PATTERN_1, new NaviManager.Callback(()=> {

                    TutorialButton.Instance(ButtonID.STABLE_FEED).Show();

                }));
                break;
            case TutorialPharse.FEEDING_ITEM_INTRO:
                
                (callBack != null ? callBack : new NaviManager.Callback(NextStep))();

                break;
            case TutorialPharse.TACTICS:
                // BeforeRace is not in AutoFade's long-load list, so this load takes the quick
                // path.
                AutoFade.LoadLevel(Scene.BeforeRace.ToString());
                break;
            case TutorialPharse.FIRST_WIN:
                AutoFade.LoadLevel("Stables");
                break;
            case TutorialPharse.NEXT_TURN_THIRD:
                MainMenuManager.Instance.CheckNextTurn();
                break;
            case TutorialPharse.FINISH:
                AutoFade.LoadLevel("Farm");
                break;
            case TutorialPharse.COMPLETE:

                // COMPLETE only runs the caller's callback. Without one, nothing follows this
                // step.
                if (callBack != null) callBack();

                break;
            default:
                break;
        }

        // GetNextLevel returns -1000 for phases with no level, which this check treats as
        // undefined.
        if(GetNextLevel() > -999)
        {
            Debug.Log("Next level of " + (int)currentState + "," + currentState + "  is " + GetNextLevel() + "-> " + (TutorialLevel)GetNextLevel());
        }
        else
        {
            Debug.Log("Next level of " + currentState + " is not define");
        }
        
    }

    public void NextStep() {
        
        // Passing null means START and FIRST_MEET_OWNER fall back to NextStep again, which chains
        // those steps.
        NextStep(null);
    }

    public void NextStep(NaviManager.Callback callBack) {

        var nextLvl = GetNextLevel();

        // A computed level of 110 is replaced by 111 before it is used.
        if(nextLvl == 110)
        {
            nextLvl = 111;
        }

        // For levels above 100, the phase is advanced and saved first. The next step is shown only
        // when GameManager.NextTutorial calls back.
        if(nextLvl > 100)
        {
            var nextPhase = currentState + 1;

            // The step stops here, with nothing changed, if the next phase's value is above 128.
            if((int)nextPhase > 128)
            {
                // 予期しないパラメータ
                return;
            }

            currentState = nextPhase;

            SetTutorialState(currentState);

            GameManager.NextTutorial(nextLvl, delegate (IDictionary dict) {

                Debug.Log("Next step " + nextPhase + "-> level " + (TutorialLevel)nextLvl);


                // nextPhase and callBack are captured by the closure, so the reply shows exactly
                // the step that was saved.
                ShowTutorial(nextPhase, callBack);
            });
            
        }
        else
        {
            // Levels of 100 or below skip the server call. ShowTutorial itself saves the new phase
            // through SetTutorialState.
            var nextPhase = currentState + 1;

            Debug.Log("Next step " + nextPhase);

            ShowTutorial(nextPhase, callBack);
        }
    }

    public int GetNextLevel()
    {
        int nextLevel;

        // Phases are linked to levels only by an identical enum name. For example, a phase whose
        // name has TutorialLevel value 5 yields 6.
        List<string> lstTutorialLevel = new List<string>(System.Enum.GetNames(typeof(TutorialLevel)));

        if (lstTutorialLevel.Contains(currentState.ToString()))
        {
            nextLevel = (int)System.Enum.Parse(typeof(TutorialLevel), currentState.ToString()) + 1;
        }
        else if(currentState == TutorialPharse.NEXT_TURN_THIRD)
        {
            // NEXT_TURN_THIRD gets 998 only when TutorialLevel has no member with that name,
            // because the name check runs first.
            nextLevel = 998;
        }
        else
        {
            // 何もしない
            nextLevel = -1000;
        }

        return nextLevel;
    }
}
