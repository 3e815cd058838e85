/*
 * Routes clicks on description items to a popup. DialogDescriptionBase provides no-op touch hooks
 * to override. DialogDescriptionItem forwards each click to its assigned panel or, if none is
 * assigned, to the last panel added to a list shared by all items.
 */
using UnityEngine;

public class DialogDescriptionBase : MonoBehaviour {
    public virtual void OnTouchDown(GameObject clickedItem)
    {

    }

    public virtual void OnTouchUp()
    {

    }
}

public class DialogDescriptionItem : MonoBehaviour
{
    private static System.Collections.Generic.List<DialogDescriptionBase> panels;
    private DialogDescriptionBase panel;
    public DialogDescriptionBase panelDailogInListHorse;

    protected virtual void OnEnable()
    {
        if(panelDailogInListHorse == null)
        {
            if (panels == null)
            {
                panels = new System.Collections.Generic.List<DialogDescriptionBase>();
            }
            if (panel == null)
            {
                panel = GameObject.FindObjectOfType<DialogDescriptionBase>();
            }
            // Each enabled item adds its own found panel, so one panel can appear several times.
            // OnDisable removes one matching entry, and OnClick uses the last entry.
            panels.Add(panel);
        }
    }

    protected virtual void OnDisable()
    {
        if(panelDailogInListHorse == null)
            panels.Remove(panel);
    }

    protected virtual void OnClick()
    {
        if(panelDailogInListHorse == null)
        {
            if (panels.Count > 0)
            {                
                panels[panels.Count - 1].OnTouchDown(this.gameObject);
            }
        }
        else
            panelDailogInListHorse.OnTouchDown(this.gameObject);   
    }
}
