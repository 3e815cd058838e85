/*
 * Battle horse list with a message and a nickname for a tournament result.
 */
using System.Collections.Generic;

public class TournamentResultEntity : DataRow
{
	public List< HorseEntity > listBattleHorse;
	public string message;
	public string nickname;
}
