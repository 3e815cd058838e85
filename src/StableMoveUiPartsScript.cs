/*
 * Restarts every assigned position tween at the same time, in either the forward or the reverse
 * direction.
 */
using UnityEngine;

public class StableMoveUiPartsScript : MonoBehaviour {
	[SerializeField] private TweenPosition[] moveUiPartsObjArr;
	private int moveObjLength;

	public void PlayMenuObjTween()
	{
		for(int moveObj=0; moveObj<=moveUiPartsObjArr.Length - 1; moveObj++)
		{
			moveUiPartsObjArr[moveObj].PlayForward();
			// Resetting after the direction is set rewinds each tween to the start of that
			// direction, and enabling it resumes playback from there.
			moveUiPartsObjArr[moveObj].ResetToBeginning();
			moveUiPartsObjArr[moveObj].enabled = true;
		}
	}

	public void ReverseMenuObjTween()
	{
		for(int moveObj=0; moveObj<=moveUiPartsObjArr.Length - 1; moveObj++)
		{
			moveUiPartsObjArr[moveObj].PlayReverse();
			moveUiPartsObjArr[moveObj].ResetToBeginning();
			moveUiPartsObjArr[moveObj].enabled = true;
		}
	}
}
