/*
 * Shows a horse's seven stat ranks as sprites named after each stat's rankLevel, sized to their
 * sprite, plus rank-up stars and a rarity sprite. Awake stores the newest instance in the static
 * Intance, so a later instance replaces an earlier one.
 */
using UnityEngine;

public class HorseUpgrade : MonoBehaviour {
	[SerializeField] private UISprite speedSprite;
	[SerializeField] private UISprite staminaSprite;
	[SerializeField] private UISprite gutsSprite;
	[SerializeField] private UISprite powerSprite;
	[SerializeField] private UISprite gateSprite;
	[SerializeField] private UISprite temperSprite;
	[SerializeField] private UISprite physicalSprite;
	[SerializeField] private UISprite[] rankStar;
	[SerializeField] private UISprite raritySprite;
	[SerializeField] private UISprite[] SpriteUp;

	public static HorseUpgrade Intance;

	private void Awake() {
		Intance = this;
	}

	private void Start() {
	}

	public void ShowDataHorse(HorseEntity horseData) {
		speedSprite.spriteName = horseData.speed.rankLevel.ToString();
		staminaSprite.spriteName = horseData.stamina.rankLevel.ToString();
		gutsSprite.spriteName = horseData.guts.rankLevel.ToString();
		powerSprite.spriteName = horseData.power.rankLevel.ToString();
		gateSprite.spriteName = horseData.gate.rankLevel.ToString();
		temperSprite.spriteName = horseData.temper.rankLevel.ToString();
		physicalSprite.spriteName = horseData.physical.rankLevel.ToString();

		// Resizes each widget to its newly assigned sprite's native size.
		speedSprite.MakePixelPerfect();
		staminaSprite.MakePixelPerfect();
		gutsSprite.MakePixelPerfect();
		powerSprite.MakePixelPerfect();
		gateSprite.MakePixelPerfect();
		temperSprite.MakePixelPerfect();
		physicalSprite.MakePixelPerfect();
		// Activates the first rankupStarNumber star objects and hides the remaining ones.
		for (int i = 0; i < rankStar.Length; i++) {
			if (i < horseData.rankupStarNumber) {
				rankStar[i].gameObject.SetActive(true);
			}
			else {
				rankStar[i].gameObject.SetActive(false);
			}
		}
		
		raritySprite.spriteName = horseData.RankSprite;
		raritySprite.MakePixelPerfect();
	}

}
