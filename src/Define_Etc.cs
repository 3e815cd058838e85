/*
 * Names the Unity scenes the game can load, checks whether a string is one of them, and lists the
 * one-letter special mating codes. isResideScene and IsSceneName both search SceneArray; on a miss
 * the first throws and the second returns false. IsSceneWithoutToken searches its own shorter
 * list.
 */
using System;

public static class SCENE
{
	public const string Splash = "Splash";
	public const string RaceDetail = "RaceDetail";
	public const string Login = "Login";
	/// <summary>
	/// Office and Farm hold the same scene name, as do HorseList and ListCarryHorse.
	/// </summary>
	public const string Office = "Farm";
	public const string GamePlay = "GamePlay";
	/// <summary>
	/// The constant's value differs from its name; it appears only in the token-free and debug
	/// lists.
	/// </summary>
	public const string RaceDebug = "RaceHistory";
	public const string BeforeRace = "BeforeRace";
	public const string HorseDetail = "HorseDetail";
	public const string Even = "Event";
	public const string Stable = "Stables";
	public const string ListCard = "ListCard";
	public const string RaceRegister = "RaceRegister";
	public const string Wall = "Wall";
	public const string Shop = "Shop";
	public const string Gacha = "GachaFinal";
	public const string HorseClub = "HorseClub";
	public const string RaceResult = "RaceResultFinal";
	public const string Training = "TrainingAnimation";
	public const string Trading = "TradingScene";
	public const string Mating = "Mating_New";
	public const string TrainingPrepare = "TrainingPreparationBeta";
	public const string HorseList = "ListCarryHorse";
	public const string HorseRaceHistory = "HorseRaceHistory";
	public const string GamePlayKyoto = "GamePlay Kyoto";
	public const string Notification = "Notification_New";
	public const string RetireCeremony = "RetireCeremony";
	public const string PresentBox = "PresentBox";
	public const string BattleRaceTop = "BattleRace";
	public const string UserBattle = "UserBattle";
	public const string BattlePrepare = "BattlePreparation";
	public const string BattleRegister = "BattleRegister";
	public const string BattleView = "BattleView";
	public const string ChooseBattleByHorseSave = "ChooseBattleByHorseSave";
	public const string News = "News";
	public const string Farm = "Farm";
	public const string BattleResult = "BattleResult";
	public const string SelectPartner = "SelectPartner";
	public const string ListCarryHorse = "ListCarryHorse";
	public const string Quest = "Quest";
	public const string FriendList = "FriendList";
	public const string ListHorses = "ListHorses";
	public const string MainScene = "MainScene";
	public const string HorseInformationDetail = "HorseInformationDetail";
	public const string ChangeJockeyColor = "ChangeJockeyColor";
	public const string UserProfileFinal = "UserProfileFinal";
	public const string DevTools = "Devtools";

	/// <summary>
	/// Holds every scene constant except RaceDebug, FriendList and DevTools. A new scene constant
	/// also needs an entry here, or both lookups reject it.
	/// </summary>
	private static readonly string[] SceneArray = new string[] {
		Splash, RaceDetail, Login, Office, GamePlay, BeforeRace, HorseDetail, Even, Stable, ListCard,
		RaceRegister, Wall, Shop, Gacha, HorseClub, RaceResult, Training, Trading, Mating, TrainingPrepare,
		HorseList, HorseRaceHistory, GamePlayKyoto, Notification, RetireCeremony, PresentBox, BattleRaceTop,
		UserBattle, BattlePrepare, BattleRegister, BattleView, ChooseBattleByHorseSave, News, Farm, BattleResult,
		SelectPartner, ListCarryHorse, Quest, ListHorses, MainScene, HorseInformationDetail,
		ChangeJockeyColor, UserProfileFinal
	};

	private static readonly string[] SceneWithoutToken = new string[] { Splash, Login, RaceDebug, DevTools };

	public static readonly string[] DEBUG_SCENES = new string[] { RaceDebug, DevTools };

	/// <summary>
	/// Returns true on a match and never returns false. A miss, including null or a debug scene,
	/// throws; for example, "Devtools" gives "Devtools is Not Found".
	/// </summary>
	public static bool isResideScene (string sceneName)
	{
		for (int i = 0; i < SceneArray.Length; i++) {
			if (sceneName == SceneArray [i])
				return true;
		}
		throw new Exception (sceneName + " is Not Found");
	}

	/// <summary>
	/// Array.Find yields null for strings when nothing matches, so a miss or a null text gives
	/// false.
	/// </summary>
	public static bool IsSceneName (string text)
	{
		return Array.Find (SceneArray, p => p == text) != null;
	}

	/// <summary>
	/// Accepts only Splash, Login and the two debug scene names.
	/// </summary>
	public static bool IsSceneWithoutToken (string sceneName)
	{
		return Array.Find (SceneWithoutToken, p => p == sceneName) != null;
	}
}

public static class SPECIAL_MATING
{
	/// <summary>
	/// Each value equals its own name.
	/// </summary>
	public static string A = "A";
	public static string B = "B";
	public static string C = "C";
	public static string D = "D";
	public static string E = "E";
	public static string F = "F";
	public static string G = "G";
	public static string S = "S";
}
