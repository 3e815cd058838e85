// Prefab parts of the user battle screens: the course carousel's grid (its first child, led by a blank item, nothing
// centred yet) and the distance list's grid, each centred by a UICenterOnChild under its scroll view; the list's grid
// starts with one item, as the scene holds. The lists' grids sit in scroll views; popups start closed. The preparation
// screen's buttons, name input and option rows. The Farm's home menu holds the user battle button; the battle view's race
// backdrop holds the buttons that view the chosen race and its result.
using UnityEngine;

public static partial class SceneWiring
{
    static void WireUserBattle()
    {
        Engine.SetArraySize(typeof(UserBattleChooseTacticManager), "listTacticButton", 4);
        Engine.SetArraySize(typeof(BattleViewManager), "listEmotionTexture", 5);
        Engine.ComponentAdded -= AddUserBattleParts;
        Engine.ComponentAdded += AddUserBattleParts;
    }

    static void AddUserBattleParts(Component c)
    {
        if (c is ScriptChooseBattleTrack track)
        {
            track.Grid.transform.SetSiblingIndex(0);
            new GameObject("dummy1").transform.SetParent(track.Grid.transform, false);
            Object.Destroy(track.currentTarget);
            track.currentTarget = null;
            UIScrollView scroll = track.GetComponent<UIScrollView>() ?? track.gameObject.AddComponent<UIScrollView>();
            scroll.centerOnChild = track.Grid.GetComponent<UICenterOnChild>() ?? track.Grid.gameObject.AddComponent<UICenterOnChild>();
        }
        if (c is ScriptBattlePreparationManager prep)
        {
            PanelButton(prep.ButtonPanel, "btnNext", prep.OnClickNext);
            PanelButton(prep.ButtonPanel, "btnBack", prep.OnClickBack);
            PanelButton(prep.PanelConfirm, "btnOK", prep.OnClickOK);
            PanelButton(prep.PanelNext.transform, "btnContinue", prep.OnClickContinue);
            prep.battleName.textInput.label = prep.battleName.textName;
            EventDelegate.Add(prep.battleName.textInput.onChange, prep.OnBattleNameChange);
            Options(prep.capacityOption, "公開", "フレンド", "非公開");
            Options(prep.waitTimeOption, "30分", "1時間", "3時間", "6時間", "12時間", "24時間");
            Options(prep.weatherOption, "おまかせ", "快晴", "晴", "小雨", "雨", "雪");
            Options(prep.conditionOption, "おまかせ", "良", "稍重", "重", "不良");
            Options(prep.ageLimitOption, "制限なし", "2歳", "3歳", "4歳", "5歳以上");
            Options(prep.sexLimitOption, "制限なし", "牡馬限定", "牝馬限定", "せん馬限定");
            Options(prep.horseCapOption, "5頭", "18頭");
        }
        if (c is UserBattleRegisterManager register)
        {
            ListIn(register.gridOfListRace, register.chooseRaceObj);
            ListIn(register.gridOfListHorseSaveForBattle, register.chooseHorseObj);
            register.confirmAndChooseTacticObj.SetActive(false);
            register.horseInformationInUserBattleObj.SetActive(false);
        }
        if (c is BattleViewManager view)
        {
            // the chosen race's backdrop holds the buttons that view its race and its result
            GuiButton(view.viewRaceBackdropObj.transform, typeof(GoToViewRaceButton));
            GuiButton(view.viewRaceBackdropObj.transform, typeof(GotoViewRaceResultButton));
            ListIn(view.gridOfListRace, view.chooseRaceObj);
            ListIn(view.gridOfListHorseJoinBattle, view.listHorseJoinBattleObj);
        }
        if (c is ChooseBattleByHorseSaveManager byHorse)
        {
            ListIn(byHorse.gridOfListRace, byHorse.chooseRaceObj);
            ListIn(byHorse.gridOfListHorseSaveForBattle, byHorse.chooseHorseObj);
            byHorse.confirmAndChooseTacticObj.SetActive(false);
            byHorse.horseInformationInUserBattleObj.SetActive(false);
        }
        if (c is HomePopup)
        {
            // the Farm's home menu holds the user battle button
            GuiButton(c.transform, typeof(UserBattleButton));
        }
        if (c is ScriptScrollableListManager list)
        {
            list.grid.transform.SetParent(list.scrollView.transform, false);
            list.scrollView.centerOnChild = list.grid.GetComponent<UICenterOnChild>() ?? list.grid.gameObject.AddComponent<UICenterOnChild>();
            Object.Instantiate(list.ListItemPrefab, list.grid.transform, false);
        }
    }

    // A list's grid sits in a scroll view, the first child of its panel.
    static void ListIn(UIGrid grid, GameObject panel)
    {
        GameObject view = new GameObject("ScrollView");
        view.transform.SetParent(panel.transform, false);
        view.transform.SetSiblingIndex(0);
        view.AddComponent<UIScrollView>();
        grid.transform.SetParent(view.transform, false);
    }

    // A button the panel holds that no field names.
    static void PanelButton(Transform panel, string name, EventDelegate.Callback onClick)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(panel, false);
        EventDelegate.Add(go.AddComponent<UIButton>().onClick, onClick);
    }

    // A selector's row of options, each a sprite button with its label.
    static void Options(ScriptHorizontalSelectorManager selector, params string[] labels)
    {
        foreach (string text in labels)
        {
            GameObject go = new GameObject(text);
            go.transform.SetParent(selector.transform, false);
            go.AddComponent<UISprite>().spriteName = "btn_option_off";
            go.AddComponent<UIButton>();
            ScriptHorizontalSelectItem item = go.AddComponent<ScriptHorizontalSelectItem>();
            item.unSelectedSpriteName = "btn_option_off";
            item.selectedSpriteName = "btn_option_on";
            GameObject label = new GameObject("Label");
            label.transform.SetParent(go.transform, false);
            label.AddComponent<UILabel>().text = text;
        }
    }
}
