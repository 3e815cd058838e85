using UnityEngine;


public class GachaHorse : HorseObjectBase
{
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Turns the horse to a different facing angle while the new-horse list is open.
        if (GachaManagerNew.Instance.GetGachaResult.GetListHorseNew.activeSelf)
        {
            gameObject.transform.eulerAngles = new Vector3(0, 145, 0);
        }
        else
        {
            gameObject.transform.eulerAngles = new Vector3(0, 138, 0);
        }
    }
}
