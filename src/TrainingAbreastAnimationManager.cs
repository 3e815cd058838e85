/*
 * Passes an animation number to the parent Animator's "AbreastAnimNum" integer. The inspector
 * field, limited to 0–7, serves the parameterless call, and the overload enables the Animator
 * first.
 */
using UnityEngine;

public class TrainingAbreastAnimationManager : MonoBehaviour 
{
    [SerializeField]
    [Range(0,7)]
    public int AbreastNum = 0;
    public Animator ParentAnimator;
    public UILabel resultText;

    public void SetTrainingAbreastAnimation()
    {
        ParentAnimator.SetInteger("AbreastAnimNum", AbreastNum);
    }

    public void SetTrainingAbreastAnimation(int number)
    {
        ParentAnimator.enabled = true;
        ParentAnimator.SetInteger("AbreastAnimNum", number);
    }

	// Use this for initialization
	void Start () 
    {
	
	}
}
