using UnityEngine;

/// <summary>
/// Holds references to the horse, jockey, saddle, accessory and mask renderers of one horse model.
/// </summary>
public class ModelHorse : MonoBehaviour
{
    [System.Serializable]
    public class MaskInfo
    {
        [SerializeField]
        private GameObject mainObject;

        [SerializeField]
        private Renderer mesh;

        /// <summary>
        /// A mask slot with no main object is skipped without error.
        /// </summary>
        public void SetActiveMask(bool active) 
        {
            if(mainObject != null)
            {
                mainObject.SetActive(active);
            }

        }

        public GameObject MainObject { get { return mainObject; } }

        public Renderer Mesh { get { return mesh; } }
    }

    [SerializeField]
    private Animator horseAnimator;

    [SerializeField]
    private Animation horseAnimation;

    [SerializeField]
    private SkinnedMeshRenderer horse;

    [SerializeField]
    private SkinnedMeshRenderer jockey;

    [SerializeField]
    private SkinnedMeshRenderer saddle;

    [SerializeField]
    private MeshRenderer[] accessary;

    [SerializeField]
    private MaskInfo[] masks;

    /// <summary>
    /// Public and serialized, so callers can toggle these objects directly without going through a
    /// method.
    /// </summary>
    [SerializeField]
    public GameObject[] listJockeyAndAccessoryInHorseRace;
    /// <summary>
    /// Gets the animator.
    /// </summary>
    /// <value>The animator.</value>
    public Animator HorseAnimator { get { return horseAnimator; } }
    
    /// <summary>
    /// Gets the horse animation.
    /// </summary>
    /// <value>The horse animation.</value>
    public Animation HorseAnimation { get { return horseAnimation; } }
    
    /// <summary>
    /// Gets the horse.
    /// </summary>
    /// <value>The horse.</value>
    public SkinnedMeshRenderer Horse {  get { return horse; } }

    /// <summary>
    /// 騎手
    /// </summary>
    /// <value>The jockey.</value>
    public SkinnedMeshRenderer Jockey { get { return jockey; } }

    /// <summary>
    /// Gets the saddle.
    /// </summary>
    /// <value>The saddle.</value>
    public SkinnedMeshRenderer Saddle { get { return saddle; } }
    
    /// <summary>
    /// Gets the accessary.
    /// </summary>
    /// <value>The accessary.</value>
    public MeshRenderer[] Accessary { get { return accessary; } }
    
    /// <summary>
    /// Gets the mask.
    /// </summary>
    /// <value>The mask.</value>
    public MaskInfo[] Mask { get { return masks; } }

    /// <summary>
    /// Gets the GetMask
    /// </summary>
    /// <returns>The mask.</returns>
    /// <param name="index">Index.</param>
    public MaskInfo GetMask(int index)
    {
        // Same bounds rule as the gate lookups: out-of-range or empty slots give null, negative
        // indices throw.
        if (masks != null && masks.Length > index && masks[index] != null)
        {
            return masks[index];
        }
        
        return null;
    }
}
