using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds references to the parts of a course model so other components can toggle gates and swap
/// materials without searching the hierarchy.
/// </summary>
public class ModelCourse : MonoBehaviour
{
    [SerializeField]
    private GameObject mainCourse;

    /// <summary>
    /// Animator
    /// </summary>
    [SerializeField]
    private Animator animator;

    /// <summary>
    /// Rail
    /// </summary>
    [SerializeField]
    private MeshRenderer rail;

    /// <summary>
    /// Road
    /// </summary>
    [SerializeField]
    private MeshRenderer road;

    /// <summary>
    /// 入場ゲート
    /// </summary>
    [SerializeField]
    private GameObject[] gates;

    /// <summary>
    /// 足場
    /// </summary>
    [SerializeField]
    private GameObject[] scaffold;

    /// <summary>
    /// Gets the main course.
    /// </summary>
    /// <value>The main course.</value>
    public GameObject MainCourse { get { return mainCourse; } }
    
    /// <summary>
    /// Gets the animator.
    /// </summary>
    /// <value>The animator.</value>
    public Animator Animator { get { return animator; } }
    
    /// <summary>
    /// Gets the rail.
    /// </summary>
    /// <value>The rail.</value>
    public MeshRenderer Rail { get { return rail; } }
    
    /// <summary>
    /// Gets the road.
    /// </summary>
    /// <value>The road.</value>
    public MeshRenderer Road { get { return road; } }
    
    /// <summary>
    /// Gets the gates.
    /// </summary>
    /// <value>The gates.</value>
    public GameObject[] Gates { get { return gates; } }
    
    /// <summary>
    /// Sets the Active Gates
    /// </summary>
    /// <param name="index">Index.</param>
    /// <param name="active">If set to <c>true</c> active.</param>
    public void SetActiveGate(int index, bool active)
    {
        // A negative index is not guarded and throws; an index past the end, a null array or an
        // empty slot is silently ignored.
        if (gates != null && gates.Length > index && gates[index] != null)
        {
            gates[index].gameObject.SetActive(active);
        }
    }
}
