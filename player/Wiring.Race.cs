// Button targets and prefab parts of the race screens: the race detail's next button, the registered race's cancel
// button, the before-race screen's skip button, its recovery window (closed until needed) and the tactic picker's
// arrows, the result's OK/next, the race register's register button in its jockey window.
// The race scene's layout: the game-play and setting parts stay off until SceneLoader has the track; the race UI sits
// under a "UI Root" camera. The debug race menu's courses and distances.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static partial class SceneWiring
{
    static void WireRace()
    {
        Wire(typeof(RaceDetailManager), "gotoNextButton", "OnClickNext");
        Wire(typeof(RaceResultManager), "OKButton", "OnClickNext");
        Wire(typeof(RaceResultManager), "NextButton", "OnClickNext");
        foreach (string list in new[] { "listTacticEnable", "listTacticChoose", "listTacticIconRecommend", "listTacticIconNormal", "listGoldIconTactics" })
        {
            Engine.SetArraySize(typeof(ChooseTacticManager), list, 5);
        }
        Engine.RegisterPrefab("Prefabs/RaceScenes/SceneTrack", typeof(RacePath));
        Engine.RegisterPrefab("Prefabs/ItemMenuQuest", typeof(ButtonMenuQuest), typeof(UILabel));
        Engine.ComponentAdded -= AddRaceParts;
        Engine.ComponentAdded += AddRaceParts;
    }

    static GameObject racePlay, raceSetting;
    static readonly Type[] racePlayParts = { typeof(PathManager), typeof(GamePlay), typeof(CameraObject), typeof(EboardManager) };
    static readonly Type[] raceUi = { typeof(RaceSettingManager), typeof(CommentaryManager), typeof(RaceInfoInGamePlayManager), typeof(RadaManager),
        typeof(HorseIconManager), typeof(LineSeperateCameras), typeof(HorseNameManager) };

    static object Field(object owner, string field)
    {
        return owner.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
    }

    static GameObject LoaderPart(SceneLoader loader, string field)
    {
        GameObject part = (GameObject)Field(loader, field);
        part.SetActive(false);
        return part;
    }

    static void AddRaceParts(Component c)
    {
        if (c is SceneLoader loader)
        {
            racePlay = LoaderPart(loader, "gamePlay");
            racePlay.transform.SetParent(null, false);
            raceSetting = LoaderPart(loader, "setting");
            raceSetting.transform.SetParent(UIRoot.Instance.transform, false);
        }
        else if (Array.IndexOf(racePlayParts, c.GetType()) >= 0 && racePlay != null && c.transform.parent == null)
        {
            c.transform.SetParent(racePlay.transform, false);
        }
        else if (Array.IndexOf(raceUi, c.GetType()) >= 0 && raceSetting != null && c.transform.parent == null)
        {
            c.transform.SetParent(raceSetting.transform, false);
            if (c is HorseIconManager)
            {
                // the icon row's children are its icons only: the scroll bar sits beside it
                ((Component)Field(c, "scrollBar")).transform.SetParent(raceSetting.transform, false);
            }
        }
        else if (c is RaceHistoryScript history)
        {
            // the debug menu's courses, seasons and their distances, as the scene holds them
            ((UIPopupList)Field(history, "popupList")).items.AddRange(new[] { "東京", "中山" });
            ((UIPopupList)Field(history, "popupSeason")).items.AddRange(new[] { "Spring", "Summer", "Autumn", "Winter", "Night" });
            List<RaceHistoryScript.RaceHistoryDetails> details = (List<RaceHistoryScript.RaceHistoryDetails>)Field(history, "raceDetails");
            details.Add(new RaceHistoryScript.RaceHistoryDetails { RaceName = "東京", GrassDistances = new[] { 1400, 1600, 2000, 2400 }, SoilDistances = new[] { 1300, 1600, 2100 } });
            details.Add(new RaceHistoryScript.RaceHistoryDetails { RaceName = "中山", GrassDistances = new[] { 1200, 1600, 2000, 2500 }, SoilDistances = new[] { 1200, 1800 } });
        }
        else if (c is GradeRaceManager)
        {
            c.gameObject.AddComponent<UIWidget>();
        }
        else if (c is IFont font)
        {
            // the glyph sheet: digits, '.', '/', then the ground and margin characters GoalInfo names
            font.characters = new Sprite[26];
            for (int i = 0; i < font.characters.Length; i++)
            {
                font.characters[i] = Sprite.Create(new Texture2D(2, 2), new Rect(0f, 0f, 2f, 2f), Vector2.zero);
            }
        }
        else if (c is RaceInfoManager_New info)
        {
            PanelButton(info.transform, "cancelRaceButton", info.OnClickCancelRace);
        }
        else if (c is ChooseTacticManager tactics)
        {
            // the picker's own arrows and backdrop (a GUIButton field would otherwise point at the row holding it)
            foreach (string button in new[] { "leftBtn", "rightBtn", "backgroundBtn" })
            {
                GameObject go = new GameObject(button);
                go.transform.SetParent(tactics.transform, false);
                go.AddComponent<TweenAlpha>();
                typeof(ChooseTacticManager).GetField(button, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(tactics, go.AddComponent<GUIButton>());
            }
        }
        else if (c is RaceRegisterManager register)
        {
            // the jockey list's register button stands in its window
            ((Component)Field(register, "registerBtn")).transform.SetParent(((GameObject)Field(register, "raceRegisterWindowObj")).transform, false);
        }
        else if (c.GetType() == typeof(BeforeRaceManager))
        {
            BeforeRaceManager before = (BeforeRaceManager)c;
            before.skipRaceButton.isSkip = true;
            before.windowPopup.gameObject.SetActive(false);
        }
    }
}
