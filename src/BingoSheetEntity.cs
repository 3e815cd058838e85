/*
 * Bingo sheet data: a layout of cells placed by x and y, a separate list of flip records, and a
 * changed flag. The constructor leaves both lists unset, so they stay null until filled.
 */
using System.Collections.Generic;

public class BingoSheetEntity : DataRow
{
	public List< BingoCellEntity > layoutList;
	public List<BingoCellFlipEntity> bingoCellFlipList;
	public bool changed;

	public BingoSheetEntity(){

	}

	
}

public class BingoCellEntity : DataRow
{
	public int id;
	public int x;
	public int y;
	public string color_code;
	public string race_info;
	public int status;//分せきで1>2に
	public int is_myself_flip;

	public BingoCellEntity(){}

}

/// <summary>
/// Flip record for one cell, with its coordinates, a name, a point value and cell info.
/// </summary>
public class BingoCellFlipEntity : DataRow
{
	public int id;
	public int x;
	public int y;
	public string name;
	public int point;
	public string cell_info;
	public int is_myself_flip;

	public BingoCellFlipEntity(){}
}
