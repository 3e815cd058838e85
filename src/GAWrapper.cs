/*
 * Stores the most recently awakened instance in a static field, so the static methods can log
 * through its inspector-assigned GoogleAnalyticsV3. The tracker is disposed when the application
 * quits.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GAWrapper : MonoBehaviour
{
	[SerializeField]
	private GoogleAnalyticsV3 googleAnalytics;

	private static GAWrapper instance;

	void Awake()
	{
		DontDestroyOnLoad(this);
		// Static calls need this to have run first, because instance stays null until then.
		instance = this;
	}

	/// <summary>
	/// 全てのトークン、課金用トークン以外.
	/// </summary>
	public static void SendToken(string token, IDictionary dic = null)
	{
		// The dictionary argument is ignored here; only the token is logged.
		instance.googleAnalytics.LogEvent("CheckPoint", token, "Finished", 1L);
	}

	/// <summary>
	/// 課金用のトークン.
	/// </summary>
	public static void SendPayment(int price)
	{
		instance.googleAnalytics.LogEvent("Payment", "Pay", price.ToString(), 1L);
	}

	// アプリケーション終了時の呼び出し
	private void OnApplicationQuit()
	{
		googleAnalytics.Dispose();
	}
}
