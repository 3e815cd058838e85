/*
 * Minimal production whose Play only activates it and starts its begin stage.
 */
using UnityEngine;
using Production;

namespace Production
{
	public class TestProduction : AbstractProduction {

		public override void Play()
		{
			gameObject.SetActive (true);
			_productionBegin.Begin ();

		}

	}
}
