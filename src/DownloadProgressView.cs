// Splash's resource check: shows the progress of the check and of bundle downloads, then ResourcesManager goes on to Login.
using FENVELIX;
using UnityEngine;

[Resource("Prefabs/DownloadProgressView", IsChildOfUIRoot = true, IsDontDestroy = false)]
public class DownloadProgressView : Singleton<DownloadProgressView>
{
    [SerializeField]
    private UILabel progressLabel;

    [SerializeField]
    private UISlider progressBar;

    /// <summary>
    /// When no label is serialized, a child label is built so that ShowProgress has text to set.
    /// Its local scale is reset after parenting so it takes the parent's scale. progressBar gets no
    /// fallback.
    /// </summary>
    protected override void Init()
    {
        if (progressLabel == null)
        {
            GameObject label = new GameObject("ProgressLabel");
            label.transform.parent = transform;
            label.transform.localScale = Vector3.one;
            progressLabel = label.AddComponent<UILabel>();
        }
    }

    public void CheckResourceVersion(bool isUseAssetbundle)
    {
        // The view is activated before the check starts so the first progress shows.
        gameObject.SetActive(true);
        ShowProgress(TextDefine.TEXT_LOADING, 0f);
        ResourcesManager.Instance.CheckResourceVersion(OnLoadWithoutUI, OnProgressWithoutUI, OnStartDownload, OnProgressDownload,
            OnFinish, isUseAssetbundle);
    }

    /// <summary>
    /// The callbacks without UI keep the loading text and only move the bar. The download callbacks
    /// show a percentage instead.
    /// </summary>
    private void OnLoadWithoutUI(int totalFile)
    {
        ShowProgress(TextDefine.TEXT_LOADING, 0f);
    }

    private void OnProgressWithoutUI(AssetInfo assetInfo, float progress, WWW www)
    {
        ShowProgress(TextDefine.TEXT_LOADING, progress);
    }

    private void OnStartDownload(int totalFile)
    {
        ShowProgress("0%", 0f);
    }

    private void OnProgressDownload(AssetInfo assetInfo, float progress, WWW www)
    {
        // For example, progress 0.456 gives 45.6, FloorToInt gives 45, and the label shows "45%".
        ShowProgress(Mathf.FloorToInt(progress * 100f) + "%", progress);
    }

    private void OnFinish()
    {
        ShowProgress("100%", 1f);
    }

    private void ShowProgress(string text, float progress)
    {
        // Each part is checked for null, so a view missing its label or its bar still updates
        // whatever it has.
        if (progressLabel != null)
        {
            progressLabel.text = text;
        }
        if (progressBar != null)
        {
            progressBar.value = progress;
        }
    }
}
