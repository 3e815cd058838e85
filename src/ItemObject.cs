/*
 * Implements one cell of the feeding carousel as a button. It shows an item's icon, name image,
 * name and remaining count, and switches between an open frame and a locked frame when selected. A
 * press reaches the feeding manager only while isCanClick is set, and
 * FeedingItemManager.OnDragging sets it only on the centred cell.
 */
using FENVELIX;
using UnityEngine;

public class ItemObject : GUIButton
{
	[SerializeField]
	private UITexture texture;

	[SerializeField]
	private UILabel label;

	[SerializeField]
	private UILabel itemName;

	[SerializeField]
	private Texture[] listItemIcon;

	public 	bool isCanClick = false;	

	[SerializeField]
	private GameObject frameOpenObj;
	[SerializeField]
	private GameObject frameLockObj;

	[SerializeField]
	private UITexture feedingIcon;

	private Vector3 middleChooseItemScale = new Vector3(1.3f,1.3f,1.3f);
	[SerializeField]
	private GameObject recommendIcon;

	[SerializeField]
	private GameObject numberBackgroundObj;
	[SerializeField]
	private UISprite bgItem;
	[SerializeField]
	private UITexture NameIcon;

	/// <summary>
	/// The count badge text, which the manager changes before and after a feed to preview or
	/// restore the quantity.
	/// </summary>
	public string ItemCount
	{
		get
		{
			return label.text;
		}

		set
		{
			label.text = value;
		}
	}

	/// <summary>
	/// Gives the button an id-based name and sets the badge. The badge is hidden for unlimited
	/// items and for a zero quantity. Both images load asynchronously, and each callback assigns
	/// whatever texture it receives.
	/// </summary>
	public void DisplayInfo (ItemEntity item)
	{
		ButtonNameCustom nameCustom = NGUITools.AddMissingComponent<ButtonNameCustom>(this.gameObject);
		nameCustom.SetNameWithIDItemList (TextDefine.EventItemNaming.feedingItem+item.id);
		itemName.text = item.name;

		if(item.IsUnlimited())
		{
			SetNumberBackgroundActive(false);
		}else if(item.quantity != 0)
		{
			SetNumberBackgroundActive(true);
			label.text = item.quantity + (string.Empty);

		}else{
			SetNumberBackgroundActive(false);
		}

		ModuleHandler.CacheImage.Load(null,
		                              item.img_url,
		                              (Texture2D t, bool s, string m) =>
		{
			texture.mainTexture = t;
			texture.MakePixelPerfect();
		});

		ModuleHandler.CacheImage.Load(null,
		                              item.text_img_url,
		                              (Texture2D t, bool s, string m) =>
		{
			NameIcon.mainTexture = t;
			NameIcon.MakePixelPerfect();
		});
	}

	public override void OnButtonPress ()
	{
		if(isCanClick)
		{
			FeedingItemManager.Instance.ReceiveItemFeeding();
		}
	}

	public void SetItemLock()
	{
		frameOpenObj.SetActive(false);
		frameLockObj.SetActive(true);
		feedingIcon.transform.localScale = Vector3.one;
	}

	/// <summary>
	/// The selected cell shows the open frame and a 1.3 times larger feeding icon; SetItemLock
	/// restores scale 1.
	/// </summary>
	public void SetItemOpen()
	{
		frameOpenObj.SetActive(true);
		frameLockObj.SetActive(false);

		feedingIcon.transform.localScale = middleChooseItemScale;
	}

	public void SetItemRecommend(bool isRecommend)
	{
		if(isRecommend)
		{
			recommendIcon.SetActive(true);
		}else
		{
			recommendIcon.SetActive(false);
		}
	}

	public void SetNumberBackgroundActive(bool isActive)
	{
		numberBackgroundObj.SetActive(isActive);
	}

	public UISprite GetBgItem
	{
		get
		{
			return bgItem;
		}
	}
}
