/*
 * Fills one numbered row of a sell list with the horse's rank, sex and name. numberInList is
 * zero-based, so 0 displays as 1. The rank sprite is hidden for foals.
 */
using UnityEngine;

public class HorseInListToSell : MonoBehaviour {
	[SerializeField] private UILabel lblHorseNumber;
	[SerializeField] private UISprite horseRankSprite;
	[SerializeField] private UILabel lblHorseSex;
	[SerializeField] private UILabel lblHorseName;

	private HorseEntity horseData;

	public void DisplayInfo(HorseEntity data, int numberInList) {
		horseData = data;
		lblHorseNumber.text = (numberInList + 1) + string.Empty;
		horseRankSprite.spriteName = horseData.RankSprite;
		horseRankSprite.MakePixelPerfect();
		lblHorseSex.text = horseData.PrintHorseSex;
		lblHorseName.text = horseData.name;
		horseRankSprite.gameObject.SetActive(data.Type != Define.HORSE_TYPE.FOAL);
	}
}
