/*
 * Picks the PathParams in the scene that matches the selected race, builds the shared main and
 * extra paths from it when the scene starts, and hides the objects and gate that the chosen
 * variant lists.
 */
using UnityEngine;
using System.Collections.Generic;

public class PathManager : MonoBehaviour {

    public static PathManager Instance;

    public static PathMain pathMain;
    public static PathExtra pathExtra;

    PathParams pathParam;

    [SerializeField]
    public bool focusLeft = true;

    public PathParams SelectionPath
    {
        get
        {
            return pathParam;
        }
    }

	void Awake(){
		Instance = this;
	}

	// Use this for initialization
	void Start () {

        var lstPaths = new List<PathParams>(FindObjectsOfType<PathParams>());

        pathParam = GetPathObject(lstPaths, DataManager.raceDistance, (int)DataManager.groundType,
                DataManager.selectedRace != null ? DataManager.selectedRace.race_out : false);
        
        Debug.Log("param ------------------------------" + pathParam);

		// pathParam must be set first because PathMain reads SelectionPath, and PathExtra needs
		// the finished main path.
		pathMain = new PathMain();
		pathExtra = new PathExtra (pathMain);

        InVisibleObjectsFromPath(pathParam);
	}
	
	void Update () {
	
	}

    private PathParams GetPathObject(List<PathParams> lstPaths, int distance, int groundType, bool sideOut)
    {
        // Prefers a match on distance, ground and side, where race_out asks for sideIn false;
        // failing that, any side will do, and null comes back when neither matches.
        PathParams path = lstPaths.Find(o => o.distance == distance && (int)o.ground == groundType && o.sideIn == !sideOut);
        if (path == null)
        {
            path = lstPaths.Find(o => o.distance == distance && (int)o.ground == groundType);
        }

        return path;
    }

    private void InVisibleObjectsFromPath(PathParams path)
    {
        if (path != null)
        {
            foreach (GameObject G in path.lstObjectInvisible)
            {
                if (G != null)
                {
                    G.SetActive(false);
                }
            }

            // A non-negative hiddenGateIndex deactivates that gate on the first ModelCourse found.
            if (path.hiddenGateIndex >= 0)
            {
                ModelCourse mc = FindObjectOfType<ModelCourse>();
                if (mc != null)
                {
                    mc.SetActiveGate(path.hiddenGateIndex, false);
                }
            }
        }
    }
}
