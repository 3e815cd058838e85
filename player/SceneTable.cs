// The scene table: Unity builds each scene from its scene file; here each scene name the code loads names the game's root classes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class SceneTable
{
    /// <summary>
    /// Fills the Engine tables with scene root types, array lengths, prefabs and asset folders,
    /// then runs SceneWiring.Register, which clears and refills its own tables, and hooks
    /// PrefabValues.
    /// </summary>
    public static void Register()
    {
        // Each call maps a scene name that LoadLevel uses to the component types the Engine gives
        // that scene.
        Engine.RegisterScene("Splash", typeof(SplashManager), typeof(GAWrapper), typeof(AdjustWrapper), typeof(ScriptBackButtonManager), typeof(TouchManager));
        Engine.RegisterScene("Login", typeof(IntroManager));
        // Farm's SceneParts fills HomeGUIManager.popups from the list that SceneParts.Add gets
        // further down in this method; that Add runs during Register, before any scene loads.
        Engine.RegisterScene("Farm", typeof(MainMenuManager), typeof(HomeManager), typeof(HomeGUIManager), typeof(HomeCamera), typeof(MapManager), typeof(SceneParts), typeof(SoundSystem.BgmInfo));
        // Every scene listed with SoundSystem.BgmInfo needs an entry in music, because
        // PrefabValues reads music with the indexer, which throws KeyNotFoundException for a scene
        // name it lacks; the fourteen scenes listed here with it each have one.
        Engine.RegisterScene("Stables", typeof(StableManager), typeof(StableGUIManager), typeof(HorseInfoPanel), typeof(StableCamera), typeof(HorseInCellManager), typeof(SoundSystem.BgmInfo));
        Engine.RegisterScene("TrainingAnimation", typeof(ScriptTrainingAnimationManager), typeof(SoundSystem.BgmInfo));
        Engine.RegisterScene("ListCarryHorse", typeof(ListCarryHorseManager));
        Engine.RegisterScene("HorseInformationDetail", typeof(HorseInformationDetailManager));
        Engine.RegisterScene("Mating_New", typeof(MatingManagar_New), typeof(SoundSystem.BgmInfo));
        Engine.RegisterScene("GachaFinal", typeof(GachaManagerNew), typeof(SoundSystem.BgmInfo));
        Engine.RegisterScene("RaceRegister", typeof(RaceRegisterManager), typeof(SoundSystem.BgmInfo));
        Engine.RegisterScene("RaceDetail", typeof(RaceInfoManager_New), typeof(SoundSystem.BgmInfo));
        Engine.RegisterScene("BeforeRace", typeof(BeforeRaceManager), typeof(SoundSystem.BgmInfo));
        // GamePlay's goals, lineGoals and winnerPos arrays get one entry per ground type below,
        // matching the per-ground paths RacePath builds.
        Engine.RegisterScene("GamePlay", typeof(SceneLoader), typeof(PathManager), typeof(GamePlay), typeof(CameraObject), typeof(CommentaryManager),
            typeof(RaceSettingManager), typeof(RaceInfoInGamePlayManager), typeof(RaceRecordManager), typeof(HorseNameManager), typeof(RadaManager),
            typeof(EboardManager), typeof(GoalManager), typeof(GoalInfo), typeof(HorseIconManager), typeof(WeatherManager), typeof(GradeRaceManager),
            typeof(LineSeperateCameras));
        Engine.RegisterScene("RaceResultFinal", typeof(RaceResultManager));
        Engine.RegisterScene("RaceHistory", typeof(UITable), typeof(RaceHistoryScript));
        // RetireCeremony gets RacePath, which builds the HorsePath and WinnePath loops for each
        // ground type in its Awake, together with PathManager.
        Engine.RegisterScene("RetireCeremony", typeof(RacePath), typeof(PathManager), typeof(RetireManager), typeof(CameraRetire));
        Engine.RegisterScene("BattleRace", typeof(BattleRaceTopView), typeof(BattleRaceManager), typeof(SoundSystem.BgmInfo));
        Engine.RegisterScene("UserBattle", typeof(UserBattleManager), typeof(SoundSystem.BgmInfo));
        Engine.RegisterScene("BattlePreparation", typeof(ScriptBattlePreparationManager), typeof(SoundSystem.BgmInfo));
        Engine.RegisterScene("BattleRegister", typeof(UserBattleRegisterManager), typeof(SoundSystem.BgmInfo));
        Engine.RegisterScene("BattleView", typeof(BattleViewManager), typeof(SoundSystem.BgmInfo));
        Engine.RegisterScene("ChooseBattleByHorseSave", typeof(ChooseBattleByHorseSaveManager), typeof(SoundSystem.BgmInfo));
        Engine.RegisterScene("ChangeJockeyColor", typeof(PanelChangeJockeyColor));
        Engine.RegisterScene("News", typeof(NewsManager), typeof(NewsDetail), typeof(TopBarManager));
        // These names are registered with no root types, so loading one gives a scene that gets no
        // components from this table.
        foreach (string empty in new[] { "MainScene", "Event", "Notification_New", "Wall", "ListHorses", "ListCard", "HorseDetail",
            "HorseRaceHistory", "HorseClub", "TradingScene", "SelectPartner", "BattleResult", "GamePlay Kyoto", "Shop", "PresentBox",
            "Quest", "UserProfileFinal", "TrainingPreparationBeta" })
        {
            Engine.RegisterScene(empty);
        }
        // The number of GroundType values sizes every per-ground array, so adding a ground type
        // lengthens them all.
        int grounds = Enum.GetValues(typeof(PathParams.GroundType)).Length;
        // Each call fixes the length of a serialized array field of one type; the field is found
        // by its name string, so renaming the field means changing the string here.
        Engine.SetArraySize(typeof(HomeManager), "selectedSymbols", 5);
        Engine.SetArraySize(typeof(DragObject), "objectsCollider", 1);
        Engine.SetArraySize(typeof(HouseGroupItem), "listTextureOn", 5);
        Engine.SetArraySize(typeof(UserHouseDetail), "backgroundSize", 3);
        Engine.SetArraySize(typeof(HouseGroupItem), "listTextureOff", 5);
        Engine.SetArraySize(typeof(HorseInCellManager), "cellItems", 10);
        Engine.SetArraySize(typeof(ScriptTrainingAnimationManager), "target", 5);
        Engine.SetArraySize(typeof(ScriptRaceWeekChooseDifficultyManager), "listButton", 3);
        Engine.SetArraySize(typeof(StableAutoTrainingManager), "trainingItems", 10);
        Engine.SetArraySize(typeof(FeedingItemManager), "weightEffectIcons", 2);
        // bars follows the member count of BarIndex, so adding a bar index also adds a bar.
        Engine.SetArraySize(typeof(StatsBarController), "bars", Enum.GetValues(typeof(StatsBarController.BarIndex)).Length);
        Engine.SetArraySize(typeof(HorseInformationDetailManager), "listMenu", 5);
        Engine.SetArraySize(typeof(BeforeRaceManager), "raceInfoBackgroundArr", 4);
        Engine.SetArraySize(typeof(HorseInfoItemManager), "infoPages", Enum.GetValues(typeof(HorseInfoPage)).Length);
        Engine.SetArraySize(typeof(BeforeRaceManager), "listEmotionTexture", 5);
        Engine.SetArraySize(typeof(RaceInfoBarManager), "raceInfoBackgroundArr", 4);
        Engine.SetArraySize(typeof(RaceObjectManager), "raceInfoBgArr", 4);
        Engine.SetArraySize(typeof(HorseItemInfo), "listYosou", 5);
        Engine.SetArraySize(typeof(HorseItemInfo), "listTactics", 4);
        Engine.SetArraySize(typeof(HorseItemInfo), "EmotionStatus", 5);
        Engine.SetArraySize(typeof(JockeyObjectManager), "listSkill", 3);
        Engine.SetArraySize(typeof(HorseJoinRaceManager), "listYosou", 5);
        Engine.SetArraySize(typeof(HorseJoinRaceManager), "listTacticsSprite", 4);
        Engine.SetArraySize(typeof(RaceInfoManager_New), "listBackground", 4);
        Engine.SetArraySize(typeof(CameraObject), "winnerPos", grounds);
        Engine.SetArraySize(typeof(GoalManager), "goals", grounds);
        Engine.SetArraySize(typeof(SceneLoader), "lineGoals", grounds);
        // Sized posEnd + 1, so index posEnd itself is valid: if posEnd were k the array would hold
        // k + 1 points, from 0 to k.
        Engine.SetArraySize(typeof(CameraBase), "cameraPoints", (int)CameraState.posEnd + 1);
        Engine.SetArraySize(typeof(ScriptRaceResultItem), "changeBgColorArr", 2);
        Engine.SetArraySize(typeof(CameraBase), "cornerPoints", (int)CameraState.posEnd + 1);
        Engine.SetArraySize(typeof(LoadingRaceManager), "horseObjects", 8);
        Engine.SetArraySize(typeof(RadaManager), "passTime", 5);
        Engine.SetArraySize(typeof(RarityUpgradeManager), "rankStar", 5);
        Engine.SetArraySize(typeof(GachaResultManagerNew), "rarityBackgrounds", 5);
        Engine.SetArraySize(typeof(PartnerInfoTab), "listPartnerObj", 5);
        Engine.SetArraySize(typeof(ScriptHorseInfoSimple), "rarityBackgrounds", 5);
        Engine.SetArraySize(typeof(ScriptHorseInfoSimple), "rankupStars", 5);
        Engine.SetArraySize(typeof(ScriptHorseInfoSimple), "listStarRankUp", 5);
        Engine.SetArraySize(typeof(HorseInfoBase), "listSkills", 3);
        Engine.SetArraySize(typeof(OptionSortHorse), "spriteNameButton", 2);
        Engine.SetArraySize(typeof(OptionMultiFilterHorse), "spriteNameButton", 2);
        Engine.SetArraySize(typeof(ItemComposeRecipe), "itemMaterialList", 3);
        Engine.SetArraySize(typeof(ItemComposeConfirmPopup), "materialList", 3);
        Engine.SetArraySize(typeof(TournamentAwardsAnimationManager), "winnerObjArr", 3);
        foreach (string house in new[] { "Level", "Undercontruct", "Trees" })
        {
            // The Level, Undercontruct and Trees house prefabs all carry HouseScript.
            Engine.RegisterPrefab("Prefabs/Home/Houses/" + house, typeof(HouseScript));
        }
        // FarmPopups is evaluated once, here, and the array is stored for SceneParts to read when
        // Farm loads.
        SceneParts.Add(typeof(HomeGUIManager), "popups", FarmPopups());
        Engine.RegisterPrefab("Prefabs/Home/Horses/HorseInFarm", typeof(HorseScript));
        Engine.PrefabOnly(typeof(HorseScript));
        Engine.RegisterPrefab("Prefabs/Horse/HorseMorpher", typeof(HorseMorpher));
        Engine.RegisterPrefab("Prefabs/Horse/HorseFoal", typeof(HorseObjectBase));
        Engine.RegisterPrefab("Prefabs/Horse/HorseRetire", typeof(HorseRetire));
        Engine.RegisterPrefab("Prefabs/Production/MatingEffect/Effect_mating_production", typeof(MatingProducation));
        Engine.RegisterPrefab("Prefabs/Production/Foal_birth_animation", typeof(FoalBirthProduction));
        Engine.RegisterPrefab("Prefabs/Production/DummyProduction", typeof(Production.DummyProduction));
        Engine.RegisterAsset("Sounds/", typeof(AudioClip));
        Engine.RegisterAsset("Textures/", typeof(Texture2D));
        SceneWiring.Register();
        // Removing the handler before adding it leaves one subscription even if Register runs
        // again.
        Engine.ComponentAdded -= PrefabValues;
        Engine.ComponentAdded += PrefabValues;
    }

    // The music each scene's BgmInfo names, as SoundList names it.
    static readonly Dictionary<string, SoundList.Bgm> music = new Dictionary<string, SoundList.Bgm>
    {
        { "Farm", SoundList.Bgm.FARM }, { "GachaFinal", SoundList.Bgm.GACHA }, { "Stables", SoundList.Bgm.STABLE_TRAINING },
        { "TrainingAnimation", SoundList.Bgm.STABLE_TRAINING }, { "Mating_New", SoundList.Bgm.HORSE_MATING }, { "RaceRegister", SoundList.Bgm.RACE },
        { "RaceDetail", SoundList.Bgm.RACE }, { "BeforeRace", SoundList.Bgm.RACE }, { "BattleRace", SoundList.Bgm.RACE },
        { "UserBattle", SoundList.Bgm.USER_BATTLE }, { "BattlePreparation", SoundList.Bgm.USER_BATTLE }, { "BattleRegister", SoundList.Bgm.USER_BATTLE },
        { "BattleView", SoundList.Bgm.USER_BATTLE }, { "ChooseBattleByHorseSave", SoundList.Bgm.USER_BATTLE }
    };

    // Serialized values a prefab would hold: a model loader names its model; the farm's ground takes taps on its layer, its GUI camera is on the UI layer;
    // a scene's BgmInfo names its music; the UI Root holds a panel.
    static void PrefabValues(Component c)
    {
        // The private bgm field is set from music, keyed by the active scene's name at the moment
        // the component is added.
        if (c is SoundSystem.BgmInfo)
        {
            typeof(SoundSystem.BgmInfo).GetField("bgm", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(c, music[UnityEngine.SceneManagement.SceneManager.GetActiveScene().name]);
        }
        if (c is UIRoot)
        {
            // The UIPanel goes on the same object as UIRoot.
            c.gameObject.AddComponent<UIPanel>();
        }
        if (c is HomeCamera)
        {
            // The added camera is orthographic with size 5, tagged MainCamera so Camera.main
            // returns it, placed 20 units up and turned 45 degrees down and 45 degrees around.
            Camera camera = c.gameObject.AddComponent<Camera>();
            camera.orthographic = true;
            camera.orthographicSize = 5f;
            c.gameObject.tag = "MainCamera";
            c.transform.position = new Vector3(0f, 20f, 0f);
            c.transform.eulerAngles = new Vector3(45f, 45f, 0f);
        }
        if (c is MapManager)
        {
            // farmBackground is read as a Component and its object is used; it goes on
            // Define.GROUND_LAYER with a flat 100 by 100 box collider, 0.01 high, so rays on that
            // layer have something to hit.
            GameObject ground = ((Component)typeof(MapManager).GetField("farmBackground", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(c)).gameObject;
            ground.layer = Define.GROUND_LAYER;
            ground.AddComponent<BoxCollider>().size = new Vector3(100f, 0.01f, 100f);
        }
        // Layer 5 is Unity's built-in UI layer.
        if (c is HomeGUIManager)
        {
            ((Component)typeof(HomeGUIManager).GetField("uiCamera", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(c)).gameObject.layer = 5;
        }
        if (c is ModelLoader)
        {
            // The path comes from the object's name, so an object named Stable gets
            // "Models/Stable".
            typeof(ModelLoader).GetField("modelPath", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(c, "Models/" + c.name);
        }
    }

    /// <summary>
    /// Builds one popup type per FARM_GUI_STATE value, indexed by that value; a state whose name is
    /// a byState key gets that type, and every other index gets PopupBase; SceneParts makes one
    /// copy per entry, so types listed under two names (UserHouseDetail, UserHouseLevelup) are made
    /// twice.
    /// </summary>
    static Type[] FarmPopups()
    {
        Dictionary<string, Type> byState = new Dictionary<string, Type>
        {
            { "Farm", typeof(BottomButtonsPopup) }, { "Home", typeof(HomePopup) }, { "HouseGroup", typeof(HouseGroupPopup) },
            { "HouseList", typeof(HouseListPopup) }, { "DetailShopHouse", typeof(ShopHouseDetail) }, { "ConfirmPanel", typeof(ConfirmButtonsPopup) },
            { "UserHouseDetail", typeof(UserHouseDetail) }, { "HouseDetail", typeof(UserHouseLevelup) }, { "UserHouseLevelUp", typeof(UserHouseLevelup) },
            { "HouseNextInfo", typeof(UserHouseDetail) }, { "UserFinish", typeof(UserFinishPopup) }, { "RemoveBlock", typeof(RemoveBlockPopup) },
            { "BuyBuilerInfo", typeof(BuilderInfoPopup) }, { "ViewFarmFriend", typeof(ViewFriendPopup) },
            { "ItemComposeList", typeof(ItemComposeListPopup) }, { "ItemComposeConfirm", typeof(ItemComposeConfirmPopup) }
        };
        // Length is the largest state value plus one, so gaps in the values also get PopupBase;
        // with values 0, 1 and 3 the array holds 4 entries.
        Type[] parts = Enumerable.Repeat(typeof(PopupBase), Enum.GetValues(typeof(FARM_GUI_STATE)).Cast<int>().Max() + 1).ToArray();
        foreach (FARM_GUI_STATE state in Enum.GetValues(typeof(FARM_GUI_STATE)))
        {
            // Negative state values are skipped since they cannot index the array; byState names
            // that are not state names are never read.
            if ((int)state >= 0 && byState.TryGetValue(state.ToString(), out Type type))
            {
                parts[(int)state] = type;
            }
        }
        return parts;
    }
}
