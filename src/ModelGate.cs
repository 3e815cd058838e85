/*
 * Holds the serialized scene references for an entrance gate model and exposes them read-only,
 * except the Gates array, which can be replaced. Each nested Gate entry groups the objects of one
 * gate lane, and callers fetch entries by index through GetGate. SetTitle and SetTexture apply a
 * texture by enabling the target renderer's object and swapping its material texture. Named clips
 * run through the single Animation component.
 */
using UnityEngine;

public class ModelGate : MonoBehaviour
{
    /// <summary>
    /// Serializable so the gates array can be filled in the Inspector; it is a plain data holder,
    /// not a component.
    /// </summary>
    [System.Serializable]
    public class Gate
    {
        [SerializeField]
        private GameObject mainObject;

        [SerializeField]
        private GameObject leftGate;

        [SerializeField]
        private GameObject rightGate;

        [SerializeField]
        private GameObject centerGate;

        [SerializeField]
        private MeshRenderer numberGate;

        public GameObject MainObject { get { return mainObject; } }

        public GameObject LeftGate { get { return leftGate; } }

        public GameObject RightGate1 { get { return rightGate; } }

        /// <summary>
        /// Returns the same rightGate field as RightGate1.
        /// </summary>
        public GameObject RightGate { get { return RightGate1; } }

        public GameObject CenterGate { get { return centerGate; } }

        public MeshRenderer NumberGate { get { return numberGate; } }

        public void SetActiveNumberGate(bool active)
        {
            // An unassigned number renderer is skipped rather than raising an error.
            if(numberGate != null)
			{
				numberGate.gameObject.SetActive(active);
			}
        }
    }

    [SerializeField]
    private Animation gateAnimation;

    [SerializeField]
    private MeshRenderer mainTexture;

    [SerializeField]
    private MeshRenderer meshTitle;

    [SerializeField]
    private GameObject doorObject;

    [SerializeField]
    private Gate[] gates;

    /// <summary>
    /// The gate root is taken as the transform of the object carrying gateAnimation.
    /// </summary>
    public Transform MainGate { get { return gateAnimation.transform; } }

    public MeshRenderer MainTexture { get { return mainTexture; } }

    public Animation GateAnimation { get { return gateAnimation; } }

    public MeshRenderer MeshTitle { get { return meshTitle; } }

    public GameObject DoorObject { get { return doorObject; } }

    public Gate[] Gates { get { return gates; } set { gates = value; } }

    /// <summary>
    /// Gets the gate.
    /// </summary>
    /// <returns>The gate.</returns>
    /// <param name="index">Index.</param>
    public Gate GetGate(int index)
    {
        // Yields null when the array is unassigned, the index is not below its length, or the slot
        // is empty, so callers must null-check the result.
        if (Gates != null && Gates.Length > index && Gates[index] != null)
        {
            return Gates[index];
        }

        return null;
    }

    /// <summary>
    /// Sets the title.
    /// </summary>
    /// <param name="texture">Texture.</param>
    public void SetTitle(Texture texture)
    {
        if (texture != null && meshTitle != null)
        {
            // The renderer object is enabled before texturing; a null texture leaves it in
            // whatever state it was.
            meshTitle.gameObject.SetActive(true);
            // Renderer.material gives this renderer its own material instance, so other renderers
            // sharing the material keep their texture.
            meshTitle.material.mainTexture = texture;
        }
    }

    /// <summary>
    /// Sets the texture.
    /// </summary>
    /// <param name="texture">Texture.</param>
    public void SetTexture(Texture texture)
    {
        if (texture != null && mainTexture != null)
        {
            mainTexture.gameObject.SetActive(true);
            mainTexture.material.mainTexture = texture;
        }
    }

    /// <summary>
    /// Plays the animation.
    /// </summary>
    /// <returns><c>true</c>, if animation was played, <c>false</c> otherwise.</returns>
    /// <param name="name">Name.</param>
    public bool PlayAnimation(string name)
    {
        if (gateAnimation != null)
        {
            // Returns false when no clip with that name exists on the component.
            return gateAnimation.Play(name);
        }

        return false;
    }
}
