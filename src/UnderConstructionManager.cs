/*
 * Shows or hides a construction site's star and smoke effects according to the saved graphics
 * quality, each time the object is enabled.
 */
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
	/// Fastest hides both effects, Fast keeps only the stars, and any other level shows both;
	/// unassigned objects are skipped.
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

	private void SetStarEffect(bool isShow)
	{
		if(starEffectObj != null)
			starEffectObj.SetActive(isShow);

		if(starSpriteObj != null)
			starSpriteObj.SetActive(isShow);
	}

	private void SetSmokeEffect(bool isShow)
	{
		if(smokeEffectObj != null)
			smokeEffectObj.SetActive(isShow);

		if(smokeSpritObj != null)
			smokeSpritObj.SetActive(isShow);
	}

}
