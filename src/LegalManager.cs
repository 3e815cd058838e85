/*
 * Shows and hides the legal panel by toggling its GameObject. ItemShopManager opens it.
 */
using UnityEngine;

public class LegalManager : MonoBehaviour 
{
    [SerializeField]
    private UILabel lblEula;

    void Start()
    {
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
