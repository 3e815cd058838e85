/*
 * Applies a horse entity's jockey silks, tack, mask and saddle cloth to renderers held by
 * modelHorse, the model from the HorseObjectBase base. UpdateSkin starts a coroutine that waits
 * until modelHorse is assigned, then runs the base skin update, the jockey update and the
 * accessory update in that order. The jockey update starts a second coroutine with the same wait.
 * Accessory renderers are looked up by fixed slot in modelHorse's Mask and Accessary arrays, and a
 * slot the model lacks yields null and is skipped. Saddle cloth color comes from the selected
 * horse's age in training, or otherwise from the selected race's grade.
 */
using UnityEngine;
using System.Collections;



public class HorseJockey : HorseObjectBase
{
	private const string BACK_WHITE = "HorseBackColorWhite";
	private const string BACK_BLUE = "HorseBackColorBlue";
	private const string BACK_RED = "HorseBackColorRed";
	private const string BACK_GREEN = "HorseBackColorGreen";
	private const string BACK_BLACK = "HorseBackColorBlack";
	#region public

	/// <summary>
	/// Reads modelHorse without a null check, so it throws if called before modelHorse is assigned;
	/// the same holds for saddle and the slot accessors below.
	/// </summary>
	protected SkinnedMeshRenderer jockey { get { return modelHorse.Jockey; } }

	protected SkinnedMeshRenderer saddle { get { return modelHorse.Saddle; } }

	/// <summary>
	/// Slot 0 of the Mask array is the mask and slot 1 is the ear; a shorter array gives null
	/// instead of an index error.
	/// </summary>
	protected Renderer mask { get
		{
			if (modelHorse.Mask.Length > 0)
			{ return modelHorse.Mask[0].Mesh; }
			return null;
		}
	}

	protected Renderer ear
	{
		get
		{
			if (modelHorse.Mask.Length > 1)
			{ return modelHorse.Mask[1].Mesh; }
			return null;
		}
	}

	/// <summary>
	/// Accessary slots are fixed by position: 0 shadow roll, 1 blinker, 2 cheek pieces.
	/// </summary>
	protected MeshRenderer shadowRoll
	{
		get
		{
			if (modelHorse.Accessary.Length > 0)
			{ return modelHorse.Accessary[0]; }
			return null;
		}
	}

	protected MeshRenderer blinker
	{
		get
		{
			if (modelHorse.Accessary.Length > 1)
			{ return modelHorse.Accessary[1]; }
			return null;
		}
	}

	protected MeshRenderer cheek
	{
		get
		{
			if (modelHorse.Accessary.Length > 2)
			{ return modelHorse.Accessary[2]; }
			return null;
		}
	}
	#endregion

	override public void OnStart ()
	{
		base.OnStart ();
	}

	public override void UpdateSkin (HorseEntity data)
	{
		// Unity does not run coroutines on an inactive object, so an inactive horse gets no skin
		// update at all.
		if (gameObject.activeSelf)
		{
			StartCoroutine (_UpdateSkin (data));
		}
	}

	IEnumerator _UpdateSkin (HorseEntity data)
	{
		yield return new WaitWhile (() => modelHorse == null);

		// Runs only after the wait above, because the base skin update and every renderer accessor
		// read modelHorse.
		base.UpdateSkin (data);
		UpdateJockey (data);
		UpdateAccesory (data);
	}

	public virtual void UpdateAccesory (HorseEntity data)
	{
		UpdateShadowRoll (data.horse_shadowroll, data.horse_cheek_pieces, data.horse_blinker);
		UpdateMask (data.horse_menko);
		UpdateEar (data.horse_menko);
		UpdateLegProtector (data.horse_vantage, data.horse_vantage_color);
	}

	/// <summary>
	/// Each piece follows the same rule: a value above 0 shows it, and a value from 1 to
	/// BASE_COLORS.Length-1 also recolors it. For example, 0 hides the piece, and a value past the
	/// end shows it with its previous color.
	/// </summary>
	public virtual void UpdateShadowRoll (int horse_shadowroll, int horse_cheek_pieces, int horse_blinker)
	{
		if (shadowRoll != null)
		{
			shadowRoll.gameObject.SetActive (horse_shadowroll > 0);
			if (horse_shadowroll > 0 && horse_shadowroll < Define.BASE_COLORS.Length)
			{
				// Writing through material gives this renderer its own material instance, so the
				// change does not reach other horses that share the asset.
				shadowRoll.material.color = Define.BASE_COLORS [horse_shadowroll];
			}
		}

		if (blinker != null)
		{
			blinker.gameObject.SetActive (horse_blinker > 0);
			if (horse_blinker > 0 && horse_blinker < Define.BASE_COLORS.Length)
			{
				blinker.material.color = Define.BASE_COLORS [horse_blinker];
			}
		}

		if (cheek != null)
		{
			cheek.gameObject.SetActive (horse_cheek_pieces > 0);
			if (horse_cheek_pieces > 0 && horse_cheek_pieces < Define.BASE_COLORS.Length)
			{
				cheek.material.color = Define.BASE_COLORS [horse_cheek_pieces];
			}
		}
	}

	/// <summary>
	/// Like the tack above, a negative value or one at or past the BASE_COLORS length keeps the
	/// previous color.
	/// </summary>
	protected virtual void UpdateMask (int mask_pattern)
	{
		if (mask != null)
		{
			// Visibility tests != 0 rather than > 0, so a negative pattern still shows the mask,
			// unlike the tack pieces above.
			mask.gameObject.SetActive (mask_pattern != 0);
			if (mask_pattern >= 0 && mask_pattern < Define.BASE_COLORS.Length)
			{
				mask.material.color = Define.BASE_COLORS [mask_pattern];
			}
		}
	}

	protected virtual void UpdateEar (int mask_pattern)
	{
		if (ear != null)
		{
			ear.gameObject.SetActive (mask_pattern != 0);
			if (mask_pattern >= 0 && mask_pattern < Define.BASE_COLORS.Length)
			{
				ear.material.color = Define.BASE_COLORS [mask_pattern];
			}
		}
	}

	public virtual void UpdateJockey (HorseEntity data)
	{
		if (gameObject.activeSelf)
		{
			StartCoroutine (_UpdateJockey (data));
		}
	}

	IEnumerator _UpdateJockey (HorseEntity data)
	{
		yield return new WaitWhile (() => modelHorse == null);

		UpdateJockey (1, data.jockey_pattern, data.jockey_arm_pattern);
		UpdateJockeyColor (data.jockey_bgcolor, data.jockey_fcolor, data.jockey_arm_bgcolor, data.jockey_arm_fcolor);
	}

	/// <summary>
	/// Hand and clothes decals go into _DecalTex2 and _DecalTex3 of material slot 0. For example,
	/// handPattern 4 loads "Textures/JockeyDecal/Hands/4".
	/// </summary>
	public virtual void UpdateJockey (int clotheIndex, int closePattern, int handPattern)
	{
		if (jockey == null)
		{
			return;
		}
		// load hands
		Texture textBody = ResourcesManager .Load ("Textures/JockeyDecal/Hands/" + handPattern) as Texture;
		jockey.materials [0].SetTexture ("_DecalTex2", textBody);
		// load close
		Texture textClose = ResourcesManager .Load ("Textures/JockeyDecal/Clothes/" + closePattern) as Texture;
		jockey.materials [0].SetTexture ("_DecalTex3", textClose);
	}

	public virtual void UpdateJockeyColor (int bgColor, int fgColor)
	{
		if (jockey == null)
		{
			return;
		}

		// If either index falls outside BASE_COLORS, neither color is written and the old silks
		// stay.
		if (bgColor < 0 || fgColor < 0)
		{
			return;
		}

		if (bgColor >= Define.BASE_COLORS.Length || fgColor >= Define.BASE_COLORS.Length)
		{
			return;
		}
		jockey.materials [0].SetColor ("_Color", Define.BASE_COLORS [bgColor]);
		jockey.materials [0].SetColor ("_Color2", Define.BASE_COLORS [fgColor]);
	}

	/// <summary>
	/// All four indices must lie in 0..BASE_COLORS.Length-1, or nothing changes. Here the body
	/// foreground goes to _Color3, while the two-color overload puts it in _Color2.
	/// </summary>
	public virtual void UpdateJockeyColor (int bgColor, int fgColor, int jockey_arm_bgcolor, int jockey_arm_fcolor)
	{
		if (jockey == null)
		{
			return;
		}
		if (bgColor < 0 || fgColor < 0 || jockey_arm_bgcolor < 0 || jockey_arm_fcolor < 0)
		{
			return;
		}

		if (bgColor >= Define.BASE_COLORS.Length || fgColor >= Define.BASE_COLORS.Length
			|| jockey_arm_bgcolor >= Define.BASE_COLORS.Length || jockey_arm_fcolor >= Define.BASE_COLORS.Length)
		{
			return;
		}

		jockey.materials [0].SetColor ("_Color", Define.BASE_COLORS [bgColor]);
		jockey.materials [0].SetColor ("_Color1", Define.BASE_COLORS [jockey_arm_bgcolor]);
		jockey.materials [0].SetColor ("_Color2", Define.BASE_COLORS [jockey_arm_fcolor]);
		jockey.materials [0].SetColor ("_Color3", Define.BASE_COLORS [fgColor]);
	}

	public void UpdateNumber (int horseNumber)
	{
		string num = horseNumber.ToString ();
		Texture textNumber = ResourcesManager.Load<Texture> ("Textures/BackCotton/Number/" + num);
		// saddle is not null-checked here, so the model must have a saddle before this is called.
		saddle.material.SetTexture ("_DecalTex1", textNumber);
	}

	public virtual void UpdateBackCotton ()
	{
		// A selected horse means the training screen; otherwise DataManager.selectedRace must be
		// set, or reading its grade throws.
		if (DataManager.selectedHorse != null)
		{
			ApplyUpdateBackCottonInTrainning (DataManager.selectedHorse.ageEntities);
		}
		else
		{
			ApplyUpdateBackCottonInRace (DataManager.selectedRace.race_grade_name);
		}
	}

	protected void ApplyUpdateBackCottonInRace (string grade)
	{
		Color color_number = Color.white;
		string bg_name = HorseJockey.BACK_WHITE;
		// Tests run in order and the first match wins. A null grade or exactly "全国G1" is caught
		// before the "G1" substring test, giving white cloth with black numbers. For example, "G2"
		// gives red cloth with white numbers; an unmatched grade falls to white with black.
		if (grade == null || grade == "全国G1")
		{
			color_number = Color.black;
			bg_name = HorseJockey.BACK_WHITE;
		} else if (grade.IndexOf ("Jpn") >= 0)
		{
			color_number = Color.yellow;
			bg_name = HorseJockey.BACK_BLUE;
		} else if (grade.IndexOf ("G1") >= 0)
		{
			color_number = Color.white;
			bg_name = HorseJockey.BACK_BLUE;
		} else if (grade.IndexOf ("G2") >= 0)
		{
			color_number = Color.white;
			bg_name = HorseJockey.BACK_RED;
		} else if (grade.IndexOf ("G3") >= 0)
		{
			color_number = Color.white;
			bg_name = HorseJockey.BACK_GREEN;
		} else if (grade == "重賞")
		{
			color_number = Color.white;
			bg_name = HorseJockey.BACK_BLACK;
		} else
		{
			color_number = Color.black;
			bg_name = HorseJockey.BACK_WHITE;
		}

		// The cloth texture loads even without a saddle, since LoadSaddle handles that case; only
		// the number color needs the check.
		LoadSaddle ("Textures/BackCotton/" + bg_name);
		if (saddle != null)
		{
			SetNumberColor (color_number);
		}
	}

	protected void ApplyUpdateBackCottonInTrainning (AgeEntity age)
	{
		string name = HorseJockey.BACK_WHITE;
		// && binds tighter than ||, so the second test reads (year 2 and turn 40 or later) or
		// (year 3 and turn below 43). For example, year 2 turn 39 matches neither branch and keeps
		// white, as does year 3 turn 43 or later. This path leaves the number color unchanged.
		if (age.year < 2 || (age.year == 2 && age.turn < 39))
		{
			name = HorseJockey.BACK_GREEN;
		} else if (age.year == 2 && age.turn >= 40 || age.year == 3 && age.turn < 43)
		{
			name = HorseJockey.BACK_BLACK;
		}

		LoadSaddle ("Textures/BackCotton/" + name);
	}

	private void LoadSaddle (string imgPath)
	{
		Debug.Log ("imgPath==" + imgPath);
		if (saddle != null)
		{
			saddle.material.mainTexture = ResourcesManager.Load<Texture> (imgPath);
		}
		else
		{

			Debug.Log ("NO SADDLE!!");
		}
	}

	public void UpdateJockeyHelmet (Color color)

	{
		// The helmet lives in a second material slot, so a jockey mesh with one material is left
		// alone.
		if (jockey != null && jockey.materials.Length > 1)
		{
			Texture textHelmet = null;

			textHelmet = ResourcesManager .Load ("Textures/JockeyDecal/jockey_helmet") as Texture;
			jockey.materials [1].SetTexture ("_DecalTex1", textHelmet);
			jockey.materials [1].SetColor ("_Color1", color);
		} 
	}

	/// <summary>
	/// Callers must ensure saddle is non-null, as ApplyUpdateBackCottonInRace does before calling.
	/// </summary>
	private void SetNumberColor (Color color)
	{
		saddle.material.SetColor ("_Color1", color);
	}
}
