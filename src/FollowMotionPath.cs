/*
 * Moves the object along a MotionPath by advancing a normalized parameter at speed divided by path
 * length per second. Each frame it faces along the path normal.
 */
using UnityEngine;

/// <summary>Move an Object along predefined MotionPath</summary>
public class FollowMotionPath : MonoBehaviour
{
	public MotionPath motionPath;
	public float startPosition;
	public float speed;
	public bool loop;
	float uv;
	
	void Start()
	{
		uv = startPosition;
		
		if(motionPath == null) {
			enabled = false;
		}	
	}
	
	void Update()
	{
		uv += speed / motionPath.length * Time.deltaTime;
		
		if (loop) {
			// Wraps into [0,1): -0.2 becomes 0.8 and 1.3 becomes 0.3.
			uv = ((uv < 0.0f) ? 1.0f + uv : uv) % 1.0f;
		}
		else {
			if (uv > 1.0f) {
				enabled = false;
			}
		}
		
		Vector3 newpos = motionPath.PointOnNormalizedPath(uv);
		Vector3 newnormal = motionPath.NormalOnNormalizedPath(uv);
		
		transform.position = newpos;
		// The facing direction is reversed when speed is zero or negative.
		transform.forward = (speed > 0) ? newnormal : -newnormal;
	}
}
