/*
 * Extends the history layout with a retire branch. Jumping to the label RETIRE sends a retire
 * request for the selected horse. Its response is confirmed by a second request, after which a
 * scene loads according to the horse's flow. Other labels jump to the matching label entry.
 */
using Meta.APP.Constants;
using UnityEngine;

public class NaviPattern5 : NaviPattern1
{

    /// <summary>
    /// Gotos the label.
    /// </summary>
    /// <param name="labelName">Label name.</param>
    public override void GotoLabel(string labelName)
    {
        Debug.Log(labelName);
        // Matched regardless of case, so retire and Retire take this branch too.
        if (labelName.ToUpper() == "RETIRE")
        {
            string student = "breeding";
            ModuleHandler.API.Horse.SetHorseRetire(DataManager.selectedHorse.horse_id, student, new DelegateHttpCallback(RetireCallback));
        }
        else
        {
            // FindIndex gives -1 when no label entry matches, and that value goes straight to
            // GotoStep.
            int toIndex = naviEntities.FindIndex(obj => obj.caseName == "label" && obj.parameter == labelName);
            GotoStep(toIndex);
        }
    }

    void RetireCallback(string error, string message, DataRow data)
    {
        // Only the success path continues; other responses are ignored.
        if (data != null && string.IsNullOrEmpty(error))
        {
            HorseEntity horse = (HorseEntity)data;
            DataManager.selectedHorse = horse;
            ConfirmAction(horse.confirm_key);
        }
    }

	public void ConfirmAction(string confirm_key)
	{
		if(confirm_key != null)
			ModuleHandler.API.Horse.ConfirmAction(confirm_key, new DelegateHttpCallback(ConfirmActionInfo));
	}

	void ConfirmActionInfo( string errorCode, string errorMessage, DataRow data )
	{
		if(string.IsNullOrEmpty(errorCode))
		{
			Debug.Log("Confirm successful!");

			// Flows other than these four load no scene.
			switch(DataManager.selectedHorse.flow)
			{
			case DataManager.flowOfAction.Demise:
			case DataManager.flowOfAction.RetireTop:
			case DataManager.flowOfAction.RetireBottom:
				GameManager.LoadScene(Scene.RetireCeremony);
				break;
			case DataManager.flowOfAction.Breeding:
				GameManager.LoadScene(Scene.Farm);
				break;
			}
        }else
        {
            Debug.Log("Error : " + errorCode);
        }
	}
}
