using UnityEngine;

/// <summary>
/// The "good at this training" bonus panel; it shows how many partners are good at the training.
/// </summary>
public class TrainingGoodAtTrainingAnimationManager : MonoBehaviour
{
    [SerializeField]
    private UILabel labelNumberPartner;

    public void SetNumberPartner(int number)
    {
        labelNumberPartner.text = number.ToString();
    }
}
