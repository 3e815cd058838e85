/*
 * Listens to every Unity log message, on any thread, and reacts to a few known error texts. Init
 * subscribes the handler and OnDestroy removes it. The handler looks only at Error and Exception
 * entries and tests them in order. A scene-load failure calls the cache-clear handler. An asset
 * bundle that can't be opened or decompressed has its file deleted, and the game returns to the
 * "Splash" scene. A disk-full message shows a storage warning that quits the game when closed. The
 * log callback can run off the main thread, so each reaction is queued to the main thread through
 * Loom.
 */
using UnityEngine;
using FENVELIX;

public class HandleGameError : Singleton<HandleGameError>
{
    private const string SCENE_LOADER_ERROR = "couldn't be loaded because it has not been added to the build settings or the asset bundle has not been loaded.";
    private const string ASSETBUNDLE_CANT_DECOMPRESS = "Failed to decompress data for the AssetBundle";
	private const string ASSETBUNDLE_UNABLE_OPEN    = "Unable to open archive file:";
    private const string EXCEPTION_DISK_FULL        = "IOException: Disk full";
    private const string ERROR_DISK_FULL            = "Disk full. Path";

    static System.Action handleAssetBundle;
    static System.Action handleDiskFull;
    static System.Action handleSceneError;

    protected override void Init()
    {
        Application.logMessageReceivedThreaded += Application_logMessageReceivedThreaded;
    }

    void OnDestroy()
    {
        Application.logMessageReceivedThreaded -= Application_logMessageReceivedThreaded;
    }

    public struct ErrorInfo
    {
        public string condition;
        public string strackTrace;
        public LogType type;
    }

    void Application_logMessageReceivedThreaded(string condition, string stackTrace, LogType type)
    {
        if (type == LogType.Error || type == LogType.Exception)
        {
            ErrorInfo error = new ErrorInfo();
            error.condition = condition;
            error.strackTrace = stackTrace;
            error.type = type;

            // Matched with Contains rather than StartsWith, because this text follows the scene
            // name in the message.
            if (condition.Contains(SCENE_LOADER_ERROR))
            {
                Loom.QueueOnMainThread(() =>
                {
                    ClearCacheHandler.Instance.OccurredError();
                });
            }
            else if (condition.StartsWith(ASSETBUNDLE_CANT_DECOMPRESS) || condition.StartsWith(ASSETBUNDLE_UNABLE_OPEN))
            {
                // Takes the text between the first pair of single quotes as the file path; "Unable
                // to open archive file: 'a/b.bin'" splits into ["Unable to open archive file: ",
                // "a/b.bin"], and index 1 is the path.
                OnAssetbundleCantDecompress(error.condition.Split("'".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries)[1]);
            }
            else if (type == LogType.Exception && condition.StartsWith(EXCEPTION_DISK_FULL) || 
                     type == LogType.Error && condition.StartsWith(ERROR_DISK_FULL))
            {
                // Reached when an Exception starts with the IOException text or an Error starts
                // with the path text; && binds tighter than ||, so each prefix is paired with its
                // own log type.
                OnDiskFull();
            }
        }
    }
	
    public static void OnAssetbundleCantDecompress(string file)
    {
        Loom.QueueOnMainThread(() => {
			// The Exists check means a file already removed by an earlier report is skipped before
			// Delete runs.
			if(System.IO.File.Exists(file))
			{
				System.IO.File.Delete (file);
			}
			AutoFade.LoadLevel("Splash");
        });
    }

    public static void OnDiskFull()
    {
        Loom.QueueOnMainThread(() =>
        {
                MessageBoxCommon.Instance.Show(TextDefine.MESSAGE_NOT_ENOUGH_STORAGE, () =>
                {
                    Utils.QuitGame();
                });
        });
    }
}
