/*
 * Maps an integer to a Color through a table of threshold keys, either snapping to the entry at or
 * below the value or blending its two neighbours. Each instance keeps an int.MinValue entry as the
 * fallback, added by the constructor. The addColor overloads turn their inputs into a Color and
 * write keys through addToList, returning this so calls can be chained.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Globalization;

public class ColorCalculator
{
	public enum CalcType
	{
		ANALOG,
		DIGITAL,
	}

	private static readonly Color DEFAULT_COLOR = Color.black;
	private Dictionary<int, Color>				color_list;
	private CalcType					calc_type = CalcType.DIGITAL;




	public static readonly ColorCalculator ALWAYS_BLACK = new ColorCalculator(CalcType.DIGITAL );

	
	/// <summary>
	/// A supplied dictionary is stored, not copied, and gains the black int.MinValue entry unless
	/// it already has one.
	/// </summary>
	public ColorCalculator(CalcType calc_type = CalcType.DIGITAL, Dictionary<int, Color> color_list = null )
	{
		if ( color_list == null )
		{
			color_list = new Dictionary<int, Color>();
		}

		this.color_list = color_list;
		if ( !this.color_list.ContainsKey( int.MinValue ) )
		{
			color_list.Add( int.MinValue, DEFAULT_COLOR );
		}

		this.calc_type = calc_type;




	}

	public void Clear()
	{
		color_list.Clear();
	}

	private void addToList( int lowestNum, Color color )
	{
		if ( color_list.ContainsKey( lowestNum ) )
		{
			color_list[ lowestNum ] = color;
		}
		else
		{
			color_list.Add( lowestNum, color );
		}
	}

	public  ColorCalculator addColor( int lowestNum, Color color )
	{
		addToList( lowestNum, color );
		return this;
	}

	/// <summary>
	/// Only the two endpoint keys are written; with DIGITAL lookups the color holds from 'from' up
	/// to the next higher key.
	/// </summary>
	public ColorCalculator addColor( int from, int to, Color color )
	{
		addToList( from, color );
		addToList( to, color );
		return this;
	}

	public ColorCalculator addColor( int from, int to, string color )
	{
		addToList( from, getColorHex( color ) );
		addToList( to, getColorHex( color ) );
		return this;
	}

	public ColorCalculator addColor( int lowestNum, string color )
	{
		addColor( lowestNum, getColorHex( color ) );
		return this;
	}

	public ColorCalculator addColor( int lowestNum, int r, int g, int b )
	{
		return addColor( lowestNum, new Color( r / (float)0xff, g / ( float )0xff, b / ( float )0xff ) );
	}

	/// <summary>
	/// Unpacks 0xRRGGBB, so 0xFF8000 gives 255, 128, 0; bits above the low 24 are dropped.
	/// </summary>
	public ColorCalculator addColor( int lowestNum, int rrggbb )
	{
		int r = (rrggbb & 0xff0000) >> 16;
		int g = (rrggbb & 0x00ff00) >> 8;
		int b = (rrggbb & 0x0000ff);

		return addColor( lowestNum, r, g, b );
	}
	

	public static Color getColorHex( string hex )
	{
		hex = hex.Replace( "#", string.Empty );
		// Fewer than six characters after removing '#' yields white, characters past the sixth are
		// ignored, and non-hex digits make Int32.Parse throw; "#FF8000" gives (1, 0.502, 0, 1).
		if ( hex.Length < 6 )
		{
			return  Color.white;
		}

		var cr = Int32.Parse( hex.Substring( 0, 2 ), NumberStyles.HexNumber ) / 255.0f;
		var cg = Int32.Parse( hex.Substring( 2, 2 ), NumberStyles.HexNumber ) / 255.0f;
		var cb = Int32.Parse( hex.Substring( 4, 2 ), NumberStyles.HexNumber ) / 255.0f;
		return new Color( cr, cg, cb, 1 );
	}

	public static Color getColorInt( int r, int g, int b )
	{
		Color color = new Color( r / (float)0xff, g / ( float )0xff, b / ( float )0xff );
		return color;
	}

	public Color getColor( int num )
	{
		switch ( calc_type )
		{
			case CalcType.ANALOG:
				return getColorAnalog( num );
			case CalcType.DIGITAL:
			default:
				return getColorDigital( num );
		}
	}


	/// <summary>
	/// Keeps the largest key not above num, starting from int.MinValue; with keys 0 and 50, num 30
	/// selects 0 and num -5 falls back to the int.MinValue color.
	/// </summary>
	private Color getColorDigital( int num )
	{
		int lowestNum = int.MinValue;

		foreach ( var pair in color_list )
		{
			var tmpLow = pair.Key;
			if ( lowestNum < tmpLow && ( tmpLow <= num ) ) lowestNum = tmpLow;
		}

		return color_list[ lowestNum ];
	}

	/// <summary>
	/// lowestNum ends as the largest key at or below num other than int.MinValue, and highestNum as
	/// the smallest key above num; if only one side is found, that side's color is returned
	/// unblended.
	/// </summary>
	private Color getColorAnalog( int num )
	{
		int lowestNum  = int.MinValue;
		int highestNum = int.MaxValue;

		foreach ( var pair in color_list )
		{
			var tmpLow = pair.Key;
			var tmpHigh = pair.Key;
			if ( lowestNum < tmpLow && ( tmpLow <= num ) ) lowestNum = tmpLow;
			if ( num < tmpHigh && ( tmpHigh <= highestNum ) ) highestNum = tmpLow;
		}

		if ( lowestNum == int.MinValue )
		{
			if ( highestNum == int.MaxValue )
			{
				return color_list[ int.MinValue ];
			}
			return color_list[ highestNum ];
		}
		else
		{
			if ( highestNum == int.MaxValue )
			{
				return color_list[ lowestNum ];
			}
			else
			{ // mix
				return mixedColor( color_list[ lowestNum ], color_list[ highestNum ], 
				                   (num - lowestNum), (highestNum - num) );
			}
		}
	}
	/// <summary>
	/// The weights are crossed so the nearer key dominates: keys 0 and 100 with num 25 give d1 25
	/// and d2 75, which is 75% of c1.
	/// </summary>
	private Color mixedColor( Color c1, Color c2, float d1, float d2 )
	{
		return ( c1 * d2 + c2 * d1 ) / ( d1 + d2 );
	}
}
