/*
 * Spawns a copy of Coin at BornPoint, parented under it, each time a countdown from the interval
 * saved in Start runs out. The countdown is then reset.
 */
using UnityEngine;

public class BornHelix : MonoBehaviour
{

	public Transform BornPoint;

	public Transform Coin;

	public float BornIntervalTime;

	private float BornIntervalTimeSave;

	private int seconds;

	private bool isBorn;

	private void Start()
	{
		this.BornIntervalTimeSave = this.BornIntervalTime;
	}

	private void Update()
	{
		this.BornIntervalTime -= Time.deltaTime;
		float num = Mathf.Abs(this.BornIntervalTime);
		// The remaining time is truncated to whole seconds, so a spawn fires once it drops below
		// one second. With an interval of 3, the first copy appears after about 2 seconds.
		this.seconds = (int)num % 60;
		if (this.seconds <= 0)
		{
			this.isBorn = true;
			this.BornIntervalTime = this.BornIntervalTimeSave;
		}
		if (this.isBorn)
		{
			Transform transform = UnityEngine.Object.Instantiate(this.Coin, this.BornPoint.position, this.BornPoint.rotation) as Transform;
			transform.gameObject.name = "newHelix";
			transform.transform.parent = this.BornPoint;
			this.isBorn = false;
		}
	}
}
