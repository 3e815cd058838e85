/*
 * Base MonoBehaviour for horse display objects. Awake fetches a ModelHorse from the serialized
 * ModelLoader, and the renderer, animation and material accessors all read from it. UpdateSkin
 * turns a HorseEntity into body and decal textures on material slot 0, a hair texture on slot 2
 * and leg decals on slot 1. Texture paths are resource folders with a number appended. Start
 * forwards to the virtual OnStart so subclasses hook startup there.
 */
using UnityEngine;

using System.Collections;

public class HorseObjectBase : MonoBehaviour
{

	public string horseName;
	[SerializeField]
	protected ModelLoader modelLoader;
	protected ModelHorse modelHorse;

	protected SkinnedMeshRenderer horse { get { return modelHorse.Horse; } }

	protected Animation anim { get { return modelHorse == null ? null : modelHorse.HorseAnimation; } }

	protected Animator GetAnimator ()
	{
		return modelHorse.HorseAnimator;
	}

	virtual protected void Awake ()
	{

		// Without an assigned loader, modelHorse stays null, and anything waiting on it keeps
		// waiting.
		if (modelLoader != null)
		{
			this.modelHorse = this.modelLoader.Get<ModelHorse> ();
		}
	}

	private void Start ()
	{
		OnStart ();
	}

	public Animation Anim { get { return anim; } }

	public void SetAnimator (HorseStable.AniState aniState)
	{
		Animator animator = GetAnimator ();

		if (animator == null)
		{
			return;
		}

		// The trigger name is the enum member's name; for example, AniState.MORPHER fires the
		// trigger "MORPHER".
		animator.SetTrigger (aniState.ToString ());
	}

	virtual protected Material Body
	{
		get
		{
			// Slot counts are checked, so a renderer with fewer materials gives null, and each
			// update method returns early on null.
			if (horse == null || horse.materials.Length == 0)
			{
				return null; 
			}

			return horse.materials [0];
		}
	}

	virtual protected Material Leg
	{
		get
		{
			if (horse == null || horse.materials.Length <= 1)
			{
				return null; 
			}

			return horse.materials [1];
		}
	}

	virtual protected Material Hair
	{
		get
		{
			if (horse == null || horse.materials.Length <= 2)
			{
				return null; 
			}

			return horse.materials [2];
		}
	}

	virtual public void OnStart ()
	{

	}

	public  virtual void UpdateMesh (HorseEntity data)
	{
		// Passes 2 for all seven parts to the overload below, which is empty here and is
		// overridden by subclasses.
		int bodyIdx = 2;
		int headIdx = 2;
		int hipIdx = 2;
		int leg_4 = 2;
		int leg_5 = 2;
		int leg_6 = 2;
		int leg_7 = 2;

		UpdateMesh (bodyIdx, headIdx, hipIdx, leg_4, leg_5, leg_6, leg_7);
	}

	virtual public void UpdateMesh (int bodyIndex, int headIndex, int hipIndex, int footFL, int footFR, int footBL, int footBR)
	{
	}

	public  virtual void UpdateSkin (HorseEntity data)
	{
		if (data != null)
		{
			int idxSkin = data.color;
			int headIdx = data.Head;
			int bodyIdx = data.Body;
			int hipIndex = data.Leg;

			// UpdateBody must run before UpdateLegPattern, because the leg material copies the
			// body's main texture.
			UpdateBody (idxSkin, headIdx, bodyIdx, hipIndex);
			UpdateFur (data.horse_tail_pattern, data.color);
			UpdateLegPattern (data.horse_footer_pattern1, data.horse_footer_pattern2, data.horse_footer_pattern3, data.horse_footer_pattern4);
		}
	}

	virtual public void UpdateBody (int idxSkin, int headIndex, int bodyIndex, int legIndex)
	{
		Material mat = Body;
		if (mat == null)
		{
			return;
		}
		// A skin index below 1 is raised to 1; for example, 0 loads "Textures/Body/New/1". A head
		// or body index of 0 or less clears that decal instead.
		if (idxSkin < 1)
		{
			idxSkin = 1;
		}
		mat.mainTexture = ResourcesManager .Load<Texture> ("Textures/Body/New/" + (idxSkin));
		if (headIndex <= 0)
		{
			mat.SetTexture ("_DecalTex1", null);
		} else
		{
			mat.SetTexture ("_DecalTex1", ResourcesManager .Load<Texture> ("Textures/HorseDecal/Head/" + (headIndex)));
		}
		if (bodyIndex <= 0)
		{
			mat.SetTexture ("_DecalTex2", null);
		} else
		{
			mat.SetTexture ("_DecalTex2", ResourcesManager .Load<Texture> ("Textures/HorseDecal/Body/" + (bodyIndex))); 
		}
		Debug.Log ("Textures/Body/New/" + idxSkin);

	}

	virtual public void UpdateLegProtector (int pattern, int color)
	{
		Material mat = Leg;
		// A color of 0 or less leaves the leg material unchanged. Otherwise the pattern is
		// replaced by 3, so every protector loads "Vantage/3", tinted by BASE_COLORS[color].
		if (mat == null || color <= 0)
		{
			return;
		}
		pattern = 3;
		mat.SetTexture ("_DecalTex1", ResourcesManager .Load<Texture> ("Textures/HorseDecal/Vantage/" + pattern));
		mat.SetColor ("_Color1", Define.BASE_COLORS [color]);
	}

	virtual public void UpdateFur (int pattern, int body)
	{
		Material mat = Hair;
		if (mat == null)
		{
			return;
		}
		if (body < 1)
		{
			body = 1;
		}
		Debug.Log ("XXXXXXXXXXXXXXXXXXXX Textures/Fur/" + (pattern == 0 ? body : 10));

		// Pattern 0 picks the fur matching the body color, and any other pattern loads fur 10. For
		// example, body 5 with pattern 0 gives "Textures/Fur/5"; with pattern 2 it gives
		// "Textures/Fur/10".
		mat.mainTexture = ResourcesManager .Load<Texture> ("Textures/Fur/" + (pattern == 0 ? body : 10));
	}

	virtual public void UpdateLegPattern (int footFL, int footFR, int footBL, int footBR)
	{
		Material mat = Leg;
		if (mat == null)
		{
			return;
		}
		if (Body != null)
		{
			mat.mainTexture = Body.mainTexture; 
		}
		mat.SetTexture ("_DecalTex1", ResourcesManager .Load<Texture> ("Textures/HorseDecal/Leg/FootFL/" + footFL));
		mat.SetTexture ("_DecalTex2", ResourcesManager .Load<Texture> ("Textures/HorseDecal/Leg/FootFR/" + footFR));
		mat.SetTexture ("_DecalTex3", ResourcesManager .Load<Texture> ("Textures/HorseDecal/Leg/FootBL/" + footBL));
		mat.SetTexture ("_DecalTex4", ResourcesManager .Load<Texture> ("Textures/HorseDecal/Leg/FootBR/" + footBR));
	}

	public void PlayAnimation (string name)
	{
		StartCoroutine (_PlayAnimation (name));
	}

	IEnumerator _PlayAnimation (string name)
	{
		// Waits for modelHorse so that anim is not read before the model has loaded.
		yield return new WaitWhile (() => modelHorse == null);

		anim.Play (name);
	}
}
