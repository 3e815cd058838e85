/*
 * Drives three difficulty buttons (easy, normal and hard at indices 0 to 2), where the chosen
 * button is marked by disabling it. SetValue takes a zero-based index, while GetValue and the
 * Define.TrainingDifficulty overload work in one-based values. Each click sends the selected track
 * type and the one-based difficulty to the choose-race manager's bonus stats. The default is
 * applied 0.2 s after Start through Invoke.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScriptRaceWeekChooseDifficultyManager : MonoBehaviour
{

    private float timer;
    /// <summary>
    /// Zero-based, so one less than the one-based default option.
    /// </summary>
    private int currentValue = Define.defaultDifficultyOption - 1;
    [SerializeField]
    private int defaultValue;
    private GameObject centeredObject;
    const float dragBarMaxOffset = 240.0f;
    List<int> disabledValues = new List<int>();

    [SerializeField]
    TrainingChooseRaceManager chooseRaceManager;

    [SerializeField]
    GUIButton[] listButton;
    private void Awake()
    {
        listButton[0].onClick = OnClickEasy;
        listButton[1].onClick = OnClickNormal;
        listButton[2].onClick = OnClickHard;
    }
    private void Start()
    {
        Invoke("LateStart", 0.2f);
    }
    private void Update()
    {
    }
    void LateStart()
    {
        ResetDefault();
    }

    /// <summary>
    /// First selects the mirrored option 2 - value: disabling hard (2) selects easy (0), while
    /// disabling normal (1) selects normal itself before it is disabled.
    /// </summary>
    public void DisableValue(int value)
    {
        SetValue(2 - value);
        disabledValues.Add(value);
        listButton[value].GetComponent<UIButton>().disabledColor = Color.grey;
        listButton[value].GetComponent<UIButton>().disabledSprite = "btn_baseWhiteS_ON";
        listButton[value].SetEnable(false);
    }

    public void ResetValue(int value)
    {
        // Returns early when nothing is disabled, leaving the button styling untouched.
        if (disabledValues.Count == 0) return;
        disabledValues.Remove(value);
        listButton[value].GetComponent<UIButton>().defaultColor = Color.white;
        listButton[value].GetComponent<UIButton>().disabledColor = Color.white;
        listButton[value].GetComponent<UIButton>().disabledSprite = "btn_baseBlueS2_ON";
        listButton[value].GetComponent<UIButton>().normalSprite = "btn_baseWhiteS_OFF";
        listButton[value].SetEnable(true);
    }

    public void ResetDefault()
    {
        disabledValues.Clear();
        SetValue(defaultValue);
    }

    /// <summary>
    /// Clamps the index into the button range; with three buttons, -1 becomes 0 and 5 becomes 2. It
    /// then re-enables every button not in disabledValues and disables the chosen one to mark it.
    /// </summary>
    public void SetValue(int index)
    {
        if (index <= 0) index = 0;
        if (index >= listButton.Length) index = listButton.Length - 1;
        for (int i = 0; i < listButton.Length; i++)
        {
            if (!disabledValues.Contains(i))
            {
                listButton[i].SetEnable(true);
            }
        }
        listButton[index].SetEnable(false);
        currentValue = index;
    }
    public void SetValue(Define.TrainingDifficulty value)
    {
        // Converts the one-based enum to an index; for example, enum value 3 selects index 2.
        SetValue((int)value - 1);
    }
    /// <summary>
    /// Clamps the stored index to 0 to 2 and returns it as 1 to 3.
    /// </summary>
    public int GetValue()
    {
        if (currentValue > 2)
        {
            currentValue = 2;
        }
        if (currentValue < 0)
        {
            currentValue = 0;
        }
        return currentValue+1;
    }

    public void OnClickEasy()
    {
        SetValue(0);
        chooseRaceManager.UpdateBonusStats(chooseRaceManager.GetSelectedTrackType(),GetValue());
    }
    public void OnClickNormal()
    {
        SetValue(1);
        chooseRaceManager.UpdateBonusStats(chooseRaceManager.GetSelectedTrackType(), GetValue());
    }
    public void OnClickHard()
    {
        SetValue(2);
        chooseRaceManager.UpdateBonusStats(chooseRaceManager.GetSelectedTrackType(), GetValue());
    }

}
