// Callback delegates shared by the HTTP, API, image cache and download layers.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The error comes first. TickerMessageManager treats an empty error as success.
/// </summary>
public delegate void DelegateHttpCallback(string error, string message, DataRow data);

public delegate void DelegateHttpCallback<T>(string error, string message, List<T> data);

/// <summary>
/// Receive delegates get the parsed JSON dictionary and hand the result to the matching callback
/// type.
/// </summary>
public delegate void DelegateHttpReceive(IDictionary json, DelegateHttpCallback callback);

public delegate void DelegateHttpReceive<T>(IDictionary json, DelegateHttpCallback<T> callback);

public delegate void DelegateHttpCallbackDictionary(string error, string message, IDictionary data);

public delegate void LoadImageCallback(Texture2D texture, bool isSuccess, string message);

/// <summary>
/// ResourceVersion also calls this with a null asset, a null WWW and a progress of 1 to mark the
/// end of its pruning stage.
/// </summary>
public delegate void ProgressDownloadCallback(AssetInfo assetInfo, float progress, WWW www);
