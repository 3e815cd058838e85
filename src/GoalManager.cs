/*
 * Holds the finish-line objects for each ground type as a singleton, along with per-ground line
 * scales and a fixed lift value.
 */
using UnityEngine;

public class GoalManager : MonoBehaviour
{
    public static GoalManager Instance;

    [SerializeField]
    private GameObject[] goals;

    [SerializeField]
    public bool lineGoalForward;

    [SerializeField]
    private float[] lineGoalScale;

    [SerializeField]
    private float lineGoalUpVal = 0.25f;

    public GameObject Goal
    {
        get
        {
            // DataManager.groundType must be a valid index into goals.
            return goals[(int)DataManager.groundType];
        }
    }

    public float LineGoalUpVal
    {
        get
        {
            return lineGoalUpVal;
        }
    }

    /// <summary>
    /// Returns 0 for an empty array or an out-of-range ground type.
    /// </summary>
    public float GetLineGoalScale(int groundType)
    {
        if (lineGoalScale.Length > 0)
        {
            if( groundType >= 0 && groundType < lineGoalScale.Length)
                return lineGoalScale[groundType];
        }
        return 0;
	}
    void Awake()
    {
        Instance = this;
    }

    void Update()
    {
    }
}
