/*
 * Base for the per-feature API classes: it forwards every request to the shared
 * Singleton<HttpRequest> instance and offers helpers that turn a parsed response dictionary into
 * typed results. Each helper first compares the response's status entry with
 * TextDefine.HTTP.SUCCESS. On success it reads the data entry. Otherwise it hands the error and
 * status strings to the callback with a null result. Callbacks receive (error, status, result), so
 * a null error and status mark success.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

namespace FENVELIX.WelleVik.API
{
	/// <summary>
	/// Holds no instance state beyond two key-name constants, so derived classes share nothing
	/// through it except the protected helpers.
	/// </summary>
	public abstract class AbstractAPI
	{
		#region Properties

		/// <summary>
		/// Key-name constants available to derived classes.
		/// </summary>
		protected const string KEY_CONTROLLER = "controller";

		protected const string KEY_FUNCTION = "function";

		#endregion

		#region MemberFunctions

		/// <summary>
		/// コンストラクター.
		/// </summary>
		protected AbstractAPI()
		{

		}

		/// <summary>
		/// データをオブジェクトにラップして返すタイプのリクエスト.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="parameters"></param>
		/// <param name="onReceiveData"></param>
		/// <param name="onComplete"></param>
		protected void Request<T>(Dictionary<string, object> parameters, DelegateHttpReceive<T> onReceiveData, DelegateHttpCallback<T> onComplete, Dictionary<string, object> postData = null) where T : new()
		{
			// All request overloads go through one HttpRequest instance obtained from Singleton,
			// so requests from every derived API use the same object; postData is passed on
			// unchanged and is null when omitted.
			Singleton<HttpRequest>.Instance.Request(parameters, onReceiveData, onComplete, postData);
		}

		/// <summary>
		/// データをIDictionaryにラップして返すタイプのリクエスト.
		/// </summary>
		/// <param name="parameters"></param>
		/// <param name="onReceiveData"></param>
		/// <param name="onComplete"></param>
		protected void Request(Dictionary<string, object> parameters, DelegateHttpReceive onReceiveData, DelegateHttpCallback onComplete, Dictionary<string, object> postData = null)
		{
			Singleton<HttpRequest>.Instance.Request(parameters, onReceiveData, onComplete, postData);
		}

		/// <summary>
		/// Single-callback overload, where one DelegateHttpCallbackDictionary replaces the receive
		/// and complete pair.
		/// </summary>
		protected void Request(Dictionary<string, object> parameters, DelegateHttpCallbackDictionary callback, Dictionary<string, object> postData = null)
		{
			Singleton<HttpRequest>.Instance.Request(parameters, callback, postData);
		}

		/// <summary>
		/// データをIDictionaryにラップして返すタイプのリクエスト.
		/// ("confirm_key"をリクエストからとり、HorseのConfirmActionを行う。)
		/// </summary>
		/// <param name="parameters"></param>
		/// <param name="onReceiveData"></param>
		/// <param name="onComplete"></param>
		protected void RequestWithConfirmkey(Dictionary<string, object> parameters, DelegateHttpReceive onReceiveData, DelegateHttpCallback onComplete, Dictionary<string, object> postData = null)
		{
			// Wraps onReceiveData in a lambda so the confirm step runs on each received dictionary
			// before the caller's handler; onComplete and postData pass through untouched.
			Singleton<HttpRequest>.Instance.Request(parameters,
				(System.Collections.IDictionary data, DelegateHttpCallback callBackOnComplete) =>
				{
					// A null confirm_key value skips the confirm call entirely.
					if (data["confirm_key"] != null)
					{
						// ConfirmAction gets a null callback, so its outcome is not observed here.
						ModuleHandler.API.Horse.ConfirmAction(data["confirm_key"].ToString(), null);
					}

					// onReceiveData may be null, and the confirm step above still runs in that
					// case.
					if (onReceiveData != null)
					{
						onReceiveData(data, callBackOnComplete);
					}
				}, onComplete, postData);
		}

		/// <summary>
		/// json文字列からオブジェクトにリストを格納します.
		/// onCompleteのDataRowは常にnullが入ります。
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="json"></param>
		/// <param name="callback"></param>
		protected void DispatchToList<T>(System.Collections.IDictionary json, DelegateHttpCallback<T> callback) where T : DataRow, new()
		{
			if (json[TextDefine.HTTP.STATUS].ToString() == TextDefine.HTTP.SUCCESS)
			{
				// The data entry must be a list here; a null entry leaves resultList as the empty
				// list created below rather than null.
				IList dataList = (IList)json[TextDefine.HTTP.DATA];

				List<T> resultList = new List<T>();
				if (dataList != null)
				{
					resultList = Utils.GetList<T>(dataList);
				}

				if (callback != null)
				{
					// Null error and status tell the callback the call succeeded.
					callback(null, null, resultList);
				}
			}
			else
			{
				if (callback != null)
				{
					// On failure the response's error and status are converted to strings and the
					// list slot is null.
					callback(json[TextDefine.HTTP.ERROR].ToString(), json[TextDefine.HTTP.STATUS].ToString(), null);
				}
			}
		}

		/// <summary>
		/// json文字列から指定のkeyに格納されたオブジェクトリストを返します。
		/// onCompleteのDataRowは常にnullが入ります。
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="json"></param>
		/// <param name="dataKey"></param>
		/// <param name="callback"></param>
		protected void DispatchToListFromKey<T>(System.Collections.IDictionary json, string dataKey, DelegateHttpCallback<T> callback) where T : DataRow, new()
		{
			if (json[TextDefine.HTTP.STATUS].ToString() == TextDefine.HTTP.SUCCESS)
			{
				IDictionary dataBody = (IDictionary)json[TextDefine.HTTP.DATA];
				// Unlike DispatchToList, the data entry must be a dictionary and the list is read
				// from its dataKey entry, e.g. data = {items: [...]} with dataKey "items".
				IList info = (System.Collections.IList)dataBody[dataKey];
				List<T> resultList = Utils.GetList<T>(info);

				if (callback != null)
				{
					callback(null, null, resultList);
				}
			}
			else
			{
				if (callback != null)
				{
					callback(json[TextDefine.HTTP.ERROR].ToString(), json[TextDefine.HTTP.STATUS].ToString(), null);
				}
			}
		}

		/// <summary>
		/// json文字列のデータ部からオブジェクトを生成して返します。
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="json"></param>
		/// <param name="callback"></param>
		protected void DispatchToDataRow<T>(System.Collections.IDictionary json, DelegateHttpCallback callback) where T : DataRow, new()
		{
			if (json[TextDefine.HTTP.STATUS].ToString() == TextDefine.HTTP.SUCCESS)
			{
				IDictionary dataList = (IDictionary)json[TextDefine.HTTP.DATA];

				// T is a DataRow, so default(T) is null; a null data entry therefore reaches the
				// callback as a null object.
				T resultObj = default(T);

				if (dataList != null)
				{
					resultObj = Utils.GetObject<T>(dataList);
				}

				if (callback != null)
				{
					callback(null, null, resultObj);
				}
			}
			else
			{
				if (callback != null)
				{
					callback(json[TextDefine.HTTP.ERROR].ToString(), json[TextDefine.HTTP.STATUS].ToString(), null);
				}
			}
		}

		/// <summary>
		/// json文字列のデータ部から指定のkeyに格納されたオブジェクトを生成して返します。
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="json">レスポンスデータ</param>
		/// <param name="dataKey">データを取得するためのキー データなしの場合はnullまたは空白</param>
		/// <param name="callback"></param>
		protected void DispatchToDataRowFromKey<T>(System.Collections.IDictionary json, string dataKey, DelegateHttpCallback callback) where T : DataRow, new()
		{
			if (json[TextDefine.HTTP.STATUS].ToString() == TextDefine.HTTP.SUCCESS)
			{
				IDictionary dataBody = (IDictionary)json[TextDefine.HTTP.DATA];

				T resultObj;
				// A null or empty dataKey skips reading the data entry and returns a freshly
				// constructed T with default fields.
				if (!string.IsNullOrEmpty(dataKey))
				{
					IDictionary info = (System.Collections.IDictionary)dataBody[dataKey];

					resultObj = Utils.GetObject<T>(info);
				}
				else
				{
					resultObj = new T();
				}

				if (callback != null)
				{
					callback(null, null, resultObj);
				}
			}
			else
			{
				if (callback != null)
				{
					callback(json[TextDefine.HTTP.ERROR].ToString(), json[TextDefine.HTTP.STATUS].ToString(), null);
				}
			}
		}

		/// <summary>
		/// json文字列のデータ部をIDictionaryで返します.
		/// 失敗時はcallbackにエラーを渡し、nullを返します。
		/// </summary>
		/// <param name="json"></param>
		/// <param name="callback"></param>
		protected IDictionary GetDictData(System.Collections.IDictionary json, DelegateHttpCallback callback)
		{
			IDictionary result = null;
			// On success the callback is not invoked, so the caller must use the returned
			// dictionary and report completion itself; a null return can also come from a success
			// whose data entry is null.
			if (json[TextDefine.HTTP.STATUS].ToString() == TextDefine.HTTP.SUCCESS)
			{
				result = (IDictionary)json[TextDefine.HTTP.DATA];
			}
			else
			{
				if (callback != null)
				{
					callback(json[TextDefine.HTTP.ERROR].ToString(), json[TextDefine.HTTP.STATUS].ToString(), null);
				}
			}

			return result;
		}

		/// <summary>
		/// json文字列のデータ部をIDictionaryで返します.
		/// 失敗時はcallbackにエラーを渡し、nullを返します。
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="json"></param>
		/// <param name="callback"></param>
		protected IDictionary GetDictData<T>(System.Collections.IDictionary json, DelegateHttpCallback<T> callback) where T : DataRow, new()
		{
			// Same as the non-generic GetDictData, but typed for a DelegateHttpCallback<T> so
			// list-style callers share the same failure path.
			IDictionary result = null;
			if (json[TextDefine.HTTP.STATUS].ToString() == TextDefine.HTTP.SUCCESS)
			{
				result = (IDictionary)json[TextDefine.HTTP.DATA];
			}
			else
			{
				if (callback != null)
				{
					callback(json[TextDefine.HTTP.ERROR].ToString(), json[TextDefine.HTTP.STATUS].ToString(), null);
				}
			}

			return result;
		}

		/// <summary>
		/// json文字列のデータ部をIListで返します.
		/// 失敗時はcallbackにエラーを渡し、nullを返します。
		/// </summary>
		/// <param name="json"></param>
		/// <param name="callback"></param>
		protected IList GetListData(System.Collections.IDictionary json, DelegateHttpCallback callback)
		{
			IList result = null;
			if (json[TextDefine.HTTP.STATUS].ToString() == TextDefine.HTTP.SUCCESS)
			{
				// The data entry must be a list; the success and null-return rules of GetDictData
				// apply here too.
				result = (IList)json[TextDefine.HTTP.DATA];
			}
			else
			{
				if (callback != null)
				{
					callback(json[TextDefine.HTTP.ERROR].ToString(), json[TextDefine.HTTP.STATUS].ToString(), null);
				}
			}

			return result;
		}

		/// <summary>
		/// json文字列のデータ部をIListで返します.
		/// 失敗時はcallbackにエラーを渡し、nullを返します。
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="json"></param>
		/// <param name="callback"></param>
		protected IList GetListData<T>(System.Collections.IDictionary json, DelegateHttpCallback<T> callback) where T : DataRow, new()
		{
			IList result = null;
			if (json[TextDefine.HTTP.STATUS].ToString() == TextDefine.HTTP.SUCCESS)
			{
				result = (IList)json[TextDefine.HTTP.DATA];
			}
			else
			{
				if (callback != null)
				{
					callback(json[TextDefine.HTTP.ERROR].ToString(), json[TextDefine.HTTP.STATUS].ToString(), null);
				}
			}

			return result;
		}

		#endregion
	}
}
