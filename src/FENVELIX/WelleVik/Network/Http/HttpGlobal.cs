/*
 * Finds the header block in a parsed JSON response and hands each of its entries to app-wide
 * handlers. HandlerGlobal is the entry point, and GlobalHeaderSearcher locates the header either
 * at the top level or nested under data. Each key and value pair then goes to
 * GlobalHeaderExecuteElement, which acts only on "popup" lists and "event_icons" dictionaries and
 * ignores every other key.
 */
using UnityEngine;
using System.Collections;
using MiniJSON;
using System.Collections.Generic;

namespace FENVELIX.WelleVik.Network.Http
{

	/// <summary>
	/// HTTPのハンドリング
	/// 共通で実行を担うメソッド群
	/// あらゆるリクエストを通して行われるべき処理を実行する
	/// </summary>
	public class HttpGlobal
	{
		#region フラグ
		static Dictionary<string, int> aix;
		#endregion

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public HttpGlobal()
		{

		}

		#region ”/data”配下のデータにおける、すべての”/header”に対する処理
		/**
		 * ハンドリングの起点はここです！
		 */
		public static void HandlerGlobal(System.Collections.IDictionary json)
		{
			GlobalHeaderHandler(json);
		}

		/// <summary>
		/// Global Headerの処理起点
		/// 内包するすべてのHeaderを取得し、要素ごとにアプリへ影響を及ぼすべき処理を実施
		/// </summary>
		/// <param name="json">JSON.</param>
		static void GlobalHeaderHandler(System.Collections.IDictionary json)
		{
			System.Collections.IDictionary header = GlobalHeaderSearcher(json);

			if (header == null)	return;

			foreach (DictionaryEntry element in header) {
				GlobalHeaderExecuteElement(element.Key.ToString(), element.Value);
			}
		}

		/// <summary>
		/// Global Headerを探索する
		/// headerが無くdataがある場合はdataの中を再度探索する
		/// header.
		/// data->header.
		/// </summary>
		/// <returns>The header searcher.</returns>
		/// <param name="json">JSON.</param>
		static System.Collections.IDictionary GlobalHeaderSearcher(System.Collections.IDictionary json)
		{
			if (json == null) return null;

			// Header wins over data. If header exists but is not a dictionary, the cast yields
			// null and handling stops without trying data.
			if (json.Contains(TextDefine.HTTP.HEADER)) {
				return json[TextDefine.HTTP.HEADER] as System.Collections.IDictionary;
			} else if (json.Contains(TextDefine.HTTP.DATA)) {
				// Descends through data levels recursively, so {data:{data:{header:{...}}}} is
				// found two levels down. A non-dictionary data becomes null and ends the search at
				// the null check.
				return GlobalHeaderSearcher(json[TextDefine.HTTP.DATA] as System.Collections.IDictionary);
			} else {
				return null;
			}
		}

		/// <summary>
		/// Global Header要素毎での処理
		/// </summary>
		/// <param name="key">Key.</param>
		/// <param name="value">Value.</param>
		static void GlobalHeaderExecuteElement(string key, object value)
		{
			if (key == null) return;

			switch (key)
			{
				case "popup":
					if (value is System.Collections.IList) {
						System.Collections.IList elm = (value as System.Collections.IList);
						// An empty list starts no popup.
						if (elm.Count > 0)
							PopupManager.startPopup(elm);
					}
				break;
				case "event_icons":
					// Values of any other type under this key are ignored.
					if (value is System.Collections.IDictionary) {
						EventImageManager.Instance.FetchEventDataFromSpecialCase(value as System.Collections.IDictionary);	
					}
				break;
			}
		}
		#endregion

		public static void testCode(string json)
		{
			// Treats the top-level entries of the given string directly as header elements, with
			// no header or data search. The explicit cast throws if the top level is not a JSON
			// object.
			System.Collections.IDictionary data = (System.Collections.IDictionary)Json.Deserialize(json);
			foreach (DictionaryEntry element in data) {
				GlobalHeaderExecuteElement(element.Key.ToString(), element.Value);
			}
		}
	}

}
