/*
 * Scene component describing one course variant: PathManager matches it by distance, ground and
 * side, and its fields feed path building, camera moves, start-gate naming and the objects to
 * hide.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Key and value pair used as a list in place of a dictionary, because Unity does not serialize
/// Dictionary fields.
/// </summary>
[System.Serializable]
public class CameraMovingDictionary
{
    public CameraState key;
    public IMove value;
}

public class PathParams : MonoBehaviour {

    [SerializeField]
    public int distance;

    [SerializeField]
    public GroundType ground;

    [SerializeField]
    public Transform posStart;

    [SerializeField]
    public Transform posEnd;

    [SerializeField]
    public bool sideIn = true;

    [SerializeField]
    public List<CameraState> states;

    /// <summary>
    /// -1 makes PathMain use this object's own path alone; 0 or more merges it into the main path
    /// from that node.
    /// </summary>
    [SerializeField]
    public int fromIdx = -1;

    [SerializeField]
    public bool useDefaultZoom = true;

    [SerializeField]
    public iTweenPath winnerPath;

    [SerializeField]
    public GameObject goal;

    [SerializeField]
    public bool driftFollowCommon = true;

    [SerializeField]
    public CameraState stateAfterStart = CameraState.None;

    [SerializeField]
    public GameObject[] lstObjectInvisible;

    [SerializeField]
    public bool autoDisplayCameraPreview;
    [SerializeField]
    public float delayDisplayCameraPreview;

    [SerializeField]
    public IMove cameraMoving;

    [SerializeField]
    public float fov;

    [SerializeField]
    public float delayTime;
    
    [SerializeField]
    public CameraMovingDictionary[] _cameraMovingDict;

    /// <summary>
    /// -1 hides no gate.
    /// </summary>
    [SerializeField]
    public int hiddenGateIndex = -1;

    [SerializeField]
    public CameraState stateCameraMoving = CameraState.None;

    void Start () {

    }

    public IMove GetIMoveFromCameraState(CameraState stateCameraMoving)
    {
        if (_cameraMovingDict != null && _cameraMovingDict.Length > 0)
        {
            // Scans from the end so a later entry wins over an earlier one with the same key, and
            // returns null when none match; the parameter shadows the field of the same name.
            for (int i = _cameraMovingDict.Length - 1; i >= 0; i--)
            {
                if (stateCameraMoving == _cameraMovingDict[i].key)
                {
                    return _cameraMovingDict[i].value;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Path lookup compares these by integer value against the race's ground type.
    /// </summary>
    public enum GroundType
    {
        Grass = 0,
        Soil,
        All
    }
}
