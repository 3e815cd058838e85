/*
 * Shows a popup panel of bars comparing a source horse's stats with a target horse's stats, then
 * positions it. SetData stores both horses and the change flag, writes the source's name, sex and
 * age, and fills one bar per stat. A stat is compared only when the target has a rank string for
 * it; otherwise the bar shows the source value alone and is disabled. With isChangeSource set,
 * each compared stat is copied from the target into the source horse object the caller passed.
 */
using UnityEngine;

[FENVELIX.Resource("Prefabs/Horse/HorseProgressBar", IsChildOfUIRoot = true)]
public class HorseProgressBarManager : FENVELIX.Singleton<HorseProgressBarManager> 
{
	[SerializeField]
	UILabel lblHorseName;

	[SerializeField]
	UILabel lblHorseSex;

	[SerializeField]
	UILabel lblHorseAge;

	[SerializeField]
	StatsBarController statsBars;

	HorseEntity horseSource;

	HorseEntity horseTarget;

	bool isChangeSource;

	protected override void Init ()
	{
		gameObject.AddComponent<AttachToCameraPopupComponent>();
	}

	//<param name="horseSource">Need current horse data</param>
	//<param name="horseTarget">Need target horse data will compare data with source horse</param>
	public void SetData(HorseEntity horseSource, HorseEntity horseTarget, Vector3 position, bool isChangeSource = false)
	{
		this.horseSource = horseSource;
		this.horseTarget = horseTarget;
		this.isChangeSource = isChangeSource;
		// Data is drawn before the position is set. Both horses must be non-null and the source
		// must have ageEntities, because none of these are checked.
		SetHorseData();
		transform.localPosition = position;
	}

	void SetHorseData()
	{
		lblHorseName.text = horseSource.name;
		lblHorseSex.text = horseSource.PrintHorseSex;
		lblHorseAge.text = horseSource.ageEntities.year.ToString();
		
		SetStatusBar(horseSource, horseTarget);
	}

	/// <summary>
	/// For each stat, SetValue gets the target value then the source value when compared, for
	/// example speed 70 against 55. When not compared, it gets only the source value.
	/// </summary>
	void SetStatusBar(HorseEntity fromValue, HorseEntity targetEntity)
	{
		statsBars.ResetAllBar();
		if (!string.IsNullOrEmpty(targetEntity.speed_rank))
		{
			statsBars.SetValue((int)StatsBarController.BarIndex.SPEED, 
			                   targetEntity.speed, 
			                   fromValue.speed);
			// Writing the target value back changes the caller's horse, so a later SetData with
			// the same source compares from the new value; for example, speed 55 becomes 70.
			if (isChangeSource)
			{
				fromValue.speed = targetEntity.speed;
			}
		} else {
			statsBars.SetValue((int)StatsBarController.BarIndex.SPEED, fromValue.speed);
			statsBars.DisableBar((int)StatsBarController.BarIndex.SPEED);
		}

		if (!string.IsNullOrEmpty(targetEntity.stamina_rank))
		{
			statsBars.SetValue((int)StatsBarController.BarIndex.STAMINA, 
			                   targetEntity.stamina, 
			                   fromValue.stamina);
			if (isChangeSource)
			{
				fromValue.stamina = targetEntity.stamina;
			}
		} else {
			statsBars.SetValue((int)StatsBarController.BarIndex.STAMINA, fromValue.stamina);
			statsBars.DisableBar((int)StatsBarController.BarIndex.STAMINA);
		}

		if (!string.IsNullOrEmpty(targetEntity.power_rank))
		{
			statsBars.SetValue((int)StatsBarController.BarIndex.POWER, 
			                   targetEntity.power, 
			                   fromValue.power);
			if (isChangeSource)
			{
				fromValue.power = targetEntity.power;
			}
		} else {
			statsBars.SetValue((int)StatsBarController.BarIndex.POWER, fromValue.power);
			statsBars.DisableBar((int)StatsBarController.BarIndex.POWER);
		}

		if (!string.IsNullOrEmpty(targetEntity.gate_rank))
		{
			statsBars.SetValue((int)StatsBarController.BarIndex.GATE, 
			                   targetEntity.gate, 
			                   fromValue.gate);
			if (isChangeSource)
			{
				fromValue.gate = targetEntity.gate;
			}
		} else {
			statsBars.SetValue((int)StatsBarController.BarIndex.GATE, fromValue.gate);
			statsBars.DisableBar((int)StatsBarController.BarIndex.GATE);
		}

		// The guts stat feeds the bar indexed HEART.
		if (!string.IsNullOrEmpty(targetEntity.guts_rank))
		{
			statsBars.SetValue((int)StatsBarController.BarIndex.HEART, 
			                   targetEntity.guts, 
			                   fromValue.guts);
			if (isChangeSource)
			{
				fromValue.guts = targetEntity.guts;
			}
		} else {
			statsBars.SetValue((int)StatsBarController.BarIndex.HEART, fromValue.guts);
			statsBars.DisableBar((int)StatsBarController.BarIndex.HEART);
		}

		if (!string.IsNullOrEmpty(targetEntity.temper_rank))
		{
			statsBars.SetValue((int)StatsBarController.BarIndex.TEMPERAMENT, 
			                   targetEntity.temper, 
			                   fromValue.temper);
			if (isChangeSource)
			{
				fromValue.temper = targetEntity.temper;
			}
		} else {
			statsBars.SetValue((int)StatsBarController.BarIndex.TEMPERAMENT, fromValue.temper);
			statsBars.DisableBar((int)StatsBarController.BarIndex.TEMPERAMENT);
		}
	}
}
