/*
 * Builds one row of the agreement list from a prefab. CreateItem instantiates it under the parent
 * at local origin with unit scale, then SetData fills the header and body text. The first row
 * loses its title background and re-anchors the drag widget to the content. The last row hides its
 * content background.
 */
using System;
using UnityEngine;

public class ItemAgreement : MonoBehaviour
{
	[SerializeField]
	private UILabel lblTitle;
	
	[SerializeField]
	private UISprite bgContent;
		
	[SerializeField]
	private UILabel lblContent;
	
	[SerializeField]
	private UISprite bgTitle;
	
	[SerializeField]
	private UIWidget dragWiget;
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	public static void CreateItem(Transform parent,ItemTextAgreement aObj,int index)
	{
        GameObject itemBox = (GameObject)GameObject.Instantiate(ResourcesManager.Load("Prefabs/Agreement/ItemAgreement"));
        itemBox.name = "item";
        itemBox.transform.parent = parent.transform;
        itemBox.transform.localPosition = Vector3.zero;
        itemBox.transform.localScale = Vector3.one;
        ItemAgreement _item = itemBox.GetComponent<ItemAgreement> ();
        _item.SetData(aObj,index);
	}
	
	void SetData(ItemTextAgreement aObj,int index)
	{
		// Index 0 or below has no title: the title background is destroyed and the drag widget
		// anchored to the content instead.
		bgTitle.gameObject.SetActive(index > 0 );
		if(index <= 0)
		{
			Destroy(bgTitle.gameObject);
			dragWiget.SetAnchor(bgContent.gameObject, -1, 0, -1, 0);
		}
		lblContent.text= aObj.text;
		lblTitle.text = aObj.headerText;
        // Compares against the shared agreement item count; for example, with 3 items, index 2 is
        // last and its content background is hidden.
        if (index + 1 == DataManager.agreement.item.Count)
        {
            bgContent.gameObject.SetActive(false);
        }
        else
        {
            bgContent.gameObject.SetActive(true);
        }
			
	}
}
