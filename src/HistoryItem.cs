/*
 * Fills one present-history row from a PresentEntity. SetData first calls Reset to blank every
 * label, the image, the rank sprite and all stars. It then switches on the entity's type: every
 * handled type fills the date, explanation, name and created labels, ITEM and CARD also load an
 * image through ModuleHandler.CacheImage, and CARD adds the sex word, the rank sprite and the star
 * count.
 */
using UnityEngine;
using System;

public class HistoryItem : MonoBehaviour
{
	[SerializeField]
	UILabel lblName;
	[SerializeField]
	UILabel lblExplan;
	[SerializeField]
	UILabel lblCreate;
	[SerializeField]
	UILabel lblDate;
	[SerializeField]
	UITexture imageItem;
	[SerializeField]
	UISprite  rankSprite;
	[SerializeField]
	UISprite[] listStar;
	
	static GameObject go;
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	/// <summary>
	/// The branch comes from pEntity.type cast to Define.PresentType; a value outside the five
	/// cases leaves the row exactly as Reset left it, all blank.
	/// </summary>
	public void SetData (PresentEntity pEntity, int type)
	{
		Reset ();
		switch ((Define.PresentType)pEntity.type) {
		case Define.PresentType.GOLD:
				lblDate.text = pEntity.updated + TextDefine.TEXT_DATE_UPDATE;
				lblExplan.text = pEntity.indicate;
				// GOLD entries take no name from an entity, so the name label shows the logged-in
				// user's point unit.
				lblName.text = DataManager.loginUserInfo.userStatus.point_unit;	   
				lblCreate.text = pEntity.created;
				  
			break;
		case Define.PresentType.OTHER:
				lblDate.text = pEntity.updated + TextDefine.TEXT_DATE_UPDATE;
				lblExplan.text = pEntity.indicate;
				lblName.text = pEntity.itemEntity.name;	   
				lblCreate.text = pEntity.created;
				   
			break;
		case Define.PresentType.ITEM:
				lblDate.text = pEntity.updated + TextDefine.TEXT_DATE_UPDATE;
				lblExplan.text = pEntity.indicate;
				lblName.text = pEntity.itemEntity.name;	
				lblCreate.text = pEntity.created;
				ModuleHandler.CacheImage.Load (imageItem, pEntity.itemEntity.img_url);
				break;
		case Define.PresentType.CARD:
				lblDate.text = pEntity.updated + TextDefine.TEXT_DATE_UPDATE;
				lblExplan.text = pEntity.indicate;
				lblName.text = pEntity.cardEntity.name;
				lblCreate.text = pEntity.created;
				ModuleHandler.CacheImage.Load (imageItem, pEntity.cardEntity.img_url);
				string sex = string.Empty;
				if (pEntity.cardEntity.sex == 1) {
					sex = TextDefine.HorseSex.FEMALE;
				} else {
					sex = TextDefine.HorseSex.MALE;
				}
			
				// Replaces the name set a few lines above with the name, a space and the sex word;
				// sex 1 gives the female text and any other value gives the male text.
				lblName.text = pEntity.cardEntity.name + " " + sex;
				rankSprite.gameObject.SetActive (true);
				rankSprite.spriteName = pEntity.cardEntity.RankSprite;
				// Every star is set explicitly; with 5 stars and RankupStarNumber 2, stars 0 and 1
				// show and stars 2 to 4 hide.
				for (int i = 0; i < listStar.Length; i++) {
					if (i < pEntity.cardEntity.RankupStarNumber) {
						listStar [i].gameObject.SetActive (true);		
					} else {
						listStar [i].gameObject.SetActive (false);		
					}
				}
				Utils.MakePixelPerfect (rankSprite, 70);
			break;

		case Define.PresentType.PRODUCT:
				lblDate.text = pEntity.updated + TextDefine.TEXT_DATE_UPDATE;
				lblExplan.text = pEntity.indicate;
				lblName.text = pEntity.productEntity.name;
				lblCreate.text = pEntity.created;
			break;
		}
	}
	
	/// <summary>
	/// Because everything is cleared first, fields from an earlier SetData call on this row, such
	/// as a card's stars, never carry over to a later non-card entry.
	/// </summary>
	void Reset ()
	{
		lblCreate.text = string.Empty;
		lblExplan.text = string.Empty;
		lblName.text = string.Empty;
		lblDate.text = string.Empty;
		rankSprite.spriteName = string.Empty;
		rankSprite.gameObject.SetActive (false);
		imageItem.mainTexture = null;
		Array.ForEach (listStar, p => {
			p.gameObject.SetActive (false);		
		});
	}
	
	void GetPresentInfo (string errorCode, string errorMessage, DataRow data)
	{
		if (string.IsNullOrEmpty (errorCode)) {
			Debug.Log ("Successful");
		} else {
			Debug.Log ("Error : " + errorCode);
		}
	}
}
