/*
 * Base class for the farm popups. It provides the show and hide lifecycle, back-button
 * registration, a delayed close on background tap, and helpers that fill an effect grid and a
 * price grid. Subclasses override Display and Hide to add a TweenAlpha fade, and they call these
 * base versions for activation, registration and deactivation. Awake finds or adds the TweenAlpha,
 * and delayTime sets both the fade length and the delay before a background tap can close the
 * popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupBase : MonoBehaviour
{
	[SerializeField] private UIGrid priceGrid;
	[SerializeField] private UIGrid effectGrid;
	
	[Header("Note:Set black background if need")]
	[SerializeField] private GUIButton btnBackground;
	
	protected TweenAlpha twAlpha;
	private Vector2 effectOffset;
	protected float delayTime = 0.08f;	//Default delay time of tween with UIRoot is 0.08f
	
	void Awake()
	{
		// Reuses a TweenAlpha already on the object and adds one only when none exists, so
		// subclasses can always use twAlpha.
		twAlpha = gameObject.GetComponent<TweenAlpha>();
		if (twAlpha == null)
		{
			twAlpha = gameObject.AddComponent<TweenAlpha>();
		}
	}
	
	public virtual bool CanPressButtonBack()
	{
		return true;
	}
	
	public virtual float Display()
	{
		if (CanPressButtonBack())
		{
			// Registered under the runtime type name, so each popup class has one key, and
			// OnClickBack removes that same key.
			ScriptBackButtonManager.AddBackFunction(GetType().Name, OnClickBack);
		}
		// Runs on HomeManager so the coroutine is not tied to this object's active state. It
		// starts before SetActive(true), so the first check sees whatever the active state was
		// before that.
		HomeManager.Instance.StartCoroutine(CloseByBackground());
		
		gameObject.SetActive(true);
		return 0;
	}
	
	/// <summary>
	/// Clears the background handler, then waits two fade lengths plus one frame's deltaTime (0.16
	/// plus deltaTime with the default 0.08). It arms a closing handler only if the popup is still
	/// enabled and active at that point.
	/// </summary>
	private IEnumerator CloseByBackground()
	{
		if (enabled && gameObject.activeInHierarchy && btnBackground != null)
		{
			btnBackground.onClick = null;
		}
		yield return new WaitForSeconds(delayTime*2 + Time.deltaTime);
		if (enabled && gameObject.activeInHierarchy && btnBackground != null)
		{
			btnBackground.onClick = delegate() {
				OnClickBack();
				// The handler removes itself after one use, so a second tap does not call
				// OnClickBack again.
				btnBackground.onClick = null;
			};
			btnBackground.gameObject.SetActive(true);
		}
	}
	
	public virtual float Hide()
	{
		gameObject.SetActive(false);
		if (btnBackground != null)
		{
			btnBackground.gameObject.SetActive(false);
		}
		return 0;
	}
	
	public virtual void DisplayEffect(List<FacilityEffect> listEffects, bool isNeedSort = false, bool isDrawExtraField = false)
	{
		if (effectGrid != null)
		{
			int childCount = effectGrid.transform.childCount;
			// Walks backwards because DestroyImmediate removes a child at once, which shifts the
			// indices of the children after it.
			for (int i = childCount - 1; i >= 0; i--)
			{
				HouseEffectItem item = effectGrid.transform.GetChild(i).GetComponent<HouseEffectItem>();
				if (item != null)
				{
					// Only children that carry HouseEffectItem are destroyed, and other children
					// of the grid stay.
					DestroyImmediate (item.gameObject);
				}
			}
			
			for (int i = 0; i < listEffects.Count; i++)
			{
				FacilityEffect value = listEffects[i];
				
				// Effects marked is_extra are skipped unless isDrawExtraField is true.
				if (value.is_extra && !isDrawExtraField)
					continue;
				
				GameObject prefab = GameObject.Instantiate(ResourcesManager.Load("Prefabs/GUI/HouseEffectItem")) as GameObject;
				prefab.name = "HouseEffectItem";
				prefab.transform.parent = effectGrid.transform;
				prefab.transform.localScale = new Vector3(1, 1, 1);
				
				HouseEffectItem item = prefab.GetComponent<HouseEffectItem>();
				
				if (item != null)
				{
					item.Display(value);
				}
			}
			
			if (isNeedSort)
			{
				SortGridEffect();
			}
		}
	}
	
	public void InsertToGridView(GameObject obj)
	{
		if (effectGrid != null)
		{
			obj.transform.parent = effectGrid.transform;
		}
	}
	
	public void RemoveOutGridView(GameObject obj)
	{
		if (effectGrid != null)
		{
			// Moves the object to the grid's parent, which takes it out of the grid layout without
			// destroying it.
			obj.transform.parent = effectGrid.transform.parent;
		}
	}
	
	public virtual void SortGridEffect()
	{
		if (effectGrid.transform.parent != null && effectGrid.transform.parent.GetComponent<UIPanel>() != null)
		{
			UIPanel panel = effectGrid.transform.parent.GetComponent<UIPanel>();
			
			// Splits the panel's view height among all grid children, then clamps the result to 40
			// to 55. For example, a view 300 high with 5 children gives 60, clamped to 55. With 10
			// children the 30 becomes 40.
			effectGrid.cellHeight = panel.GetViewSize().y / effectGrid.transform.childCount;
			effectGrid.cellHeight = Mathf.Clamp(effectGrid.cellHeight, 40, 55);
		}
		
		effectGrid.Reposition();
	}
	
	public virtual void DisplayPrice(int money)
	{
		// do nothing
	}
	
	public virtual void DisplayPrice(int money, string currency)
	{
		if (priceGrid != null)
		{
			// Existing children are destroyed first, so the grid ends up holding a single price
			// item.
			Utils.DestroyAllChilren(priceGrid.transform);
			
			GameObject prefab = GameObject.Instantiate(ResourcesManager.Load("Prefabs/GUI/HousePriceItem")) as GameObject;
			prefab.name = "HousePriceItem";
			prefab.transform.parent = priceGrid.transform;
			prefab.transform.localScale = new Vector3(1, 1, 1);
			prefab.transform.localPosition = Vector3.zero;
			
			HousePriceItem item = prefab.GetComponent<HousePriceItem>();
			
			if (item != null)
				item.Display(money, currency);
		}
	}
	
	public virtual void OnClickBack()
	{
		if (CanPressButtonBack())
		{
			ScriptBackButtonManager.Remove(GetType().Name);
		}
		// Closing is left to HomeGUIManager.BackToBefore instead of calling Hide here.
		HomeGUIManager.Instance.BackToBefore();
	}
	
	protected List<FacilityEffect> CloneFacility(List<FacilityEffect> list)
	{
		List<FacilityEffect> res = new List<FacilityEffect>();
		foreach (var m in list)
		{
			FacilityEffect face = new FacilityEffect();
			face.effect_type = m.effect_type;
			face.from = m.from;
			face.effect_name = m.effect_name;
			face.effect_unit = m.effect_unit;
			// Every copy gets a to of -1, while the other listed fields are copied from the
			// source.
			face.to = -1;
			face.is_extra = m.is_extra;
			face.bonus = m.bonus;
			res.Add(face);
		}
		return res;
	}
}
