/*
 * Fills one schedule row's two labels from the entity's name and time when SetData is called.
 */
using UnityEngine;

public class ScriptTimeScheduleItem : MonoBehaviour
{
	[SerializeField] private UILabel roundName;
	[SerializeField] private UILabel date;

	void Start()
	{
	}

	void Update()
	{
	}

	public void SetData(TournamentScheduleEntity entity)
	{
		roundName.text = entity.name;
		date.text = entity.time;
	}
}
