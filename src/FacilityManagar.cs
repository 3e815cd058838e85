/*
 * Shows a facility level as plain digits in a label and exposes the background sprite so callers
 * can restyle it.
 */
using UnityEngine;

public class FacilityManagar : MonoBehaviour
{

    [SerializeField]
    private UILabel lblLevel;
    [SerializeField]
    private UISprite spriteBg;

    void Start()
    {
        
    }

    void Update()
    {

    }
    public void SetData(int levels)
    {
        lblLevel.text = levels.ToString();
    }
    public UISprite GetSpriteBg
    {
        get
        {
            return spriteBg;
        }
    }
}
