/*
 * Starts the Adjust SDK in Start using the app token from AdjustToken.token, plus the environment
 * and log level set in the inspector. Static methods then build and track events. SendToken copies
 * optional dictionary entries into callback parameters. Both SendPayment overloads record the
 * price as revenue in JPY; one finds the event token from the price, the other takes it as given.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AdjustWrapper : MonoBehaviour
{
	// インスペクタから変更可能
	[SerializeField]
	private com.adjust.sdk.AdjustEnvironment environment = com.adjust.sdk.AdjustEnvironment.Production;
	[SerializeField]
	private com.adjust.sdk.AdjustLogLevel logLevel = com.adjust.sdk.AdjustLogLevel.Info;

	private static string currency = "JPY";

	void Start ()
	{
		// Keeps this object, and so the started SDK configuration, alive across scene loads.
		DontDestroyOnLoad(this);

		com.adjust.sdk.AdjustConfig adjustConfig = new com.adjust.sdk.AdjustConfig(AdjustToken.token.APP_TOKEN, environment);
		adjustConfig.setLogLevel(logLevel);
		com.adjust.sdk.Adjust.start(adjustConfig);
	}

	/// <summary>
	/// 全てのトークン、課金用トークン以外.
	/// </summary>
	public static void SendToken(string token, IDictionary dic = null)
	{
		com.adjust.sdk.AdjustEvent adjustEvent = new com.adjust.sdk.AdjustEvent(token);
		if (dic != null)
		{
			foreach (DictionaryEntry e in dic)
			{
				adjustEvent.addCallbackParameter(e.Key.ToString(), e.Value.ToString());
			}
		}
		com.adjust.sdk.Adjust.trackEvent(adjustEvent);
	}

	/// <summary>
	/// 課金用のトークン.
	/// </summary>
	public static void SendPayment(int price)
	{
		// A price that PaymentToken does not list produces a null event token, so prices outside
		// its switch need the two-argument overload.
		com.adjust.sdk.AdjustEvent adjustEvent = new com.adjust.sdk.AdjustEvent(AdjustToken.token.PaymentToken(price));
		// The price is recorded unchanged as the revenue amount, so 480 becomes 480 JPY.
		adjustEvent.setRevenue(price, currency);
		com.adjust.sdk.Adjust.trackEvent(adjustEvent);
	}

	/// <summary>
	/// 課金用のトークン.
	/// </summary>
	public static void SendPayment(int price, string eventToken)
	{
		com.adjust.sdk.AdjustEvent adjustEvent = new com.adjust.sdk.AdjustEvent(eventToken);
		adjustEvent.setRevenue(price, currency);
		com.adjust.sdk.Adjust.trackEvent(adjustEvent);
	}
}
