/*
 * Drives the main camera during the retire sequence. SwitchCam moves it to a preset point, or for
 * pos2 to a spot computed from RetireManager's start gate. While RetireManager is in the Run1
 * state, LateUpdate keeps the camera aimed two units above the first horse. Awake publishes the
 * component through the static Instance, and timeCount measures the seconds since the last switch.
 */
using UnityEngine;

public class CameraRetire : CameraBase
{

    public static CameraRetire Instance;

    float timeCount;
    CameraState currentState;
    bool needLook = false;

    void Awake()
    {
        Instance = this;
    }

	void Start () 
    {

	}
	
	void Update () 
    {
        timeCount += Time.deltaTime;
    }

    void LateUpdate()
    {
        if (RetireManager.Instance == null)
            return;

        if (RetireManager.Instance.curState == RetireState.Run1 && ((int)RetireManager.Instance.curState) < (int)RetireState.Run2 && RetireManager.Instance.Horses.Count > 0)
        {            
            HorseBase info = RetireManager.Instance.Horses[0];

            Camera.main.transform.LookAt(info.Position + Vector3.up * 2);

        }
    }

    public void SwitchCam(CameraState state)
    {
        currentState = state;
        int index = (int)state;
        // A state whose index falls outside CameraPoints leaves the camera where it is, but the
        // timer below is still reset.
        if (index >= 0 && index < CameraPoints.Length)
        {
            Camera.main.transform.parent = null;
            if(state == CameraState.pos2)
            {
                GameObject start = RetireManager.Instance.StartGate;
                // Places the camera 150 units ahead of the gate, 250 units to its left and 30
                // units up, measured along the gate's own axes.
                Camera.main.transform.position = start.transform.position + start.transform.forward * 150f - start.transform.right * 250f + new Vector3(0, 30, 0);
            }
            else Camera.main.transform.position = CameraPoints[index].transform.position;
        }

        timeCount = 0;

        Debug.Log(state.ToString());
    }
}
