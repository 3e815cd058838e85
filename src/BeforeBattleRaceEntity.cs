/*
 * Data row bundling one race with its horses and a confirmation key.
 */
using System.Collections.Generic;

public class BeforeBattleRaceEntity : DataRow
{
	public string confirm_key;  //消耗お馬券プレゼントのためのキー, 000行目用

	public RaceEntity battleRaceEntity = new RaceEntity ();
	public List<HorseEntity> listHorseEntities = new List<HorseEntity>();

}
