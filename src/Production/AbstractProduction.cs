/*
 * Base for productions: Play starts one, and a subclass calls OnComplate when it ends. That
 * notifies listeners registered through SetProductionComplate, then destroys the object unless
 * isAutoDestroy is false.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Production
{
	public abstract class AbstractProduction : MonoBehaviour {
		[SerializeField] protected ProductionBegin _productionBegin = null;
		[SerializeField] protected ProductionComplate _productionComplate = null;

		public bool isAutoDestroy = true;

		public void SetProductionComplate(System.Action onComplate)
		{
			// Without a ProductionComplate the listener is silently dropped.
			if (_productionComplate != null) {
				_productionComplate._onComplate += onComplate;
			}
		}

		protected void OnComplate()
		{
			if (_productionComplate != null) 
			{
				_productionComplate.OnComplateProduction();
			}
			if (isAutoDestroy)
			{
				GameObject.Destroy(gameObject);
			}
		}

		public abstract void Play();
	}
}
