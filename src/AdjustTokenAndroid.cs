/// <summary>
/// Supplies the concrete token set behind AdjustToken.token by overriding every abstract property
/// of AbstractAdjustToken with a fixed string literal, so each read returns the same text and
/// nothing is computed or stored. Price lookup still happens in the inherited PaymentToken, which
/// dispatches to these overrides. For example, PaymentToken(120) reaches this class's PAYMENT_120
/// getter and returns its literal. Being internal, the class can only be created inside its own
/// assembly, and the shown code creates it only in AdjustToken. Adding a new price means overriding
/// a new abstract property here and adding a matching case to PaymentToken.
/// </summary>
internal class AdjustTokenAndroid : AbstractAdjustToken
{
	public override string APP_TOKEN { get { return "YOUR_ADJUST_APP_TOKEN"; } }

	public override string PAYMENT_120 { get { return "YOUR_EVENT_TOKEN_PAYMENT_120"; } }
	public override string PAYMENT_480 { get { return "YOUR_EVENT_TOKEN_PAYMENT_480"; } }
	public override string PAYMENT_1400 { get { return "YOUR_EVENT_TOKEN_PAYMENT_1400"; } }
	public override string PAYMENT_2900 { get { return "YOUR_EVENT_TOKEN_PAYMENT_2900"; } }
	public override string PAYMENT_4800 { get { return "YOUR_EVENT_TOKEN_PAYMENT_4800"; } }
	public override string PAYMENT_9800 { get { return "YOUR_EVENT_TOKEN_PAYMENT_9800"; } }
	public override string PAYMENT_960 { get { return "YOUR_EVENT_TOKEN_PAYMENT_960"; } }
	public override string PAYMENT_4200 { get { return "YOUR_EVENT_TOKEN_PAYMENT_4200"; } }
	public override string PAYMENT_3800 { get { return "YOUR_EVENT_TOKEN_PAYMENT_3800"; } }
	public override string PAYMENT_5900 { get { return "YOUR_EVENT_TOKEN_PAYMENT_5900"; } }
	public override string PAYMENT_240 { get { return "YOUR_EVENT_TOKEN_PAYMENT_240"; } }
	public override string PAYMENT_2000 { get { return "YOUR_EVENT_TOKEN_PAYMENT_2000"; } }
	public override string PAYMENT_2400 { get { return "YOUR_EVENT_TOKEN_PAYMENT_2400"; } }

	public override string USE_COIN { get { return "YOUR_EVENT_TOKEN_USE_COIN"; } }
	public override string GACHA_1 { get { return "YOUR_EVENT_TOKEN_GACHA_1"; } }
	public override string GACHA_10 { get { return "YOUR_EVENT_TOKEN_GACHA_10"; } }
	public override string STAMINA { get { return "YOUR_EVENT_TOKEN_STAMINA"; } }
	public override string SPA { get { return "YOUR_EVENT_TOKEN_SPA"; } }
	public override string JOCKEY { get { return "YOUR_EVENT_TOKEN_JOCKEY"; } }
	public override string BUILD_NOW { get { return "YOUR_EVENT_TOKEN_BUILD_NOW"; } }
	public override string LOGIN_BONUS { get { return "YOUR_EVENT_TOKEN_LOGIN_BONUS"; } }
	public override string FIRST_LAUNCH { get { return "YOUR_EVENT_TOKEN_FIRST_LAUNCH"; } }
	public override string AGREEMENT { get { return "YOUR_EVENT_TOKEN_AGREEMENT"; } }

	public override string TUTORIAL_GACHA { get { return "YOUR_EVENT_TOKEN_TUTORIAL_GACHA"; } }
	public override string TUTORIAL_GACHA_RESULT { get { return "YOUR_EVENT_TOKEN_TUTORIAL_GACHA_RESULT"; } }
	public override string TUTORIAL_MATING { get { return "YOUR_EVENT_TOKEN_TUTORIAL_MATING"; } }
	public override string TUTORIAL_STABLING { get { return "YOUR_EVENT_TOKEN_TUTORIAL_STABLING"; } }
	public override string TUTORIAL_HORSE_NAME { get { return "YOUR_EVENT_TOKEN_TUTORIAL_HORSE_NAME"; } }
	public override string TUTORIAL_TRAINING { get { return "YOUR_EVENT_TOKEN_TUTORIAL_TRAINING"; } }
	public override string TUTORIAL_RACE_REGISTER { get { return "YOUR_EVENT_TOKEN_TUTORIAL_RACE_REGISTER"; } }
	public override string TUTORIAL_FOOD { get { return "YOUR_EVENT_TOKEN_TUTORIAL_FOOD"; } }
	public override string TUTORIAL_RACE { get { return "YOUR_EVENT_TOKEN_TUTORIAL_RACE"; } }
	public override string TUTORIAL_RACE_RESULT { get { return "YOUR_EVENT_TOKEN_TUTORIAL_RACE_RESULT"; } }
	public override string TUTORIAL_USER_NAME { get { return "YOUR_EVENT_TOKEN_TUTORIAL_USER_NAME"; } }
}
