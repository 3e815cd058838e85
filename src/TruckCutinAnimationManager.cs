/*
 * Fires the tire_stop trigger on every Animator in truckTireAnim, so all the tires receive it in
 * the same call.
 */
using UnityEngine;

public class TruckCutinAnimationManager : MonoBehaviour
{
    [SerializeField]
    private Animator[] truckTireAnim;

    private const string TRIGGER_STOP = "tire_stop";

    public void StopTruckTireAnim()
    {
        for(int i = 0; i < truckTireAnim.Length; i++)
        {
            truckTireAnim[i].SetTrigger(TRIGGER_STOP);
        }
    }
}
