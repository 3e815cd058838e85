using UnityEngine;

/// <summary>
/// One row of the mating evaluation: a theory's name and the points it gives.
/// </summary>
public class EvalutionItem : MonoBehaviour
{
    [SerializeField]
    private UILabel lblName;
    [SerializeField]
    private UILabel lblPoint;

    public static EvalutionItem Create(Transform parent, TheoryEntity theory)
    {
        GameObject go = NGUITools.AddChild(parent.gameObject, ResourcesManager.Load("Prefabs/Mating/EvalutionItem", true) as GameObject);
        EvalutionItem item = NGUITools.AddMissingComponent<EvalutionItem>(go);
        item.lblName.text = theory.name;
        item.lblPoint.text = theory.point.ToString();
        return item;
    }
}
