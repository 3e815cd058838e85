using UnityEngine;

/// <summary>
/// Every member here is empty, so this component has no effect at present.
/// </summary>
public class RaceBundleManager : MonoBehaviour
{
    public RaceBundleManager()
    {
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    // Start the download
    private void StartDownload(bool cached)
    {
    }

    // Called when the asset bundle has been downloaded
    private void FinishDownload(string errorCode, string errorMessage)
    {
    }
}
