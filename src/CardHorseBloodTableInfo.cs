/*
 * A cell of a bloodline table. It shows a rarity icon for its entry, and a press opens a simple
 * card view whose kind depends on the card type and on which ids are set.
 */
using UnityEngine;

public class CardHorseBloodTableInfo : GUIButton
{
	[SerializeField]
	private UISprite rarityIcon;	

	private int userId;
	private CardHorseBloodInfo cardata;

	void Start ()
	{
	
	}
	
	void Update ()
	{
	
	}

	public void SetCardInfo(CardHorseBloodInfo cardbloodData, int horseId)
	{
		cardata = cardbloodData;
		rarityIcon.spriteName = cardata.RankSprite;
		// The icon shows only for a positive rarity on an entry that has a card id or a horse id.
		rarityIcon.gameObject.SetActive(cardata.rarity > 0 && (cardata.card_id > 0 || cardata.horse_id > 0));
		GetComponent<ButtonNameCustom>().SetNameWithIDItemList(gameObject.name + "_" + horseId);
	}

	public override void OnButtonPress ()
	{
		if (HorseInformationDetailManager.Instance != null)
		{
			// When another user's horse detail is open, that user's id is passed; otherwise the
			// last stored value is used, which starts at 0.
			userId = HorseInformationDetailManager.Instance.userIdOther;
		}

		// Retired breeding cards open by user card id. Other cards need a card id, and open only
		// for the gacha breeding type or type 0.
		if (cardata.user_card_id > 0 && cardata.CardType == Define.CARD_TYPE.BREED_ONLY_RETIRE)
		{
			CardSimpleViewGacha.Instance.ViewHorseReitre(cardata.user_card_id , userId);
		}
		else if (cardata.card_id > 0)
		{
			if (cardata.CardType == Define.CARD_TYPE.BREED_ONLY_GACHA || cardata.CardType == (Define.CARD_TYPE)0)
			{
				CardSimpleViewGacha.Instance.ViewCardSimpleFromBloodTable(cardata.card_id, cardata.user_card_id, userId);
			}
		}
	}

	public UISprite GetRarityIcon
	{ 
		get
		{
			return rarityIcon;
		}
	}
}
