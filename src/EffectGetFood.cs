using UnityEngine;

public class EffectGetFood : MonoBehaviour
{
	private const float FOOD_TEXTURE_HEIGHT = 42f;
	[SerializeField]
	private UITexture[] foodTextures;

	/// <summary>
	/// Sets the data.
	/// </summary>
	/// <param name="item_id">Item id.</param>
	public void UpdateFoodTextures(string item_id)
	{		
		for(int i = 0; i < foodTextures.Length; i++) 
		{
			// item_id must be a numeric string; it is zero-padded to four digits, e.g. "7" loads
			// icon_food_0007.
			foodTextures[i].mainTexture = ResourcesManager.Load<Texture>(string.Format("Textures/Farm/Item/icon_food_{0:0000}", int.Parse(item_id)));
			Utils.AutoScaleHeight(foodTextures[i], FOOD_TEXTURE_HEIGHT);
		}
	}
	
	/// <summary>
	/// Downloads the food texture.
	/// </summary>
	/// <param name="img_url">Image URL.</param>
	public void DownloadFoodTexture(string img_url)
	{
		// Every texture gets the same image and is rescaled to the fixed height.
		for(int i = 0; i < foodTextures.Length; i++) 
		{
			ModuleHandler.CacheImage.Load(foodTextures[i], img_url);
			Utils.AutoScaleHeight(foodTextures[i], FOOD_TEXTURE_HEIGHT);
		}
	}
}
