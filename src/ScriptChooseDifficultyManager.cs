/*
 * Drives a three-option difficulty picker. Awake caches each label's starting color and hooks the
 * select button to ChangeValue, which steps normal to hard, hard to easy and easy to normal
 * through GetSelectedValue and SetValue. The DisableSelect overloads stop the scroll view and
 * repaint labels with disabledTextColor. EnableSelect undoes that with the colors cached in Awake,
 * so Awake has to run before any recoloring for the restore to be right.
 */
using UnityEngine;

public class ScriptChooseDifficultyManager : MonoBehaviour
{

    [SerializeField]
    private UIScrollView ScrollView;
    [SerializeField]
    private UILabel labelEasy;
    [SerializeField]
    private UILabel labelNormal;
    [SerializeField]
    private UILabel labelHard;
    [SerializeField]
    private Transform grid;
    [SerializeField]
    private UISprite backgroundBoder;
    [SerializeField]
    private Color disabledTextColor;
    [SerializeField]
    private GUIButton selectButton;

    private GameObject oldTarget;
    
    private Color originalColorEasy;
    private Color originalColorNormal;
    private Color originalColorHard;


    void Awake()
    {
        originalColorEasy = labelEasy.color;
        originalColorNormal = labelNormal.color;
        originalColorHard = labelHard.color;
        selectButton.onClick = this.ChangeValue;
    }

    void Start()
    {
    }

    /// <summary>
    /// Each test calls GetSelectedValue again, and a value outside the three levels leaves the
    /// selection unchanged.
    /// </summary>
    void ChangeValue()
    {
        if (GetSelectedValue() == Utils.LEVEL_NORMAL)
        {
            this.SetValue(Utils.LEVEL_HARD);
        }
        else if (GetSelectedValue() == Utils.LEVEL_HARD)
        {
            this.SetValue(Utils.LEVEL_EASY);
        }
        else if (GetSelectedValue() == Utils.LEVEL_EASY)
        {
            this.SetValue(Utils.LEVEL_NORMAL);
        }
    }

    public void OnCenterOnChild(GameObject target)
    {
        ScriptTrainingPrepareManager.Instance.UpdateStatsGraph();
    }

    public void SetValue(int index)
    {
        Debug.Log("Set Value doing nothing now");
    }

    /// <summary>
    /// Grays the two labels other than selectedValue; a value matching none of the three levels
    /// only stops scrolling.
    /// </summary>
    public void DisableSelect(int selectedValue)
    {
        SetValue(selectedValue);
        ScrollView.enabled = false;
        
        if ( selectedValue == Utils.LEVEL_EASY)
        {
            labelNormal.color = disabledTextColor;
            labelHard.color = disabledTextColor;
        }
        if (selectedValue == Utils.LEVEL_NORMAL)
        {
            labelEasy.color = disabledTextColor;
            labelHard.color = disabledTextColor;
        }
        if (selectedValue == Utils.LEVEL_HARD)
        {
            labelEasy.color = disabledTextColor;
            labelNormal.color = disabledTextColor;
        }
        
    }

    /// <summary>
    /// Fixes the choice at easy and hides the picker: the easy and hard labels are grayed, and this
    /// object's UIPanel, the border sprite and the scroll view's UIPanel are switched off. The
    /// normal label keeps its color.
    /// </summary>
    public void DisableSelect()
    {
        SetValue(Utils.LEVEL_EASY);
        ScrollView.enabled = false;

        labelEasy.color = disabledTextColor;
        labelHard.color = disabledTextColor;
        base.GetComponent<UIPanel>().enabled = false;
        backgroundBoder.enabled = false;
        ScrollView.GetComponent<UIPanel>().enabled = false;
    }

    public void EnableSelect()
    {
        ScrollView.enabled = true;
        labelEasy.color = originalColorEasy;
        labelNormal.color = originalColorNormal;
        labelHard.color = originalColorHard;
        base.GetComponent<UIPanel>().enabled = true;
        backgroundBoder.enabled = true;
        ScrollView.GetComponent<UIPanel>().enabled = true;
    }

    public int GetSelectedValue()
    {
        Debug.Log("Using fake difficult input here");
        return Utils.LEVEL_NORMAL;
    }

}
