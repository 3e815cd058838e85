/*
 * Drives a two-option solo/partner picker in the same way as the difficulty picker. Awake caches
 * both label colors and wires the select button to ChangeValue, DisableSelect grays the unchosen
 * label and stops scrolling, and EnableSelect restores the cached colors and both panels.
 */
using UnityEngine;

public class ScriptChoosePartnerManager : MonoBehaviour
{

    [SerializeField]
    private UIScrollView ScrollView;
    [SerializeField]
    private UILabel labelSolo;
    [SerializeField]
    private UILabel labelPartner;
    [SerializeField]
    private Transform grid;
    [SerializeField]
    private Color disabledTextColor;
    [SerializeField]
    private UISprite backgroundBorder;
    [SerializeField]
    private GUIButton selectButton;
    
    private Color originalColorSolo;
    private Color originalColorPartner;

    private GameObject oldTarget;
    

    void Awake()
    {
        originalColorSolo = labelSolo.color;
        originalColorPartner = labelPartner.color;
        selectButton.onClick = this.ChangeValue;
    }

    void Start()
    {
    }

    public void OnCenterOnChild(GameObject target)
    {
        ScriptTrainingPrepareManager.Instance.UpdateStatsGraph();
    }

    /// <summary>
    /// Toggles between 1 and 0: a selected value of 1 gives 0, and any other value, 0 included,
    /// gives 1.
    /// </summary>
    private void ChangeValue()
    {
        int value = (GetSelectedValue() == 1 ? 0 : 1);
        this.SetValue(value);
    }

    public void SetValue(int index)
    {
        Debug.LogWarning("Setvaluepartnernotdoinganything");
    }

    /// <summary>
    /// Only PARTNER_NONE and PARTNER_FIND repaint a label; other values just stop the scroll view.
    /// </summary>
    public void DisableSelect(int selectedValue)
    {
        SetValue(selectedValue);
        ScrollView.enabled = false;

        if (selectedValue == Utils.PARTNER_NONE)
        {
            labelPartner.color = disabledTextColor;
        }
        if (selectedValue == Utils.PARTNER_FIND)
        {
            labelSolo.color = disabledTextColor;
        }
    }

    /// <summary>
    /// Fixes the choice at PARTNER_NONE, grays the partner label and turns off both UIPanels; the
    /// backgroundBorder sprite is left as it is.
    /// </summary>
    public void DisableSelect()
    {
        SetValue(Utils.PARTNER_NONE);
        ScrollView.enabled = false;

        labelPartner.color = disabledTextColor;
        
        base.GetComponent<UIPanel>().enabled = false;
        ScrollView.GetComponent<UIPanel>().enabled = false;
    }

    public void EnableSelect()
    {
        ScrollView.enabled = true;
        labelPartner.color = originalColorPartner;
        labelSolo.color = originalColorSolo;
        base.GetComponent<UIPanel>().enabled = true;
        ScrollView.GetComponent<UIPanel>().enabled = true;
    }

    public int GetSelectedValue()
    {
        Debug.LogWarning("Using fake partner input here");
        return 1;
    }

}
