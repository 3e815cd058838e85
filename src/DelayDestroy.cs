/*
 * Destroys its GameObject delayTime seconds after Start, one second by default.
 */
using UnityEngine;

public class DelayDestroy : MonoBehaviour {
		public float delayTime = 1.0f;
		void Start () {
				Destroy(gameObject, delayTime);
		}
}
