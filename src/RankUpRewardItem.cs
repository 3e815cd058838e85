/*
 * Fills one reward row with a bonus item's name and count, and loads its icon by URL into the
 * texture.
 */
using UnityEngine;

public class RankUpRewardItem : MonoBehaviour 
{
	[SerializeField] UITexture itemIcon;
	[SerializeField] UILabel itemName;
	[SerializeField] UILabel itemValue;

	public void Initialize (RankUpBonusItem item)
	{
		itemName.text = item.name;
		itemValue.text = item.prize_count.ToString ();
		
		ModuleHandler.CacheImage.Load (itemIcon, item.img_url, itemIcon.height, true);
	}
}
