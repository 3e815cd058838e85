using UnityEngine;

public class UnderConstructionManager : MonoBehaviour {

	[SerializeField]
	private GameObject smokeEffectObj;

	[SerializeField]
	private GameObject smokeSpritObj;

	[SerializeField]
	private GameObject starEffectObj;

	[SerializeField]
	private GameObject starSpriteObj;

	/// <summary>
	/// Fastest turns off stars and smoke, Fast keeps only stars, and any other quality shows both.
	/// Objects that are not assigned are skipped.
	/// </summary>
	void OnEnable()
	{
		switch (SaveGameSetting.CurrentQuality)
		{
			case SaveGameSetting.QualityType.Fastest:
				SetStarEffect(false);
				SetSmokeEffect(false);
				break;
			case SaveGameSetting.QualityType.Fast:
				SetStarEffect(true);
				SetSmokeEffect(false);
				break;
			default:
				SetStarEffect(true);
				SetSmokeEffect(true);
				break;
		}
	}

	/// <summary>
	/// A value of true activates the objects, despite the parameter's name.
	/// </summary>
	private void SetStarEffect(bool isHide)
	{
		if(starEffectObj != null)
			starEffectObj.SetActive(isHide);

		if(starSpriteObj != null)
			starSpriteObj.SetActive(isHide);
	}

	private void SetSmokeEffect(bool isHide)
	{
		if(smokeEffectObj != null)
			smokeEffectObj.SetActive(isHide);

		if(smokeSpritObj != null)
			smokeSpritObj.SetActive(isHide);
	}

}
