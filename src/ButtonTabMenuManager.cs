/*
 * Shows one of two serialized objects and hides the other: SetEnable(true) shows enableObj and
 * hides disableObj, and false does the reverse.
 */
using UnityEngine;

public class ButtonTabMenuManager : MonoBehaviour 
{


    [SerializeField]
    private GameObject disableObj;
	
	[SerializeField]
    private GameObject enableObj;

    public void SetEnable(bool isEnable)
    {
         
        if (isEnable)
        {
             disableObj.SetActive(false);
			enableObj.SetActive(true);
        }
        else
        {
             disableObj.SetActive(true);
			enableObj.SetActive(false);
        }
    }	
}
