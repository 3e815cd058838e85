using UnityEngine;

public class ListHorseSaveRemove : ListMaterialForRecoverManager
{
    #region create instance
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    #endregion

    /// <summary>
    /// Deactivates rather than destroys, so the same object can be shown again later.
    /// </summary>
    public override void Hide()
    {
        this.gameObject.SetActive(false);
    }
}
