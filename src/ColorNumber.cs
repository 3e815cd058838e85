/*
 * Draws an integer as a row of TriColorSprites, one per character plus optional sign and unit
 * sprites, colored by a ColorCalculator. reflesh destroys the previous copies, takes the color for
 * num, places each sprite left to right while summing the row width, then shifts the whole row by
 * alignment. The serialized sample is reused as index 0, and further sprites are instantiated from
 * it as children, keyed by consecutive indexes in copys.
 */
using System.Collections.Generic;
using UnityEngine;

public class ColorNumber : MonoBehaviour
{
	public enum Alignment
	{
		LEFT,
		CENTER,
		RIGHT,
	}

	public enum UnitType
	{
		NONE,
		PERCENT,
		DAY
	}

	[SerializeField] private TriColorSprite sample;
	[SerializeField] private int num;
	[SerializeField] protected UnitType unit_type;
	[SerializeField] protected bool useSign;
	[SerializeField] private float digit_width;
	[SerializeField] protected Alignment alignment = Alignment.RIGHT;
	[SerializeField] private Color frame_color = Color.white;

	[SerializeField] private bool isResizeUnitSprite;
	[SerializeField] private int  unitSpriteWidth;

	[SerializeField] private bool isMakePixelPerfect = true;

	private Dictionary<int, TriColorSprite> copys = new Dictionary<int, TriColorSprite>();
	/// <summary>
	/// A shared static instance, so until another calculator is set every num is painted black.
	/// </summary>
	private ColorCalculator paint = ColorCalculator.ALWAYS_BLACK;

	protected virtual string sprite_name_prefix { get { return "num_Red_L_"; } }
	protected virtual string sprite_name_unit
	{
		get
		{
			switch ( unit_type )
			{
				case UnitType.PERCENT: return "per";
			}

			return string.Empty;
		}
	}

	/// <summary>
	/// Only positive numbers get a "plus" sprite; a negative number already carries '-' in
	/// num.ToString(), drawn like a digit, and zero gets no sign.
	/// </summary>
	protected virtual string sprite_name_sign { get { return ( 0 < num ) ? "plus" : string.Empty; } }

	private Color paint_color = Color.black;




	private void Start()
	{
		reflesh();
	}




	// カラーパレット設定用命令たち
	// チェイン式にしたいので設定となった put とかよりsettingが妥当
	public ColorNumber setPaintColorCalculator( ColorCalculator calc )
	{
		// Nothing is redrawn here; the new calculator takes effect on the next reflesh or
		// setNumber.
		paint = calc;
		return this;
	}

	public ColorNumber setSimpleColor( string rrggbb)
	{
		// Its single entry at int.MinValue overwrites the default black, so every num gets this
		// color.
		ColorCalculator cc = new ColorCalculator(ColorCalculator.CalcType.DIGITAL);
		cc.addColor(int.MinValue, rrggbb);
		return setPaintColorCalculator(cc);
		
	}

	public ColorNumber setNumber( int num )
	{
		this.num = num;
		reflesh();
		return this;
	}



	public void reflesh()
	{
		destroyOld();

		paint_color = paint.getColor( num );

		var numStr = num.ToString();
		var totalWidth = 0f;	// 全ての長さ
		var no      = 0;		// 生成済みのSpriteを管理するKeyとして使う
		
		if ( useSign )
		{
			var sign = sprite_name_sign;	// ＋ーを判定する
			
			if ( !string.IsNullOrEmpty( sign ) )
			{
				var copy = copySprite( no++ );
				setSpriteValue( copy, sign );
				copy.transform.localPosition = new Vector3( totalWidth + getDigitOffset( copy ), 0, 0 );
				totalWidth += getDigitWidth( copy );
			}
		}


		for ( var i = 0 ; i < numStr.Length ; ++i )
		{
			// Indexes grow by one per sprite from 0, which setTotalPosition relies on when it
			// walks indexes 0 through copys.Count.
			var copy = copySprite( no++ );
			setSpriteValue( copy, numStr[ i ].ToString() );
			
			copy.transform.localPosition = new Vector3( totalWidth + getDigitOffset( copy ), 0, 0 );
			totalWidth += getDigitWidth( copy );
		}


		if ( unit_type != UnitType.NONE )
		{
			// ユニットがあれば付ける
			var copy = copySprite( no++ );
			if(isResizeUnitSprite){
				// Only the unit sprite takes the fixed unitSpriteWidth; digit and sign sprites
				// keep their own width.
				copy.width = unitSpriteWidth;
			}
			setSpriteValue( copy, sprite_name_unit );
			copy.transform.localPosition = new Vector3( totalWidth + getDigitOffset( copy ), 0, 0 );
			totalWidth += getDigitWidth( copy );
		}


		setTotalPosition( totalWidth );
	}



	private TriColorSprite copySprite( int index )
	{
		// Index 0 returns the sample itself, so it is reused rather than copied and is never
		// destroyed by destroyOld.
		if ( index == 0 ) return sample;

		var newobj = Instantiate( sample ) as TriColorSprite;
		newobj.name = sample.name + index;
		newobj.transform.parent = transform;
		newobj.transform.localScale = Vector3.one;
		copys.Add( index, newobj );
		return newobj;
	}


	private UISprite getSprite( int index )
	{
		if ( index == 0 ) return sample;
		return copys[ index ];
	}
	
	private TriColorSprite setSpriteValue( TriColorSprite targetSprite, string targetValue )
	{
		targetSprite.spriteName = sprite_name_prefix + targetValue;
		if ( isMakePixelPerfect )
		{
			targetSprite.MakePixelPerfect();
		}
		// Red carries the calculated paint color, blue the frame color and green white, through
		// the overridable channel properties.
		targetSprite.channel_b = BlueColor;
		targetSprite.channel_r = RedColor;
		targetSprite.channel_g = GreenColor;
		
		return targetSprite;
	}

	protected virtual Color RedColor	{ get { return paint_color; } }
	protected virtual Color BlueColor	{ get { return frame_color; } }
	protected virtual Color GreenColor	{ get { return Color.white; } }

	private float getDigitWidth( TriColorSprite targetSprite )
	{
		return ( 0f < digit_width ) ? digit_width : targetSprite.width;  
	}

	/// <summary>
	/// With a positive digit_width each sprite is centered in a fixed slot: width 40 and a 30-wide
	/// sprite give offset 5 and an advance of 40; otherwise the advance is the sprite's own width
	/// with no offset.
	/// </summary>
	private float getDigitOffset( TriColorSprite targetSprite )
	{
		return ( 0f < digit_width ) ? ( digit_width - targetSprite.width ) / 2f : 0f;
	}


	private void setTotalPosition( float width )
	{
		var startX = 0f;
		// A total width of 120 leaves LEFT at 0, moves CENTER to -60 and RIGHT to -120, so a
		// right-aligned row ends at x 0.
		switch ( alignment )
		{
			case Alignment.LEFT:
				break;
			case Alignment.CENTER:
				startX -= width / 2f;
				break;
			case Alignment.RIGHT:
				startX -= width;
				break;
		}

		var max = copys.Count + 1;
		for ( var i = 0 ; i < max ; ++i )
		{
			var targetSprite = getSprite( i );
			var pos = targetSprite.transform.localPosition;
			pos.x += startX;
			targetSprite.transform.localPosition = pos;
		}
	}


	private void destroyOld()
	{
		foreach ( var v in copys )
		{
			Destroy( v.Value.gameObject );
		}

		copys.Clear();
	}
}
