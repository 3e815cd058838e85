/*
 * Pairs a loaded AssetBundle with a name; Unload releases the bundle, along with every asset
 * loaded from it, and then clears the reference.
 */
using UnityEngine;


public class AssetBundleContainer
{
    public AssetBundle assetBundle;
    public string assetName;

    public AssetBundleContainer()
    {

    }

    public AssetBundleContainer(string bundleName)
    {
        assetName = bundleName;
    }

    public void Unload()
    {
        assetBundle.Unload(true);
        assetBundle = null;
    }
}
