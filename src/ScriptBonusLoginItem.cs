/*
 * Shows one login-bonus reward: its icon, a "×N" amount label, and a received mark that can be
 * hidden, shown or faded in.
 */
using UnityEngine;

public class ScriptBonusLoginItem : MonoBehaviour{

	[SerializeField]
	UITexture imagePresent;
	
	[SerializeField]
	UISprite receivedSprite;
	
	[SerializeField]
	UISprite imageBase;
	
	[SerializeField]
	UILabel itemNumlabel;

	public void LoadEntity(LoginBonusEntity entity) {
		if (entity.item_id == Define.ITEM_ID_DRCOIN) {
			LoadImage("icon_drcoin_01");
		} else {
			// Drops the last four characters of img_name, so "item_01.png" loads "item_01". Names
			// shorter than four characters make Substring throw.
			LoadImage (entity.img_name.Substring(0, entity.img_name.Length - 4));
		}
		SetItemNum (entity.amount);
	}

	public void LoadImage(string imageName)
	{
		string path = "Textures/Farm/Item/";
		// The resource path is lowercased. Only a loaded texture is resized with MakePixelPerfect,
		// and the fallback texture keeps the widget's current size.
		Texture2D myTexture = ResourcesManager.Load<Texture2D>(path + imageName.ToLower(), true);
		if(myTexture != null)
		{
			imagePresent.mainTexture = myTexture;
			imagePresent.MakePixelPerfect();
		}
		else
		{
			imagePresent.mainTexture = Resources.Load<Texture2D>(Define.MISSING_TEXTURE_URL);
		}
	}

	public void SetItemNum(int itemNum)
	{
		itemNumlabel.text = "×" + itemNum;
	}
	
	/// <summary>
	/// Not yet received: the mark is fully transparent and the icon and base are greyed.
	/// </summary>
	public void SetNew() {
		receivedSprite.color = new Color (1, 1, 1, 0);
		imagePresent.color = Color.gray;
		imageBase.color = Color.gray;
	}
	
	public void SetReceived() {
		receivedSprite.color = new Color (1, 1, 1, 1);
		imagePresent.color = Color.white;
		imageBase.color = Color.white;
	}
	
	public void StartReceived() {
		// Adds a new TweenAlpha on each call. Calling this again stacks further tweens on the same
		// sprite.
		TweenAlpha tweenAlpha = receivedSprite.gameObject.AddComponent<TweenAlpha> ();
		tweenAlpha.from = 0;
		tweenAlpha.to = 1;
		tweenAlpha.duration = 0.8f;
		tweenAlpha.enabled = true;
	}
}
