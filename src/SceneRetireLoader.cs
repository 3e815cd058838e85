/*
 * Runs SceneLoader's loading flow, but loads the retire scene prefab instead of a race track.
 */
using UnityEngine;
using FENVELIX;

public class SceneRetireLoader : SceneLoader
{
    private const string PATH_SCENE = "SceneRetire";
    private const string PATH_SCENE_TEST = "Retire/SceneRetire";

    protected override string GetUrl()
    {
        return AppConfig.IsUseAssetbundle ? PATH_SCENE : PATH_SCENE_TEST;
    }
}
