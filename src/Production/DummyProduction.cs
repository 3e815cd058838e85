/*
 * Placeholder production that shows its message on a label, waits three seconds and then
 * completes; ProductionManager also uses it for types with no registered prefab.
 */
using UnityEngine;
using System.Collections;
using Production;

namespace Production
{
	public class DummyProduction : AbstractProduction {

		public string message = "Dummy Production";

		[SerializeField] protected UILabel uiLabel;

		private void Start()
		{
			uiLabel.MakePixelPerfect();
		}

		void onCompleteDebugMessage()
		{
			Debug.Log("Dummy Complate:"+message);
		}

		public override void Play()
		{
			// Each Play call adds another debug handler to the completion event.
			SetProductionComplate(onCompleteDebugMessage);

			// for dummy production
			uiLabel.text = message;
			StartCoroutine (DummyPlay());
		}

		IEnumerator DummyPlay()
		{
			yield return StartCoroutine (Wait ());
			OnComplate ();
		}

		IEnumerator Wait()
		{
			yield return new WaitForSeconds (3.0f);
		}
		
	}
}
