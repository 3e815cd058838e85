/*
 * Holds the stable's action buttons behind a singleton set in Awake. It shows or hides the horse
 * info panel for a chosen horse, then has StableManager refresh which buttons are available.
 */
using UnityEngine;



public class StableGUIManager : MonoBehaviour
{
	public GUIButton trainingButton;
	public GUIButton raceButton;
	public GUIButton raceHorseButton;
	public GUIButton breedHorseButton;
    public GUIButton stallionHorseButton;
    public Transform grazeLabel;
	
	public static StableGUIManager Instance;
	
	public void DisplayHorseInfo(HorseEntity horse)
	{
		if(horse != null)
		{
			HorseInfoPanel.Instance.gameObject.SetActive(true);
			HorseInfoPanel.Instance.SetHorseInfo(horse);
		}
		else
		{
			HorseInfoPanel.Instance.gameObject.SetActive(false);
		}		
		
		// This also runs for null, so the buttons update after deselection.
		StableManager.Instance.SetButtonAvalability();
	}	

    public void SetTrainingActive(bool active)
    {
        trainingButton.SetEnable(active);
    }

	void Awake()
	{
		Instance = this;
	}
    void Start()
    {
        // Training starts out enabled.
        SetTrainingActive(true);
    }
}
