/*
 * Moves the main camera along the iTween path CamPath, shifted sideways by a stall index, while
 * steering its gaze toward a drifting point. ZoomOut reverses the array stored by ZoomIn, so
 * ZoomIn must run first.
 */
using UnityEngine;

public class StableCamera : MonoBehaviour {
	public static StableCamera Instance;
	public TweenPosition tweenPosition;
	public TweenRotation tweenRotation;
    private Vector3[] path;
	
	void Awake()
	{
		Instance = this;
	}
    public void ZoomIn(int index)
    {
        iTween.Stop();
        path = iTweenPath.GetPath("CamPath");
        // The offset puts the path's first point at x 14.66 + 16.66*(index-1), with the camera's
        // current y and z; index 2 gives 31.32.
        Vector3 vectir = path[0] - new Vector3(14.66f + 16.66f * (index - 1), transform.localPosition.y, transform.localPosition.z);

        for (int n = 0; n < path.Length; n++)
        {
            path[n] = path[n] - vectir;
        }
        float y = 1.05f;
        float x = 2f;
        iTween.MoveTo(Camera.main.gameObject, iTween.Hash("path", path, "time", 3,
            "onupdate", new System.Action(() =>
            {
                // Each update eases the look target toward (1.5, 2.95), offset by 16.66 per index.
                x = Mathf.Lerp(x, 1.5f, Time.deltaTime);
                y = Mathf.Lerp(y, 2.95f, Time.deltaTime);
                Camera.main.transform.LookAt(new Vector3(x + 16.66f * (index-1), y, -1.16f));
            })));

    }
    public void ZoomOut(int index)
    {
        // Reverse works in place, so a second ZoomOut would run the path forward again.
        System.Array.Reverse(path);
        float y = 2.95f;
        float x = 3.85f;
        iTween.MoveTo(Camera.main.gameObject, iTween.Hash("path", path, "time", 3, 
            "onupdate", new System.Action(()=>
        {
            x = Mathf.Lerp(x, 2, Time.deltaTime);
            y = Mathf.Lerp(y, 1.05f, Time.deltaTime);
            Camera.main.transform.LookAt(new Vector3(x + 16.66f * (index-1) - 3, y, -1.16f));
        })));
    }
}
