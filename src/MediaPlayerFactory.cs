/*
 * Instantiates the video-player camera prefab from resources, attaches it under an optional parent
 * and returns the MediaPlayerWrapper on it. Create is the usual entry: it loads the player and
 * then hands the movie URL to the wrapper.
 */
using UnityEngine;

public class MediaPlayerFactory{

    const string path = "Prefabs/MovieTexture/VideoManagerCamera";
    private static GameObject movieTexture;
    /// <summary>
    /// The y of 0 gives a new player zero height, so it stays invisible until something scales it
    /// up, such as the wrapper's show tween (y to 0.9).
    /// </summary>
    public static Vector3 defaultScale = new Vector3(1.6f,0,1);

    public static MediaPlayerWrapper LoadMediaPlayer(string prefabPath, GameObject parent)
    {
        movieTexture = ResourcesManager.Load<GameObject>(path);
        GameObject movieTextureObj = GameObject.Instantiate(movieTexture) as GameObject;
        MediaPlayerWrapper wrapper = movieTextureObj.GetComponent<MediaPlayerWrapper>();

        if (parent != null)
        {
            // Assigning transform.parent keeps the world position, so localPosition is reset to
            // zero below to place the player at the parent's origin.
            movieTextureObj.transform.parent = parent.transform;
        }

        // The prefab's own scale is stored in the wrapper before the next lines overwrite it with
        // defaultScale.
        wrapper.Scale = movieTextureObj.transform.localScale;
        movieTextureObj.transform.localPosition = Vector3.zero;
        movieTextureObj.transform.localScale = defaultScale;

        return wrapper;
    }

    public static MediaPlayerWrapper Create(GameObject perent, string url)
    {
        MediaPlayerWrapper wrapper = LoadMediaPlayer(path, perent);
        wrapper.SetUrl(url);

        return wrapper;
    }

}
