/*
 * Completion stage that invokes every subscribed handler; nothing happens when none are
 * subscribed.
 */
using UnityEngine;

namespace Production
{
	public class ProductionComplate : MonoBehaviour {

		public event System.Action _onComplate;

		public void OnComplateProduction()
		{
			if (_onComplate != null) 
			{
				_onComplate();
			}
		}
	}	
}
