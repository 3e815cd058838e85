/*
 * Data row for a horse's bloodline: name, stock text and type, a name tree and a stock tree, stock
 * type and text colour, and lists of in-breed data, theory strings and card info. List fields
 * start empty.
 */
using System.Collections.Generic;

public class HorseBloodEntity : DataRow
{
	public string horse_name;
	public string horse_stock;
	public int horse_stock_type = 0;

	public HorseFamilyTreeNameEntity familyTreeName;
	public HorseFamilyTreeStockEntity familyTreeStock;
	public HorseFamilyStockType stockType;
	public HorseFamilyTextColor textColor;
	public List<BreedInfoEntity> inBreedData = new List<BreedInfoEntity>();
	public List<string> listTheory = new List<string>();
	public List<CardHorseBloodInfo> listCardInfo = new List<CardHorseBloodInfo>();
	public List<CardHorseBloodInfo> listCardSimpleInfo = new List<CardHorseBloodInfo>();
}
