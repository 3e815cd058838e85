/*
 * Maps integer keys to HavestResultEntity entries in a dictionary that starts empty.
 */
using System.Collections.Generic;

public class HavestAllResultEntity : DataRow
{
	public Dictionary<int, HavestResultEntity> facilitiesStatusDict = new Dictionary<int, HavestResultEntity>();
}
