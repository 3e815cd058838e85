using UnityEngine;

[RequireComponent(typeof(UIDragScrollView))]
public class EndlessItem : MonoBehaviour
{
    /// <summary>
    /// The data index this pooled object shows. It is rewritten each time the object is taken from
    /// the pool.
    /// </summary>
    [HideInInspector]
    public int Index;
    
    void Awake()
    {
        //If Item has child not BoxCollider, we need to attach new collider to item
        BoxCollider colider = gameObject.GetComponent<BoxCollider>();
        // A collider is added only when missing, so touches land on the row and drag the scroll
        // view.
        if (colider == null)
        {
            NGUITools.AddWidgetCollider(gameObject);
        }
    }
}
