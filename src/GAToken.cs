/// <summary>
/// Provides one shared static instance whose properties mirror the names in AbstractAdjustToken.
/// Each property returns a string equal to its own name; for example, PAYMENT_480 returns
/// "PAYMENT_480". The class neither inherits from AbstractAdjustToken nor has a PaymentToken
/// method, so a price cannot be turned into one of these names here. GAWrapper.SendToken logs
/// whatever string it receives as the event action, so these names would show up in the log exactly
/// as written.
/// </summary>
public class GAToken
{
	public static readonly GAToken token = new GAToken();

	public string APP_TOKEN {get {return "APP_TOKEN";}}

	public string PAYMENT_120 {get {return "PAYMENT_120";}}
	public string PAYMENT_480 {get {return "PAYMENT_480";}}
	public string PAYMENT_1400 {get {return "PAYMENT_1400";}}
	public string PAYMENT_2900 {get {return "PAYMENT_2900";}}
	public string PAYMENT_4800 {get {return "PAYMENT_4800";}}
	public string PAYMENT_9800 {get {return "PAYMENT_9800";}}
	public string PAYMENT_960 {get {return "PAYMENT_960";}}
	public string PAYMENT_4200 {get {return "PAYMENT_4200";}}
	public string PAYMENT_3800 {get {return "PAYMENT_3800";}}
	public string PAYMENT_5900 {get {return "PAYMENT_5900";}}
	public string PAYMENT_240 {get {return "PAYMENT_240";}}
	public string PAYMENT_2000 {get {return "PAYMENT_2000";}}
	public string PAYMENT_2400 {get {return "PAYMENT_2400";}}

	public string USE_COIN {get {return "USE_COIN";}}
	public string GACHA_1 {get {return "GACHA_1";}}
	public string GACHA_10 {get {return "GACHA_10";}}
	public string STAMINA {get {return "STAMINA";}}
	public string SPA {get {return "SPA";}}
	public string JOCKEY {get {return "JOCKEY";}}
	public string BUILD_NOW {get {return "BUILD_NOW";}}
	public string LOGIN_BONUS {get {return "LOGIN_BONUS";}}
	public string FIRST_LAUNCH {get {return "FIRST_LAUNCH";}}
	public string AGREEMENT {get {return "AGREEMENT";}}

	public string TUTORIAL_GACHA {get {return "TUTORIAL_GACHA";}}
	public string TUTORIAL_GACHA_RESULT {get {return "TUTORIAL_GACHA_RESULT";}}
	public string TUTORIAL_MATING {get {return "TUTORIAL_MATING";}}
	public string TUTORIAL_STABLING {get {return "TUTORIAL_STABLING";}}
	public string TUTORIAL_HORSE_NAME {get {return "TUTORIAL_HORSE_NAME";}}
	public string TUTORIAL_TRAINING {get {return "TUTORIAL_TRAINING";}}
	public string TUTORIAL_RACE_REGISTER {get {return "TUTORIAL_RACE_REGISTER";}}
	public string TUTORIAL_FOOD {get {return "TUTORIAL_FOOD";}}
	public string TUTORIAL_RACE {get {return "TUTORIAL_RACE";}}
	public string TUTORIAL_RACE_RESULT {get {return "TUTORIAL_RACE_RESULT";}}
	public string TUTORIAL_USER_NAME {get {return "TUTORIAL_USER_NAME";}}
}
