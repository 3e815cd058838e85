/*
 * Tweens the object with iTween between two offsets measured from where it starts, in local or
 * world space. When isLoop is set, it jumps back to the start offset and repeats after each
 * completion.
 */
using UnityEngine;

public class CustomTweenPosition : MonoBehaviour
{
		public Vector3 from;
		public Vector3 to;
		public float duration;
		public bool isLoop;
		public bool isLocal = true;

		void Start ()
		{
				// The offsets become absolute positions once, here, before the first Begin uses
				// them.
				from = isLocal ? transform.localPosition + from : transform.position + from;
				to = isLocal ? transform.localPosition + to : transform.position + to;

				Begin ();
		}

		void Begin ()
		{
				// The start value is applied in the same space the tween uses.
				if (isLocal) {
						gameObject.transform.localPosition = from;
				} else {
						gameObject.transform.position = from;
				}
				iTween.MoveTo (
						gameObject,
						iTween.Hash (
						"position", to,
						"time", duration,
						"islocal", isLocal,
						"onComplete", (System.Action)(() => {
								if (isLoop) {
										Begin ();
								}
						})
				)
				);
		}

		void Update ()
		{
		}
}
