using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The combo bonus panel of the training run: the partners' pictures, the ones in the combo
/// lit, the combo's title and the bonus total.
/// </summary>
public class TrainingComboAnimationManager : MonoBehaviour
{
    public UILabel labelComboTitle;

    [SerializeField]
    private UITexture[] horseImages;
    [SerializeField]
    private GameObject[] comboMarks;
    [SerializeField]
    private UILabel labelEffectTotal;

    public void SetHorseImage(int index, string url)
    {
        ModuleHandler.CacheImage.Load(horseImages[index], url, 0f, true);
    }

    public void SetPartnerNumber(int number)
    {
        for (int i = 0; i < horseImages.Length; i++)
        {
            horseImages[i].gameObject.SetActive(i < number);
        }
    }

    public void SetComboData(List<int> comboIndex, string comboName)
    {
        labelComboTitle.text = comboName;
        for (int i = 0; i < comboMarks.Length; i++)
        {
            comboMarks[i].SetActive(comboIndex.Contains(i));
        }
    }

    public void SetEffectTotal(long total)
    {
        labelEffectTotal.text = total.ToString();
    }

    public void StopComboAnimation()
    {
        gameObject.SetActive(false);
    }
}
