/*
 * Lists the compose recipes for the selected farm object, reusing pooled recipe rows instead of
 * recreating them. Display passes HomeManager.itemComposeRecipeList to LoadPreData, which runs a
 * coroutine on HomeManager. That coroutine fills one pooled ItemComposeRecipe per entry, one per
 * frame, and hides the rows left over. A FinishTweenAlpha callback on the fade-in repositions the
 * grid and resets the scroll view when the fade ends.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class ItemComposeListPopup : PopupBase
{
	[SerializeField] GUIButton					btnBack;
	[SerializeField] GameObject					itemComposeRecipePrefab;
	[SerializeField] UIGrid						gridParent;
	[SerializeField] UIScrollView				scrollViewParent;
	/// <summary>
	/// Pool of the recipe rows created so far. It grows on demand and never shrinks, and rows
	/// beyond the current list are deactivated.
	/// </summary>
	List<GameObject>							itemRecipeObjList = new List<GameObject>();
	
	private void OnEnable()
	{
		btnBack.onClick = OnClickBack;
	}
	
	public override float Display ()
	{
		ScriptCameraPopup.Instance.AddToCamera(this.gameObject);
		if (HomeManager.Instance.selectedObject != null)
		{
			base.Display ();
			LoadPreData(HomeManager.Instance.itemComposeRecipeList);
		}
		
		twAlpha.from = 0f;
		twAlpha.to = 1f;
		twAlpha.duration = this.delayTime;
		twAlpha.onFinished.Clear();
		twAlpha.ResetToBeginning();
		// This check is always true right after Clear, so each Display registers the reposition
		// callback again.
		if (twAlpha.onFinished.Count == 0)
			twAlpha.onFinished.Add (new EventDelegate (FinishTweenAlpha));
		twAlpha.Play();
		return delayTime;
	}
	
	public override float Hide ()
	{
		twAlpha.from = 1f;
		twAlpha.to = 0f;
		twAlpha.duration = this.delayTime;
		twAlpha.onFinished.Add(new EventDelegate(delegate() {
			ScriptCameraPopup.Instance.BlurOff();
			base.Hide ();
        }));
		twAlpha.ResetToBeginning();
		twAlpha.Play();
		return delayTime;
	}
	
	public void FinishTweenAlpha()
	{
		gridParent.Reposition();
		scrollViewParent.ResetPosition();
	}
	
	public void LoadPreData(List<ItemComposeRecipeEntity> _itemComposeRecipeList)
	{
		// Runs on HomeManager, so the coroutine is not stopped by this popup being deactivated.
		HomeManager.Instance.StartCoroutine(IE_LoadPreData(_itemComposeRecipeList));
	}
	
	private IEnumerator IE_LoadPreData(List<ItemComposeRecipeEntity> _itemComposeRecipeList)
	{
		if (_itemComposeRecipeList != null)
		{
			// displaying
			int itemRecipeCount = 0;
			foreach (ItemComposeRecipeEntity singleEntry in _itemComposeRecipeList)
			{
				GameObject itemComposeRecipeObj = null;
				// An index past the pool size instantiates and pools a new row, and any other
				// index reuses the pooled row. For example, a pool of 3 and 5 recipes reuses rows
				// 0 to 2 and creates rows 3 and 4.
				if (itemRecipeCount >= itemRecipeObjList.Count)
				{
					itemComposeRecipeObj = (GameObject)GameObject.Instantiate(itemComposeRecipePrefab);
					itemComposeRecipeObj.transform.SetParent(gridParent.transform);
					itemComposeRecipeObj.transform.localScale = Vector3.one;
					itemComposeRecipeObj.transform.localPosition = Vector3.zero;
					itemRecipeObjList.Add(itemComposeRecipeObj);
				}
				else
				{
					itemComposeRecipeObj = itemRecipeObjList[itemRecipeCount];
				}
				ItemComposeRecipe _recipe = itemComposeRecipeObj.GetComponent<ItemComposeRecipe>();
				if (_recipe != null)
				{
					_recipe.SetData(singleEntry);
				}
				itemComposeRecipeObj.SetActive(true);
				itemRecipeCount++;
				// One row is handled per frame. FinishTweenAlpha may run before every row exists,
				// so the Reposition after the loop lays out the complete set.
				yield return new WaitForEndOfFrame();
			}
			// Hides rows left from a longer earlier list. For example, a pool of 5 and 2 recipes
			// hides rows 2 to 4.
			for (int i = itemRecipeCount; i < itemRecipeObjList.Count; i++)
			{
				itemRecipeObjList[i].SetActive(false);
			}
			// reposition
			gridParent.Reposition();
		}
	}
}
