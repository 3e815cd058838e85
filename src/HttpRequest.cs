/*
 * Wraps ModuleHandler.Http.Request in three call styles: a typed pass-through, an untyped form
 * whose receiver gets the raw response plus the completion callback, and a dictionary form that
 * unwraps the data payload and confirms any confirm_key before calling back. In both untyped
 * forms, errors from the underlying request reach the caller's callback with a null payload.
 */
using System.Collections.Generic;
using System.Collections;
using System;
using UnityEngine;
using FENVELIX;


public class HttpRequest : Singleton<HttpRequest> {
    public static bool isRequest;
    public static bool isShowLoading = true;

    public void Request<T>(Dictionary<string, object> parameters, DelegateHttpReceive<T> onReceiveData, DelegateHttpCallback<T> onComplete, Dictionary<string, object> postData = null) where T : new()
    {
       ModuleHandler.Http.Request<T>(parameters, postData, onReceiveData, onComplete);
    }

    public void Request(Dictionary<string, object> parameters, DelegateHttpReceive onReceiveData, DelegateHttpCallback onComplete, Dictionary<string, object> postData = null)
    {
        // The receiver is handed onComplete itself, so it decides whether and when completion
        // runs; on success this form never calls onComplete on its own.
        ModuleHandler.Http.Request<DataRow>(parameters, postData,((dicJson,defaultResponse)=>
        {
            if (onReceiveData != null)
            {
                onReceiveData(dicJson, onComplete);
            }
        }), ((errorCode,message,callback)=>
        {
            if (onComplete != null)
            {
                onComplete(errorCode, message, null);
            }
        })
        );
    }

    public void Request(Dictionary<string, object> parameters, DelegateHttpCallbackDictionary callback, Dictionary<string, object> postData = null)
    {
        ModuleHandler.Http.Request<DataRow>(parameters, postData, ((dicJson, defaultResponse) =>
        {
            // confirm_key is read from the top-level response before dicJson may be swapped for
            // its data section, and is then re-added to whichever dictionary is passed on.
            System.Object confirmKey = dicJson["confirm_key"];
            if (dicJson[TextDefine.HTTP.DATA] is System.Collections.IDictionary)
            {
                dicJson = dicJson[TextDefine.HTTP.DATA] as System.Collections.IDictionary;
            }
            if (dicJson == null && dicJson[TextDefine.HTTP.DATA] is System.Collections.IList)
            {
                System.Collections.IDictionary dic = new Dictionary<string, System.Collections.IDictionary>();
                dic.Add(TextDefine.HTTP.DATA, dicJson);
                dicJson = dic;
            }
            if (confirmKey != null)
            {
                dicJson.Add("confirm_key", confirmKey.ToString());
                ModuleHandler.API.Horse.ConfirmAction(confirmKey.ToString(), null);
            }
            if (callback != null)
            {
                // A null error code and message mark success; the error path below passes a null
                // dictionary instead.
                callback(null, null, dicJson);
            }
        }), ((errorCode, message, lambaCallback) =>
        {
            if (callback != null)
            {
                callback(errorCode, message, null);
            }
        }));
    }
}
