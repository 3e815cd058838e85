/// <summary>
/// Declares the full set of analytics event tokens a concrete subclass must supply: one app token,
/// payment events keyed by price, gameplay events and tutorial steps, all as abstract string
/// properties. PaymentToken is the only concrete member; it turns a numeric price into the matching
/// payment property, so callers never name a payment property directly. For example,
/// PaymentToken(480) returns the subclass's PAYMENT_480. Any price outside the thirteen listed,
/// including zero or a negative value, falls through the switch and yields null, and that null is
/// handed on to whatever event the caller builds.
/// </summary>
public abstract class AbstractAdjustToken
{
	/// <summary>
	/// 広告計測用キー
	/// </summary>
	public abstract string APP_TOKEN { get; }

	public abstract string PAYMENT_120 { get; }
	public abstract string PAYMENT_480 { get; }
	public abstract string PAYMENT_1400 { get; }
	public abstract string PAYMENT_2900 { get; }
	public abstract string PAYMENT_4800 { get; }
	public abstract string PAYMENT_9800 { get; }
	public abstract string PAYMENT_960 { get; }
	public abstract string PAYMENT_4200 { get; }
	public abstract string PAYMENT_3800 { get; }
	public abstract string PAYMENT_5900 { get; }
	public abstract string PAYMENT_240 { get; }
	public abstract string PAYMENT_2000 { get; }
	public abstract string PAYMENT_2400 { get; }

	public abstract string USE_COIN { get; }
	public abstract string GACHA_1 { get; }
	public abstract string GACHA_10 { get; }
	public abstract string STAMINA { get; }
	public abstract string SPA { get; }
	public abstract string JOCKEY { get; }
	public abstract string BUILD_NOW { get; }
	public abstract string LOGIN_BONUS { get; }
	public abstract string FIRST_LAUNCH { get; }
	public abstract string AGREEMENT { get; }

	public abstract string TUTORIAL_GACHA { get; }
	public abstract string TUTORIAL_GACHA_RESULT { get; }
	public abstract string TUTORIAL_MATING { get; }
	public abstract string TUTORIAL_STABLING { get; }
	public abstract string TUTORIAL_HORSE_NAME { get; }
	public abstract string TUTORIAL_TRAINING { get; }
	public abstract string TUTORIAL_RACE_REGISTER { get; }
	public abstract string TUTORIAL_FOOD { get; }
	public abstract string TUTORIAL_RACE { get; }
	public abstract string TUTORIAL_RACE_RESULT { get; }
	public abstract string TUTORIAL_USER_NAME { get; }


	public string PaymentToken(int price)
	{
		switch(price)
		{
			case 120:
				return PAYMENT_120;
			case 480:
				return PAYMENT_480;
			case 1400:
				return PAYMENT_1400;
			case 2900:
				return PAYMENT_2900;
			case 4800:
				return PAYMENT_4800;
			case 9800:
				return PAYMENT_9800;
			case 960:
				return PAYMENT_960;
			case 4200:
				return PAYMENT_4200;
			case 3800:
				return PAYMENT_3800;
			case 5900:
				return PAYMENT_5900;
			case 240:
				return PAYMENT_240;
			case 2000:
				return PAYMENT_2000;
			case 2400:
				return PAYMENT_2400;
		}
		return null;
	}
}
