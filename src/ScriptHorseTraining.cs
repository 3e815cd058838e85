/*
 * Overrides the back-cotton update of HorseJockey to apply its training variant with the selected
 * horse's age data, and does nothing while no horse is selected.
 */
using UnityEngine;

public class ScriptHorseTraining : HorseJockey 
{
    public Texture DebugTexture;

	public override void OnStart()
	{
        base.OnStart();
	}

    public override void UpdateBackCotton()
    {
        if (DataManager.selectedHorse != null)
        {
            ApplyUpdateBackCottonInTrainning(DataManager.selectedHorse.ageEntities);
        }
    }

}
