/*
 * Describes the open rectangle of the map in grid coordinates, positioned by topleft_x and
 * topleft_y inside a max_width by max_height area. IsInsideMap and the Left/Right properties share
 * these bounds, with the right and bottom edges excluded.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapStatus : DataRow
{
	public int max_width = 14;
	public int max_height = 14;
	
	public int height = 6;
	public int width = 10;
	
	public int topleft_x = 5; // start drawing
	public int topleft_y = 5;
	
	public List<OpenSquare> openList = new List<OpenSquare>();
	//--------------------------
	public MapStatus ()
	{
	}
	
	public bool IsInsideMap (Vector2 pos)
	{
		// Example: topleft_x 5 and width 10 accept x from 5 to 14; x 15, equal to RightX, is
		// outside.
		if(pos.x < topleft_x || pos.y < topleft_y || pos.x >= topleft_x + width|| pos.y >= topleft_y + height) {
			return false;
		}
		return true;
	}
	
	public int LeftX {
		get { return topleft_x; }
	}
	
	public int LeftY {
		get { return topleft_y; }		
	}
	
	public int RightX {
		get { return topleft_x + width; }
	}
	
	public int RightY {
		get { return topleft_y + height; }		
	}
}
