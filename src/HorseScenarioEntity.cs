/// <summary>
/// KindScenarioNum checks characteristic_1 to characteristic_4 in order. It returns 5 to 8 for the
/// first one equal to NORMAL (3), or -1 if none matches. For example, characteristic_1 at 2 and
/// characteristic_2 at 3 give 6.
/// </summary>
public class HorseScenarioEntity : DataRow
{
	public int horse_name_scenario;
	public int ability_up_1_scenario;
	public int ability_up_2_scenario;
	public int ability_up_3_scenario;
	public int characteristic_1_scenario;
	public int characteristic_2_scenario;
	public int characteristic_3_scenario;
	public int characteristic_4_scenario;

	public enum SCENARIO_CONDITION{
		NOT_OPEN = 1,
		NOT_HAVE_TITLE = 2,
		NORMAL = 3
	}

	public int KindScenarioNum
	{
		get
		{
			if(characteristic_1_scenario == (int)SCENARIO_CONDITION.NORMAL)
			{
				return 5;
			}
			else if(characteristic_2_scenario == (int)SCENARIO_CONDITION.NORMAL)
			{
				return 6;
			}
			else if(characteristic_3_scenario == (int)SCENARIO_CONDITION.NORMAL)
			{
				return 7;
			}
			else if(characteristic_4_scenario == (int)SCENARIO_CONDITION.NORMAL)
			{
				return 8;
			}
			return -1;
		}
	}
}
