using UnityEngine;


/// <summary>
/// 装備の個々のボタンで使う<br />
/// Use this in each object of equipment
/// </summary>
public class ItemForHorseObjectManager : GUIButton
{
	[SerializeField] private UILabel 	lblItemName;
	[SerializeField] private UITexture 	itemIcon;
	[SerializeField] private UILabel 	lblItemDescription;
	[SerializeField] private UILabel 	lblItemCount;
	[SerializeField] private GameObject inactiveBackground;
	[SerializeField] private GameObject emptyItemBackground;
	[SerializeField] private UILabel 	lblContentNotifi;

 	// 自分のデータ(key名で他のデータを探す)
   private ItemForHorseEntity itemData;

	void Start ()
	{

		
	}
	

	void Update ()
	{
	}


	/// <summary>
	/// いわれなしにOnButtonPressで上書きすると、クリック時に使えなくなりました<br />
	/// It will couse a problem when you use this if you over writed this without any reason
	/// </summary>
	/// <returns>Void</returns>
	public override void OnButtonPress()
	{
		// Base handling runs first; the item is passed on only when data is set and active.
		base.OnButtonPress();
		
		if(itemData != null && itemData.active) ListItemForHorseManager.Instance.ReceiveItemOnChoose(itemData);
		
	}

	
	/// <summary>
	/// このオブジェクトの表示は SetValue から行います<br />
	/// Display this object from SetValue
	/// </summary>
	/// <returns>Void</returns>
	public void SetValue( ItemForHorseEntity pItemData )
	{
		// pItemData must not be null, since its fields are read right after.
		itemData = pItemData;
		
		if (emptyItemBackground != null) emptyItemBackground.SetActive(false);
		if (inactiveBackground != null) inactiveBackground.SetActive(!itemData.active);
		
		lblItemName.text = itemData.item_name;
		lblItemDescription.text = itemData.item_explanation;
		lblItemCount.text = itemData.user_item_count.ToString();
		if (!string.IsNullOrEmpty(itemData.img_url))
		{
			// Clears the old icon so a reused entry does not show the previous item while loading.
			itemIcon.mainTexture = null;
			ModuleHandler.CacheImage.Load(itemIcon, itemData.img_url, 130f, true);
		}
	}
	
	/// <summary>
	/// Shows the no-item state; inactiveBackground is required here, unlike in SetValue. itemData
	/// is cleared, so pressing the empty slot passes no item on.
	/// </summary>
	public void SetEmptyItem()
	{
		itemData = null;
		if (emptyItemBackground != null) emptyItemBackground.SetActive(true);
		inactiveBackground.SetActive(true);
		
		if (lblContentNotifi != null) lblContentNotifi.text = TextDefine.MESSAGE_NOTIFI_NO_ITEM;
	}
}
