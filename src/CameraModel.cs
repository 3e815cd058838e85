/*
 * Holds shared race camera settings in one lazily created instance: path and zoom parameters, the
 * goal object, the rank of the horse in focus, and tunable distances and look-ahead values.
 */
using UnityEngine;

public class CameraModel
{
    public PathParams pathParam;
    public ParamsAdvance paramAdvance;
    public ParamsAdvance paramZoomByState;
    public GameObject goal;


    /// <summary>
    /// Created on the first read of Instance and never replaced by this class.
    /// </summary>
    private static CameraModel instance = null;
    public static CameraModel Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new CameraModel();
            }
            return instance;
        }
    }

    private int curRankFocus = 0;
    public int CurHorseRankFocus
    {
        get { return curRankFocus; }
        set { curRankFocus = value; }
    }

    public float FOV_CAMERA_PREVIEW = 7.5f;
    public float DISTANCE_STANDARD_CAMERA_PREVIEW = 45;
    public float DISTANCE_LAST_CORNER = 500;
    public float DISTANCE_LAST_BEFORE_GOAL = 200;
    public float topExtra = 1;
    public float baseForwardlookAt = 7.05f;
    public float forwardLookAt = 7.05f;
}
