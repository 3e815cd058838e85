/*
 * Gives the ColorNumber base the login-stamp sprite prefix, a "day" unit sprite for UnitType.DAY
 * (no unit otherwise), and the three colors set in the inspector.
 */
using UnityEngine;

public class LoginStampNumber : ColorNumber
{
	[SerializeField]
	private Color _redColor = Color.white;
	
	[SerializeField]
	private Color _greenColor = new Color(49 / 255.0f,42 / 255.0f,35 / 255.0f);
	
	[SerializeField]
	private Color _blueColor = Color.white;

	protected override string sprite_name_prefix {
		get {
			return "num_Stamp_";
		}
	}

	protected override string sprite_name_unit {
		get {
			switch (unit_type) {
			case UnitType.DAY:
				return "day";
			default:
				return string.Empty;	
			}
		}
	}
	
	protected override Color RedColor
	{
		get
		{
			return _redColor;
		}
	}
	
	protected override Color GreenColor
	{
		get
		{
			return _greenColor;
		}
	}
	
	protected override Color BlueColor
	{
		get
		{
			return _blueColor;
		}
	}
}
