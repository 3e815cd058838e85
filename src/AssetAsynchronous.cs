/*
 * Puts an AssetBundleRequest or a ResourceRequest behind one object, so callers can poll a load
 * without knowing which kind of request started it. Each property tests the stored request's
 * runtime type and forwards to the matching Unity property. When the stored request is null or
 * neither type, fixed fallbacks make the load look finished with no asset. Only the constructors
 * set the stored request, and nothing changes it afterwards.
 */
using UnityEngine;

public sealed class AssetAsynchronous
{
    public Object asset
    {
        get
        {
            if(requestData is AssetBundleRequest)
            {
                return ((AssetBundleRequest)requestData).asset;
            }
            else if(requestData is ResourceRequest)
            {
                return ((ResourceRequest)requestData).asset;
            }

            // With no request, asset is null while isDone reports true, so callers must null-check
            // the result even after waiting for completion.
            return null;
        }
    }

    public bool isDone
    {
        get
        {
            if(requestData is AssetBundleRequest)
            {
                return ((AssetBundleRequest)requestData).isDone;
            }
            else if(requestData is ResourceRequest)
            {
                return ((ResourceRequest)requestData).isDone;
            }

            // Returning true here keeps a loop or coroutine that waits on isDone from spinning
            // forever when no request was given.
            return true;
        }
    }

    public int priority
    {
        get
        {
            if(requestData is AssetBundleRequest)
            {
                return ((AssetBundleRequest)requestData).priority;
            }
            else if(requestData is ResourceRequest)
            {
                return ((ResourceRequest)requestData).priority;
            }

            return 0;
        }
    }

    public float progress
    {
        get
        {
            if(requestData is AssetBundleRequest)
            {
                return ((AssetBundleRequest)requestData).progress;
            }
            else if(requestData is ResourceRequest)
            {
                return ((ResourceRequest)requestData).progress;
            }

            // 1.0 agrees with the finished state that isDone reports for the no-request case.
            return 1.0f;
        }
    }

    public bool allowSceneActivation
    {
        get
        {
            if(requestData is AssetBundleRequest)
            {
                return ((AssetBundleRequest)requestData).allowSceneActivation;
            }
            else if(requestData is ResourceRequest)
            {
                return ((ResourceRequest)requestData).allowSceneActivation;
            }

            return false;
        }
        // The setter quietly ignores the value when there is no request.
        set
        {
            if(requestData is AssetBundleRequest)
            {
                ((AssetBundleRequest)requestData).allowSceneActivation = value;
            }
            else if(requestData is ResourceRequest)
            {
                ((ResourceRequest)requestData).allowSceneActivation = value;
            }
        }
    }

    public AssetAsynchronous(AssetBundleRequest request)
    {
        requestData = request;
    }

    public AssetAsynchronous(ResourceRequest request)
    {
        requestData = request;
    }

    /// <summary>
    /// Kept as object and typed only through the is checks above; a null passed to either
    /// constructor matches neither branch.
    /// </summary>
    object requestData;
}
