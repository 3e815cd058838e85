/*
 * Production with no extra state: Play activates it and starts its begin stage.
 */
using UnityEngine;
using Production;

public class MatingProducation : AbstractProduction
{
	public override void Play()
	{
		gameObject.SetActive(true);
		_productionBegin.Begin ();
	}
}
