/*
 * Holds game-wide state in static fields that other code reads and writes to pass selections,
 * flags, timers and server data around, so no instance is ever needed. Static fields keep their
 * values until code reassigns them, and so survive scene loads. A few helpers act on this state:
 * TournamentType turns the numeric tournamentType into a round type, Logout and DeleteUserData
 * reset part of the session and return to the login scene, and GetDeviceID fills Define.DEVICE_ID.
 * The remaining helpers rebuild UI lists of inbreeding and theory items from a HorseBloodEntity.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SoundSystem;

public class DataManager
{
    /// Horse types as the arena lists them; an arena horse is a saved racing horse.
    public enum PlayerHorseType { ArenaHorse = Define.HORSE_TYPE.RACING_HORSE_SAVE }

    /// A horse's flow after the confirm step, as RetireFlow numbers it: ceremony flows, or back to breeding.
    public static class flowOfAction
    {
        public const int Breeding = (int)RetireFlow.None;
        public const int RetireTop = (int)RetireFlow.Full;
        public const int Demise = (int)RetireFlow.WinG1;
        public const int RetireBottom = (int)RetireFlow.Common;
    }

    /// <summary>
    /// These results and lists start null and stay null until assigned, so readers need to check
    /// before use.
    /// </summary>
    public static RankingStatusEntity RankAfterRace = null;
    public static BundleVersionInfo bundleVersionInfo = null;
    public static List<LoadingScreenEntity> LoadingAnimationList = null;
    public static List<HorseSkillEnity> listSkillOpen = null;
    public static List<HorseSkillEnity> listSkillUsed = null;
    public static List<int> listSkillBeforeRace = null;
    /*ログインボーナス */
    public static IDictionary LoginBonus = null;
    public static LoginStampEntity loginStampData = null;

    /// <summary>
    /// Layout offsets for the item helpers below. Inbreeding rows sit at x = -300 and step 30 units
    /// down per row; theory items use x = ±150 and step 60 units down.
    /// </summary>
    private const int BreeItemPostionX = -300;
    private const int BreeItemPostionY = -30;
    private const int TheoryItemPostionX = 150;
    private const int TheoryPostionY = 60;
    /// <summary>
    /// Created when the class loads, so it is never null unless code assigns null.
    /// </summary>
    public static UserEntity loginUserInfo = new UserEntity();
    /// <summary>
    /// レース距離
    /// </summary>
    public static int raceDistance = 1800;
    /// <summary>
    /// レース名
    /// </summary>
    public static string raceName = " FIXED NAME";

    public static int raceID = 0;
    public static bool isDebugMode = false;

    /// <summary>
    /// 最新のニュースの件数
    /// </summary>
    public static int newsCountOnInitDevice = 0;
    public static HorseEntity selectedHorse = null;
    public static HorseEntity selectedCardHorse = null;
    public static SelectPartnerEntity selectedPartnerList = null;
    public static bool isFromViewPartnerInfo = false;
    public static HorseEntity partnerFriendOnChoose = null;
    public static TournamentResultItemEntity onChooseTournamentRoundData = null;
    public static FriendEntity friendSelected = null;
    public static HorseEntity selectedHorseFromBattle = null;
    public static HorseEntity horseOld = null;
    public static bool isEnterCage = false;
    public static float lastMenuLayoutUpdate = 0;
    public static float timeRequestUpdateGacha = 0;
    public static IDictionary genericDictionary = null;
    public static string genericString = string.Empty;
    public static IDictionary trainingBonus;
    public static int onChooseTactic = 0;
    /// トレーニングにより成長力が上がるお馬さんID（Local)
    public static int TrainedHorseID = 0;
    //ゲーム内アラートのスパン調整用タイマー
    public static float campaignTimer = 0.0f;
    /// ショップ一覧最新化にかかった時間
    public static float lastUpdateShopList = 0;
    //足裏ボーナス(各コース設定)
    public static int last3f = 0; //実際にはTurnParamのLap3だが、ここでcacheのほうが便利なので。
    /// ひとつ足してある。
    public static int last4f = 0;
    public static int raceBundleVersion = 3;

    // トーナメントで使う
    public static int currentTournamentID = 0;
    public static int currentTournamentLevel = 0;
    public static bool isShowListTournament = false;
    public static IList generalList01 = null;
    public static LIST_CARRY_HORSE_MODE chooseListCarryHorseMode;
    public static int onSelectedHorse = 0;
    public static BattleRaceEntity selectedBattleRace = null;
    public static string defaultCharacterBattleRaceUrl = null;
    public static RaceEntity commonBattleRaceEntity = null;
    /// <summary>
    /// Fixed at six slots; indexes must stay from 0 to 5.
    /// </summary>
    public static HorseEntity[] listPartnerOnChoose = new HorseEntity[6];
    /// <summary>
    /// Created when the class loads, so readers get an empty RaceEntity before any race is
    /// selected.
    /// </summary>
    public static RaceEntity selectedRace = new RaceEntity();
    public static HorseEntity horseDataBefore = null;
    public static HorseEntity horseDataAfter = null;

    /// 開催中のトーナメント情報
    public static TournamentTimeEntity CurrentTournamentTime = null;

    // トーナメント用ここまで

    public static GachaLunchEntity gachaLunch = new GachaLunchEntity();
    ///  お知らせ画像のクリック確認
    public static EventImageItemEntity lastChooseEventImage = null;

    public static ScreenActionEntity mustAction = null;
    /// 選択した牝馬を記録しておく
    public static HorseEntity SelectHorseFemale = null;
    /// 選択した牡馬を記録しておく
    public static HorseEntity SelectHorseMale = null;

    /// <summary>
    /// Starts at -1, which TournamentType reports as None until a type is set.
    /// </summary>
    public static int tournamentType = -1;
    // 現在のトーナメントに自分の馬が参加中のトーナメント戦かどうか
    public static bool isOwnerHorseJoinInCurrentTournamentRace = false;
    public static bool apple_checking = false;
    public static bool android_checking = false;
    public static bool windowPhone_checking = false;
    /// <summary>
    /// Starts as an empty list, not null.
    /// </summary>
    public static List<userItem> listUserItem = new List<userItem>();
    public static float lastQuestLayoutUpdate = 0;
    public static float lastShopItemLayoutUpdate = 0;
    /// キャンペーン
    public static long saleShopItemTimer = 0;
    public static List<RaceCampaignEntity> listRaceCampaign = null;
    /// <summary>
    /// Holds DateTime.MinValue until a time is assigned.
    /// </summary>
    public static DateTime timeRequestRaceCampaign = new DateTime();
    /* WebView. */
    public static WebViewData recentWebview = null;
    public static string defaultUrlCharacter = null;
    public static MenuLayoutEntity menuLayout = null;
    public static string trophyUrl = null;

    /// <summary>
    /// Maps the raw tournamentType: 0 or below gives None, 1 gives Final, 2 Semi and 3 Quarter, and
    /// any larger value gives Other (for example, 5 gives Other).
    /// </summary>
    public static TournamentResultListEntity.ROUNDTYPE TournamentType
    {
        get
        {
            if (tournamentType <= 0)
            {
                return TournamentResultListEntity.ROUNDTYPE.None;
            }
            else if (tournamentType == 1)
            {
                return TournamentResultListEntity.ROUNDTYPE.Final;
            }
            else if (tournamentType == 2)
            {
                return TournamentResultListEntity.ROUNDTYPE.Semi;
            }
            else if (tournamentType == 3)
            {
                return TournamentResultListEntity.ROUNDTYPE.Quarter;
            }
            else
            {
                return TournamentResultListEntity.ROUNDTYPE.Other;
            }
        }
    }

    public static void UpdateTurn(TurnEntity turnEntity)
    {
    }
    //logout
    public static void Logout()
    {
        // Clears session state first, then loads the Login scene through AutoFade.
        DeleteUserData();
        AutoFade.LoadLevel("Login");
    }

    public static void DeleteUserData()
    {
        // Only the selected horse index and the tutorial state are reset here; every other static
        // field keeps its value across the logout. The tutorial goes back to its START phase
        // through the TutorialControl singleton.
        onSelectedHorse = 0;
        TutorialControl.Instance.SetTutorialState(TutorialPharse.START);
    }

    public static void GetDeviceID()
    {
        // Web player builds read a GUID kept in PlayerPrefs under Define.KEY_UIID, creating and
        // storing one on the first run so the id survives reloads. This branch does nothing if
        // DEVICE_ID is already non-empty. Other platforms overwrite DEVICE_ID with the Unity
        // device identifier on every call.
        if (Application.isWebPlayer)
        {
            if (Define.DEVICE_ID == string.Empty)
            {
                if (PlayerPrefs.HasKey(Define.KEY_UIID))
                {
                    Define.DEVICE_ID = PlayerPrefs.GetString(Define.KEY_UIID);
                }
                else
                {
                    Define.DEVICE_ID = System.Guid.NewGuid().ToString();
                    PlayerPrefs.SetString(Define.KEY_UIID, Define.DEVICE_ID);
                }		
            }
        }
        else
        {
            Define.DEVICE_ID = SystemInfo.deviceUniqueIdentifier;
        }
    }

    public static void SetInBreedData(GameObject contentBreedObj, HorseBloodEntity horseBloodData)
    {
        // Removes the previous rows first so that repeated calls do not stack items.
        Utils.DestroyAllChilren(contentBreedObj.transform);
        int count = horseBloodData.inBreedData.Count;
        // Shows at most four entries; for example, seven entries produce rows 0 to 3 at y = 0,
        // -30, -60 and -90.
        if (count > 4)
        {
            count = 4;
        }
        for (int i = 0; i < count; i++)
        {
            GameObject item = UnityEngine.Object.Instantiate(ResourcesManager.Load("Prefabs/HorseRaceHistory/InBreedData", true)) as GameObject;
            BreedInfoEntity breedInfo = horseBloodData.inBreedData[i];
            item.name = breedInfo.data;
            // Parenting comes before the scale and local position are set, so both values are
            // relative to the container.
            item.transform.parent = contentBreedObj.transform;
            item.transform.localScale = Vector3.one;
            item.transform.localPosition = new Vector3(BreeItemPostionX, i * BreeItemPostionY, 0);
            InBreedItem breedItem = item.GetComponent<InBreedItem>();
            breedItem.SetBreedData(breedInfo);
        }
    }

    /// <summary>
    /// Same layout as SetInBreedData but with no row cap, so every entry is placed in the scroll
    /// view.
    /// </summary>
    public static void SetFullInBreedData(HorseBloodEntity bloodData, UIScrollView scrollViewOfFullBreed)
    {
        Utils.DestroyAllChilren(scrollViewOfFullBreed.transform);
        for (int i = 0; i < bloodData.inBreedData.Count; i++)
        {
            GameObject item = UnityEngine.Object.Instantiate(ResourcesManager.Load("Prefabs/HorseRaceHistory/InBreedData", true)) as GameObject;
            BreedInfoEntity breedInfo = bloodData.inBreedData[i];
            item.name = breedInfo.data;
            item.transform.parent = scrollViewOfFullBreed.transform;
            item.transform.localScale = Vector3.one;
            item.transform.localPosition = new Vector3(BreeItemPostionX, i * BreeItemPostionY, 0);
            InBreedItem breedItem = item.GetComponent<InBreedItem>();
            breedItem.SetBreedData(breedInfo);
        }
    }

    public static void SetTheory(GameObject listTheoryObj, HorseBloodEntity horseBloodData)
    {
        Utils.DestroyAllChilren(listTheoryObj.transform);
        for (int i = 0; i < horseBloodData.listTheory.Count; i++)
        {
            GameObject item = UnityEngine.Object.Instantiate(ResourcesManager.Load("Prefabs/HorseRaceHistory/TheoryItem", true)) as GameObject;
            item.name = horseBloodData.listTheory[i];
            item.transform.parent = listTheoryObj.transform;
            item.transform.localScale = Vector3.one;
            // Lays items out in two columns of three. Items 0 to 2 go in the left column at x =
            // -150, y = 0, -60 and -120. Items from 3 on go in the right column at x = 150 with y
            // restarting at 0, so item 4 sits at (150, -60); items beyond 5 keep extending the
            // right column downward.
            if (i > 2)
            {
                item.transform.localPosition = new Vector3(TheoryItemPostionX, (i - 3) * -TheoryPostionY, 0);
            }
            else
            {
                item.transform.localPosition = new Vector3(-TheoryItemPostionX, i * -TheoryPostionY, 0);
            }
            TheoryItem theoryItem = item.GetComponent<TheoryItem>();
            theoryItem.SetText(horseBloodData.listTheory[i]);
        }
    }

    public static List<HorseEntity> HorseGachaResultNew = new List<HorseEntity>();

    public static int horseResultIndex = 0;
    public static bool auto_next_turn_to_may = false;
    // Auto next turn.
    public static bool autoNextTurnTrained = false;
    public static bool autoNextTurnRaced = false;
    public static int injuryChance = 0;
    public static List<TipsBeforRace> listTips = new List<TipsBeforRace>();
    public static bool isShowListHorse = false;
    public static bool isShowSimpleView = false;
    public static bool isUseMaterialForRecoverMating = false;
    public static bool isUseMaterialForRarityUp = false;
    public static bool isShowButtonLock = false;
    public static bool showHorseSaveBeforeRace = false;
    public static int horseSaveBattleID = 0;
    public static int horseSaveTournmentID = 0;
    public static float lastQuestListUpdateMin = 0;
    public static bool moreQuestToUpdate = false;
    public static long lastShopItemListUpdateMin = 0;
    public static int horseSaveToChange = 0;

    /// popup iap から呼ばれた場合 true
    public static bool isFromOfficial = false;
    /// AE-YS 交配所 繁殖能力回復モードかどうか
    public static bool isShowRecoverFromMating = false;
    /// AE-YS 交配所 交配シミュレーションモードかどうか
    public static bool isShowBreedingSimulation = false;
    public static int isSpecialRace = 0;

    public static bool isOnlyShowBeforeRaceTournamentInfo = false;

    public static bool isShowHorseListMating = false;
    public static bool activeFoalHorseItem = false;
    public static bool activeRetireHorseItem = false;
    public static bool activeRaceHorseItem = false;
    public static bool activeHorseSaveItem = false;
    public static bool isViewFarmFromHorseDetail = false;
    public static bool isFromFriendToFarm = false;
    public static bool isShowFarmBySceneFriend = false;
    public static int horseOnChooseUserID = 0;
    /// <summary>
    /// Starts as an empty list, not null.
    /// </summary>
    public static List<HorseEntity> horseList = new List<HorseEntity>();
    /// farmtop sale 사용여부
    public static bool usePreLoad = false;
    /// 최근 갱신된 우승마 목록 갱신 시간
    public static float lastGachaListUpdateMin = 0;
    public static bool moreGachaToUpdate = false;
    /// ホースリストで使っているタブ。
    public static ListCarryHorseManager.HORSE_KIND_TAB onTabCarryListButton = ListCarryHorseManager.HORSE_KIND_TAB.HORSE_BREED;

    public static int ownerId = 0;
    public static bool isFromTournament = false;
    public static bool isRefresh = false;
    public static bool isViewTrophyFromHorseDetail = false;
    /// お馬さんフォームのトロフィーボタンを押して遷移
    public static bool isViewTrophyFromFarm = false;
    /// フォームからトロフィーを呼んだ場合。WebViewの表示を確認し、オーバーレイを出す
    public static bool isShowWebViewTropy = false;
    /// トロフィーを戻る（×）ボタンで閉じてるか
    public static bool isHidingWebview = false;
    public static bool isShowFarmFriend = false;
    public static bool isLuchGacha = false;
    /// <summary>
    /// Grass until another ground type is assigned.
    /// </summary>
    public static PathParams.GroundType groundType = PathParams.GroundType.Grass;
    public static AgreementEntity agreement = new AgreementEntity();
    public static string gachaIDForBannerParam = String.Empty;
    public static LunchGachaAnimEntity lunchGachaEntity = null;
    public static int TrainingTrack = 0;
    public static TurnEntity lastTurn = new TurnEntity();
    public static int trainingGrazingId = 0;
    public static int TrainingDifficulty = 1;
    public static ItemOnsenEntity ItemOnsenData = new ItemOnsenEntity();

    //Race add
    public static bool isToTournament = false;
    
    //Race add

    //Battle add
    public static int horseSaveIDJoinBattleRace = 0;
    public static bool isFromBattle = false;
    public static int battleOnChooseID = 0;
    //Battle add
    public static bool isFromFullDetail = false;
    public static int slotOnChoose = -1;
    public static bool isUpgrade = false;
    public static bool isShowHorseDetail = false;
}
