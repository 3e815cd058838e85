/*
 * Sets blend-shape weights on the horse body mesh from per-part indices in a HorseEntity, after
 * the base class's skin update. HoreMorpherEnity wraps the entity and casts each raw int field to
 * a small enum. UpdateMorPher then compares each enum and writes LARGE_VALUE (25), MEDIUM_VALUE
 * (10) or another fixed weight to the shape whose mesh index is the BlendShapeType ordinal. A
 * weight is written only in a matching branch, so a part whose value matches none keeps whatever
 * weight the mesh already has.
 */
using UnityEngine;
using System;

public class HorseMorpher : HorseStable
{

	const int LARGE_VALUE = 25;
	const int MEDIUM_VALUE = 10;

	/// <summary>
	/// The int value of each member is passed as the blend shape index, so the order must match the
	/// mesh: sex is 0, batai_2 is 1, kao is 28, and ago1 is 31. Inserting or reordering a member
	/// shifts every later index.
	/// </summary>
	enum BlendShapeType
	{
		sex = 0,
		batai_2,
		batai_1,
		mune,
		mune3,
		kata1,
		kata,
		munemae,
		kubi_nagasa,
		kubi_nagasa2,
		kubi_futosa,
		kubi_futosa3,
		kubi_kakudo1,
		kubi_kakudo2,
		siri_tomo_1,
		siri_tomo_2,
		dounagasa_012,
		dounagasa_34,
		sippo1,
		sippo,
		hara_012,
		hara_34,
		tsunagi_kakudo_1,
		tsunagi_kakudo_2,
		tsunagi_nagasa,
		tsunagi_nagasa_2,
		tsunagi_futosa,
		kao1,
		kao,
		biko,
		ago2,
		ago1,
	}

	enum sex
	{
		/// <summary>
		/// Numbering starts at 1, so a sex value of 0 casts to an unnamed value that matches no
		/// branch.
		/// </summary>
		female = 1,
		male,
		unknow
	}

	enum siri_kinniku
	{
		normal = 0,
		/// <summary>
		/// Data values map to these members by position: 0 is normal, 1 many, 2 not_many. The same
		/// holds for every enum below.
		/// </summary>
		many,  //筋が多い
		not_many,   //筋が少ない
	}

	enum dounagasa
	{
		normal = 0,
		sukosi_nagai,
		nagai,
		sukosi_mijikai,
		mijikai,
	}

	enum hara
	{
		normal = 0,
		sukosi_ooki,
		ooki,
		sukosi_hosoi,
		hosoi,
	}

	enum kao
	{ 
		normal = 0,
		chiisai,
		ooki,
	}

	enum batai
	{
		normal = 0,
		low,    //低め
		hight,   //高め
	}

	enum munemae
	{
		normal = 0,
		quite_big,  //太め
		big,   //やや太め
	}
	/* (首)太さ */
	enum kubi_futosa
	{
		normal = 0,
		chotto_ooki,//ちょっと大きい
		ooki,	   // 大きい
		hosoi,      // 細い
	}
	/* (首)角度*/
	enum kubi_kakudo
	{
		normal = 0,
		takai,      //高い
		hikui,      //低い
	}

	enum kata
	{
		normal = 0,
		semai,      //狭い
		hiroi,      //広い
	}

	enum mune
	{
		normal = 0,
		big,       //大
		quite_big, //非常にでかい
		small,     //少
	}

	enum siri_tomo
	{
		normal = 0,
		chiisai,    //小さい
		ooki,       //大きい
	}

	enum biko
	{
		normal = 0,
		chiisai,    //小さい
	}

	enum tsunagi_kakudo
	{
		normal = 0,
		stand,      //立ち
		sleep,   // 寝そべり
	}

	enum tsunagi_futosa
	{
		normal = 0,
		hosoi,      //細い
	}

	enum tsunagi_nagasa
	{
		normal = 0,
		mijikai,   //短い
		nagai,     //長い
	}

	enum kubi_nagasa
	{
		normal = 0,
		nagai, //長い
		mijikai,   //短い
	}

	enum ago
	{
		normal = 0,
		chiisai,  //小さい
		ooki,  //大きい
	}

	enum sippo
	{
		no = 0,
		yes,   //有
	}

	public override void OnStart ()
	{
		// The MORPHER animation is started only when no animation state has been set yet.
		if (aniState == HorseStable.AniState.None)
		{
			StartAnimation (HorseStable.AniState.MORPHER);
		}
	}

	public override void UpdateSkin (HorseEntity data)
	{
		base.UpdateSkin (data);
		UpdateMorPher (data);
	}

	private void UpdateMorPher (HorseEntity horse_data)
	{

		HorseMorpher.HoreMorpherEnity data = new HorseMorpher.HoreMorpherEnity (horse_data);

		// Only male writes the sex shape, at 50; female, unknow and any other value leave it.
		if (data.Sex.Equals (sex.male))
		{
			SetBlendShape (BlendShapeType.sex, 50);
		}

		if (data.Batai.Equals (batai.low))
		{
			SetBlendShape (BlendShapeType.batai_1, LARGE_VALUE);
		} else if (data.Batai.Equals (batai.hight))
		{
			SetBlendShape (BlendShapeType.batai_2, LARGE_VALUE);
		}

		// The weight depends on position, not on the member names. For example, a horse_mune value
		// of 1 (big) writes 25 to mune, while 2 (quite_big) writes only 10.
		if (data.Mune.Equals (mune.small))
		{
			SetBlendShape (BlendShapeType.mune3, LARGE_VALUE);
		} else if (data.Mune.Equals (mune.quite_big))
		{
			SetBlendShape (BlendShapeType.mune, MEDIUM_VALUE);
		} else if (data.Mune.Equals (mune.big))
		{
			SetBlendShape (BlendShapeType.mune, LARGE_VALUE);
		}

		if (data.Kata.Equals (kata.semai))
		{
			SetBlendShape (BlendShapeType.kata1, LARGE_VALUE);
		} else if (data.Kata.Equals (kata.hiroi))
		{
			SetBlendShape (BlendShapeType.kata, LARGE_VALUE);
		}

		// Both non-normal munemae values give the same weight of 25.
		if (data.Munemae.Equals (munemae.quite_big))
		{
			SetBlendShape (BlendShapeType.munemae, LARGE_VALUE);
		} else if (data.Munemae.Equals (munemae.big))
		{
			SetBlendShape (BlendShapeType.munemae, LARGE_VALUE);
		}

		if (data.Kubi_nagasa.Equals (kubi_nagasa.mijikai))
		{
			SetBlendShape (BlendShapeType.kubi_nagasa2, LARGE_VALUE);
		} else if (data.Kubi_nagasa.Equals (kubi_nagasa.nagai))
		{
			SetBlendShape (BlendShapeType.kubi_nagasa, LARGE_VALUE);
		}

		if (data.Kubi_futosa.Equals (kubi_futosa.chotto_ooki))
		{
			SetBlendShape (BlendShapeType.kubi_futosa, MEDIUM_VALUE);
		} else if (data.Kubi_futosa.Equals (kubi_futosa.ooki))
		{
			SetBlendShape (BlendShapeType.kubi_futosa, LARGE_VALUE);
		} else if (data.Kubi_futosa.Equals (kubi_futosa.hosoi))
		{
			SetBlendShape (BlendShapeType.kubi_futosa3, LARGE_VALUE);
		}

		if (data.Kubi_kakudo.Equals (kubi_kakudo.takai))
		{
			SetBlendShape (BlendShapeType.kubi_kakudo1, LARGE_VALUE);
		} else if (data.Kubi_kakudo.Equals (kubi_kakudo.hikui))
		{
			SetBlendShape (BlendShapeType.kubi_kakudo2, LARGE_VALUE);
		}

		if (data.Siri_tomo.Equals (siri_tomo.ooki))
		{
			SetBlendShape (BlendShapeType.siri_tomo_2, LARGE_VALUE);
		} else if (data.Siri_tomo.Equals (siri_tomo.chiisai))
		{
			SetBlendShape (BlendShapeType.siri_tomo_1, LARGE_VALUE);
		}

		if (data.Dounagasa.Equals (dounagasa.sukosi_nagai))
		{
			SetBlendShape (BlendShapeType.dounagasa_012, MEDIUM_VALUE);
		} else if (data.Dounagasa.Equals (dounagasa.nagai))
		{
			SetBlendShape (BlendShapeType.dounagasa_012, LARGE_VALUE);
		} else if (data.Dounagasa.Equals (dounagasa.sukosi_mijikai))
		{
			SetBlendShape (BlendShapeType.dounagasa_34, MEDIUM_VALUE);
		} else if (data.Dounagasa.Equals (dounagasa.mijikai))
		{
			SetBlendShape (BlendShapeType.dounagasa_34, LARGE_VALUE);
		}

		// The sippo weight is decided by the entity's type, not by its sippo field: a foal gets
		// the full 100.
		if (horse_data.Type.Equals (Define.HORSE_TYPE.FOAL))
		{
			SetBlendShape (BlendShapeType.sippo, 100);
		}

		if (data.Hara.Equals (hara.sukosi_ooki))
		{
			SetBlendShape (BlendShapeType.hara_012, MEDIUM_VALUE);
		} else if (data.Hara.Equals (hara.ooki))
		{
			SetBlendShape (BlendShapeType.hara_012, LARGE_VALUE);
		} else if (data.Hara.Equals (hara.sukosi_hosoi))
		{
			SetBlendShape (BlendShapeType.hara_34, MEDIUM_VALUE);
		} else if (data.Hara.Equals (hara.hosoi))
		{
			SetBlendShape (BlendShapeType.hara_34, LARGE_VALUE);
		}

		if (data.Tsunagi_kakudo.Equals (tsunagi_kakudo.sleep))
		{
			SetBlendShape (BlendShapeType.tsunagi_kakudo_2, LARGE_VALUE);
		} else if (data.Tsunagi_kakudo.Equals (tsunagi_kakudo.stand))
		{
			SetBlendShape (BlendShapeType.tsunagi_kakudo_1, LARGE_VALUE);
		}

		// This part writes a weight even for normal (25), and mijikai writes 0. A stored weight is
		// therefore overwritten rather than kept for these three values.
		if (data.Tsunagi_nagasa.Equals (tsunagi_nagasa.mijikai))
		{
			SetBlendShape (BlendShapeType.tsunagi_nagasa, 0);
		} else if (data.Tsunagi_nagasa.Equals (tsunagi_nagasa.normal))
		{
			SetBlendShape (BlendShapeType.tsunagi_nagasa, LARGE_VALUE);
		} else if (data.Tsunagi_nagasa.Equals (tsunagi_nagasa.nagai))
		{
			SetBlendShape (BlendShapeType.tsunagi_nagasa, LARGE_VALUE);
		}

		if (data.Tsunagi_futosa.Equals (tsunagi_futosa.hosoi))
		{
			SetBlendShape (BlendShapeType.tsunagi_futosa, LARGE_VALUE);
		}

		if (data.Kao.Equals (kao.ooki))
		{
			SetBlendShape (BlendShapeType.kao, LARGE_VALUE);
		} else if (data.Kao.Equals (kao.chiisai))
		{
			SetBlendShape (BlendShapeType.kao1, LARGE_VALUE);
		}

		if (data.Biko.Equals (biko.chiisai))
		{
			SetBlendShape (BlendShapeType.biko, LARGE_VALUE);
		}

		if (data.Ago.Equals (ago.chiisai))
		{
			SetBlendShape (BlendShapeType.ago1, LARGE_VALUE);
		} else if (data.Ago.Equals (ago.ooki))
		{
			SetBlendShape (BlendShapeType.ago2, LARGE_VALUE);
		}

	}

	/// <summary>
	/// The weight is converted to float unchanged, so the constants above are used directly as
	/// blend shape weights.
	/// </summary>
	void SetBlendShape (BlendShapeType type, int value)
	{
		horse.SetBlendShapeWeight ((int)type, (float)value);
	}

	/// <summary>
	/// The casts do not validate. An int outside an enum's range becomes an unnamed value that
	/// equals no member, so that part sets no shape.
	/// </summary>
	private class HoreMorpherEnity
	{
		HorseEntity horseData;

		public HoreMorpherEnity (HorseEntity data)
		{
			horseData = data;
			Debug.Log ("xzzzzzzzzzzzzzzzzzzzzzzzzzzzzzz" + horseData);
		}

		public sex Sex { get { return (sex)horseData.sex; } }

		public tsunagi_futosa Tsunagi_futosa { get { return (tsunagi_futosa)horseData.horse_tsunagi_futosa; } }

		public mune Mune { get { return (mune)horseData.horse_mune; } }

		public kata Kata { get { return (kata)horseData.horse_kata; } }

		public kubi_kakudo Kubi_kakudo { get { return (kubi_kakudo)horseData.horse_kubi_kakudo; } }

		public kubi_nagasa Kubi_nagasa { get { return (kubi_nagasa)horseData.horse_kubi_nagasa; } }

		public siri_tomo Siri_tomo { get { return (siri_tomo)horseData.horse_siri_tomo; } }

		public sippo Sippo { get { return (sippo)horseData.horse_sippo; } }

		public dounagasa Dounagasa { get { return (dounagasa)horseData.horse_dounagasa; } }

		public tsunagi_nagasa Tsunagi_nagasa { get { return (tsunagi_nagasa)horseData.horse_tsunagi_nagasa; } }

		public kao Kao { get { return (kao)horseData.horse_kao; } }

		public batai Batai { get { return (batai)horseData.horse_batail; } }

		public munemae Munemae { get { return (munemae)horseData.horse_munemae; } }

		public kubi_futosa Kubi_futosa { get { return (kubi_futosa)horseData.horse_kubi_futosa; } }

		public hara Hara { get { return (hara)horseData.horse_hara; } }

		public tsunagi_kakudo Tsunagi_kakudo { get { return (tsunagi_kakudo)horseData.horse_tsunagi_kakudo; } }

		public biko Biko { get { return (biko)horseData.horse_biko; } }

		public ago Ago { get { return (ago)horseData.horse_ago; } }
	}
}
