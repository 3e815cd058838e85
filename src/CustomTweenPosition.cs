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
				// Inspector from and to are offsets. They are turned into absolute positions once,
				// at Start, so changing them later has no effect.
				from = isLocal ? transform.localPosition + from : transform.position + from;
				to = isLocal ? transform.localPosition + to : transform.position + to;

				Begin ();
		}

		void Begin ()
		{
				// localPosition is set even when isLocal is false, so world-space tweens restart
				// from a world value applied as local.
				gameObject.transform.localPosition = from;
				iTween.MoveTo (
						gameObject,
						iTween.Hash (
						"position", to,
						"time", duration,
						"islocal", isLocal,
						"onComplete", (System.Action)(() => {
								// It loops by restarting from "from", which makes it jump back
								// rather than ping-pong.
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
